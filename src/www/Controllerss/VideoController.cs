/*
 * Saves video posts as one VIDEO_REF parent row plus one VIDEO_VALUE row per language, each
 * operation in its own TransactionScope. The first contract of a list supplies the parent fields
 * and each contract supplies one language's name, tag, link and report, with the contract's Code
 * stored as the value row's link. Add inserts the parent and ties the language rows to the id read
 * back from it; Update rewrites the parent, then upserts the language rows; UpdateView and Delete
 * pass straight through to the business objects.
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
    public class VideoController
    {
        private readonly VideoRefBO _videoRefBo = new VideoRefBO();
        private readonly VideoValueBO _videoValueBo = new VideoValueBO();

        public IQueryable<RelaxVideoDataContract> GetVideoDataContracts()
        {
            using (TransactionScope scope = new TransactionScope())
            {
                var lVideoDataContract = _videoRefBo.GetVideoDataContracts();
                scope.Complete();
                return lVideoDataContract;
            }
        }

        /// <summary>
        /// Needs a non-empty list, because element 0 is read before any write. Returns the new id,
        /// or 0 when the parent cannot be read back.
        /// </summary>
        public long Add(List<RelaxVideoDataContract> videoDataContracts)
        {
            using (TransactionScope scope = new TransactionScope())
            {
                int iPostId = 0;
                VIDEO_REF video = new VIDEO_REF
                    {
                        date = videoDataContracts[0].Date,
                        priority = videoDataContracts[0].Priority,
                        categoryId = Convert.ToInt32(videoDataContracts[0].CategoryId),
                        isdefault = videoDataContracts[0].IsDefault,
                        active = videoDataContracts[0].Active,
                        userId = videoDataContracts[0].Userid,
                        view = videoDataContracts[0].View,
                        userbrower = videoDataContracts[0].UserBrower,
                    };
                _videoRefBo.Add(video);
                // The new id is read back from the inserted row (filled in by the insert). If
                // nothing is found, 0 is returned and no language rows are written.
                var addedVideo = _videoRefBo.GetVideoDataContract().FirstOrDefault(o => o.Id == video.id);
                if (addedVideo != null)
                {
                    iPostId = Convert.ToInt32(addedVideo.Id);
                    // Every contract becomes one VIDEO_VALUE row tied to the new id.
                    foreach (var value in videoDataContracts)
                    {
                        VIDEO_VALUE videoValue = new VIDEO_VALUE
                                                     {
                                                         name = value.Name,
                                                         tag = value.Tag,
                                                         link = value.Code,
                                                         languagecode = value.Languagecode,
                                                         videoid = iPostId,
                                                         report = value.Report
                                                     };
                        _videoValueBo.Add(videoValue);
                    }
                }

                scope.Complete();
                return iPostId;
            }
        }

        /// <summary>
        /// Each element's Id must equal the parent id, since element 0 selects the VIDEO_REF row
        /// and each element's Id becomes its value row's videoid.
        /// </summary>
        public bool Update(List<RelaxVideoDataContract> videoDataContracts)
        {
            using (TransactionScope scope = new TransactionScope())
            {
                VIDEO_REF video = new VIDEO_REF
                    {
                        id = Convert.ToInt32(videoDataContracts[0].Id),
                        date = videoDataContracts[0].Date,
                        priority = videoDataContracts[0].Priority,
                        categoryId = Convert.ToInt32(videoDataContracts[0].CategoryId),
                        isdefault = videoDataContracts[0].IsDefault,
                        active = videoDataContracts[0].Active,
                        view = videoDataContracts[0].View,
                        userId = videoDataContracts[0].Userid,
                        userbrower = videoDataContracts[0].UserBrower,
                    };
                _videoRefBo.Update(video);

                foreach (var p in videoDataContracts)
                {
                    VIDEO_VALUE videoValue = new VIDEO_VALUE
                    {
                        videoid = Convert.ToInt32(p.Id),
                        languagecode = p.Languagecode,
                        name = p.Name,
                        tag = p.Tag,
                        link = p.Code,
                        report = p.Report
                    };
                    // A false result from Update is treated as a missing language row, which is
                    // then inserted; the method returns true once every row is written.
                    if (!_videoValueBo.Update(videoValue))
                    {
                        _videoValueBo.Add(videoValue);
                    }
                }

                scope.Complete();
                return true;
            }
        }

        public void UpdateView(long id)
        {
            // The view update is committed in its own scope; an exception leaves that scope
            // uncompleted.
            using (TransactionScope scope = new TransactionScope())
            {
                _videoRefBo.UpdateView(id);
                scope.Complete();
            }
        }

        /// <summary>
        /// Removes only the language rows for the given language code; a parent row goes too once
        /// its last language row is gone (language 0 removes all).
        /// </summary>
        public bool Delete(List<long> lId, long iLanguageCode)
        {
            using (TransactionScope scope = new TransactionScope())
            {
                // One call per id with the same language code, all in one scope; an empty list
                // returns true without deleting anything.
                foreach (long id in lId)
                {
                    _videoValueBo.Delete(id, iLanguageCode);
                }
                scope.Complete();
                return true;
            }
        }
    }
}
