using Data.DAO;
using www.Models;

namespace Data.BO {
    /// <summary>
    /// Per-language advert values are keyed by id together with language code.
    /// </summary>
    public class AdvertiseValueBO {
        private readonly AdvertiseValueDAO DAO = new AdvertiseValueDAO();

        /// <summary>
        /// Features: Thêm quảng cáo
        /// Date: 10/02/2013
        /// </summary>
        /// <param name="advertise"></param>
        public void Add(ADVERTISE_VALUE advertise) {
            DAO.Add(advertise);
        }

        /// <summary>
        /// Features: Update quảng cáo
        /// Date: 10/02/2013
        /// </summary>
        /// <param name="advertise"></param>
        public bool Update(ADVERTISE_VALUE advertise) {
            // Returns the data layer's result as is; callers should check it instead of assuming
            // success.
            return DAO.Update(advertise);

        }

        /// <summary>
        /// Features: Xóa quảng cáo
        /// Date: 10/02/2013
        /// </summary>
        /// <param name="iId"></param>
        /// <param name="iLanguageCode"></param>
        public void Delete(long iId, long iLanguageCode) {
            // Needs the language code as well, because one id can carry a value for each language.
            DAO.Delete(iId, iLanguageCode);

        }
    }
}
