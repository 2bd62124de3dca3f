using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;   
using System.Security.Cryptography;
using System.Runtime.Caching;
using www.Code;
using Core.Bll;
using Core.Contract.ViewDataContract;
using Core.Contract.DataContract;
using System.Threading.Tasks;
using Utility;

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
                // The cache key "News" is shared, so this list holds whatever was stored under it
                // first, and it is read before any fetch.
                List<RelaxStoryDataContract> list = (List<RelaxStoryDataContract>)_cache["News"];
                if (list == null)
                {
                    list = await Task.Run(() => RelaxStoryBll.Instance.GetPaginatedStory(1, DefaultPageSize, 11)); //11 là Tiếu Lâm
                    // An empty result is not cached, so the next request queries again instead of
                    // holding an empty list for 27 hours.
                    if (list.Any())
                    {
                        CacheItemPolicy evictionPolicy = new CacheItemPolicy();
                        // Absolute expiry: the list is refreshed 27 hours after it is stored,
                        // however often it is read.
                        evictionPolicy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);
                        _cache.Set("News", list, evictionPolicy);
                    }
                }
                // The cached list is shared by every language; filtering by the session language
                // happens on each request, after the cache read.
                var lStory = list.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"])
                    && p.CategoryId == 11.ToInt64()).OrderByDescending(o => o.Id);
                ViewBag.Vova = (lStory.Skip(0).Take(DefaultPageSize)).ToList();
                ViewBag.url = "http://stories.example/Home/StoryComic/" + cul;
                ViewBag.Title = GetResource.GetResouceValue(Session["Culture"], "lblStoryTitle");
                ViewBag.Decription = GetResource.GetResouceValue(Session["Culture"], "lblStoryDecription");
                ViewBag.Keyword = GetResource.GetResouceValue(Session["Culture"], "lblStoryKeyword");
                var data = await Task.Run(() => GetPaginatedStory(1));

                return View(data);
            }
            catch (Exception ex)
            {

            }
            return View();
        }


        /// <summary>
        /// Load thêm dữ liệu
        /// </summary>
        /// <returns></returns>

        public async Task<ActionResult> StoryComicPartial(int page)
        {
            string _name = "StoryComicPartial";
            // Later pages ask for 13 items, while the first page uses DefaultPageSize.
            var lData = await Task.Run(() => GetPaginatedStory(page, 13));
            return PartialView(_name, lData);
        }
        #endregion
    }
}
