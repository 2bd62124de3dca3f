/*
 * Serves the short-story page and its paged partial, which reads the page number from the query
 * string. On a cache miss, every story is loaded from _storyController and cached under "News", so
 * later requests filter in memory. The full page fills ViewBag with a language-filtered list and
 * SEO text, then renders the first page from GetPaginatedStory as its model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Core.Contract.DataContract;
using System.Runtime.Caching;
using System.Threading.Tasks;


namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        public async Task<ActionResult> StoryShort(string cul)
        {
            try
            {
                GetCulture(cul);
                GetInfoBasic();
                // "News" holds every story in every language; each request filters by its own language.
                var lData = (List<RelaxStoryDataContract>)_cache["News"];
                // A cache miss loads the whole story list on a pool thread.
                if (lData == null)
                {
                    lData = await Task.Run(() =>
                    {
                        return _storyController.GetStoryDataContracts().ToList();
                    });

                    // An empty result is not cached, so the next request retries the load.
                    if (lData.Any())
                    {
                        // Absolute expiry drops the entry 27 hours after it is set, however often
                        // it is read.
                        CacheItemPolicy _policy = new CacheItemPolicy() { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                        _cache.Set("News", lData, _policy);
                    }
                }
                // Approved short stories (category 12) in the visitor's language, newest first.
                ViewBag.AngleSaidFamily = lData.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && p.CategoryId == 12).OrderByDescending(o => o.Id).Skip(0).Take(DefaultPageSize).ToList<RelaxStoryDataContract>();
                ViewBag.url = "http://site.example/Home/StoryShort/" + cul;
                ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryTitle");
                ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryDecription");
                ViewBag.Keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryKeyword");

                // The model is page 1 with 12 items, sized apart from the DefaultPageSize list
                // above.
                var data = await Task.Run(() =>
                {
                    return GetPaginatedStory(1, 12);
                });

                return View(data);
            }
            catch (Exception ex)
            {

            }
            // Any exception is swallowed and the view renders with no model and whatever ViewBag
            // values were already set.
            return View();
        }

        /// <summary>
        /// page defaults to 1 when the query string omits it; each call returns one page of short stories (12).
        /// </summary>
        public async Task<ActionResult> StoryShortPartial(int page = 1)
        {
            var items = await Task.Run(() =>
            {
                return GetPaginatedStory(page, 12);
            });

            return PartialView("StoryShortPartial", items);
        }
    }
}
