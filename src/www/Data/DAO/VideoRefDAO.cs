/*
 * Reads and writes VIDEO_REF rows through one LINQ to SQL data context created with each instance.
 * Two query methods project rows into RelaxVideoDataContract: one enriched with VIDEO_VALUEs and
 * RelaxLogins, one from VIDEO_REFs alone. The write methods find a row by id, change it and submit
 * at once.
 */
using System;
using System.Linq;
using System.Web;
using www.Core.Contract.DataContract;
using www.Models;

namespace www.Data.DAO
{
    public class VideoRefDAO
    {
        /// <summary>
        /// Shared by every method, so entities loaded in one call stay tracked for later ones.
        /// Queries returned here are deferred and run against this context only when enumerated, so
        /// it must still be alive then.
        /// </summary>
        private RelaxDataContext _context = new RelaxDataContext();

        /// <summary>
        /// Inner joins drop any video lacking a VIDEO_VALUE row or a matching login. A video with
        /// several value rows, such as one per language, yields one item per row. Distinct only
        /// removes items whose projected fields are all identical.
        /// </summary>
        public IQueryable<RelaxVideoDataContract> GetVideoDataContracts()
        {
            return (from t in _context.VIDEO_REFs
                          join
                              v in _context.VIDEO_VALUEs on t.id equals v.videoid
                          join l in _context.RelaxLogins on t.userId equals l.id
                          select new RelaxVideoDataContract()
                          {
                              Id = Convert.ToInt32(t.id),
                              Name = v.name,
                              Tag = v.tag,
                              Active = Convert.ToInt32(t.active),
                              Date = Convert.ToDateTime(t.date ?? DateTime.Now),
                              Priority = Convert.ToInt32(t.priority ?? 0),
                              CategoryId = Convert.ToInt32(t.categoryId ?? 0),
                              View = Convert.ToInt32(t.view ?? 0),
                              Userid = Convert.ToInt32(t.userId ?? 0),
                              UserName = l.username,
                              IsDefault = Convert.ToInt32(t.isdefault ?? 0),
                              Code = v.link,
                              Languagecode = Convert.ToInt32(v.languagecode),
                              Report = Convert.ToInt32(v.report ?? 0),
                              UserBrower = Convert.ToInt32(t.userbrower ?? 0)
                          }).Distinct();
        }
        /// <summary>
        /// Without joins, Name, Tag, Code, UserName, Languagecode, Report and UserBrower keep their
        /// default values.
        /// </summary>
        public IQueryable<RelaxVideoDataContract> GetVideoDataContract()
        {
            return (from t in _context.VIDEO_REFs
                          select new RelaxVideoDataContract()
                          {
                              Id = Convert.ToInt32(t.id),
                              Active = Convert.ToInt32(t.active),
                              Date = Convert.ToDateTime(t.date ?? DateTime.Now),
                              Priority = Convert.ToInt32(t.priority ?? 0),
                              CategoryId = Convert.ToInt32(t.categoryId ?? 0),
                              View = Convert.ToInt32(t.view ?? 0),
                              Userid = Convert.ToInt32(t.userId ?? 0),
                              IsDefault = Convert.ToInt32(t.isdefault ?? 0),
                          });
        }
        public void Add(VIDEO_REF videoRef)
        {
            _context.VIDEO_REFs.InsertOnSubmit(videoRef);
            _context.SubmitChanges();
        }
        /// <summary>
        /// Copies only the listed fields, leaving view untouched. An id with no row is silently
        /// ignored.
        /// </summary>
        public void Update(VIDEO_REF videoRef)
        {
            var item = _context.VIDEO_REFs.FirstOrDefault(p => p.id == videoRef.id);
            if (item != null)
            {
                item.priority = videoRef.priority;
                item.active = videoRef.active;
                item.isdefault = videoRef.isdefault;
                item.categoryId = videoRef.categoryId;
                item.userId = videoRef.userId;
                item.userbrower = videoRef.userbrower;
                item.date = videoRef.date;
                _context.SubmitChanges();
            }
        }
        public void UpdateView(long id)
        {
            var item = _context.VIDEO_REFs.FirstOrDefault(p => p.id == id);
            if (item != null)
            {
                // A null count is treated as 0, so the first view stores 1.
                item.view = (item.view ?? 0) + 1;
                _context.SubmitChanges();
            }
        }
        /// <summary>
        /// An id with no row does nothing and raises no error.
        /// </summary>
        public void Delete(long iId)
        {
            var item = _context.VIDEO_REFs.FirstOrDefault(p => p.id == iId);
            if (item != null)
            {
                _context.VIDEO_REFs.DeleteOnSubmit(item);
                _context.SubmitChanges();
            }
        }
    }
}
