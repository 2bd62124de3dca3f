/*
 * Adds, edits, lists and deletes contact records, each a single flat row with no per-language
 * part. Each method maps the data contract onto a CONTACT entity field by field and calls
 * ContactBO inside a TransactionScope that is completed only after the call succeeds. Add reads
 * the stored record back to report its id.
 */
using System.Collections.Generic;
using System.Linq;
using Core.Contract.DataContract;
using Data.BO;
using www.Models;
using System;
using System.Transactions;

namespace Controllerss
{
    public class ContactController
    {
        /// <summary>
        /// The one business object used by every method; it is created with the controller and
        /// never replaced.
        /// </summary>
        readonly ContactBO _contactBo = new ContactBO();

        /// <summary>
        /// Lấy Contact
        /// </summary>
        /// <returns></returns>
        public IQueryable<RelaxContactDataContract> GetContactDataContracts()
        {
            using (var scope = new TransactionScope())
            {
                var result = _contactBo.GetAllContactDataContracts();
                scope.Complete();
                return result;
            }
        }
        /// <summary>
        /// Hàm thêm Contact
        /// </summary>
        /// <param name="contactDataContract"></param>
        /// <returns></returns>
        public long Add(RelaxContactDataContract contactDataContract)
        {
            using (var scope = new TransactionScope())
            {
                int result = 0;
                // Email on the contract maps to mail on the entity, and the other fields keep
                // matching names. No value is checked or converted here.
                var contactRef = new CONTACT
                {
                    name = contactDataContract.Name,
                    company = contactDataContract.Company,
                    address = contactDataContract.Address,
                    tel = contactDataContract.Tel,
                    mail = contactDataContract.Email,
                    title = contactDataContract.Title,
                    detail = contactDataContract.Detail,
                    decription = contactDataContract.Decription,
                    date = contactDataContract.Date,
                    isanswer = contactDataContract.IsAnswer,
                    type = contactDataContract.Type,
                    active = contactDataContract.Active
                };
                _contactBo.Add(contactRef);

                // The new record is found by matching contactRef.id against
                // GetAllContactDataContracts(). When nothing matches, result stays 0 and the
                // method still completes and returns 0.
                var addedContact = _contactBo.GetAllContactDataContracts().FirstOrDefault(o => o.Id == contactRef.id);
                if (addedContact != null)
                {
                    // Convert.ToInt32 throws OverflowException if the id does not fit in an int,
                    // and the scope is then left uncompleted.
                    result = Convert.ToInt32(addedContact.Id);
                }

                scope.Complete();

                return result;
            }
        }

        /// <summary>
        /// Hàm Update Contact
        /// </summary>
        /// <param name="contactDataContract"></param>
        /// <returns></returns>
        public bool Update(RelaxContactDataContract contactDataContract)
        {
            using (var scope = new TransactionScope())
            {
                // Every field is overwritten from the contract, so a field left null or default on
                // the contract is written that way too.
                var contactRef = new CONTACT
                {
                    id = Convert.ToInt32(contactDataContract.Id),
                    name = contactDataContract.Name,
                    company = contactDataContract.Company,
                    address = contactDataContract.Address,
                    tel = contactDataContract.Tel,
                    mail = contactDataContract.Email,
                    title = contactDataContract.Title,
                    detail = contactDataContract.Detail,
                    decription = contactDataContract.Decription,
                    date = contactDataContract.Date,
                    isanswer = contactDataContract.IsAnswer,
                    type = contactDataContract.Type,
                    active = contactDataContract.Active
                };
                _contactBo.Update(contactRef);
                scope.Complete();
                // Always true when it returns; a failing Update surfaces as an exception, not as
                // false.
                return true;
            }
        }

        /// <summary>
        /// Hàm Delete Contact
        /// </summary>
        /// <param name="lId"></param>
        /// <returns></returns>
        public bool Delete(List<long> lId)
        {
            using (var scope = new TransactionScope())
            {
                //Delete Contact
                foreach (var iId in lId)
                {
                    // Contacts are deleted one id at a time inside the same scope, so an exception
                    // on a later id also undoes the earlier deletes.
                    _contactBo.Delete(iId);
                }

                scope.Complete();

                return true;
            }
        }

    }
}
