/*
 * Manages user accounts, each stored as a member profile plus a login record, and wraps every read
 * and write in its own TransactionScope. Add writes the member first and then links the new login
 * to it through memberid. Update rewrites both records from one contract, and Delete walks member
 * ids and removes the login that points at each. Each method calls Complete only as its last step,
 * so an exception before it leaves the scope uncompleted and the writes inside it are rolled back
 * when the scope is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using Core.Contract.DataContract;
using Data.BO;
using www.Models;

namespace Controllerss
{
    public class LoginController
    {
        private readonly LoginBO _loginBo = new LoginBO();
        private readonly MemberBO _memberBo = new MemberBO();

        /// <summary>
        /// Returns every login as a contract, read through LoginBO.
        /// </summary>
        public IQueryable<RelaxLoginsDataContract> GetAllUser()
        {
            using (var transactionScope = new TransactionScope())
            {
                IQueryable<RelaxLoginsDataContract> getAllUser = _loginBo.GetAllUser();
                transactionScope.Complete();
                return getAllUser;
            }
        }

        /// <summary>
        /// Unlike the other list methods here, this overload asks MemberBO, not LoginBO, for the
        /// contracts matching sUserName; the matching itself happens in MemberBO.
        /// </summary>
        public IQueryable<RelaxLoginsDataContract> GetRelaxLoginsDataContracts(string sUserName)
        {
            using (var transactionScope = new TransactionScope())
            {
                IQueryable<RelaxLoginsDataContract> relaxMemberDataContracts = _memberBo.GetMemberDataContracts(sUserName);
                transactionScope.Complete();
                return relaxMemberDataContracts;
            }
        }

        /// <summary>
        /// Which logins count as client users is decided by LoginBO.GetAllClientUser.
        /// </summary>
        public IQueryable<RelaxLoginsDataContract> GetAllClientUser()
        {
            using (var transactionScope = new TransactionScope())
            {
                IQueryable<RelaxLoginsDataContract> getRelaxLoginsDataContract = _loginBo.GetAllClientUser();
                transactionScope.Complete();
                return getRelaxLoginsDataContract;
            }
        }

        public IQueryable<RelaxLoginsDataContract> GetRelaxLoginsDataContracts()
        {
            using (var transactionScope = new TransactionScope())
            {
                IQueryable<RelaxLoginsDataContract> relaxMemberDataContracts = _memberBo.GetAllMemberDataContracts();
                transactionScope.Complete();
                return relaxMemberDataContracts;
            }
        }

        /// <summary>
        /// Creates a member and its login in one scope and returns the new login id, or 0 when the
        /// inserted login cannot be found again.
        /// </summary>
        public long Add(RelaxLoginsDataContract loginsDataContract)
        {
            using (var transactionScope = new TransactionScope())
            {
                int id = 0;
                //Insert vao RelaxMember
                var member = new RelaxMember()
                {
                    name = loginsDataContract.MemberName,
                    birthday = loginsDataContract.Birthday,
                    gender = loginsDataContract.Gender,
                    hometown = loginsDataContract.Hometown,
                    degree = loginsDataContract.Degree,
                    mail = loginsDataContract.Email,
                    tel = loginsDataContract.Tel,
                    image = loginsDataContract.Image,
                    active = loginsDataContract.Active
                };

                //Insert vao RelaxLogins
                var login = new RelaxLogin()
                {
                    username = loginsDataContract.UserName,
                    password = loginsDataContract.Password,
                    active = loginsDataContract.Active,
                    role = loginsDataContract.Role
                };
                // Staffid is set only when StaffId converts to a positive int; 0 or below leaves
                // the field at its default. Convert.ToInt32 throws on non-numeric or out-of-range
                // input, which aborts the whole add.
                if (Convert.ToInt32(loginsDataContract.StaffId) > 0)
                    login.Staffid = Convert.ToInt32(loginsDataContract.StaffId);
                // The member is inserted before the login so that its id can be copied into
                // login.memberid.
                _memberBo.Add(member);

                // Finds the new member by member.id. If no row matches, memberid stays unset and
                // the login is still inserted without a member link.
                RelaxMemberDataContract relaxMemberDataContract = _memberBo.GetMbDataContracts()
                    .FirstOrDefault(o => o.Id == member.id);
                if (relaxMemberDataContract != null)
                    login.memberid = Convert.ToInt32(relaxMemberDataContract.Id);
                _loginBo.Add(login);

                // The returned id comes from re-reading the login list by login.id, so a missing
                // match returns 0 even though the insert ran; a match with Id 42 returns 42.
                RelaxLoginsDataContract addedLogin = _loginBo.GetAllUser().FirstOrDefault(o => o.Id == login.id);
                if (addedLogin != null)
                    id = Convert.ToInt32(addedLogin.Id);

                transactionScope.Complete();
                return id;
            }
        }

        /// <summary>
        /// Creates only a login, with no member, and returns its id, read back the same way as in
        /// Add. Unlike Add, Staffid is always assigned, so a StaffId of 0 is assigned as 0.
        /// </summary>
        public long AddLogin(RelaxLoginsDataContract loginsDataContract)
        {
            using (var transactionScope = new TransactionScope())
            {
                long id = 0;
                var login = new RelaxLogin()
                {
                    username = loginsDataContract.UserName,
                    password = loginsDataContract.Password,
                    active = loginsDataContract.Active,
                    Staffid = Convert.ToInt32(loginsDataContract.StaffId),
                    role = loginsDataContract.Role
                };

                _loginBo.Add(login);

                RelaxLoginsDataContract addedLogin = _loginBo.GetAllUser().FirstOrDefault(o => o.Id == login.id);
                if (addedLogin != null)
                    id = Convert.ToInt32(addedLogin.Id);

                transactionScope.Complete();
                return id;
            }
        }

        /// <summary>
        /// Rewrites the member named by MemberId and the login named by Id from the same contract,
        /// and both updates commit together or not at all. Returns true whenever no exception is
        /// thrown.
        /// </summary>
        public bool Update(RelaxLoginsDataContract loginsDataContract)
        {
            using (var transactionScope = new TransactionScope())
            {
                //Update RelaxMember
                var member = new RelaxMember()
                {
                    id = Convert.ToInt32(loginsDataContract.MemberId),
                    name = loginsDataContract.MemberName,
                    birthday = loginsDataContract.Birthday,
                    gender = loginsDataContract.Gender,
                    hometown = loginsDataContract.Hometown,
                    degree = loginsDataContract.Degree,
                    mail = loginsDataContract.Email,
                    tel = loginsDataContract.Tel,
                    image = loginsDataContract.Image,
                    active = loginsDataContract.Active
                };

                //Update RelaxLogins
                var login = new RelaxLogin()
                {
                    id = Convert.ToInt32(loginsDataContract.Id),
                    username = loginsDataContract.UserName,
                    password = loginsDataContract.Password,
                    active = loginsDataContract.Active,
                    role = loginsDataContract.Role
                };


                _memberBo.Update(member);
                _loginBo.Update(login);

                transactionScope.Complete();
                return true;
            }
        }

        /// <summary>
        /// Updates only the login fields and leaves the member record as it is.
        /// </summary>
        public bool UpdateLogin(RelaxLoginsDataContract loginsDataContract)
        {
            using (var transactionScope = new TransactionScope())
            {
                //Update RelaxLogins
                var login = new RelaxLogin()
                {
                    id = Convert.ToInt32(loginsDataContract.Id),
                    username = loginsDataContract.UserName,
                    password = loginsDataContract.Password,
                    active = loginsDataContract.Active,
                    role = loginsDataContract.Role
                };
                _loginBo.Update(login);

                transactionScope.Complete();
                return true;
            }
        }

        /// <summary>
        /// Each id in lId is a member id, not a login id: the member is deleted, then the first
        /// login whose MemberId equals that id. An empty list deletes nothing and still returns
        /// true.
        /// </summary>
        public bool Delete(List<long> lId)
        {
            using (var transactionScope = new TransactionScope())
            {
                foreach (long id in lId)
                {
                    _memberBo.Delete(id);
                    // The login list is re-read on every pass, and at most one login per member is
                    // removed; when none matches, only the member is deleted.
                    RelaxLoginsDataContract relaxLogins = _loginBo.GetAllUser().FirstOrDefault(p => p.MemberId == id);
                    if (relaxLogins != null)
                        _loginBo.Delete(Convert.ToInt32(relaxLogins.Id));
                }
                transactionScope.Complete();
                return true;
            }
        }

        /// <summary>
        /// Deletes one login by its own id and leaves the linked member in place.
        /// </summary>
        public bool DeleteLogin(long id)
        {
            using (TransactionScope transactionScope = new TransactionScope())
            {
                _loginBo.Delete(id);
                transactionScope.Complete();
                return true;
            }
        }
    }
}
