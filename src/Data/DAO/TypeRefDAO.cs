/*
 * Reads type records from one data context as contract objects and writes changes back to it. The
 * query methods return deferred queries that run only when enumerated. Each write method that
 * finds or adds a row saves its change at once.
 */
using System;
using System.Linq;
using Core.Contract.DataContract;
using www.Models;

namespace Data.DAO
{
    public class TypeRefDAO
    {
        /// <summary>
        /// Every method shares this context, and Update and Delete change rows it tracks.
        /// </summary>
        RelaxDataContext _context = new RelaxDataContext();

        public IQueryable<RelaxTypeDataContract> GetTypeDataContracts()
        {
            // Inner join: a type with no value rows is left out, and a type with three value rows
            // appears three times with the same Id.
            return from t in _context.TYPE_REFs
                   join v in _context.TYPE_VALUEs on t.id equals v.typeid
                   select new RelaxTypeDataContract
                   {
                       Id = Convert.ToInt64(t.id),
                       Name = v.name,
                       Tag = v.tag,
                       Active = Convert.ToInt32(t.active),
                       Ord = Convert.ToInt64(t.ord),
                       Decription = v.decription,
                       Languagecode = Convert.ToInt64(v.languagecode)
                   };
        }
        public IQueryable<RelaxTypeDataContract> GetTypeDataContract()
        {
            // Only Id, Active and Ord are filled; other contract fields keep their defaults.
            return from t in _context.TYPE_REFs
                   select new RelaxTypeDataContract
                   {
                       Id = Convert.ToInt64(t.id),
                       Active = Convert.ToInt32(t.active),
                       Ord = Convert.ToInt64(t.ord)                       
                   };
        }
        public void Add(TYPE_REF type)
        {
            _context.TYPE_REFs.InsertOnSubmit(type);
            _context.SubmitChanges();
        }
        public void Update(TYPE_REF type)
        {
            // For an unknown id, nothing is saved and no error is raised.
            var existing = _context.TYPE_REFs.FirstOrDefault(p => p.id == type.id);
            if (existing != null)
            {

                // Only ord and active are copied; other columns of the passed object are ignored.
                existing.ord = type.ord;
                existing.active = type.active;
                _context.SubmitChanges();
            }
        }
        public void Delete(long iId)
        {
            var existing = _context.TYPE_REFs.FirstOrDefault(p => p.id == iId);

            if (existing != null)
            {
                _context.TYPE_REFs.DeleteOnSubmit(existing);
                _context.SubmitChanges();
            }

        }
    }
}
