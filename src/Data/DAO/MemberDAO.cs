/*
 * Reads and writes member records through one LINQ to SQL data context that lives as long as the
 * DAO instance. The query methods return deferred IQueryable projections into data contracts, so
 * no database work happens until the caller enumerates them, and the Convert calls take effect
 * only then. Add, Update and Delete each submit at once on that same context, so later queries on
 * this instance see their changes.
 */
using Core.Contract.DataContract;
using www.Models;
using System;
using System.Linq;

namespace Data.DAO
{
    public class MemberDAO
    {
        /// <summary>
        /// Shared by every method here, and the returned queries keep referring to it, so they have
        /// to be enumerated while this DAO's context is still usable.
        /// </summary>
        private readonly RelaxDataContext _context = new RelaxDataContext();

        /// <summary>
        /// Projects every member row with no join, so members who have no login are included,
        /// unlike the two joined queries below.
        /// </summary>
        public IQueryable<Core.Contract.DataContract.RelaxMemberDataContract> GetMbDataContracts()
        {
                return from c in _context.RelaxMembers
                              select new Core.Contract.DataContract.RelaxMemberDataContract
                              {
                                  Id = Convert.ToInt32(c.id),
                                  Gender = Convert.ToInt32(c.gender),
                                  Birthday = Convert.ToDateTime(c.birthday),
                                  Hometown = c.hometown,
                                  Degree = c.degree,
                                  Email = c.mail,
                                  Tel = c.tel,
                                  Image = c.image,
                                  Active = Convert.ToInt32(c.active),
                              };
        }


        /// <summary>
        /// Inner join on memberid: a member with no login is dropped, and a member with two logins
        /// appears twice. Id is the login's id, while MemberId is the member's.
        /// </summary>
        public IQueryable<Core.Contract.DataContract.RelaxLoginsDataContract> GetMemberDataContracts()
        {
                return from c in _context.RelaxMembers
                              join u in _context.RelaxLogins
                                   on c.id equals u.memberid
                              select new Core.Contract.DataContract.RelaxLoginsDataContract
                              {
                                  Id = Convert.ToInt32(u.id),
                                  MemberId = Convert.ToInt32(c.id),
                                  MemberName = c.name,
                                  UserName = u.username,
                                  Password = u.password,
                                  Gender = Convert.ToInt32(c.gender),
                                  Birthday = Convert.ToDateTime(c.birthday),
                                  Hometown = c.hometown,
                                  Degree = c.degree,
                                  Email = c.mail,
                                  Tel = c.tel,
                                  Image = c.image,
                                  Active = Convert.ToInt32(c.active),
                              };
        }

        public IQueryable<Core.Contract.DataContract.RelaxLoginsDataContract> GetMemberDataContracts(string sUsername)
        {
            return from c in _context.RelaxMembers
                          join u in _context.RelaxLogins.Where(l => l.username == sUsername)
                               on c.id equals u.memberid
                          select new Core.Contract.DataContract.RelaxLoginsDataContract
                          {
                              Id = Convert.ToInt32(u.id),
                              MemberId = Convert.ToInt32(c.id),
                              MemberName = c.name,
                              UserName = u.username,
                              Password = u.password,
                              Gender = Convert.ToInt32(c.gender),
                              Birthday = Convert.ToDateTime(c.birthday),
                              Hometown = c.hometown,
                              Degree = c.degree,
                              Email = c.mail,
                              Tel = c.tel,
                              Image = c.image,
                              Active = Convert.ToInt32(c.active),
                          };
        }


        public void Add(RelaxMember member)
        {
            // InsertOnSubmit only queues the row; SubmitChanges writes it, so it exists in the
            // database once Add returns.
            _context.RelaxMembers.InsertOnSubmit(member);
            _context.SubmitChanges();
        }

        public void Update(RelaxMember member)
        {
            // Copies the listed fields from a possibly detached member onto the tracked row with
            // the same id; the id is only used for lookup. If no row matches, nothing is saved and
            // no error is raised.
            var items = _context.RelaxMembers.Where(c => c.id == member.id);
            if (items.Any())
            {
                var item = items.FirstOrDefault();
                if (item != null)
                {
                    item.name = member.name;                    
                    item.gender = member.gender;
                    item.hometown = member.hometown;
                    item.birthday = member.birthday;
                    item.degree = member.degree;
                    item.mail = member.mail;
                    item.tel = member.tel;
                    item.image = member.image;
                    item.active = member.active;
                }
                // The context compares the tracked row with the values it loaded, so only the
                // fields that actually changed are written.
                _context.SubmitChanges();
            }                
        }

        public void Delete(long iId)
        {
            // Deleting an id that matches no row is a silent no-op, because the Any check skips
            // both DeleteOnSubmit and SubmitChanges.
            var items = _context.RelaxMembers.Where(c => c.id == iId);
            if (items.Any())
            {            
                _context.RelaxMembers.DeleteOnSubmit(items.FirstOrDefault());
                _context.SubmitChanges();
            }
        }
    }
}
