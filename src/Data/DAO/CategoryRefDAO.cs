/*
 * Reads, adds, updates and deletes category records through one LINQ to SQL context that each
 * instance creates for itself. The two readers return unexecuted queries, so they only run when
 * enumerated and build on that same context. Each write method sends its change to the database
 * right away with SubmitChanges.
 */
using System;
using System.Linq;
using Core.Contract.DataContract;
using www.Models;

namespace Data.DAO
{
    public class CategoryRefDAO
    {
        private readonly RelaxDataContext _context = new RelaxDataContext();

        // select

        public IQueryable<RelaxCategoryDataContract> GetCategoryDataContracts()
        {
            // The join gives one row for each category and value pair, so a category with values
            // in two languages comes back twice, with different Languagecode. Distinct only drops
            // rows that match in every projected field.
            return (from c in _context.CATEGORY_REFs
                    join v in _context.CATEGORY_VALUEs on c.id equals v.categoryid
                    select new RelaxCategoryDataContract
                    {
                        Id = (long)Convert.ToInt32(c.id),
                        Name = v.name,
                        Tag = v.tag,
                        Keyword = v.keyword,
                        Decription = v.decription,
                        Type = (long)Convert.ToInt32(c.typeid),
                        Languagecode = (long)Convert.ToInt32(v.languagecode),
                        Active = Convert.ToInt32(c.active),
                        Ord = (long)Convert.ToInt32(c.ord)
                    }).Distinct();
        }

           public IQueryable<RelaxCategoryDataContract> GetCategoryDataContract()
        {
            // Only reference-table fields are filled; Name, Tag, Keyword and Decription keep their
            // defaults because the value table is not read.
            return (from c in _context.CATEGORY_REFs
                    select new RelaxCategoryDataContract
                    {
                        Id = (long)Convert.ToInt32(c.id),
                        Type = (long) Convert.ToInt32(c.typeid),
                        Active = Convert.ToInt32(c.active),
                        Ord = (long) Convert.ToInt32(c.ord)
                    });
        }

        public void Add(CATEGORY_REF category)
        {
            _context.CATEGORY_REFs.InsertOnSubmit(category);
            _context.SubmitChanges();
        }

        public void Update(CATEGORY_REF category)
        {
            // If no row has this id, nothing is changed and no error is raised.
            CATEGORY_REF query = _context.CATEGORY_REFs.FirstOrDefault(c => c.id == category.id);
            if (query != null)
            {
                // Only ord, active and typeid are copied; the other columns of the stored row stay
                // as they were.
                query.ord = category.ord;
                query.active = category.active;
                query.typeid = category.typeid;
                _context.SubmitChanges();
            }
        }

        public void Delete(long iId)
        {
            // A missing id is a silent no-op.
            CATEGORY_REF query = _context.CATEGORY_REFs.FirstOrDefault(c => c.id == iId);
            if (query != null)
            {
                _context.CATEGORY_REFs.DeleteOnSubmit(query);
                _context.SubmitChanges();
            }
        }
    }
}
