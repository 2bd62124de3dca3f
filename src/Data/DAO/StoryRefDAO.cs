/*
 * Reads and writes story records through one LINQ to SQL data context held by each instance. The
 * three query methods turn NEWS_REF rows into RelaxStoryDataContract objects, optionally joined
 * with their NEWS_VALUEs text rows and the author's RelaxLogins row. They return IQueryable, so no
 * SQL runs until a caller enumerates or adds more operators. Add, Update, UpdateView and Delete
 * each call SubmitChanges before returning, so every call commits on its own. Since all methods
 * share the same context, rows loaded by one call stay tracked for later calls on the same
 * instance.
 */
namespace Data.DAO
{
    using System.Linq;
    using www.Models;
    using System;
    using System.Diagnostics.CodeAnalysis;
    
    using Core.Contract.DataContract;

    public class StoryRefDAO
    {
        /// <summary>
        /// Created with the DAO and used by every method, so every query and commit on one instance
        /// shares its change tracking.
        /// </summary>
        private RelaxDataContext _context = new RelaxDataContext();

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public IQueryable<RelaxStoryDataContract> GetStoryDataContracts()
        {

            // Both joins are inner joins. A story yields one item per matching NEWS_VALUEs row,
            // and only when its userId matches a login id. A story with a null userId, with no
            // login row, or with no text row is left out.
            IQueryable<RelaxStoryDataContract> datacontracts = from c in _context.NEWS_REFs
                                                               join v in _context.NEWS_VALUEs on c.id equals v.newid
                                                               join l in _context.RelaxLogins on c.userId equals l.id
                                                               select new RelaxStoryDataContract()
                                                               {
                                                                   // Fields read from c come from the story row and
                                                                   // fields read from v come from its text row. The ??
                                                                   // 0 fallbacks below turn null view, user, report and
                                                                   // browser values into 0.
                                                                   Id = Convert.ToInt32(c.id),
                                                                   Image = c.image,
                                                                   Date = Convert.ToDateTime(c.date),
                                                                   Priority = Convert.ToInt32(c.priority),
                                                                   CategoryId = Convert.ToInt32(c.categoryId),
                                                                   Active = Convert.ToInt32(c.active),
                                                                   IsDefault = Convert.ToInt32(c.isdefault),
                                                                   Name = v.name,
                                                                   Tag = v.tag,
                                                                   Keyword = v.keyword,
                                                                   Decription = v.decription,
                                                                   Detail = v.detail,
                                                                   View = Convert.ToInt32(c.view ?? 0),
                                                                   Userid = Convert.ToInt32(c.userId ?? 0),
                                                                   UserName = l.username,
                                                                   Languagecode = Convert.ToInt32(v.languagecode),
                                                                   Report = Convert.ToInt32(c.report ?? 0),
                                                                   UserBrower = Convert.ToInt32(c.userbrower ?? 0)

                                                               };

            // Distinct becomes SELECT DISTINCT over the projected columns, so it only merges rows
            // whose every field matches. For example, a story with text rows in two language codes
            // still yields two items.
            return datacontracts.Distinct();
        }
        /// <summary>
        /// Like GetStoryDataContracts but without the RelaxLogins join: one row per story per language, UserName left empty.
        /// </summary>
        public IQueryable<RelaxStoryDataContract> GetStoryDataContract()
        {
            // With no login join, stories whose userId has no login row still appear here, and a
            // null userId shows as Userid 0.
            return from c in _context.NEWS_REFs
                                                               join v in _context.NEWS_VALUEs on c.id equals v.newid
                                                               select new RelaxStoryDataContract()
                                                               {
                                                                   Id = Convert.ToInt32(c.id),
                                                                   Image = c.image,
                                                                   Date = Convert.ToDateTime(c.date),
                                                                   Priority = Convert.ToInt32(c.priority),
                                                                   CategoryId = Convert.ToInt32(c.categoryId),
                                                                   Active = Convert.ToInt32(c.active),
                                                                   IsDefault = Convert.ToInt32(c.isdefault),
                                                                   Name = v.name,
                                                                   Tag = v.tag,
                                                                   Keyword = v.keyword,
                                                                   Decription = v.decription,
                                                                   Detail = v.detail,
                                                                   View = Convert.ToInt32(c.view ?? 0),
                                                                   Userid = Convert.ToInt32(c.userId ?? 0),
                                                                   Languagecode = Convert.ToInt32(v.languagecode),
                                                                   Report = Convert.ToInt32(c.report ?? 0),
                                                                   UserBrower = Convert.ToInt32(c.userbrower ?? 0)
                                                               };
        }
        /// <summary>
        /// Reads story rows alone, giving one item per NEWS_REF row. Name, Tag, Keyword,
        /// Decription, Detail, Languagecode, Report and UserBrower keep their default values.
        /// </summary>
        public IQueryable<RelaxStoryDataContract> GetStoryId()
        {

            return from c in _context.NEWS_REFs

                                                               select new RelaxStoryDataContract()
                                                               {
                                                                   Id = Convert.ToInt32(c.id),
                                                                   Image = c.image,
                                                                   Date = Convert.ToDateTime(c.date),
                                                                   Priority = Convert.ToInt32(c.priority),
                                                                   CategoryId = Convert.ToInt32(c.categoryId),
                                                                   Active = Convert.ToInt32(c.active),
                                                                   IsDefault = Convert.ToInt32(c.isdefault),
                                                                   View = Convert.ToInt32(c.view ?? 0),
                                                                   Userid = Convert.ToInt32(c.userId ?? 0)

                                                               };
        }

        /// <summary>
        /// Inserts and commits only the NEWS_REF row. Until a matching NEWS_VALUEs row exists, the
        /// new story is missing from the two joined queries.
        /// </summary>
        public void Add(NEWS_REF story)
        {
            _context.NEWS_REFs.InsertOnSubmit(story);
            _context.SubmitChanges();
        }



        public void Update(NEWS_REF story)
        {

            // Loads the stored row and copies fields onto it, so only the assigned columns change
            // and the passed object is never attached to the context.
            var  updatestory = this._context.NEWS_REFs.FirstOrDefault(c => c.id == story.id);

            // An unknown id is ignored: nothing is changed or committed, and no error is raised.
            if (updatestory != null)
            {
                // The view count is not copied, so editing a story keeps the count stored by
                // UpdateView.
                updatestory.date = story.date;
                updatestory.priority = story.priority;
                updatestory.image = story.image;
                updatestory.categoryId = story.categoryId;
                updatestory.active = story.active;
                updatestory.isdefault = story.isdefault;
                updatestory.userId = story.userId;
                updatestory.report = story.report;
                updatestory.userbrower = story.userbrower;
                this._context.SubmitChanges();
            }

        }
        public void UpdateView(long id)
        {

            // The increment is computed in memory on the loaded row and then written back by
            // SubmitChanges.
            var updatestory = this._context.NEWS_REFs.FirstOrDefault(p => p.id == id);

            if (updatestory != null)
            {
                // A null view count is treated as zero, so the first view stores 1. Two requests at
                // once can each read the same count, and one increment is then lost.
                updatestory.view = (updatestory.view ?? 0) + 1;
                this._context.SubmitChanges();
            }

        }

        public void Delete(long iId)
        {
            // A missing id is ignored without error. Only the NEWS_REF row is queued for deletion
            // by this call.
            var story = this._context.NEWS_REFs.FirstOrDefault(c => c.id == iId);

            if (story != null)
            {
                this._context.NEWS_REFs.DeleteOnSubmit(story);
                this._context.SubmitChanges();
            }
        }
    }
}
