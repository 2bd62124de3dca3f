/*
 * Reads, inserts, updates and deletes photo reference rows through one LINQ to SQL data context
 * held for the lifetime of the object. Reads project rows into RelaxPhotoDataContract objects; the
 * fuller read also joins the value and login tables. Each write finds its row by id and calls
 * SubmitChanges at once, so every change is saved before the method returns. Update, view counting
 * and delete do nothing when no row has the given id.
 */
using System;
using System.Linq;
using www.Models;
using System.Web;
using www.Core.Contract.DataContract;


namespace www.Data.DAO
{
    public class PhotoRefDAO 
    {
        #region Variables

        /// <summary>
        /// One context per instance tracks every entity loaded through it, so the reads and writes
        /// made by one instance share that tracking state.
        /// </summary>
        RelaxDataContext _context = new RelaxDataContext();
       
        #endregion
        
        #region Get
        /// <summary>
        /// Get list of RelaxPhotoDataContract with photo values and user name
        /// </summary>
        /// <returns>IQueryable<RelaxPhotoDataContract></returns>
        public  IQueryable<RelaxPhotoDataContract> GetPhotoDataContracts()
        {
            // Inner joins leave out photos with no value row or whose userId matches no login.
            // Null numeric columns fall back to 0, and a null date falls back to the current time
            // at query execution.
            var rs = from t in _context.PHOTO_REFs
              join v in _context.PHOTO_VALUEs on t.id equals v.photoid
              join l in _context.RelaxLogins on t.userId equals l.id
                     select new RelaxPhotoDataContract()
                     {
                         Id = Convert.ToInt32(t.id),
                         Name = v.name,
                         Tag =v.tag,
                         Active = Convert.ToInt32(t.active),
                         Date=Convert.ToDateTime(t.date ?? DateTime.Now),
                         Priority=Convert.ToInt32(t.priority??0),
                         CategoryId=Convert.ToInt32(t.categoryId??0),
                         View=Convert.ToInt32(t.view??0),
                         Userid=Convert.ToInt32(t.userId??0),
                         UserName=l.username,
                         IsDefault=Convert.ToInt32(t.isdefault??0),
                         Detail=v.detail, 
                         Image=v.image,
                         Languagecode=Convert.ToInt32(v.languagecode),
                         Report=Convert.ToInt32(v.report??0),
                         UserBrower=Convert.ToInt32(t.userbrower??0),
                         Type=Convert.ToInt32(t.type??0)
                     };
            // Duplicate rows come from the joins: a photo with several PHOTO_VALUE rows (one per
            // language code) yields one entry per value row, so only entries identical in every
            // field collapse. Detail is HTML-decoded after reading (this cannot be translated to SQL).
            return rs.Distinct().AsEnumerable().Select(p => { p.Detail = HttpUtility.HtmlDecode(p.Detail); return p; }).AsQueryable();
        }

        public IQueryable<RelaxPhotoDataContract> GetPhotoDataContract()
        {
            // Without joins, Name, Tag, Detail, Image and UserName stay unset and each photo row
            // gives exactly one entry; the query stays deferred until enumerated.
            return _context.PHOTO_REFs.Select(t => new RelaxPhotoDataContract()
            {
                Id = Convert.ToInt32(t.id),
                Active = Convert.ToInt32(t.active),
                Date = Convert.ToDateTime(t.date??DateTime.Now),
                Priority = Convert.ToInt32(t.priority??0),
                CategoryId = Convert.ToInt32(t.categoryId??0),
                View = Convert.ToInt32(t.view??0),
                Userid = Convert.ToInt32(t.userId??0),
                IsDefault = Convert.ToInt32(t.isdefault??0)
            });
        }

        #endregion

        #region Add

        public void Add(PHOTO_REF photoRef)
        {
            // Any database error raised by SubmitChanges reaches the caller.
            _context.PHOTO_REFs.InsertOnSubmit(photoRef);
            _context.SubmitChanges();
        }

        #endregion
        public void Update(PHOTO_REF photoRef)
        {
            // Only priority, active, isdefault, categoryId, userbrower and type are copied; date,
            // view and userId keep their stored values.
            var v = _context.PHOTO_REFs.FirstOrDefault(p => p.id == photoRef.id);
            if (v != null)
            {
                v.priority = photoRef.priority;
                v.active = photoRef.active;
                v.isdefault = photoRef.isdefault;
                v.categoryId = photoRef.categoryId;
                v.userbrower = photoRef.userbrower;
                v.type = photoRef.type;
                _context.SubmitChanges();
            }
        }

        public void UpdateView(long id)
        {
            var v = _context.PHOTO_REFs.FirstOrDefault(p => p.id == id);
            if (v != null)
            {
                // A null counter counts as 0, so the first view stores 1.
                v.view = (v.view ?? 0) + 1;
                _context.SubmitChanges();
            }
        }
        
        public void Delete(long iId)
        {
            var photo = _context.PHOTO_REFs.FirstOrDefault(p => p.id == iId);
            if (photo != null)
            {
                _context.PHOTO_REFs.DeleteOnSubmit(photo);
                _context.SubmitChanges();
            }
        }
       
    }
}
