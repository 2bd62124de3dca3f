/*
 * Forwards VIDEO_VALUE writes to one VideoValueDAO; it exposes no queries.
 */
using www.Data.DAO;
using www.Models;

namespace www.Data.BO
{
    public class VideoValueBO
    {
        private readonly VideoValueDAO _videoValueDao = new VideoValueDAO();

        public void Add(VIDEO_VALUE videoValue)
        {
            _videoValueDao.Add(videoValue);
        }

        /// <summary>
        /// Returns the DAO's bool result unchanged; Add and Delete report nothing.
        /// </summary>
        public bool Update(VIDEO_VALUE videoValue)
        {
            return _videoValueDao.Update(videoValue);
        }
       
        public void Delete(long iId, long iLanguageCode)
        {
            _videoValueDao.Delete(iId, iLanguageCode);
        }
    }
}
