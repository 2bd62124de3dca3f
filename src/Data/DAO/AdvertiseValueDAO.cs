/*
 * Writes per-language advertise rows through one LINQ to SQL context. When Delete leaves an
 * advertise with no language rows, it passes removal of the shared record to the ref DAO. Each
 * write is submitted at once, so every call is its own unit of work.
 */
using System.Linq; 
using Core.Contract.DataContract;
using System;
using www.Models;

namespace Data.DAO
{
    public class AdvertiseValueDAO
    {
        private readonly RelaxDataContext _context = new RelaxDataContext();

        private AdvertiseRefDAO _advertiseRefDao = new AdvertiseRefDAO();  
        public void Add(ADVERTISE_VALUE advertise)
        {
            _context.ADVERTISE_VALUEs.InsertOnSubmit(advertise);
            _context.SubmitChanges();
        }

        public bool Update(ADVERTISE_VALUE advertise)
        {
            // Rows are keyed by advertise and language together. Identifiers are not copied, and
            // false means no such row exists, so nothing is written.
            var old = _context.ADVERTISE_VALUEs.FirstOrDefault(
                a => a.advertiseid == advertise.advertiseid
                     && a.languagecode== advertise.languagecode);
            if (old != null)
            {
                old.name = advertise.name;
                old.decription = advertise.decription;
                old.image = advertise.image;
                old.link = advertise.link;
                old.target = advertise.target;
                old.Price = advertise.Price;
                old.FromDate = advertise.FromDate;
                old.ToDate = advertise.ToDate;
                old.active = advertise.active;
                _context.SubmitChanges();
                return true;
            }         
            return false;
        }

        public void Delete(long iId, long iLanguageCode)
        { 
            var items = _context.ADVERTISE_VALUEs.Where(a => a.advertiseid == iId);
            // Decided before narrowing, so deleting the single remaining language, or passing 0
            // for all, also removes the shared record.
            var deleteRef = 1 == items.Count() && items.Any(p => p.languagecode == iLanguageCode) || 0 == iLanguageCode;
            // Example: advertise 5 has rows for languages 1 and 2. Delete(5, 2) removes only row 2
            // and keeps the shared record. A later Delete(5, 1) removes row 1 and the record.
            if (0 != iLanguageCode)
            {
                items = items.Where(p => p.languagecode == iLanguageCode);
            }

            foreach (var value in items)
            {
                _context.ADVERTISE_VALUEs.DeleteOnSubmit(value);
            }
            _context.SubmitChanges();
            // This runs only after the value deletions have been submitted.
            if (deleteRef)
            {
                _advertiseRefDao.Delete(iId);
            }
        }
    }
}
