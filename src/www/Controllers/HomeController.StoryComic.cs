/*
 * Serves the comic-story page (category 13) and its "load more" partial. StoryComic sets the
 * culture and basic info, takes the story list from the shared "News" cache entry (loading and
 * caching it for 27 hours when absent), keeps the active comic stories of the session language in
 * ViewBag.Vova, sets page metadata, and renders page 1 from GetPaginatedStory. StoryComicPartial
 * returns later pages through the same helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;   
using System.Runtime.Caching;
using Core.Contract.DataContract;
using System.Threading.Tasks;

namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        #region Index
        /// <summary>
        /// Get Story Tiếu Lâm
        /// </summary>
        /// <returns></returns>
        public async Task<ActionResult> StoryComic(string cul)
        {
            try
            {
                GetCulture(cul);

                GetInfoBasic();
                // "News" holds every story in every language (GetInfoBasic), so only that whole list is reloaded.
                List<RelaxStoryDataContract> list = (List<RelaxStoryDataContract>)_cache["News"];
                if (list == null)
                {
                    list = await Task.Run(() => _storyController.GetStoryDataContracts().ToList());
                    // An empty result is not cached, so the next request queries again instead of
                    // keeping an empty list for 27 hours.
                    if (list.Any())
                    {
                        CacheItemPolicy evictionPolicy = new CacheItemPolicy();
                        evictionPolicy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);
                        _cache.Set("News", list, evictionPolicy);
                    }
                }
                // A missing LanguageCode converts to 0, so then only stories with language code 0
                // match; results are newest first by Id.
                var lStory = list.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"])
                    && p.CategoryId == 13).OrderByDescending(o => o.Id); //13 is comic stories
                // Keeps the first DefaultPageSize stories, e.g. a page size of 10 gives stories 1
                // to 10.
                ViewBag.Vova = (lStory.Skip(0).Take(DefaultPageSize)).ToList();
                ViewBag.url = "http://stories.example/Home/StoryComic/" + cul;
                ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryTitle");
                ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryDecription");
                ViewBag.Keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryKeyword");
                var data = await Task.Run(() => GetPaginatedStory(1, 13));

                return View(data);
            }
            catch (Exception ex)
            {

            }
            // Reached when any step above throws; the view is then rendered without a model.
            return View();
        }


        /// <summary>
        /// Load thêm dữ liệu
        /// </summary>
        /// <returns></returns>

        public async Task<ActionResult> StoryComicPartial(int page)
        {
            // Next page of comic stories (category 13), DefaultPageSize stories a page.
            var lData = await Task.Run(() => GetPaginatedStory(page, 13));
            return PartialView("StoryComicPartial", lData);
        }
        #endregion
    }
}
