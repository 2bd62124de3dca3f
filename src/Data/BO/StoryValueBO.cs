using Data.DAO;
using www.Models;

namespace Data.BO {
    /// <summary>
    /// Story values stored as NEWS_VALUE, through the value data-access object.
    /// </summary>
    public class StoryValueBO {
        private readonly StoryValueDAO _storyValueDao = new StoryValueDAO();

        /// <summary>
        /// Features: Thêm tin
        /// Date: 08/01/2013
        /// </summary>
        /// <param name="story"></param>
        public void Add(NEWS_VALUE story) {
            _storyValueDao.Add(story);
        }

        /// <summary>
        /// Features: Sửa tin
        /// Date: 08/01/2013
        /// </summary>
        /// <param name="story"></param>
        public bool Update(NEWS_VALUE story) {
            // Passes the data layer's success flag through unchanged.
            return _storyValueDao.Update(story);
        }

        /// <summary>
        /// Features: Xóa tin
        /// Date: 08/01/2013
        /// </summary>
        /// <param name="iId"></param>
        /// <param name="iLanguageCode"></param>
        public void Delete(long iId, long iLanguageCode) {
            // Language code is part of the key, so one call removes a single translation.
            _storyValueDao.Delete(iId, iLanguageCode);
        }
    }
}
