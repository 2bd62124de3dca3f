using System.Linq;
using Data.DAO;
using www.Models;
using Core.Contract.DataContract;

namespace Data.BO
{
    /// <summary>
    /// Forwards to a StoryRefDAO created per instance, and arguments are not validated here.
    /// </summary>
    public class StoryRefBO
    {
        private readonly StoryRefDAO _newRefDao = new StoryRefDAO();

        public IQueryable<RelaxStoryDataContract> GetStoryDataContracts()
        {
            return _newRefDao.GetStoryDataContracts();
        }
        public IQueryable<RelaxStoryDataContract> GetStoryDataContract()
        {
            return _newRefDao.GetStoryDataContract();
        }
        public IQueryable<RelaxStoryDataContract> GetStoryId()
        {
            return _newRefDao.GetStoryId();
        }

        public void Add(NEWS_REF story)
        {
            _newRefDao.Add(story);
        }

        public void Update(NEWS_REF story)
        {
            _newRefDao.Update(story);
        }

        /// <summary>
        /// View counting takes a long id, whereas Delete takes an int.
        /// </summary>
        public void UpdateView(long id)
        {
            _newRefDao.UpdateView(id);
        }

        public void Delete(int iId)
        {
            _newRefDao.Delete(iId);
        }
    }
}
