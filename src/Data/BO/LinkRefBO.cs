using Data.DAO;
using www.Models;

namespace Data.BO {
    /// <summary>
    /// Link references; unlike the other reference classes, the list here is fixed to one argument.
    /// </summary>
    public class LinkRefBO {
        private readonly LinkRefDAO _linkDao = new LinkRefDAO();

        /// <summary>
        /// Features: Lấy liên kết
        /// Date: 05/11/2012
        /// </summary>
        /// <returns></returns>
        public System.Linq.IQueryable<Core.Contract.DataContract.RelaxLinkDataContract> GetLinkDataContracts() {
            // Always asks the data layer with 0, so callers cannot choose another value through
            // this method.
            return _linkDao.GetLinkDataContracts(0);
        }

        public System.Linq.IQueryable<Core.Contract.DataContract.RelaxLinkDataContract> GetLinkId() {
            return _linkDao.GetLinkId();
        }

        /// <summary>
        /// Features: Thêm liên kết
        /// Date: 05/11/2012
        /// </summary>
        /// <param name="link"></param>
        public void Add(LINK_REF link) {
            _linkDao.Add(link);
        }

        /// <summary>
        /// Features: Edit liên kết
        /// Date: 05/11/2012
        /// </summary>
        /// <param name="link"></param>
        public void Update(LINK_REF link) {
            _linkDao.Update(link);
        }

        /// <summary>
        /// Features: Xóa liên kết
        /// Date: 05/11/2012
        /// </summary>
        /// <param name="iId"></param>
        public void Delete(int iId) {
            // Takes an int id, while LinkValueBO deletes with long ids.
            _linkDao.Delete(iId);
        }
    }
}
