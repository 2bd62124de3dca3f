using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using AjaxControlToolkit;
using Core.Contract.DataContract;
using www.Models;

namespace www.Controllers
{
    public partial class HomeController : Controller
    {
#pragma warning disable 1998
        /// <summary>
        /// Shows the newest articles of category 19 (pregnancy). The shared "News" list is loaded and cached
        /// only when the cache has no entry. Any exception falls through to the model-less view.
        /// </summary>
        public async Task<ActionResult> AngleSaidPregnancy(string cul)
        {
            try
            {
                // lấy dữ liệu news lên cache
                GetCulture(cul);
                GetInfoBasic();
                var lData = (List<RelaxStoryDataContract>)_cache["News"];
                // On a miss every story is loaded. An empty result is not cached, so every
                // request queries again until data exists.
                if (lData == null)
                {
                    lData = await Task.Run(() => _storyController.GetStoryDataContracts().ToList());
                    if (lData.Any())
                    {
                        //insert list vào cache, thiết lập cache hết hạn sau 27 tiếng
                        var cacheItemPolicy = new CacheItemPolicy
                        {
                            AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                        };
                        _cache.Set("News", lData, cacheItemPolicy);
                    }
                }
                // Skip(0) keeps the first page, and the page size comes from DefaultPageSize.
                ViewBag.AngleSaidFamily =
                    lData.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && p.CategoryId == 19).OrderByDescending(p => p.Id).Skip(0).Take(DefaultPageSize).ToList();
                ViewBag.url = "http://www.site.example/Home/AngleSaidPregnancy/" + cul;
                ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidTitle");
                ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidDecription");
                ViewBag.Keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidKeyword");
                // Page 1 of category 19 as the model (the same list as ViewBag.AngleSaidFamily).
                var model = await Task.Run(() => GetPaginatedAngleSaid(1, 19));
                return View(model);
            }
            catch (Exception)
            {
            }
            return View();
        }

        public async Task<ActionResult> AngleSaidPregnancyPartial(int page)
        {
            // Next page of category 19, DefaultPageSize stories a page like the first.
            var list = await Task.Run(() => GetPaginatedAngleSaid(page, 19));
            return PartialView("AngleSaidPregnancyPartial", list);
        }

        public async Task<ActionResult> AngleSaidPregnancyDetails(string cul, long catId = 0, long id = 0)
        {
            GetCulture(cul);
            GetInfoBasic();
            try
            {
                // Nạp câu chuyện đang đọc vào cache ( Cache tin theo url của tin để mỗi lần load chỉ load tin đọc bài chi tiết)

                var lDataDetail = _cache["News"] as List<RelaxStoryDataContract>;
                // Related items must be active, in the session language and in the requested
                // category. With no cached list this becomes an empty list rather than null.
                var lRelatedNews = lDataDetail?.Where(p => p.Active == 1 &&
                                                           p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) &&
                                                           p.CategoryId == catId).Reverse().ToList() ??
                                   new List<RelaxStoryDataContract>();
                if (lRelatedNews.Any())
                {
                    _storyController.UpdateView(id);
                }
                else
                {
                    // No story of the category in the cache: reload every story (the whole shared "News"
                    // list, not only this category)
                    var stories = _storyController.GetStoryDataContracts().ToList();
                    if (stories.Any())
                    {
                        //insert list vào cache, thiết lập cache hết hạn sau 27 tiếng
                        var cacheItemPolicy = new CacheItemPolicy
                        {
                            AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                        };
                        _cache.Set("News", stories, cacheItemPolicy);
                        _storyController.UpdateView(id);
                        lDataDetail = _cache["News"] as List<RelaxStoryDataContract>;
                    }
                }
                // If the reload returns nothing, lDataDetail can still be null here. The
                // exception is caught and the request redirects to the list.
                var model = lDataDetail.FirstOrDefault(p => p.Active == 1 &&
                                                            p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) &&
                                                            p.Id == id);
                // The view just counted in the database, also written to the cached copy
                if (model != null)
                {
                    model.View += 1;
                }
                // Only other items of category 19 are shown as related, up to 10.
                ViewBag.AngleSaidFamily =
                    lRelatedNews.Where(p => p.CategoryId == 19 && p.Id != id).OrderByDescending(p => p.Id).Skip(0).Take(10).ToList();
                return View("AngleSaidPregnancyDetails", model);
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }
            return RedirectToAction("AngleSaidPregnancy", "Home");
        }

#pragma warning restore 1998
    }
}
