/*
 * Stores stories as one NEWS_REF row with shared data such as date, category and view count, plus
 * one NEWS_VALUE row per language holding the text. Each call runs inside a TransactionScope that
 * is completed as its last step. Methods that take a list read the shared fields from element 0
 * and the language text from every element. Update upserts each language row, so new translations
 * can be added while editing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using Core.Contract.DataContract;
using www.Models;
using Data.BO;
using System.Web;

namespace www.Controllerss
{
    public class StoryController
    {
        private readonly StoryRefBO _storyBo = new StoryRefBO();
        private readonly StoryValueBO _storyValueBo = new StoryValueBO();

        /// <summary>
        /// The two reads go through differently named StoryRefBO methods; which stories each one
        /// returns is decided there.
        /// </summary>
        public IQueryable<RelaxStoryDataContract> GetStoryDataContracts()
        {
            using (var transactionScope = new TransactionScope())
            {
                var storyDataContract = _storyBo.GetStoryDataContracts();
                transactionScope.Complete();
                return storyDataContract;
            }
        }

        public IQueryable<RelaxStoryDataContract> GetStoryDataContract()
        {
            using (var transactionScope = new TransactionScope())
            {
                var storyDataContract = _storyBo.GetStoryDataContract();
                transactionScope.Complete();
                return storyDataContract;
            }
        }

        /// <summary>
        /// Returns the new story id, or 0 when the NEWS_REF cannot be read back through GetStoryId;
        /// in that case no NEWS_VALUE rows are written. An empty list throws at index 0 before any
        /// insert.
        /// </summary>
        public long Add(List<RelaxStoryDataContract> storyDataContract)
        {
            using (var transactionScope = new TransactionScope())
            {
                int id = 0;

                //Insert vao NEWS_REF
                var newRef = new NEWS_REF()
                {
                    date = storyDataContract[0].Date,
                    priority = storyDataContract[0].Priority,
                    image = storyDataContract[0].Image,
                    categoryId = Convert.ToInt32(storyDataContract[0].CategoryId),
                    isdefault = storyDataContract[0].IsDefault,
                    active = storyDataContract[0].Active,
                    userId = storyDataContract[0].Userid,
                    userbrower = storyDataContract[0].UserBrower,
                    report = storyDataContract[0].Report,
                    view = storyDataContract[0].View
                };
                _storyBo.Add(newRef);

                // newid on every value is set to this found id, so all language rows point at the
                // same ref; three languages with a found id of 15 give three NEWS_VALUE rows with
                // newid 15.
                RelaxStoryDataContract addedStory = _storyBo.GetStoryId().FirstOrDefault(o => o.Id == newRef.id);
                if (addedStory != null)
                {
                    id = Convert.ToInt32(addedStory.Id);

                    //Insert vao NEWS_Value
                    foreach (RelaxStoryDataContract value in storyDataContract)
                    {
                        var newValue = new NEWS_VALUE()
                        {
                            name = value.Name,
                            tag = value.Tag,
                            keyword = value.Keyword,
                            decription = value.Decription,
                            detail = value.Detail,
                            languagecode = value.Languagecode,
                            newid = id
                        };
                        _storyValueBo.Add(newValue);
                    }
                }

                transactionScope.Complete();
                return id;
            }
        }

        /// <summary>
        /// Rewrites the NEWS_REF named by element 0's Id, including the view and report counts
        /// taken from the contract, then upserts each language row.
        /// </summary>
        public bool Update(List<RelaxStoryDataContract> storyDataContract)
        {
            using (var transactionScope = new TransactionScope())
            {
                //Update NEWS_REF
                var storyRef = new NEWS_REF()
                {
                    id = Convert.ToInt32(storyDataContract[0].Id),
                    date = storyDataContract[0].Date,
                    priority = storyDataContract[0].Priority,
                    categoryId = Convert.ToInt32(storyDataContract[0].CategoryId),
                    isdefault = storyDataContract[0].IsDefault,
                    active = storyDataContract[0].Active,
                    image = storyDataContract[0].Image,
                    userId = storyDataContract[0].Userid,
                    userbrower = storyDataContract[0].UserBrower,
                    report = storyDataContract[0].Report,
                    view = storyDataContract[0].View
                };
                _storyBo.Update(storyRef);

                foreach (RelaxStoryDataContract value in storyDataContract)
                {
                    // newid is taken from each element's own Id, so every element must carry the
                    // same story id as element 0.
                    var storyValue = new NEWS_VALUE()
                    {
                        newid = Convert.ToInt32(value.Id),
                        languagecode = value.Languagecode,
                        name = value.Name,
                        tag = value.Tag,
                        keyword = value.Keyword,
                        decription = value.Decription,
                        detail = value.Detail
                    };

                    // A false result means the language row was not updated, and the same object
                    // is inserted instead.
                    if (_storyValueBo.Update(storyValue) == false)
                    {
                        _storyValueBo.Add(storyValue);
                    }
                }

                transactionScope.Complete();
                return true;
            }
        }

        /// <summary>
        /// Hands the view update for one story to StoryRefBO inside its own scope; nothing is
        /// returned.
        /// </summary>
        public void UpdateView(long id)
        {
            using (var transactionScope = new TransactionScope())
            {
                _storyBo.UpdateView(id);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Removes each listed story's text in the given language; NEWS_REF rows remain.
        /// </summary>
        public bool Delete(List<long> lId, long iLanguageCode)
        {
            using (var transactionScope = new TransactionScope())
            {
                foreach (long id in lId)
                {
                    _storyValueBo.Delete(id, iLanguageCode);
                }
                transactionScope.Complete();
                return true;
            }
        }
    }
}
