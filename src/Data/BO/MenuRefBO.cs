/*
 * Forwards menu queries and writes to one MenuRefDAO, adding no logic of its own.
 */
using System.Linq;
using Data.DAO;
using www.Models;
using Core.Contract.DataContract;

namespace Data.BO
{
    public class MenuRefBO
    {
        private readonly MenuRefDAO _menuDao = new MenuRefDAO();

        public IQueryable<RelaxMenuDataContract> GetAllMenuDataContracts()
        {
            // The names differ here: this returns the DAO's GetAllMenu query unchanged.
            return _menuDao.GetAllMenu();
        }

        public IQueryable<RelaxMenuDataContract> GetMenuId()
        {
            return _menuDao.GetMenuId();
        }

        public void Add(MENU_REF menu)
        {
            _menuDao.Add(menu);
        }

        public void Update(MENU_REF menu)
        {
            _menuDao.Update(menu);
        }

        /// <summary>
        /// Takes an int id, where the member and menu-member wrappers take long.
        /// </summary>
        public void Delete(int iId)
        {
            _menuDao.Delete(iId);
        }
    }
}
