/*
 * Keeps the per-language texts of photos, one PHOTO_VALUE row per photo id and language code, and
 * removes the photo's base record when deletion leaves it without texts. Add inserts and commits
 * one row, and Update rewrites the text and image fields of an existing row. Delete removes rows
 * in this context, then calls PhotoRefDAO.Delete, which commits separately.
 */
using System;
using System.Linq;
using www.Models;

namespace www.Data.DAO
{
    public class PhotoValueDAO
    {
        #region Members

        private RelaxDataContext _context = new RelaxDataContext();
        private PhotoRefDAO _photoRefDao = new PhotoRefDAO();

        #endregion

        #region Methods

        public void Add(PHOTO_VALUE photoValue)
        {
            _context.PHOTO_VALUEs.InsertOnSubmit(photoValue);
            _context.SubmitChanges();
        }

        public bool Update(PHOTO_VALUE photoValue)
        {
            // Returns false without writing when the photo has no row in that language.
            PHOTO_VALUE myPhotoValue = _context.PHOTO_VALUEs.FirstOrDefault(p => p.languagecode == photoValue.languagecode && p.photoid == photoValue.photoid);
            if (myPhotoValue != null)
            {
                myPhotoValue.name = photoValue.name;
                myPhotoValue.tag = photoValue.tag;
                myPhotoValue.image = photoValue.image;
                myPhotoValue.detail = photoValue.detail;
                myPhotoValue.report = photoValue.report;
               
                _context.SubmitChanges();
                return true;
            }
            return false;
        }

        public void Delete(long iId, long iLanguageCode)
        {
            // vs is a deferred query, so Count, Any and the loop below each query the database.
            var vs = _context.PHOTO_VALUEs.Where(p => p.photoid == iId);
            // Decided before filtering: a photo loses its base record when its one text is in the
            // language being deleted; zero deletes every language.
            bool deleteRef = vs.Count() == 1 && vs.Any(p => p.languagecode == iLanguageCode) || iLanguageCode == 0;
            if (iLanguageCode != 0)
            {
                // Example: photo 5 with texts in languages 1 and 2: Delete(5, 1) drops only
                // language 1. Delete(5, 0) drops both and the base record, and it still calls the
                // base delete when no texts exist.
                vs = vs.Where(p => p.languagecode == iLanguageCode);
            }
            foreach (PHOTO_VALUE v in vs)
            {
                _context.PHOTO_VALUEs.DeleteOnSubmit(v);
            }
            _context.SubmitChanges();
            if (deleteRef)
            {
                _photoRefDao.Delete(iId);
            }
        }

        #endregion
    }
}
