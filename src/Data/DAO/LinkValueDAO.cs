/*
 * Stores, edits and removes the per-language text rows of a link through one data context, and
 * removes the shared link record through LinkRefDAO once a delete leaves it without text.
 */
using System.Linq;
using www.Models;

namespace Data.DAO
{
    public class LinkValueDAO
    {
        private readonly RelaxDataContext _context = new RelaxDataContext();

        private LinkRefDAO _linkRefDao = new LinkRefDAO();

        public void Add(LINK_VALUE link)
        {
            _context.LINK_VALUEs.InsertOnSubmit(link);

            _context.SubmitChanges();
        }

        public bool Update(LINK_VALUE link)
        {
            // Only the row for the same link and language is edited; if there is none, nothing is
            // written and false is returned.
            var linkOld = _context.LINK_VALUEs.FirstOrDefault(p => p.linkid == link.linkid && p.languagecode == link.languagecode);
            if (linkOld != null)
            {
                linkOld.name = link.name;
                linkOld.keyword = link.keyword;
                linkOld.decription = link.decription;

                _context.SubmitChanges();
                return true;
            }
            return false;
        }

        public void Delete(long iId, long iLanguageCode)
        {
            // The flag below is computed on this unfiltered query, before it is narrowed to one
            // language; e.g. texts in languages 1 and 2 with language 1 deleted give a count of 2,
            // so the link stays.
            var values = _context.LINK_VALUEs.Where(p => p.linkid == iId);


            // The shared link is removed when every language is being deleted (code 0) or when
            // its only text is the one in the language being deleted.
            bool deleteRef = values.Count() == 1 && values.Any(p => p.languagecode == iLanguageCode) || iLanguageCode == 0;
            if (iLanguageCode != 0)
            {
                values = values.Where(p => p.languagecode == iLanguageCode);
            }

            foreach (var m in values)
            {
                _context.LINK_VALUEs.DeleteOnSubmit(m);
            }

            // The text rows are submitted before the shared link record is deleted.
            _context.SubmitChanges();
            if (deleteRef)
            {
                _linkRefDao.Delete(iId);
            }
        }
    }
}
