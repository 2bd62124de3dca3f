/*
 * Keeps the language-specific text of categories in one LINQ to SQL context and submits each
 * change at once. When Delete clears a category, it calls the category ref DAO to drop the shared
 * record.
 */
using System.Linq;
using Core.Contract.DataContract;
using www.Models;

namespace Data.DAO
{
    public class CategoryValueDAO
    {
        private readonly RelaxDataContext _context = new RelaxDataContext();
        private readonly CategoryRefDAO _categoryRefDao=new CategoryRefDAO();

        public void Add(CATEGORY_VALUE category)
        {
            _context.CATEGORY_VALUEs.InsertOnSubmit(category);
            _context.SubmitChanges();
        }

        public bool Update(CATEGORY_VALUE category)
        {
            // Matches on category and language together. Only the four text fields are
            // overwritten, and a missing row returns false without writing.
            var old = _context.CATEGORY_VALUEs.FirstOrDefault(
                c => c.categoryid == category.categoryid
                     && c.languagecode == category.languagecode);
            if (old != null)
            {
                old.name = category.name;
                old.tag = category.tag;
                old.keyword = category.keyword;
                old.decription = category.decription;
                _context.SubmitChanges();
                return true;
            }
            return false;
        }
        
        public void Delete(long iId,long iLanguageCode)
        {
            var items = _context.CATEGORY_VALUEs.Where(c=>c.categoryid== iId);
            // Decided before filtering: the shared record goes when the whole category is targeted
            // (language 0) or the only language row left is the one being deleted.
            var deleteRef = 1 == items.Count() && items.Any(p => p.languagecode == iLanguageCode) || 0 == iLanguageCode;
            // A language code with no matching row leaves the filtered query empty, so nothing is
            // deleted and deleteRef is already false.
            if (0 != iLanguageCode)
            {
                items = items.Where(p => p.languagecode == iLanguageCode);
            } 
             
            // The query is built lazily, so this loop runs it again with the language filter
            // applied.
            foreach (var value in items)
            {
                _context.CATEGORY_VALUEs.DeleteOnSubmit(value);
            }
            _context.SubmitChanges();
            if (deleteRef)
            {
               _categoryRefDao.Delete(iId);
            }
        }
    }
}
