using Data.DAO;
using www.Models;

namespace Data.BO {
    /// <summary>
    /// Passes advert records straight to its own data-access object, adding no checks of its own;
    /// every rule on the data lives in that object.
    /// </summary>
    public class AdvertiseRefBO {
        private readonly AdvertiseRefDAO DAO = new AdvertiseRefDAO();

        /// <summary>
        /// Lấy data item
        /// </summary>
        /// <returns></returns>
        public System.Linq.IQueryable<Core.Contract.DataContract.RelaxAdvertiseDataContract> GetAdvertiseDataContracts() {
            // The query comes back unexecuted, so filters the caller adds run in the data layer
            // when enumerated.
            return DAO.GetData();
        }

        /// <summary>
        /// Features: Hiển thị quảng cáo mặt trang web theo ngày
        /// Date: 06/01/2013
        /// </summary>
        /// <returns></returns>
        public System.Linq.IQueryable<Core.Contract.DataContract.RelaxAdvertiseDataContract> GetDataItem() {
            // A separate query from GetData, kept apart so callers choose which set they want.
            return DAO.GetDataItem();
        }

        /// <summary>
        /// Features: Thêm quảng cáo
        /// Date: 06/01/2013
        /// </summary>
        /// <param name="advertise"></param>
        public void Add(ADVERTISE_REF advertise) {
            DAO.Add(advertise);
        }

        /// <summary>
        /// Features: Sửa quảng cáo
        /// Date: 06/01/2013
        /// </summary>
        /// <param name="advertise"></param>
        public void Update(ADVERTISE_REF advertise) {
            DAO.Update(advertise);
        }

        /// <summary>
        /// Features: Xóa quảng cáo
        /// Date: 06/01/2013
        /// </summary>
        /// <param name="iId"></param>
        public void Delete(int iId) {
            // The id is an int here, while the per-language value classes take long ids.
            DAO.Delete(iId);
        }
    }
}
