/*
 * Forwards story queries and NEWS_REF writes to one StoryRefDAO, returning DAO queries unchanged
 * so callers add their own filtering or paging.
 */
using System.Linq;
using Data.DAO;
using www.Models;
using Core.Contract.DataContract;

namespace Data.BO
{
    public class StoryRefBO
    {
        private readonly StoryRefDAO _storyRefDao = new StoryRefDAO();

        public IQueryable<RelaxStoryDataContract> GetStoryDataContracts()
        {
            return _storyRefDao.GetStoryDataContracts();
        }
        /// <summary>
        /// Each of the three queries calls its same-named DAO method; how they differ is decided
        /// wholly in the DAO.
        /// </summary>
        public IQueryable<RelaxStoryDataContract> GetStoryDataContract()
        {
            return _storyRefDao.GetStoryDataContract();
        }
        public IQueryable<RelaxStoryDataContract> GetStoryId()
        {
            return _storyRefDao.GetStoryId();
        }

        public void Add(NEWS_REF story)
        {
            _storyRefDao.Add(story);
        }

        public void Update(NEWS_REF story)
        {
            _storyRefDao.Update(story);
        }

        /// <summary>
        /// Takes a long id, while Delete takes an int.
        /// </summary>
        public void UpdateView(long id)
        {
            _storyRefDao.UpdateView(id);
        }

        public void Delete(int iId)
        {
            _storyRefDao.Delete(iId);
        }
    }
}
