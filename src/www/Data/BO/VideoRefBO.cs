using System.Linq;
using www.Core.Contract.DataContract;
using www.Data.DAO;
using www.Models;

namespace www.Data.BO
{
    /// <summary>
    /// All calls go to the VideoRefDAO held in _photoRefDao, created once per instance and never
    /// replaced.
    /// </summary>
    public class VideoRefBO
    {
        private readonly VideoRefDAO _photoRefDao = new VideoRefDAO();

        public IQueryable<RelaxVideoDataContract> GetVideoDataContracts()
        {
            return _photoRefDao.GetVideoDataContracts();
        }

        public IQueryable<RelaxVideoDataContract> GetVideoDataContract()
        {
            return _photoRefDao.GetVideoDataContract();
        }

        public void Add(VIDEO_REF videoRef)
        {
            _photoRefDao.Add(videoRef);
        }

        public void Update(VIDEO_REF videoRef)
        {
            _photoRefDao.Update(videoRef);
        }

        /// <summary>
        /// Takes a long id, while Delete takes an int.
        /// </summary>
        public void UpdateView(long id)
        {
            _photoRefDao.UpdateView(id);
        }

        public void Delete(int iId)
        {
            _photoRefDao.Delete(iId);
        }
    }
}
