using System.Linq;
using www.Core.Contract.DataContract;
using www.Data.DAO;
using www.Models;

namespace www.Data.BO {
    /// <summary>
    /// Photo references, including the view counter; every call goes to the data-access object.
    /// </summary>
    public class PhotoReBO {
        private readonly PhotoRefDAO _photoRefDao = new PhotoRefDAO();

        /// <summary>
        /// Features: Lấy photo
        /// Date: 09/01/2013
        /// </summary>
        /// <returns></returns>
        public IQueryable<RelaxPhotoDataContract> GetPhotoDataContracts() {
            // Plural and singular getters call different data-access queries; choosing the wrong
            // one gives a different set.
            return _photoRefDao.GetPhotoDataContracts();
        }

        /// <summary>
        /// Features: Lấy photo
        /// Date: 09/01/2013
        /// </summary>
        /// <returns></returns>
        public IQueryable<RelaxPhotoDataContract> GetPhotoDataContract() {
            return _photoRefDao.GetPhotoDataContract();
        }

        /// <summary>
        /// Features: Thêm photo
        /// Date: 09/01/2013
        /// </summary>
        /// <param name="photoRef"></param>
        public void Add(PHOTO_REF photoRef) {
            _photoRefDao.Add(photoRef);
        }

        /// <summary>
        /// Features: Update photo
        /// Date: 09/01/2013
        /// </summary>
        /// <param name="photoRef"></param>
        public void Update(PHOTO_REF photoRef) {
            _photoRefDao.Update(photoRef);
        }

        /// <summary>
        /// Features: Update lượt xem photo
        /// Date: 10/01/2013
        /// </summary>
        /// <param name="id"></param>
        public void UpdateView(long id) {
            // Counting views is left to the data layer; this adds no guard against repeated counts
            // from the same viewer.
            _photoRefDao.UpdateView(id);
        }

        /// <summary>
        /// Features: Xóa photo
        /// Date: 09/01/2013
        /// </summary>
        /// <param name="iId"></param>
        public void Delete(int iId) {
            // Delete takes an int while UpdateView takes a long, so ids above the int range can be
            // counted but not deleted through here.
            _photoRefDao.Delete(iId);
        }

       
    }
}
