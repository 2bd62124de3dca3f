/*
 * Stores the per-language texts of types and deletes a type's base record when its texts go.
 * Update matches on type id and language code and copies name, tag and decription. Delete commits
 * the text removal in this context first, then hands the id to TypeRefDAO.Delete, whose separate
 * context runs its own submit.
 */
using System;
using System.Linq;
using www.Models;

namespace Data.DAO
{
    public class TypeValueDAO
    {
        #region Members

        private RelaxDataContext _context = new RelaxDataContext();
        private TypeRefDAO _typeRefDao = new TypeRefDAO();

        #endregion

        #region Methods

        public void Add(TYPE_VALUE type)
        {
            _context.TYPE_VALUEs.InsertOnSubmit(type);
            _context.SubmitChanges();
        }

        public bool Update(TYPE_VALUE type)
        {
            // No text for this type and language yields false with nothing written.
            TYPE_VALUE myType = _context.TYPE_VALUEs.FirstOrDefault(p => p.languagecode == type.languagecode && p.typeid == type.typeid);
            if (myType != null)
            {
                myType.name = type.name;
                myType.tag = type.tag;
                myType.decription = type.decription;
                _context.SubmitChanges();
                return true;
            }
            return false;
        }

        public void Delete(long iId, long iLanguageCode)
        {
            var vs = _context.TYPE_VALUEs.Where(p => p.typeid == iId);
            // A single remaining text in the language being deleted, or language code 0, triggers
            // base record deletion.
            bool deleteRef = vs.Count() == 1 && vs.Any(p => p.languagecode == iLanguageCode) || iLanguageCode == 0;
            // Example: type 4 with a single text in language 2: Delete(4, 1) deletes nothing and
            // keeps the base record, and Delete(4, 2) deletes the text and the base record.
            if (iLanguageCode != 0)
            {
                vs = vs.Where(p => p.languagecode == iLanguageCode);
            }
            foreach (TYPE_VALUE v in vs)
            {
                _context.TYPE_VALUEs.DeleteOnSubmit(v);
            }
            _context.SubmitChanges();
            if (deleteRef)
            {
                _typeRefDao.Delete(iId);
            }
        }

        #endregion
    }
}
