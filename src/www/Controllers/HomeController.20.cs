using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Core.Application;
using Core.Contract.Interface;
using Core.Domain.InputModel;
using Core.Domain.Model;
using Core.Contract.DataContract;
using Core.Endity;
using PagedList;
using Utility;
using FredCK.FCKeditorV2;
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
                // The "News" entry is shared across all visitors and cultures, so whichever
                // culture first fills it is what everyone sees until it expires.
                var lData = (List<RelaxStoryDataContract>)_cache["News"];
                if (lData == null)
                {
                    lData = await Task.Run(() =>
                    {
                        return GetPaginatedStory(DefaultStartPage, 12);
                    });

                    // An empty result is not cached, so the next request queries again instead of
                    // serving an empty list for 27 hours.
                    if (lData.Any())
                    {
                        CacheItemPolicy _policy = new CacheItemPolicy() { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                        _cache.Set("News", lData, _policy);
                    }
                }
                // Only stories flagged '1' are kept, newest Id first, capped at DefaultPageSize
                // from the cached list of up to 12.
                ViewBag.AngleSaidFamily = lData.Where(p => p.AngleSaidFamily == '1').OrderByDescending(o => o.Id).Skip(0).Take(DefaultPageSize).ToList<RelaxStoryDataContract>();
                ViewBag.url = "http://site.example/Home/StoryShort/" + cul;
                ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryTitle");
                ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryDecription");
                ViewBag.Keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryKeyword");

                // The page model is fetched again on every request, independent of the cache.
                var data = await Task.Run(() =>
                {
                    return GetPaginatedStory(DefaultStartPage, 12);
                });

                return View(data);
            }
            catch (Exception ex)
            {

            }
            return View();
        }

        /// <summary>
        /// page defaults to 1 when the query string omits it; each call returns 12 stories.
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
