/*
 * Forwards staff queries and RelaxManagerMember writes unchanged to one StaffDAO held for the
 * lifetime of the BO.
 */
using System.Linq;
using Data.DAO;
using www.Models;
using Core.Contract.DataContract;

namespace Data.BO
{
    public class StaffBO
    {
        private readonly StaffDAO _staffRefDao = new StaffDAO();

        public IQueryable<RelaxStaffDataContract> GetStaffDataContracts()
        {
            return _staffRefDao.GetStaffDataContracts();
        }
        /// <summary>
        /// Differs from GetStaffDataContracts only by the DAO method it calls; both return
        /// RelaxStaffDataContract queries as given.
        /// </summary>
        public IQueryable<RelaxStaffDataContract> GetStaffDataContract()
        {
            return _staffRefDao.GetStaffDataContract();
        }

        public void Add(RelaxManagerMember staff)
        {
            _staffRefDao.Add(staff);
        }

        public void Update(RelaxManagerMember staff)
        {
            _staffRefDao.Update(staff);
        }

        public void Delete(long iId)
        {
            _staffRefDao.Delete(iId);
        }
    }
}
