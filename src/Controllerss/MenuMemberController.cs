/*
 * Links manager members to menus through RelaxMenu_ManagerMember rows, wrapping each read and
 * write in a TransactionScope that is completed as its last step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Contract.DataContract;
using www.Models;
using Data.BO;
using System.Transactions;

namespace Controllerss
{
    public class MenuMemberController
    {
        private readonly MenuMemberBO _menuMemberBo = new MenuMemberBO();
        
        public IQueryable<RelaxMenuMemberDataContract> GetMenuMemberDataContracts()
        {
            using (var transactionScope = new TransactionScope())
            {
                var menuMemberDataContracts = _menuMemberBo.GetMenuMemberDataContracts();
                transactionScope.Complete();
                return menuMemberDataContracts;
            }
        }

        /// <summary>
        /// Inserts one link per contract and returns the ids it can read back. A link that cannot
        /// be found after its insert is skipped, so the result can be shorter than the input and
        /// its positions need not match the input's.
        /// </summary>
        public List<long> Add(List<RelaxMenuMemberDataContract> lmenuMemberDataContract)
        {
            using (var transactionScope = new TransactionScope())
            {
                var lId = new List<long>();
                foreach (var menuMemberDataContract in lmenuMemberDataContract)
                {
                    //Insert vao RelaxMenu_ManagerMember
                    var menuMember = new RelaxMenu_ManagerMember()
                    {
                        managermemberId = Convert.ToInt32(menuMemberDataContract.MemberId),
                        menuId = Convert.ToInt32(menuMemberDataContract.MenuId),
                        active = menuMemberDataContract.Active
                    };
                    _menuMemberBo.Add(menuMember);

                    // The full link list is queried again after every insert to find the new row
                    // by menuMember.id.
                    RelaxMenuMemberDataContract addedMenuMember =
                        _menuMemberBo.GetMenuMemberDataContracts().FirstOrDefault(o => o.Id == menuMember.id);
                    if (addedMenuMember != null)
                        lId.Add(Convert.ToInt32(addedMenuMember.Id));
                }

                transactionScope.Complete();
                return lId;
            }
        }

        /// <summary>
        /// Overwrites the one link named by Id and returns true unless an exception is thrown.
        /// </summary>
        public bool Update(RelaxMenuMemberDataContract menuMemberDataContract)
        {
            using (var transactionScope = new TransactionScope())
            {
                //Update RelaxMenu_ManagerMember
                var menuMember = new RelaxMenu_ManagerMember()
                {
                    id = Convert.ToInt32(menuMemberDataContract.Id),
                    managermemberId = Convert.ToInt32(menuMemberDataContract.MemberId),
                    menuId = Convert.ToInt32(menuMemberDataContract.MenuId),
                    active = menuMemberDataContract.Active
                };
                _menuMemberBo.Update(menuMember);

                transactionScope.Complete();
                return true;
            }
        }

        /// <summary>
        /// Deletes links by their own ids inside one scope; an empty list deletes nothing and
        /// returns true.
        /// </summary>
        public bool Delete(List<long> lId)
        {
            using (var transactionScope = new TransactionScope())
            {
                foreach (long id in lId)
                {
                    _menuMemberBo.Delete(id);
                }
                transactionScope.Complete();
                return true;
            }
        }
    }
}
