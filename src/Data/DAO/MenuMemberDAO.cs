/*
 * Reads and writes the rows that link a menu to a login member through a LINQ to SQL data context
 * that each instance keeps. The read query joins each link row to its login to get the username.
 * Add, update and delete each submit their change at once.
 */
using System;
using System.Linq;

using Core.Contract.DataContract;

using www.Models;

namespace Data.DAO
{
    public class MenuMemberDAO
    {
        /// <summary>
        /// Queries returned by the read method run against this context when they are enumerated,
        /// so the DAO must still be alive at that point.
        /// </summary>
        readonly RelaxDataContext _context = new RelaxDataContext();

        public IQueryable<RelaxMenuMemberDataContract> GetMenuMemberDataContracts()
        {
            // An inner join leaves out any link row whose managermemberId matches no login id.
            // Distinct compares every projected field, Id included, so rows with different ids
            // stay separate.
            return (from v in _context.RelaxMenu_ManagerMembers
                             join b in _context.RelaxLogins on v.managermemberId equals b.id
                             select new RelaxMenuMemberDataContract
                                        {
                                            Id = Convert.ToInt32(v.id),
                                            Active = Convert.ToInt32(v.active),
                                            MemberId = Convert.ToInt32(v.managermemberId),
                                            MenuId = Convert.ToInt32(v.menuId),
                                            MemberName = b.username
                                        }).Distinct();
        }

        public void Add(RelaxMenu_ManagerMember menuManagerMember)
        {
            _context.RelaxMenu_ManagerMembers.InsertOnSubmit(menuManagerMember);
            _context.SubmitChanges();
        }

        public void Update(RelaxMenu_ManagerMember menuManagerMember)
        {
            // The lookup is by id alone, and with no match nothing is written. Only active, menuId
            // and managermemberId are copied, so id never changes.
            IQueryable<RelaxMenu_ManagerMember> items = from m in _context.RelaxMenu_ManagerMembers.Where(m => m.id == menuManagerMember.id) select m;
            if (items.Any())
            {
                RelaxMenu_ManagerMember member = items.FirstOrDefault();
                if (member != null)
                {
                    member.active = menuManagerMember.active;
                    member.menuId = menuManagerMember.menuId;
                    member.managermemberId = menuManagerMember.managermemberId;
                    _context.SubmitChanges();
                }
            }
        }

        public void Delete(long iId)
        {
            // An unknown id does nothing rather than raising an error.
            IQueryable<RelaxMenu_ManagerMember> items = from m in _context.RelaxMenu_ManagerMembers.Where(m => m.id == iId) select m;
            if (items.Any())
            {
                _context.RelaxMenu_ManagerMembers.DeleteOnSubmit(items.FirstOrDefault());
                _context.SubmitChanges();
            }
        }
    }
}
