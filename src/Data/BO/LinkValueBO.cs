using Data.DAO;
using www.Models;

namespace Data.BO {
    /// <summary>
    /// Per-language link values, addressed by id plus language code.
    /// </summary>
    public class LinkValueBO {
        private readonly LinkValueDAO _linkDao = new LinkValueDAO();

        /// <summary>
        /// Features: Thêm liên kết
        /// Date: 05/11/2012
        /// </summary>
        /// <param name="link"></param>
        public void Add(LINK_VALUE link) {
            _linkDao.Add(link);
        }

        /// <summary>
        /// Features: Edit liên kết
        /// Date: 05/11/2012
        /// </summary>
        /// <param name="link"></param>
        public bool Update(LINK_VALUE link) {
            // Passes the data layer's success flag through unchanged.
            return _linkDao.Update(link);

        }

        /// <summary>
        /// Features: Xóa liên kết
        /// Date: 05/11/2012
        /// </summary>
        /// <param name="iId"></param>
        /// <param name="iLanguageCode"></param>
        public void Delete(long iId, long iLanguageCode) {
            // Deletes only the value for the given language, not the link reference itself.
            _linkDao.Delete(iId, iLanguageCode);

        }
    }
}
