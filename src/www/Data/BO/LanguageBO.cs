using System.Linq;
using www.Core.Contract.DataContract;
using www.Data.DAO;

namespace www.Data.BO {
    /// <summary>
    /// Read-only: languages are only listed here, never added or changed.
    /// </summary>
    public class LanguageBO {
        private readonly LanguageDAO _languageDao = new LanguageDAO();

        /// <summary>
        /// Features: Lấy danh sách ngôn ngữ 
        /// Date: 06/12/2012
        /// </summary>
        /// <returns></returns>
        public IQueryable<RelaxLanguageDataContract> GetLanguageDataContracts() {
            // Gives the query unexecuted, so each enumeration goes to the data source again.
            return _languageDao.GetLanguageDataContracts();
        }
    }
}
