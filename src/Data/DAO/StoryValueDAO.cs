/*
 * Manages the per-language texts of stories, keyed by story id and language code, and removes the
 * base story once its texts are gone. Add and Update work on single NEWS_VALUE rows. Delete
 * removes one language or all of them, commits, and then calls StoryRefDAO.Delete, which has its
 * own context, so the text deletions are already saved by then.
 */
using System;
using System.Linq;
using www.Models;

namespace Data.DAO
{
    public class StoryValueDAO
    {
        #region Members

        private RelaxDataContext _context = new RelaxDataContext();
        private StoryRefDAO _storyRefDao = new StoryRefDAO();

        #endregion

        #region Methods

        public void Add(NEWS_VALUE story)
        {
            _context.NEWS_VALUEs.InsertOnSubmit(story);
            _context.SubmitChanges();
        }

        public bool Update(NEWS_VALUE story)
        {
            // Returns false and changes nothing when the story has no text in that language.
            NEWS_VALUE mystory = _context.NEWS_VALUEs.FirstOrDefault(c => c.newid == story.newid && c.languagecode == story.languagecode);
            if (mystory != null)
            {
                mystory.name = story.name;
                mystory.tag = story.tag;
                mystory.keyword = story.keyword;
                mystory.decription = story.decription;
                mystory.detail = story.detail;

                _context.SubmitChanges();
                return true;
            }
            return false;
        }

        public void Delete(long iId, long iLanguageCode)
        {
            var vs = _context.NEWS_VALUEs.Where(c => c.newid == iId);
            // Decided before narrowing: code 0, or one existing text that is in the language being
            // deleted, means the base record is deleted too.
            bool deleteRef = vs.Count() == 1 && vs.Any(c => c.languagecode == iLanguageCode) || iLanguageCode == 0;
            // Example: for story 7 with texts in languages 1 and 2, Delete(7, 1) keeps the base
            // record. A later Delete(7, 2) removes it, while Delete(7, 3) removes nothing.
            if (iLanguageCode != 0)
            {
                vs = vs.Where(c => c.languagecode == iLanguageCode);
            }
            foreach (var v in vs)
            {
                _context.NEWS_VALUEs.DeleteOnSubmit(v);
            }
            _context.SubmitChanges();
            if (deleteRef)
            {
                _storyRefDao.Delete(iId);
            }
        }
        #endregion

    }
}
