/*
 * Reads, adds, updates and deletes contact records through one LINQ to SQL context that each
 * instance creates for itself. The reader returns an unexecuted query whose columns are converted
 * into a data contract, and the mail column becomes Email. Update and Delete first find the stored
 * row by id. They do nothing if it is absent, and otherwise submit the change at once.
 */
using System;
using System.Linq;
using Core.Contract.DataContract;
using www.Models;

namespace Data.DAO
{
    public class ContactDAO
    {
        private readonly RelaxDataContext _context = new RelaxDataContext();

        /// <summary>
        /// Method Get Contact Datacontracts
        /// </summary>
        public IQueryable<RelaxContactDataContract> GetContactDataContracts()
        {
            return (from c in _context.CONTACTs
                    select new RelaxContactDataContract()
                    {
                        // Id, IsAnswer, Type and Active are passed through Convert, so the
                        // contract gets plain numbers even when the column types differ.
                        Id = (long)(Convert.ToInt32(c.id)),
                        Name = c.name,
                        Company = c.company,
                        Address = c.address,
                        Tel = c.tel,
                        Email = c.mail,
                        Title = c.title,
                        Detail = c.detail,
                        Decription = c.decription,
                        Date = Convert.ToDateTime(c.date),
                        IsAnswer = Convert.ToInt32(c.isanswer),
                        Type = Convert.ToInt32(c.type),
                        Active = Convert.ToInt32(c.active)
                    });
        }

        public void Add(CONTACT contact)
        {
            // The insert is written at once; any id the database generates is then available on
            // the passed entity.
            _context.CONTACTs.InsertOnSubmit(contact);
            _context.SubmitChanges();
        }

        public void Update(CONTACT contact)
        {
            // FirstOrDefault returns null for an unknown id, which skips the whole update.
            CONTACT query = _context.CONTACTs.FirstOrDefault(c => c.id == contact.id);
            if (query != null)
            {
                // Every column except id is overwritten from the passed object, so fields the
                // caller leaves unset replace the stored values.
                query.name = contact.name;
                query.company = contact.company;
                query.address = contact.address;
                query.tel = contact.tel;
                query.mail = contact.mail;
                query.title = contact.title;
                query.decription = contact.decription;
                query.detail = contact.detail;
                query.date = contact.date;
                query.isanswer = contact.isanswer;
                query.type = contact.type;
                query.active = contact.active;

                _context.SubmitChanges();
            }
        }

        public void Delete(long iId)
        {
            CONTACT query = _context.CONTACTs.FirstOrDefault(c => c.id == iId);
            if (query != null)
            {
                // DeleteOnSubmit only marks the row; SubmitChanges performs the delete.
                _context.CONTACTs.DeleteOnSubmit(query);
                _context.SubmitChanges();
            }
        }
    }
}
