using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using AjaxControlToolkit;
using Core.Contract.DataContract;
using Core.Entity.Managements;
using Core.Entity.ParameterEntity;
using Core.IModel.IManagements;
using www.Models;

namespace www.Controllers
{
    public partial class HomeController : Controller
    {
#pragma warning disable 1998
        /// <summary>
        /// Shows the newest articles of category 15383. The shared "News" list is loaded and cached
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
                // On a miss the first 21 items are loaded. An empty result is not cached, so every
                // request queries again until data exists.
                if (lData == null)
                {
                    lData = await Task.Run(() => AngleSaidFamily(0, 21));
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
                    lData.Where(p => p.CategoryId == 15383).OrderByDescending(p => p.Id).Skip(0).Take(DefaultPageSize).ToList();
                ViewBag.url = "http://www.site.example/Home/AngleSaidPregnancy/" + cul;
                ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidTitle");
                ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidDecription");
                ViewBag.Keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidKeyword");
                // The view model comes from MaxLow, separate from the cached list.
                var maxLow = await Task.Run(() => MaxLow());
                return View(maxLow);
            }
            catch (Exception)
            {
            }
            return View();
        }

        public async Task<ActionResult> AngleSaidPregnancyPartial(int page)
        {
            // Pages are 9 items of category 15383, so page 2 covers items 10 to 18.
            var list = await Task.Run(() => GetPaginatedAngleSaid(page, 9, 15383));
            return PartialView("AngleSaidPregnancyPartial", list);
        }

        public async Task<ActionResult> AngleSaidPregnancyDetails(string cul, long catId, long id)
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
                    // A cache miss for this category replaces the shared "News" entry with 15
                    // items of this category only, which narrows what the list page later reads.
                    var a = _storyController.GetStoryByPaginate(1, 15, catId);
                    if (a.Any())
                    {
                        //insert list vào cache, thiết lập cache hết hạn sau 27 tiếng
                        var cacheItemPolicy = new CacheItemPolicy
                        {
                            AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                        };
                        HttpContext.Cache.Remove("News");
                        _cache.Set("News", a, cacheItemPolicy);
                        _storyController.UpdateView(id);
                        lDataDetail = _cache["News"] as List<RelaxStoryDataContract>;
                    }
                }
                // If the category reload returns nothing, lDataDetail can still be null here. The
                // exception is caught and the request redirects to the list.
                var model = lDataDetail.FirstOrDefault(p => p.Active == 1 &&
                                                            p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) &&
                                                            p.Id == id);
                // Only items of category 15383 are shown as related, up to 10.
                ViewBag.AngleSaidFamily =
                    lRelatedNews.Where(p => p.CategoryId == 15383).OrderByDescending(p => p.Id).Skip(0).Take(10).ToList();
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
