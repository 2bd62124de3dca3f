/*
 * Forwards menu-member queries and add, update and delete calls unchanged to a single
 * MenuMemberDAO, so any validation or persistence rules live in that DAO.
 */
using System.Linq;
using Data.DAO;
using www.Models;
using Core.Contract.DataContract;

namespace Data.BO
{
    public class MenuMemberBO
    {
        /// <summary>
        /// Built once per BO and never replaced; every method uses this same instance.
        /// </summary>
        private readonly MenuMemberDAO _menuMemberDao = new MenuMemberDAO();

        /// <summary>
        /// Reads come from the DAO's GetMenuMemberDataContracts query.
        /// </summary>
        public IQueryable<RelaxMenuMemberDataContract> GetMenuMemberDataContracts()
        {
            return _menuMemberDao.GetMenuMemberDataContracts();
        }

        public void Add(RelaxMenu_ManagerMember menuManagerMember)
        {
            _menuMemberDao.Add(menuManagerMember);
        }

        public void Update(RelaxMenu_ManagerMember menuManagerMember)
        {
            _menuMemberDao.Update(menuManagerMember);
        }

        public void Delete(long iId)
        {
            _menuMemberDao.Delete(iId);
        }
    }
}
