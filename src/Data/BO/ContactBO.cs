using Data.DAO;
using www.Models;

namespace Data.BO {
    /// <summary>
    /// Contact handling goes through a single data-access object built with this instance.
    /// </summary>
    public class ContactBO {
        private readonly ContactDAO _contactDao = new ContactDAO();

        /// <summary>
        /// Features:  Lấy danh sách contact
        /// Date: 13/01/2013
        /// </summary>
        /// <returns></returns>
        public System.Linq.IQueryable<Core.Contract.DataContract.RelaxContactDataContract> GetAllContactDataContracts() {
            return _contactDao.GetContactDataContracts();
        }

        /// <summary>
        /// Features: Thêm contact
        /// Date: 13/01/2013
        /// </summary>
        /// <param name="contact"></param>
        public void Add(CONTACT contact) {
            _contactDao.Add(contact);
        }

        /// <summary>
        /// Features: Update contact
        /// Date: 13/01/2013
        /// </summary>
        /// <param name="contact"></param>
        public void Update(CONTACT contact) {
            _contactDao.Update(contact);
        }

        /// <summary>
        /// Features: Xóa contact
        /// Date: 13/01/2013
        /// </summary>
        /// <param name="iId"></param>
        public void Delete(long iId) {
            // Contact ids are long, unlike the int ids of advert and category references.
            _contactDao.Delete(iId);
        }
    }
}
