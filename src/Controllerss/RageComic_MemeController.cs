/*
 * Wraps the meme business object so that reads, inserts, updates and batch deletes of rage-comic
 * meme rows each run inside their own TransactionScope. Add and Update copy the Image, Type and
 * Active values of a data contract into a MEME_RAGCOMIC entity before passing it to the business
 * object, and Delete removes the listed ids one by one. Each method calls Complete only after its
 * work returns, so an exception disposes the scope uncompleted and its work is not committed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Contract.DataContract;
using Data.BO;
using System.Transactions;
using www.Models;


namespace Controllerss
{
    public class RageComic_MemeController
    {
        readonly RageComic_MemeBO _memeBo = new RageComic_MemeBO();
        public IQueryable<RelaxRagcomicMemeDataContract> GetRagcomicMemeDataContracts()
        {
            using (TransactionScope scope = new TransactionScope())
            {
                var lMemeDataContract = _memeBo.GetRagcomicMemeDataContracts();
                scope.Complete();
                return lMemeDataContract;
            }
        }

        /// <summary>
        /// Returns the new meme's id, or 0 when the inserted row cannot be read back; any Id
        /// already set on the contract is not used.
        /// </summary>
        public long Add(RelaxRagcomicMemeDataContract ragcomicMeme)
        {
            using (TransactionScope scope = new TransactionScope())
            {
                long imemeId = 0;
                MEME_RAGCOMIC comic = new MEME_RAGCOMIC
                    {
                        image = ragcomicMeme.Image,
                        type = ragcomicMeme.Type,
                        active = ragcomicMeme.Active
                    };
                _memeBo.Add(comic);

                // The new id is read back from the inserted row (filled in by the insert). If no row is
                // found, 0 is returned.
                RelaxRagcomicMemeDataContract addedMeme = _memeBo.GetRagcomicMemeDataContracts().FirstOrDefault(o => o.Id == comic.id);
                if (addedMeme != null)
                {
                    imemeId = addedMeme.Id;
                }

                scope.Complete();
                return imemeId;
            }
        }

        /// <summary>
        /// The contract's Id picks the row to overwrite. The result is always true once the
        /// business call returns; a failure comes back as an exception instead.
        /// </summary>
        public bool Update(RelaxRagcomicMemeDataContract ragcomicMeme)
        {
            using (TransactionScope scope = new TransactionScope())
            {
                MEME_RAGCOMIC comic = new MEME_RAGCOMIC
                    {
                        id = ragcomicMeme.Id,
                        image = ragcomicMeme.Image,
                        type = ragcomicMeme.Type,
                        active = ragcomicMeme.Active
                    };
                _memeBo.Update(comic);
                scope.Complete();
                return true;
            }
        }

        /// <summary>
        /// All ids are deleted in one scope, so an exception on any id leaves the whole batch
        /// uncommitted; an empty list deletes nothing and still returns true.
        /// </summary>
        public bool Delete(List<long> lId)
        {
            using (TransactionScope scope = new TransactionScope())
            {
                foreach (long id in lId)
                {
                    _memeBo.Delete(id);
                }
                scope.Complete();
                return true;
            }
        }
    }
}
