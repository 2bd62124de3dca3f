using Data.DAO;
using www.Models;

namespace Data.BO {
    /// <summary>
    /// Memes go straight to the meme data-access object.
    /// </summary>
    public class RageComic_MemeBO {
        private readonly RageComic_MemeDAO _memeDao = new RageComic_MemeDAO();

        /// <summary>
        /// Features: Lấy meme
        /// Date: 10/01/2013
        /// </summary>
        /// <returns></returns>
        public System.Linq.IQueryable<Core.Contract.DataContract.RelaxRagcomicMemeDataContract> GetRagcomicMemeDataContracts() {
            // This method's name keeps the Ragcomic spelling, which differs from the class name,
            // so look it up by the spelling used here.
            return _memeDao.GetRelaxRagcomicMemeDataContracts();
        }

        /// <summary>
        /// Features: Thêm meme
        /// Date: 10/01/2013
        /// </summary>
        /// <param name="memeRagcomic"></param>
        public void Add(MEME_RAGCOMIC memeRagcomic) {
            _memeDao.Add(memeRagcomic);
        }

        /// <summary>
        /// Features: Update meme
        /// Date: 10/01/2013
        /// </summary>
        /// <param name="memeRagcomic"></param>
        public void Update(MEME_RAGCOMIC memeRagcomic) {
            _memeDao.Update(memeRagcomic);
        }

        /// <summary>
        /// Features: Xóa meme
        /// Date: 10/01/2013
        /// </summary>
        /// <param name="iId"></param>
        public void Delete(long iId) {
            // Takes a long id and gives no result, so the caller cannot tell whether a row was
            // removed.
            _memeDao.Delete(iId);
        }
    }
}
