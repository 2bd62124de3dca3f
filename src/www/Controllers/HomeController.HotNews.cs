/*
 * Renders the hot-news page from cached photo and story lists, filling each cache entry from its
 * service on a miss, then keeping active items in the session's language code, newest Id first,
 * one page of DefaultPageSize. GetCulture and GetInfoBasic run before any Session value is read.
 * _AjaxList serves a numbered page as a partial view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using www.Core.Contract.DataContract;
using System.Web.UI;
using System.Resources;
using WebMatrix.WebData;
using www.Models;
using System.Threading.Tasks;
using System.Runtime.Caching;
using Core.Contract.DataContract;
using www.Core.Contract.ServiceContract;

namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        public async Task<ActionResult> HotNews(string cul)
        {
            try
            {
                GetCulture(cul);

                GetInfoBasic();
                // A missing or expired "Photo" entry reads as null, which sends control to the
                // service call.
                var lRelaxPhotoContract = (List<RelaxPhotoDataContract>)_cache["Photo"];
                if (lRelaxPhotoContract == null)
                {
                    var task = Task.Run(() => _photoController.GetPhotoDataContracts().ToList());
                    lRelaxPhotoContract = await task;
                    // Empty results are not cached, so the next request queries the service again.
                    if (lRelaxPhotoContract.Any())
                    {
                        // The entry expires 27 hours after being set, whatever its use in between.
                        var cacheItemPolicy = new CacheItemPolicy
                        {
                            AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                        };
                        _cache.Set("Photo", lRelaxPhotoContract, cacheItemPolicy);
                    }
                }

                // Skip(0) with Take(DefaultPageSize) yields the first page; later pages come
                // through _AjaxList.
                ViewBag.RelaxPhotoDataContracts = lRelaxPhotoContract.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(o => o.Id).Skip(0).Take(DefaultPageSize).ToList();
                // The "News" entry follows the same miss, load and cache-if-non-empty steps as
                // "Photo".
                List<RelaxStoryDataContract> lNews = (List<RelaxStoryDataContract>)_cache["News"];
                if (lNews == null)
                {
                    var task = Task.Run(() => _storyController.GetStoryDataContracts().ToList());
                    lNews = await task;

                    if (lNews.Any())
                    {
                        var cacheItemPolicy = new CacheItemPolicy
                        {
                            AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                        };
                        _cache.Set("News", lNews, cacheItemPolicy);
                    }
                }

                // The page URL carries cul exactly as the route supplied it.
                ViewBag.url = "http://news-portal.example/Home/HotNews/" + cul;
                // Title, description and keywords are looked up by resource key for
                // Session["Culture"].
                ViewBag.Title = (Utility.GetResource.GetResouceValue(Session["Culture"], "lblTitleHotNews"));
                ViewBag.Decription = (Utility.GetResource.GetResouceValue(Session["Culture"], "lblDecriptionHotNews"));
                ViewBag.Keyword = (Utility.GetResource.GetResouceValue(Session["Culture"], "lblKeywordHotNews"));

                // Hot news is category 9. The filter runs on a worker thread, and it still reads
                // Session from inside the lambda.
                var listNews = await Task.Run(() => lNews.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && p.CategoryId == 9).OrderByDescending(o => o.Id).Skip(0).Take(DefaultPageSize).ToList());
                return View(listNews);
            }
            catch (Exception)
            {
                // Any exception above yields the view with no model and none of the later ViewBag
                // values.
                return View();
            }
        }

        public async Task<ActionResult> _AjaxList(int page)
        {
            // page is handed unchanged to GetPaginatedHotNews on a worker thread.
            var serviceTasks = Task.Run(() => GetPaginatedHotNews(page));
            return PartialView("_AjaxNewsList", await serviceTasks);
        }
    }
}
