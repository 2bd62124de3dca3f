using Data.DAO;
using www.Models;

namespace Data.BO {
    /// <summary>
    /// Handles the per-language values of a category, keyed by id and language code together.
    /// </summary>
    public class CategoryValueBO {
        private readonly CategoryValueDAO _category = new CategoryValueDAO();

        /// <summary>
        /// Features: Thêm thể loại tin
        /// Date: 05/11/2012
        /// </summary>
        /// <param name="category"></param>
        public void Add(CATEGORY_VALUE category) {
            _category.Add(category);
        }

        /// <summary>
        /// Features: Edit thể loại tin
        /// Date: 05/11/2012
        /// </summary>
        /// <param name="category"></param>
        public bool Update(CATEGORY_VALUE category) {
            // Passes back the data layer's result unchanged, so callers can tell whether the
            // update took effect.
            return _category.Update(category);

        }

        /// <summary>
        /// Features: Xóa thể loại tin
        /// Date: 05/11/2012
        /// </summary>
        /// <param name="iId"></param>
        /// <param name="iLanguageCode"></param>
        public void Delete(long iId, long iLanguageCode) {
            // Both parts of the key go through, so only the value for that one language is
            // targeted.
            _category.Delete(iId, iLanguageCode);

        }
    }
}
