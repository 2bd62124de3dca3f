/*
 * Reads and writes login records through a data context that each instance creates and keeps. The
 * three query methods turn login rows into RelaxLoginsDataContract objects, with null member,
 * staff and role ids becoming 0. They return deferred queries that run only when enumerated, so
 * the DAO must still be alive when they are used. Add, Update and Delete each save their change at
 * once with SubmitChanges.
 */
using System;
using System.Linq;
using Core.Contract.DataContract;
using www.Models;

namespace Data.DAO
{
    public class LoginDAO
    {
        /// <summary>
        /// Update and Delete load rows through this same context, so SubmitChanges writes back only
        /// the changes made to those tracked rows.
        /// </summary>
        private readonly RelaxDataContext _context = new RelaxDataContext();

        public IQueryable<RelaxLoginsDataContract> GetAllUser()
        {
            var loginInfos = _context.RelaxLogins;
            // Email is looked up in RelaxManagerMembers by Staffid and is null when no staff
            // member matches.
            return loginInfos.Select(l => new RelaxLoginsDataContract { Id = Convert.ToInt32(l.id), Active = Convert.ToInt32(l.active), MemberId = Convert.ToInt32(l.memberid ?? 0), UserName = l.username, Password = l.password, StaffId = Convert.ToInt32(l.Staffid ?? 0), Role = Convert.ToInt32(l.role ?? 0), Email = _context.RelaxManagerMembers.Where(s => s.id == l.Staffid).Select(s => s.email).FirstOrDefault() });
            
        }

        public IQueryable<RelaxLoginsDataContract> GetAllClientUser()
        {
            Table<RelaxLogin> LoginInfos = _context.RelaxLogins;
            Table<RelaxMember> MemberInfos = _context.RelaxMembers;
            // This is an inner join on memberid, so logins whose memberid is null or has no
            // matching member are left out.
            return LoginInfos.Join(MemberInfos, 
                l => l.memberid, 
                m => m.id,(l, m) => new 
                    RelaxLoginsDataContract { Id = Convert.ToInt32(l.id), Active = Convert.ToInt32(l.active), MemberId = Convert.ToInt32(l.memberid ?? 0), UserName = l.username, Password = l.password, Image = m.image, MemberName = m.name, Role = Convert.ToInt32(l.role ?? 0) });
        }

        public IQueryable<RelaxLoginsDataContract> GetLoginsDataContracts(int iActive)
        {
            var loginInfos = _context.RelaxLogins.Where(n => n.active == iActive);
            return loginInfos.Select(l => new RelaxLoginsDataContract { Id = Convert.ToInt32(l.id), Active = Convert.ToInt32(l.active), MemberId = Convert.ToInt32(l.memberid ?? 0), UserName = l.username, Password = l.password, Role = Convert.ToInt32(l.role ?? 0)});

        }

        public void Add(RelaxLogin login)
        {
            _context.RelaxLogins.InsertOnSubmit(login);
            _context.SubmitChanges();
        }

        public void Update(RelaxLogin login)
        {
            var itemChange = from l in _context.RelaxLogins
                             where l.id == login.id
                             select l;

            if (itemChange.Any())
            {
                var result = itemChange.FirstOrDefault();
                if (result != null)
                {
                    result.active = login.active;
                    result.role = login.role;
                    // A null or empty password keeps the stored one, so active and role can be
                    // changed without resending it.
                    if (!string.IsNullOrEmpty(login.password))
                    {
                        result.password = login.password;
                    }
                    _context.SubmitChanges();
                }
            }
        }

        public void Delete(long iId)
        {
            var logins = from l in _context.RelaxLogins
                         where l.id == iId
                         select l;

            // An unknown id does nothing and does not throw.
            if(logins.Any())
            {
                _context.RelaxLogins.DeleteOnSubmit(logins.FirstOrDefault());
                _context.SubmitChanges();
            }          
        }
    }
}
