/*
 * Two actions serve love stories (category 11). StoryLove renders the first page from the full
 * story list, which it reads from the shared "News" cache entry or loads and caches there. It
 * filters by the language code in Session, so it reads Session only after GetCulture and
 * GetInfoBasic run. StoryLovePartial returns later pages through GetPaginatedStory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using Core.Contract.DataContract;

namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        /// <summary>
        /// Shows the newest active stories of category 11 (love) in the session's language, using a shared
        /// cached list so most requests skip the data fetch.
        /// </summary>
        public async Task<ActionResult> StoryLove(string cul)
        {
            try
            {
                this.GetCulture(cul);
                this.GetInfoBasic();
                List<RelaxStoryDataContract> lData = (List<RelaxStoryDataContract>)this._cache["News"];
                if (lData == null)
                {
                    // Every story in every language, as GetInfoBasic, so other pages reading "News" miss nothing
                    lData = await Task.Run(() => this._storyController.GetStoryDataContracts().ToList());
                    // An empty result is not cached, so the next request fetches again instead of
                    // serving nothing for 27 hours.
                    if (lData.Any())
                    {
                        CacheItemPolicy policy = new CacheItemPolicy();
                        DateTimeOffset now = DateTimeOffset.Now;
                        // The expiry is absolute, not sliding: an entry set at 09:00 is dropped at
                        // 12:00 the next day, however often it is read.
                        policy.AbsoluteExpiration = now.AddHours(27);
                        this._cache.Set("News", lData, policy, null);
                    }
                }
                // A missing LanguageCode converts to 0, so then only stories with language code 0
                // can match. The list is sorted by Id descending, so the first DefaultPageSize
                // items are the newest.
                this.ViewBag.AngleSaid = (
                    from p in lData
                    where p.Active == 1 && p.Languagecode == Convert.ToInt32(this.Session["LanguageCode"]) && p.CategoryId == 11L
                    select p).OrderByDescending(o => o.Id).Skip(0).Take(DefaultPageSize).ToList();
                this.ViewBag.url = "http://stories.example/Home/StoryLove/" + cul;
                this.ViewBag.Title = Utility.GetResource.GetResouceValue(this.Session["Culture"], "lblStoryTitle");
                this.ViewBag.Decription = Utility.GetResource.GetResouceValue(this.Session["Culture"], "lblStoryDecription");
                this.ViewBag.Keyword = Utility.GetResource.GetResouceValue(this.Session["Culture"], "lblStoryKeyword");
                List<RelaxStoryDataContract> lStory = await Task.Run(() => (
                    from p in lData
                    where p.Active == 1 && p.Languagecode == Convert.ToInt32(this.Session["LanguageCode"]) && p.CategoryId == 11L
                    select p).OrderByDescending(o => o.Id).Skip(0).Take(DefaultPageSize).ToList());
                return this.View(lStory);
            }
            catch (Exception)
            {
            }
            // This line is reached only after an exception was swallowed, so the view gets no
            // model.
            return this.View();
        }

        /// <summary>
        /// Next page of love stories (category 11), in the session's language.
        /// </summary>
        public async Task<ActionResult> StoryLovePartial(int page = 1)
        {
            // The page number defaults to 1 when the request omits it.
            List<RelaxStoryDataContract> stories = await Task.Run(() => this.GetPaginatedStory(page, 11L));
            return this.PartialView("StoryLovePartial", stories);
        }
    }
}
