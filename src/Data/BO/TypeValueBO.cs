using Data.DAO;
using www.Models;

namespace Data.BO {
    /// <summary>
    /// Per-language item type values, keyed by id plus language code.
    /// </summary>
    public class TypeValueBO {
        private readonly TypeValueDAO _typeDao = new TypeValueDAO();

        /// <summary>
        /// Features: Thêm loại
        /// Date: 05/11/2012
        /// </summary>
        /// <param name="type"></param>
        public void Add(TYPE_VALUE type) {
            _typeDao.Add(type);
        }

        /// <summary>
        /// Features: Edit loại
        /// Date: 05/11/2012
        /// </summary>
        /// <param name="type"></param>
        public bool Update(TYPE_VALUE type) {
            // Gives back the data layer's success flag without change.
            return _typeDao.Update(type);

        }

        /// <summary>
        /// Features: Xóa loại
        /// Date: 05/11/2012
        /// </summary>
        /// <param name="iId"></param>
        /// <param name="iLanguageCode"></param>
        public void Delete(long iId, long iLanguageCode) {
            // Both key parts go through, so only that language's value is deleted.
            _typeDao.Delete(iId, iLanguageCode);

        }
    }
}
