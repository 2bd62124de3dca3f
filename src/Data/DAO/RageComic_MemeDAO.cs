/*
 * Reads meme and rage-comic images as data contracts, and adds, updates or deletes them by id.
 * Each write is submitted at once through the instance's own context. Unlike the other DAOs,
 * Update reports nothing when the id is missing.
 */
using System;
using Core.Contract.DataContract; 
using System.Linq;
using www.Models;

namespace Data.DAO
{
    public class RageComic_MemeDAO
    {
        private readonly RelaxDataContext _context = new RelaxDataContext();
        
        public IQueryable<RelaxRagcomicMemeDataContract> GetRelaxRagcomicMemeDataContracts()
        {
            // This is a deferred query, so nothing runs until the result is enumerated, and a null
            // type is shown as 0.
            return from c in _context.MEME_RAGCOMICs
                   select new RelaxRagcomicMemeDataContract
                   {
                       Id = Convert.ToInt32(c.id),
                       Image = c.image,
                       Type = Convert.ToInt32(c.type ?? 0),
                       Active = Convert.ToInt32(c.active)
                   };
        }

        public void Add(MEME_RAGCOMIC memeRagcomic)
        {
            _context.MEME_RAGCOMICs.InsertOnSubmit(memeRagcomic);
            _context.SubmitChanges();
        }

        public void Update(MEME_RAGCOMIC memeRagcomic)
        {
            var items = _context.MEME_RAGCOMICs.Where(c => c.id == memeRagcomic.id);

            // A missing id makes the call a silent no-op. The Any check and the fetch run as two
            // separate queries.
            if (items.Any())
            {
                var old = items.FirstOrDefault();
                if (old != null) {
                    old.image = memeRagcomic.image;
                    old.type = memeRagcomic.type;
                    old.active = memeRagcomic.active;
                }
                _context.SubmitChanges();
            }
        }

        public void Delete(long iId)
        {
            var items = _context.MEME_RAGCOMICs.Where(
                c => c.id == iId);

            if (items.Any())
            {
                // Only the first row with that id is removed.
                _context.MEME_RAGCOMICs.DeleteOnSubmit(items.FirstOrDefault());
                _context.SubmitChanges();
            }
        }
    }
}
