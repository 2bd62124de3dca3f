using Data.DAO;
using www.Models;

namespace Data.BO {
    /// <summary>
    /// Per-language menu values, keyed by id plus language code.
    /// </summary>
    public class MenuValueBO {
        private readonly MenuValueDAO _menuDao = new MenuValueDAO();

        /// <summary>
        /// Features: Thêm menu
        /// Date: 05/11/2012
        /// </summary>
        /// <param name="menu"></param>
        public void Add(MENU_VALUE menu) {
            _menuDao.Add(menu);
        }

        /// <summary>
        /// Features: Edit menu
        /// Date: 05/11/2012
        /// </summary>
        /// <param name="menu"></param>
        public bool Update(MENU_VALUE menu) {
            // Returns the data layer's success flag so the caller can react when no update
            // happened.
            return _menuDao.Update(menu);

        }

        /// <summary>
        /// Features: Xóa menu
        /// Date: 05/11/2012
        /// </summary>
        /// <param name="iId"></param>
        /// <param name="iLanguageCode"></param>
        public void Delete(long iId, long iLanguageCode) {
            // Passing both ids limits the delete to one language's menu text.
            _menuDao.Delete(iId, iLanguageCode);

        }
    }
}
