using System;
using System.Linq;
using System.Web;
using Core.Contract.DataContract;
using www.Models;

namespace Data.DAO
{
    /// <summary>
    /// Wraps one LINQ to SQL context per instance. Reads return deferred queries over it, and each
    /// write is submitted within the same call.
    /// </summary>
    public class AdvertiseRefDAO
    {
        /// <summary>
        /// The context is created with the DAO and shared by all its methods. Returned queries run
        /// against it when enumerated, so the DAO must still be in use while they are read.
        /// </summary>
        readonly RelaxDataContext _context = new RelaxDataContext();
        public IQueryable<RelaxAdvertiseDataContract> GetData()
        {
            // Inner join on id = advertiseid. A reference row without a value row is dropped, and
            // one with several value rows (say, two languagecodes) yields one result per value
            // row. Distinct removes only results that are equal in every projected field.
            var results = _context.ADVERTISE_REFs.Join(_context.ADVERTISE_VALUEs, a => a.id, v => v.advertiseid,
                                               (a, v) => new RelaxAdvertiseDataContract
                                                             {
                                                                 Id = Convert.ToInt32(a.id),
                                                                 Name = v.name,
                                                                 Image = v.image,
                                                                 Link = v.link,
                                                                 Target = v.target,
                                                                 Decription = v.decription,
                                                                 Ord = Convert.ToInt32(a.ord),
                                                                 Active = Convert.ToInt32(v.active),
                                                                 Type = Convert.ToInt32(a.type),
                                                                 Price = Convert.ToDouble(v.Price),
                                                                 FromDate = Convert.ToDateTime(v.FromDate),
                                                                 ToDate = Convert.ToDateTime(v.ToDate),
                                                                 Languagecode=Convert.ToInt32(v.languagecode)
                                                             }).Distinct();
        
            // Nothing has run yet; the SQL executes when the caller enumerates the result.
            return results;
        }
        public IQueryable<RelaxAdvertiseDataContract> GetDataItem()
        {
            // Projects only Id and Ord from the reference table; every other contract field stays
            // at its default value.
            return _context.ADVERTISE_REFs.Select(a => new RelaxAdvertiseDataContract
            {
                Id = Convert.ToInt32(a.id),
                Ord = Convert.ToInt32(a.ord)
            });
        }
        /// <summary>
        /// Add new Advertise
        /// </summary>
        public void Add(ADVERTISE_REF advertise)
        {
            // The row is queued, then written by SubmitChanges before the method returns.
            _context.ADVERTISE_REFs.InsertOnSubmit(advertise);
            _context.SubmitChanges();
        }
        /// <summary>
        /// Update Advertise
        /// </summary>
        public void Update(ADVERTISE_REF advertise)
        {
            // Finds the tracked row by id. Only ord and type are copied from the argument; other
            // values on the passed object are ignored.
            var item = _context.ADVERTISE_REFs.FirstOrDefault(a => a.id == advertise.id);
            // An unknown id is skipped silently, with no error and no write.
            if (item != null)
            {
                item.ord = advertise.ord;
                item.type = advertise.type;
                _context.SubmitChanges();
            }
        }
        /// <summary>
        /// Delete Advertise
        /// </summary>
        public void Delete(Int64 iId)
        {
            // Removes only the reference row; value rows keyed by advertiseid are not touched
            // here.
            var item = _context.ADVERTISE_REFs.FirstOrDefault(a => a.id == iId);
            if (item != null)
            {
                _context.ADVERTISE_REFs.DeleteOnSubmit(item);
                _context.SubmitChanges();
            }
        }

    }
}
