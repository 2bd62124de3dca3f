using Data.DAO;
using www.Models;

namespace Data.BO {
    /// <summary>
    /// User accounts: listing, adding, updating and deleting go straight to the login data-access
    /// object.
    /// </summary>
    public class LoginBO {
        private readonly LoginDAO _loginDao = new LoginDAO();

        /// <summary>
        /// Features: Lấy danh sách tài khoản
        /// Date: 20/11/2012
        /// </summary>
        /// <returns></returns>
        public System.Linq.IQueryable<Core.Contract.DataContract.RelaxLoginsDataContract> GetAllUser() {
            // Every account, as a query that runs only on enumeration.
            return _loginDao.GetAllUser();
        }
        /// <summary>
        /// Features: Get All Client User
        /// </summary>
        /// <returns></returns>
        public System.Linq.IQueryable<Core.Contract.DataContract.RelaxLoginsDataContract> GetAllClientUser() {
            // A second query kept apart from GetAllUser, so callers choose which set of accounts
            // they get.
            return _loginDao.GetAllClientUser();
        }
        /// <summary>
        /// Features: Thêm tài khoản
        /// Date: 20/11/2012
        /// </summary>
        /// <param name="login"></param>
        public void Add(RelaxLogin login) {
            // Stores the account as given; no checks on the login happen at this layer.
            _loginDao.Add(login);
        }
        /// <summary>
        /// Features: Cập nhật tài khoản
        /// Date: 20/11/2012
        /// </summary>
        /// <param name="login"></param>
        public void Update(RelaxLogin login) {
            _loginDao.Update(login);
        }
        /// <summary>
        /// Features: Xóa tài khoản
        /// Date: 20/11/2012
        /// </summary>
        /// <param name="iId"></param>

        public void Delete(long iId) {
            // Deletes by long id and returns nothing, so a missing account is not reported here.
            _loginDao.Delete(iId);
        }

    }
}
