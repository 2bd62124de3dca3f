/*
 * Serves the category-14 story page and its paged partial view. StoryVova loads every story from
 * the "News" cache entry, or from the story controller when the cache is empty. It puts the newest
 * active stories in the session language into ViewBag.StoryComic, sets the page metadata from
 * culture resources, and renders page 0 from GetPaginatedStory. StoryVovaAndGhostPartial returns
 * any later page of the same category.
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
        /// Vova stories (category 14): the shared "News" cache entry holds every story, filtered per
        /// request by the session language, so one cached list serves every culture.
        /// </summary>
        public async Task<ActionResult> StoryVova(string cul = null)
        {
            GetCulture(cul);
            GetInfoBasic();
            try
            {
                List<RelaxStoryDataContract> lData = (List<RelaxStoryDataContract>)_cache["News"];
                if (lData == null)
                {
                    lData = await Task.Run(() => _storyController.GetStoryDataContracts().ToList());

                    // An empty result is not cached, so the next request queries the story
                    // controller again.
                    if (lData.Any())
                    {
                        var policy = new CacheItemPolicy();
                        // The entry is dropped 27 hours after it is set, however often it is read.
                        policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);
                        _cache.Set("News", lData, policy);
                    }
                }

                // If the session has no language code, Convert.ToInt32 turns the null into 0, so
                // only stories with language code 0 match. The list is newest-first by Id, with at
                // most DefaultPageSize stories.
                ViewBag.StoryComic = lData
                    .Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && p.CategoryId == 14)
                    .OrderByDescending(o => o.Id).Skip(0).Take(DefaultPageSize).ToList();
                ViewBag.url = "http://stories.example/Home/StoryVova/" + cul;
                ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryTitle");
                ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryDecription");
                ViewBag.Keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryKeyword");

                List<RelaxStoryDataContract> lStory =await Task.Run(() => GetPaginatedStory(0, 14));
                return View(lStory);
            }
            catch (Exception)
            {
            }
            // Any exception is swallowed, and the view renders with no model.
            return View();
        }

        public async  Task<ActionResult> StoryVovaAndGhostPartial(int page=0)
        {
            // The page defaults to 0, the same page the full StoryVova view shows.
            List<RelaxStoryDataContract> lStory = await Task.Run(() => GetPaginatedStory(page, 14));
            return PartialView("StoryVovaAndGhostPartial", lStory);
        }
    }
}
