/*
 * Saves photo posts as one PHOTO_REF parent row plus one PHOTO_VALUE row per language, each
 * operation inside a TransactionScope. Add and Update take a list of contracts in which the first
 * element supplies the shared parent fields (date, priority, category, default flag, active, user,
 * views, browser, type) and each element supplies one language's name, tag, image, detail and
 * report. Add inserts the parent, reads back its id and links each language row to it; Update
 * rewrites the parent and upserts each language row. Delete works language by language through
 * PhotoValueBO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using www.Core.Contract.DataContract;
using www.Data.BO;
using www.Models;

namespace www.Controllerss
{
    public class PhotoController
    {
        readonly PhotoReBO _photoReBo = new PhotoReBO();
        readonly PhotoValueBO _photoValueBo = new PhotoValueBO();

        public IQueryable<RelaxPhotoDataContract> GetPhotoDataContracts()
        {
            using (TransactionScope scope = new TransactionScope())
            {
                var lPhotoDataContract = _photoReBo.GetPhotoDataContracts();
                scope.Complete();
                return lPhotoDataContract;
            }
        }

        /// <summary>
        /// The list must hold at least one contract: an empty list throws
        /// ArgumentOutOfRangeException on photoDataContracts[0] before anything is written.
        /// </summary>
        public long Add(List<RelaxPhotoDataContract> photoDataContracts)
        {
            using (TransactionScope scope = new TransactionScope())
            {
                int iPostId = 0;
                PHOTO_REF post = new PHOTO_REF
                                     {
                                         date = photoDataContracts[0].Date,
                                         priority = photoDataContracts[0].Priority,
                                         categoryId = Convert.ToInt32(photoDataContracts[0].CategoryId),
                                         isdefault = photoDataContracts[0].IsDefault,
                                         active = photoDataContracts[0].Active,
                                         userId = photoDataContracts[0].Userid,
                                         view = photoDataContracts[0].View,
                                         userbrower = photoDataContracts[0].UserBrower,
                                         type = photoDataContracts[0].Type
                                     };
                _photoReBo.Add(post);
                // The parent id is read back from the inserted row (filled in by the insert). If
                // nothing is found, no language rows are written and 0 is returned.
                var addedPhoto = _photoReBo.GetPhotoDataContract().FirstOrDefault(o => o.Id == post.id);
                if (addedPhoto != null)
                {
                    iPostId = Convert.ToInt32(addedPhoto.Id);
                    // Every contract, the first included, becomes a language row under the new id,
                    // so a list of three contracts writes three PHOTO_VALUE rows.
                    foreach (var value in photoDataContracts)
                    {
                        PHOTO_VALUE photoValue = new PHOTO_VALUE
                                                     {
                                                         name = value.Name,
                                                         tag = value.Tag,
                                                         image = value.Image,
                                                         detail = value.Detail,
                                                         languagecode = value.Languagecode,
                                                         photoid = iPostId,
                                                         report = value.Report
                                                     };
                        _photoValueBo.Add(photoValue);
                    }
                }

                scope.Complete();
                return iPostId;
            }
        }

        /// <summary>
        /// Every element's Id must be the parent id, since element 0 picks the PHOTO_REF row and
        /// each element's Id becomes its value row's photoid.
        /// </summary>
        public bool Update(List<RelaxPhotoDataContract> photoDataContracts)
        {
            using (TransactionScope scope = new TransactionScope())
            {
                PHOTO_REF post = new PHOTO_REF
                                     {
                                         id = Convert.ToInt32(photoDataContracts[0].Id),
                                         date = photoDataContracts[0].Date,
                                         priority = photoDataContracts[0].Priority,
                                         categoryId = Convert.ToInt32(photoDataContracts[0].CategoryId),
                                         isdefault = photoDataContracts[0].IsDefault,
                                         active = photoDataContracts[0].Active,
                                         view = photoDataContracts[0].View,
                                         userId = photoDataContracts[0].Userid,
                                         userbrower = photoDataContracts[0].UserBrower,
                                         type = photoDataContracts[0].Type
                                     };
                _photoReBo.Update(post);

                foreach (var p in photoDataContracts)
                {
                    PHOTO_VALUE photoValue = new PHOTO_VALUE
                                                 {
                                                     photoid = Convert.ToInt32(p.Id),
                                                     languagecode = p.Languagecode,
                                                     name = p.Name,
                                                     tag = p.Tag,
                                                     image = p.Image,
                                                     detail = p.Detail,
                                                     report = p.Report,
                                                 };
                    // Update returning false is taken to mean no row yet for that photo and
                    // language, so the row is added; a language new to this photo is created this
                    // way. The method returns true whenever no exception occurs.
                    if (!_photoValueBo.Update(photoValue))
                    {
                        _photoValueBo.Add(photoValue);
                    }
                }

                scope.Complete();
                return true;
            }
        }

        /// <summary>
        /// Unlike the other writes, this runs without its own TransactionScope and joins one only
        /// if the caller has opened it.
        /// </summary>
        public void UpdateView(long id)
        {
            _photoReBo.UpdateView(id);
        }

        /// <summary>
        /// Removes only the rows for the given language from each photo; a PHOTO_REF parent row
        /// goes too once its last language row is gone (language 0 removes all).
        /// </summary>
        public bool Delete(List<long> lId, long iLanguageCode)
        {
            using (TransactionScope scope = new TransactionScope())
            {
                // Each id is deleted for the same language code inside one scope; an empty list
                // deletes nothing and still returns true.
                foreach (long id in lId)
                {
                    _photoValueBo.Delete(id, iLanguageCode);
                }
                scope.Complete();
                return true;
            }
        }
    }
}
