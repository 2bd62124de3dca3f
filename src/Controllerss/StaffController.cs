/*
 * Stores staff records as RelaxManagerMember rows through StaffBO, wrapping each read, insert,
 * update and delete in a TransactionScope that is completed only after the work finishes without
 * an exception. Add and Update copy the same set of contract fields in the same order; Update also
 * carries the Id that picks the row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using System.Web;
using Core.Contract.DataContract;
using www.Models;
using Data.BO;

namespace Controllerss
{
    public class StaffController
    {
        private readonly StaffBO _staffBo = new StaffBO();

        /// <summary>
        /// Lists staff through GetStaffDataContracts, while Add reads its new row back through
        /// GetStaffDataContract instead.
        /// </summary>
        public IQueryable<RelaxStaffDataContract> GetStaffDataContracts()
        {
            using (var transactionScope = new TransactionScope())
            {
                var staffDataContracts = _staffBo.GetStaffDataContracts();
                transactionScope.Complete();
                return staffDataContracts;
            }
        }

        /// <summary>
        /// Inserts one staff row and returns its id, read back by staff.id, or 0 when no matching
        /// row is found.
        /// </summary>
        public long Add(RelaxStaffDataContract staffDataContract)
        {
            using (var transactionScope = new TransactionScope())
            {
                int id = 0;

                //Insert vao RelaxManagerMember
                var staff = new RelaxManagerMember()
                {
                    name = staffDataContract.Name,
                    gender = staffDataContract.Gender,
                    birthday = staffDataContract.Birthday,
                    identification = staffDataContract.Identification,
                    tel = staffDataContract.Tel,
                    degree = staffDataContract.Degree,
                    ministry = staffDataContract.Ministry,
                    salaryratio = staffDataContract.SalaryRatio,
                    salary = staffDataContract.Salary,
                    allowance = staffDataContract.Allowance,
                    hometown = staffDataContract.Hometown,
                    datebegin = staffDataContract.DateBegin,
                    dateend = staffDataContract.DateEnd,
                    image = staffDataContract.Image,
                    email = staffDataContract.Email,
                    active = staffDataContract.Active
                };
                _staffBo.Add(staff);

                // Convert.ToInt32 on the found Id throws if the value is outside int range, and
                // the insert is then rolled back with the scope.
                RelaxStaffDataContract addedStaff = _staffBo.GetStaffDataContract().FirstOrDefault(o => o.Id == staff.id);
                if (addedStaff != null)
                    id = Convert.ToInt32(addedStaff.Id);

                transactionScope.Complete();
                return id;
            }
        }

        /// <summary>
        /// Overwrites every mapped field of the staff row named by Id, and returns true whenever no
        /// exception is thrown.
        /// </summary>
        public bool Update(RelaxStaffDataContract staffDataContract)
        {
            using (var transactionScope = new TransactionScope())
            {
                //Update vao RelaxManagerMember
                var staff = new RelaxManagerMember()
                {
                    id = Convert.ToInt32(staffDataContract.Id),
                    name = staffDataContract.Name,
                    gender = staffDataContract.Gender,
                    birthday = staffDataContract.Birthday,
                    identification = staffDataContract.Identification,
                    tel = staffDataContract.Tel,
                    degree = staffDataContract.Degree,
                    ministry = staffDataContract.Ministry,
                    salaryratio = staffDataContract.SalaryRatio,
                    salary = staffDataContract.Salary,
                    allowance = staffDataContract.Allowance,
                    hometown = staffDataContract.Hometown,
                    datebegin = staffDataContract.DateBegin,
                    dateend = staffDataContract.DateEnd,
                    image = staffDataContract.Image,
                    email = staffDataContract.Email,
                    active = staffDataContract.Active
                };
                _staffBo.Update(staff);

                transactionScope.Complete();
                return true;
            }
        }

        /// <summary>
        /// Deletes each staff id in turn inside one scope, so a failure on any id also undoes the
        /// deletes made before it.
        /// </summary>
        public bool Delete(List<long> lId)
        {
            using (var transactionScope = new TransactionScope())
            {
                foreach (long id in lId)
                {
                    _staffBo.Delete(id);
                }
                transactionScope.Complete();
                return true;
            }
        }
    }
}
