/*
 * Reads and writes staff records through one LINQ to SQL data context that is created with each
 * StaffDAO instance. The two read methods return deferred queries that project staff rows, with or
 * without their login, into RelaxStaffDataContract objects, and nothing runs until a caller
 * enumerates them. Add, Update and Delete change entities tracked by that shared context and call
 * SubmitChanges before returning, so each write is committed within its own call.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using www.Models;
using Core.Contract.DataContract;

namespace Data.DAO
{
    public class StaffDAO
    {

		/// <summary>
		/// Returns one row per staff and login pair, filling LoginId and UserName from the login
		/// table as well as the staff columns.
		/// </summary>
		public IQueryable<RelaxStaffDataContract> GetStaffDataContracts()
		{
            // This is an inner join, so a staff member with no matching login row is left out. A
            // member with two logins yields two rows.
            var query = from p in _context.RelaxManagerMembers
                        join l in _context.RelaxLogins on p.id equals l.Staffid
                        select new RelaxStaffDataContract()
                        {
                            Id = Convert.ToInt32(p.id),
                            Image = p.image,
                            Gender = Convert.ToInt32(p.gender),
                            Birthday = Convert.ToDateTime(p.birthday),
                            Identification = Convert.ToInt32(p.identification),
                            Tel = p.tel,
                            Degree = p.degree,
                            Ministry = p.ministry,
                            SalaryRatio = Convert.ToDouble(p.salaryratio),
                            Salary = Convert.ToDouble(p.salary),
                            Allowance = Convert.ToDouble(p.allowance),
                            Hometown = p.hometown,
                            DateBegin = Convert.ToDateTime(p.datebegin),
                            DateEnd = Convert.ToDateTime(p.dateend),
                            Email = p.email,
                            Active = Convert.ToInt32(p.active),
                            Name = p.name,
                            LoginId = Convert.ToInt32(l.id),
                            UserName = l.username
                        };
            // Distinct removes only rows whose projected values are all equal. Two logins of the
            // same staff member keep separate rows because their LoginId differs.
            return query.Distinct();
		}

		/// <summary>
		/// Projects every staff row with the same mapping as GetStaffDataContracts but without the
		/// login join, so LoginId and UserName are left at their defaults.
		/// </summary>
		public IQueryable<RelaxStaffDataContract> GetStaffDataContract()
		{
            return from p in _context.RelaxManagerMembers
                        select new RelaxStaffDataContract()
                        {
                            Id = Convert.ToInt32(p.id),
                            Image = p.image,
                            Gender = Convert.ToInt32(p.gender),
                            Birthday = Convert.ToDateTime(p.birthday),
                            Identification = Convert.ToInt32(p.identification),
                            Tel = p.tel,
                            Degree = p.degree,
                            Ministry = p.ministry,
                            SalaryRatio = Convert.ToDouble(p.salaryratio),
                            Salary = Convert.ToDouble(p.salary),
                            Allowance = Convert.ToDouble(p.allowance),
                            Hometown = p.hometown,
                            DateBegin = Convert.ToDateTime(p.datebegin),
                            DateEnd = Convert.ToDateTime(p.dateend),
                            Email = p.email,
                            Active = Convert.ToInt32(p.active),
                            Name = p.name
                        };
		}

        /// <summary>
        /// The caller's entity is attached to the shared context, and SubmitChanges inserts it at
        /// once.
        /// </summary>
        public void Add(RelaxManagerMember managerMember)
        {
            _context.RelaxManagerMembers.InsertOnSubmit(managerMember);
            _context.SubmitChanges();
        }

		/// <summary>
		/// Copies the editable columns from staffRef onto the stored row whose id matches. If no
		/// row matches, nothing is written and no error is raised.
		/// </summary>
		public void Update(RelaxManagerMember staffRef)
		{
            var query = _context.RelaxManagerMembers.Where(m => m.id == staffRef.id);
            // Any and FirstOrDefault each execute the query separately against the database.
            if (query.Any())
            {
                var staff = query.FirstOrDefault();
                if (staff != null)
                {
                    // The id is not copied, since it is only used to find the row. The fetched
                    // entity is tracked by the context, so changing its properties is enough for
                    // SubmitChanges to write them.
                    staff.active = staffRef.active;
                    
                    staff.image = staffRef.image;
                    staff.gender = staffRef.gender;
                    staff.birthday = staffRef.birthday;
                    staff.identification = staffRef.identification;
                    staff.tel = staffRef.tel;
                    staff.degree = staffRef.degree;
                    staff.ministry = staffRef.ministry;
                    staff.salaryratio = staffRef.salaryratio;
                    staff.salary = staffRef.salary;
                    staff.allowance = staffRef.allowance;
                    staff.hometown = staffRef.hometown;
                    staff.datebegin = staffRef.datebegin;
                    staff.dateend = staffRef.dateend;
                    staff.email = staffRef.email;
                    staff.name = staffRef.name;
                    _context.SubmitChanges();
                }
            }
		}

		/// <summary>
		/// Removes the staff row with the given id. An unknown id leaves the table unchanged.
		/// </summary>
		public void Delete(long iId)
		{
            RelaxManagerMember staff = _context.RelaxManagerMembers.FirstOrDefault(m => m.id == iId);
            if (staff != null)
            {
                _context.RelaxManagerMembers.DeleteOnSubmit(staff);
                _context.SubmitChanges();
            }
		}

        /// <summary>
        /// One context serves every method for the life of this object, so entities loaded or added
        /// in one call stay tracked in later calls.
        /// </summary>
        private readonly RelaxDataContext _context = new RelaxDataContext();
    }
}
