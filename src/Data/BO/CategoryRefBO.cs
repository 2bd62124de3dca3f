using Data.DAO;
using www.Models;

namespace Data.BO {
    /// <summary>
    /// Each instance makes its own data-access object, so two instances never share one.
    /// </summary>
    public class CategoryRefBO {
        private readonly CategoryRefDAO _category = new CategoryRefDAO();

        /// <summary>
        /// Features: Lấy thông tin thể loại tin
        /// Date: 03/12/2012
        /// </summary>
        /// <returns></returns>
        public System.Linq.IQueryable<Core.Contract.DataContract.RelaxCategoryDataContract> GetCategoryDataContracts() {
            // Plural and singular getters call different data-access queries, so callers must pick
            // the right one by name.
            return _category.GetCategoryDataContracts();
        }

        /// <summary>
        /// Features: Lấy thông tin thể loại tin
        /// Date: 03/12/2012
        /// </summary>
        /// <returns></returns>
        public System.Linq.IQueryable<Core.Contract.DataContract.RelaxCategoryDataContract> GetCategoryDataContract() {
            // Returns a query, not a list; nothing runs until the caller enumerates it.
            return _category.GetCategoryDataContract();
        }

        /// <summary>
        /// Features: Thêm thể loại tin
        /// Date: 03/12/2012
        /// </summary>
        /// <param name="category"></param>
        public void Add(CATEGORY_REF category) {
            _category.Add(category);
        }

        /// <summary>
        /// Features: Edit thể loại tin
        /// Date: 03/12/2012
        /// </summary>
        /// <param name="category"></param>
        public void Update(CATEGORY_REF category) {
            _category.Update(category);
        }

        /// <summary>
        /// Features: Xóa thể loại tin
        /// Date: 03/12/2012
        /// </summary>
        /// <param name="iId"></param>
        public void Delete(int iId) {
            // Removes by int id only, with no language code, unlike CategoryValueBO.Delete.
            _category.Delete(iId);
        }
    }
}
