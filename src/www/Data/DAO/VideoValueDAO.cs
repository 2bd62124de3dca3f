using System;
using System.Linq;
using System.Web;
using www.Models;

namespace www.Data.DAO
{
    public class VideoValueDAO
    {
        RelaxDataContext _context = new RelaxDataContext();

        VideoRefDAO _videoRefDao = new VideoRefDAO();

        /// <summary>
        /// Add new VIDEO_VALUE into DB
        /// </summary>
        /// <param name="videoValue">VIDEO_VALUE object</param>
        public void Add(VIDEO_VALUE videoValue)
        {
            _context.VIDEO_VALUEs.InsertOnSubmit(videoValue);
            _context.SubmitChanges();
        }

        /// <summary>
        /// Update video value.
        /// </summary>
        /// <param name="videoValue">Video value object to update</param>
        public bool Update(VIDEO_VALUE videoValue)
        {
            // A video has at most one row per language code, so the match is by video id and
            // language code together.
            VIDEO_VALUE videoValueToUpdate = _context.VIDEO_VALUEs.FirstOrDefault(p => p.languagecode == videoValue.languagecode && p.videoid == videoValue.videoid);
            if (videoValueToUpdate != null)
            {
                videoValueToUpdate.name = videoValue.name;
                videoValueToUpdate.tag = videoValue.tag;
                videoValueToUpdate.link = videoValue.link;
                videoValueToUpdate.report = videoValue.report;
                _context.SubmitChanges();
                return true;
            }
            // Returns false when no row exists for that video and language. Nothing is inserted in
            // that case.
            return false;
        }
        #region Delete
        /// <summary>
        /// Delete VIDEO_VALUE from database.
        /// </summary>
        /// <param name="iId">Video id</param>
        /// <param name="iLanguageCode">Language code. If equals 0, then deletes all languages versions</param>
        public void Delete(long iId, long iLanguageCode)
        {
            // This query is lazy. It is run again at the Count and again at the foreach loop.
            var valueToDelete = _context.VIDEO_VALUEs.Where(p => p.videoid == iId);
            // Runs before the language filter: last when the video's only language row is in the
            // language being deleted. A language code of 0 always counts as last.
            bool bLastOne = valueToDelete.Count() == 1 && valueToDelete.Any(p => p.languagecode == iLanguageCode) || iLanguageCode == 0;
            if (iLanguageCode != 0)
            {
                valueToDelete = valueToDelete.Where(p => p.languagecode == iLanguageCode);
            }
            foreach (VIDEO_VALUE value in valueToDelete)
            {
                _context.VIDEO_VALUEs.DeleteOnSubmit(value);
            }
            _context.SubmitChanges();

            // if that was last one - delete ref table entry
            if (bLastOne)
            {
                // Runs only after the value rows have been submitted, so the base record is
                // removed once no language rows point to it.
                _videoRefDao.Delete(iId);
            }
        }
        #endregion
    }
}
