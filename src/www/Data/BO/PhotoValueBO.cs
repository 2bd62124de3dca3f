using www.Data.DAO;
using www.Models;

namespace www.Data.BO {
    /// <summary>
    /// Per-language photo values, keyed by id plus language code.
    /// </summary>
    public class PhotoValueBO {
        private readonly PhotoValueDAO _photoValueDao = new PhotoValueDAO();

        /// <summary>
        /// Features: Thêm photo
        /// Date: 05/11/2012
        /// </summary>
        /// <param name="photoValue"></param>
        public void Add(PHOTO_VALUE photoValue) {
            _photoValueDao.Add(photoValue);
        }

        /// <summary>
        /// Features: Edit photo
        /// Date: 05/11/2012
        /// </summary>
        /// <param name="photoValue"></param>
        public bool Update(PHOTO_VALUE photoValue) {
            // Returns the data layer's flag so failure can be detected.
            return _photoValueDao.Update(photoValue);
        }

        /// <summary>
        /// Features: Xóa photo
        /// Date: 05/11/2012
        /// </summary>
        /// <param name="iId"></param>
        /// <param name="iLanguageCode"></param>
        public void Delete(long iId, long iLanguageCode) {
            // Removes one language's value for the photo; other languages stay.
            _photoValueDao.Delete(iId, iLanguageCode);

        }
    }
}
