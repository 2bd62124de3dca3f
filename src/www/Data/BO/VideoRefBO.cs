using System.Linq;
using www.Core.Contract.DataContract;
using www.Data.DAO;
using www.Models;

namespace www.Data.BO
{
    /// <summary>
    /// All calls go to the VideoRefDAO held in _videoRefDao, created once per instance and never
    /// replaced.
    /// </summary>
    public class VideoRefBO
    {
        private readonly VideoRefDAO _videoRefDao = new VideoRefDAO();

        public IQueryable<RelaxVideoDataContract> GetVideoDataContracts()
        {
            return _videoRefDao.GetVideoDataContracts();
        }

        /// <summary>
        /// Calls a separate DAO query from GetVideoDataContracts; both yield
        /// RelaxVideoDataContract.
        /// </summary>
        public IQueryable<RelaxVideoDataContract> GetVideoDataContract()
        {
            return _videoRefDao.GetVideoDataContract();
        }

        public void Add(VIDEO_REF videoRef)
        {
            _videoRefDao.Add(videoRef);
        }

        public void Update(VIDEO_REF videoRef)
        {
            _videoRefDao.Update(videoRef);
        }

        /// <summary>
        /// Takes a long id, while Delete takes an int.
        /// </summary>
        public void UpdateView(long id)
        {
            _videoRefDao.UpdateView(id);
        }

        public void Delete(int iId)
        {
            _videoRefDao.Delete(iId);
        }
    }
}
