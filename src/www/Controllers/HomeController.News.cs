/*
 * Serves the news page and its AJAX-loaded fragments. Each action runs its data fetch through
 * Task.Run and passes the result to a view. News first resolves culture and shared page info, then
 * reads the full story list from the shared cache (or loads and caches it), and filters it by the
 * session's language.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

using System.Net.Mail;
using Core;
using System.Runtime.Caching;
using www.Core.Contract.DataContract;
using Core.Contract.DataContract;
using System.Threading.Tasks;

namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        public async Task<ActionResult> ImgComicPartial(int page)
        {
            var data = await Task.Run(() => GetPaginatedPhoto(page));
            return PartialView("ImgComicPartial", data);
        }

        public async Task<ActionResult> ImgComicSexyPartial(int page)
        {
            // Renders with the same partial view as the regular photo list, so both data sets must
            // fit that view's model.
            var data = await Task.Run(() => GetPaginatedPhotoSexy(page));
            return PartialView("ImgComicPartial", data);
        }

        public async Task<ActionResult> News(string cul)
        {
            // Any exception in the body ends in the News view with no model.
            try
            {
                // Runs before any Session culture or language value is read below.
                GetCulture(cul);
                GetInfoBasic();

                // "News" holds all items of every language and category (as GetInfoBasic); filtered below.
                var lData = (List<RelaxStoryDataContract>)_cache["News"];

                if (lData == null)
                {
                    lData = await Task.Run(() => _storyController.GetStoryDataContracts().ToList());

                    // An empty result is not cached, so the next request queries the store again
                    // rather than serving an empty list for the whole period.
                    if (lData.Any())
                    {
                        // Absolute expiration: the cached list is dropped 27 hours after it is
                        // stored, however often it is read.
                        CacheItemPolicy cacheItemPolicy = new CacheItemPolicy()
                        {
                            AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                        };

                        _cache.Set("News", lData, cacheItemPolicy);
                    }
                }
                // Only Story items of the session's language go to ViewBag; Decory items reach the
                // view solely through the model.
                ViewBag.RelaxStoryDataContracts = lData.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && p.CategoryId == (long)(Enums.RelaxCategories.Story)).OrderByDescending(o => o.Id).Skip(0).Take(DefaultPageSize).ToList();

                ViewBag.url = "http://news-portal.example/Home/News/" + cul;
                ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblTitleNews");
                ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblDecriptionNews");
                ViewBag.Keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblKeywordNews");
                var responses = await Task.Run(() =>
                {
                    // The model keeps active Story and Decory items in the session's language,
                    // sorted by Id descending and cut to DefaultPageSize. With eight matches and a
                    // page size of five, the five highest Ids remain.
                    var response = lData.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"])
                                                && (p.CategoryId == (long)(Enums.RelaxCategories.Story)
                                                    || p.CategoryId == (long)(Enums.RelaxCategories.Decory)));
                    return response.OrderByDescending(o => o.Id).Take(DefaultPageSize).ToList();
                });

                return View(responses);
            }
            catch { return View(); }

        }
        public async Task<ActionResult> AjaxNewsList(int page)
        {
            // The page number goes straight to GetPaginatedNews, and the result is returned as a
            // partial view without a layout.
            var data = await Task.Run(() => GetPaginatedNews(page));
            return PartialView("_AjaxNewsList", data);
        }

    }

}
