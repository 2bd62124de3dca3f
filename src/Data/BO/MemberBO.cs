/*
 * Passes member reads and writes straight through to one MemberDAO without checks of its own;
 * query results come back as the DAO's IQueryable, unchanged.
 */
using System.Linq;
using Core.Contract.DataContract;
using Data.DAO;
using www.Models;

namespace Data.BO
{
    public class MemberBO
    {
        /// <summary>
        /// One DAO per BO instance, used by every method.
        /// </summary>
        private readonly MemberDAO _memberDao = new MemberDAO();

        public IQueryable<RelaxMemberDataContract> GetMbDataContracts()
        {
            return _memberDao.GetMbDataContracts();
        }

        public IQueryable<RelaxLoginsDataContract> GetMemberDataContracts(string sUsername)
        {
            return _memberDao.GetMemberDataContracts(sUsername);
        }
        /// <summary>
        /// Uses the DAO overload without a username, where GetMemberDataContracts passes sUsername
        /// on.
        /// </summary>
        public IQueryable<RelaxLoginsDataContract> GetAllMemberDataContracts()
        {
            return _memberDao.GetMemberDataContracts();
        }

        public void Add(RelaxMember member)
        {
            _memberDao.Add(member);
        }

        public void Update(RelaxMember member)
        {
            _memberDao.Update(member);
        }

        public void Delete(long iId)
        {
            _memberDao.Delete(iId);
        }
    }
}
