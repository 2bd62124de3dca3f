/*
 * Serves the Relax section's full pages and the AJAX partials that fill its tabs and paging. Most
 * pages call GetCulture and GetInfoBasic first and then read Session["LanguageCode"] to filter
 * content. The list pages share a cache-aside pattern on _cache: read a key, load the whole list
 * on a pool thread when the key is empty, and store it with an absolute expiry only if it has
 * items. Each request then filters that list by language, orders it newest first by Id and caps it
 * at DefaultPageSize. The detail actions look up one story, send the browser to "/" when it is
 * absent, and build URLs and meta text for the view. Several cache keys are shared between actions
 * here and GetInfoBasic and IndexCore.
 */
using Core.Contract;
using Core.Contract.DataContract;
using www.Core.Contract.DataContract;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using System.Configuration;
using System.Dynamic;
using System.Runtime.Caching;
using System.Transactions;
using www.Models;
namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        // GET: /Home/IndexRelax (the Relax home page; the site's home page is Index)
        public async Task<ActionResult> IndexRelax(string cul)
        {
            // If any fetch, cast or filter below throws, the catch renders the same view with only
            // the ViewBag entries set so far, so later blocks are missing instead of the request
            // failing.
            try
            {
                // GetCulture runs before any filtering below reads Session["LanguageCode"];
                // passing cul lets the route choose the language.
                GetCulture(cul);
                GetInfoBasic();
                // Each block follows the same steps: read the key, load the full list on a null
                // read (the key is missing or expired), store it only if non-empty, then filter
                // per request.
                List<RelaxPhotoDataContract> lDataGoogle = (List<RelaxPhotoDataContract>)_cache["PhotoGoogle"];

                if (lDataGoogle == null)
                {
                    lDataGoogle = await Task.Run(() => GetPaginatedRelaxStory());
                    // An empty result is not cached, so every request retries the load until it
                    // returns items; the empty list still reaches the filter and gives an empty
                    // PhotoRelax.
                    if (lDataGoogle.Any())
                    {
                        CacheItemPolicy policy = new CacheItemPolicy();
                        // 168 hours is seven days; an absolute expiry drops the entry at that
                        // moment however often it is read.
                        policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(168);
                        _cache.Set("PhotoGoogle", lDataGoogle, policy);
                    }
                }
                // Keeps the session's language, newest first by Id, at most DefaultPageSize items;
                // Skip(0) leaves the start unchanged, and ToList runs the query here on the
                // request thread, where Session is available.
                ViewBag.PhotoRelax = lDataGoogle.Where(x => x.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(x => x.Id).Skip(0).Take(DefaultPageSize).ToList();
                // The "Photo" key (every photo) is shared with GetInfoBasic, RelaxHighlight,
                // TechnologyNews and IndexCore.
                List<RelaxPhotoDataContract> lData = (List<RelaxPhotoDataContract>)_cache["Photo"];
                if (lData == null)
                {
                    // Whichever action fills "Photo" first sets its 27-hour timer for all its
                    // readers, since each of them here stores it with the same 27 hours.
                    lData = await Task.Run(() => _photoController.GetPhotoDataContracts().ToList());
                    if (lData.Any())
                    {
                        CacheItemPolicy policy = new CacheItemPolicy();
                        policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);
                        _cache.Set("Photo", lData, policy);
                    }
                }

                ViewBag.RelaxPhotoDataContracts = lData.Where(x => x.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(x => x.Id).Skip(0).Take(DefaultPageSize).ToList();

                

                List<RelaxStoryDataContract> lOpinion = (List<RelaxStoryDataContract>)_cache["Opinion"];

                if (lOpinion == null)
                {
                    // Loaded without a page number, unlike OpinionList, which passes 1; the cached
                    // list is filtered per language on each request.
                    lOpinion = await Task.Run(() => GetRelaxMobileOpinion());
                    if (lOpinion.Any())
                    {
                        CacheItemPolicy policy = new CacheItemPolicy();
                        policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(24);
                        _cache.Set("Opinion", lOpinion, policy);
                    }
                }

                // Opinions are ranked by View rather than by Id, so the most read come first.
                ViewBag.OpinionDataContracts = lOpinion.Where(x => x.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(x => x.View).Skip(0).Take(DefaultPageSize).ToList();



                // "Report" and "ReportGG" are both filled by the same
                // GetPaginatedMobileMarketReport call but expire separately, after 14 and 7 hours,
                // so the two blocks can show different snapshots.
                List<RelaxStoryDataContract> lReport = (List<RelaxStoryDataContract>)_cache["Report"];

                if (lReport == null)
                {
                    lReport = await Task.Run(() => GetPaginatedMobileMarketReport());
                    if (lReport.Any())
                    {
                        CacheItemPolicy policy = new CacheItemPolicy();
                        policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(14);
                        _cache.Set("Report", lReport, policy);
                    }
                }
                ViewBag.ReportGoogle = lReport.Where(x => x.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(x => x.Id).Skip(0).Take(DefaultPageSize).ToList();
                List<RelaxStoryDataContract> lReportGG = (List<RelaxStoryDataContract>)_cache["ReportGG"];
                if (lReportGG == null)
                {
                    lReportGG = await Task.Run(() => GetPaginatedMobileMarketReport());
                    if (lReportGG.Any())
                    {
                        CacheItemPolicy policy = new CacheItemPolicy();
                        policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(7);
                        _cache.Set("ReportGG", lReportGG, policy);
                    }
                }

                ViewBag.RelaxReportDataContracts = lReportGG.Where(x => x.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(x => x.Id).Skip(0).Take(DefaultPageSize).ToList();


                List<RelaxStoryDataContract> lReview = (List<RelaxStoryDataContract>)_cache["Review"];
                if (lReview == null)
                {
                    // 178 hours is a little over seven days, the longest expiry in this action.
                    lReview = await Task.Run(() => GetPaginatedMobileRelaxReview());
                    if (lReview.Any())
                    {
                        CacheItemPolicy policy = new CacheItemPolicy();
                        policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(178);
                        _cache.Set("Review", lReview, policy);
                    }
                }
                // String == is case-sensitive: this list drops category id 100 and the exact name
                // "NEW", while the next keeps only the exact name "New"; both need Active == 1.
                ViewBag.RelaxReviewDataContracts = lReview.Where(x => x.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && x.Active == 1 && x.CategoryId != 100 && x.CategoryName != "NEW").OrderByDescending(x => x.Id).Skip(0).Take(DefaultPageSize).ToList();
                ViewBag.RelaxReviewDataContractsNew = lReview.Where(x => x.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && x.Active == 1 && x.CategoryName == "New").OrderByDescending(x => x.Id).Skip(0).Take(DefaultPageSize).ToList();               
                // The "googles" entry is shared with IndexCore.
                List<RelaxStoryDataContract> lGoogle = (List<RelaxStoryDataContract>)_cache["googles"];

                if (lGoogle == null)
                {
                    lGoogle = await Task.Run(() => GetPaginatedMobileGoogles());
                    if (lGoogle.Any())
                    {
                        CacheItemPolicy policy = new CacheItemPolicy();
                        policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(42);
                        _cache.Set("googles", lGoogle, policy);
                    }
                }

                
                ViewBag.GoogleDataContracts = lGoogle.Where(a => a.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(x => x.Id).Skip(0).Take(DefaultPageSize).ToList();
                
                ViewBag.url = "http://funzone.example";
                // The title, description and keywords are looked up by Session["Culture"], so the
                // page's meta text follows the session's culture.
                ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblRelaxHomeTitle");
                ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblRelaxHomeDesciption");
                ViewBag.Keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblRelaxHomeKeyword");
                // Clearing the locals leaves the cache untouched; the lists stay under their keys
                // until they expire.
                lData = null;
                lGoogle = null;
                lReport = null;
                lReportGG = null;
                lReview = null;
                lOpinion = null;
                lDataGoogle = null;
                return View();
            }
            catch (Exception ex)
            {
                return View();
            }
        }
        public async Task<ActionResult> NewsList()
        {
            // The category id comes from the "vathe2" appSetting; a missing key yields null, which
            // Convert.ToInt64 turns into 0. It asks for page 0 with 10 items and calls no
            // GetCulture.
            List<RelaxStoryDataContract> lData = await Task.Run(() => GetPaginatedRelaxNews(new RelaxStoryDataContract() { CategoryId = Convert.ToInt64(ConfigurationManager.AppSettings["vathe2"]) }, 0, 10));
            return PartialView("_AjaxNewsList", lData);
        }

        public async Task<ActionResult> AjaxListRelaxReview(int page)
        {
            // The page number goes straight to the loader; nothing is cached, so each call loads
            // again.
            List<RelaxStoryDataContract> lData = await Task.Run(() => GetPaginatedMobileRelaxReview(page));
            return PartialView("_AjaxRelaxReview", lData);
        }
        //Return data for tab Relax
        public async Task<ActionResult> RelaxList()
        {
            // Same request as NewsList, but with the category id from the "Review" appSetting.
            List<RelaxStoryDataContract> lData = await Task.Run(() => GetPaginatedRelaxNews(new RelaxStoryDataContract() { CategoryId = Convert.ToInt64(ConfigurationManager.AppSettings["Review"]) }, 0, 10));
            return PartialView("_AjaxNewsList", lData);
        }
        //Return data for tab Opinion
        public async Task<ActionResult> OpinionList()
        {
            // Opinions, reports and stories all go to the same "_AjaxNewsList" partial.
            List<RelaxStoryDataContract> lData = await Task.Run(() => GetRelaxMobileOpinion(1));
            return PartialView("_AjaxNewsList", lData);
        }
        //Return data for tab MarketReport
        public async Task<ActionResult> MarketReport()
        {
            // The market report tab always gets page 1.
            List<RelaxStoryDataContract> lData = await Task.Run(() => GetPaginatedMobileMarketReport(1));
            return PartialView("_AjaxNewsList", lData);
        }
        public async Task<ActionResult> AjaxListGoogle(int page)
        {
            // The page number goes straight to GetPaginatedMobileGoogles with no caching or
            // culture step.
            List<RelaxStoryDataContract> lData = await Task.Run(() => GetPaginatedMobileGoogles(page));
            return PartialView("_AjaxGoogle", lData);
        }
        public async Task<ActionResult> RelaxHighlight()
        {
            // Without a try/catch, a failed load here gives an error response rather than the
            // empty view IndexRelax falls back to; GetCulture gets no cul.
            GetCulture();
            GetInfoBasic();
            List<RelaxPhotoDataContract> lDataGoogle = (List<RelaxPhotoDataContract>)_cache["PhotoGoogle"];

            if (lDataGoogle == null)
            {
                // Shares the "PhotoGoogle" entry and its 168-hour expiry with IndexRelax, so
                // either action can fill it for the other.
                lDataGoogle = await Task.Run(() => GetPaginatedRelaxStory());
                if (lDataGoogle.Any())
                {
                    CacheItemPolicy policy = new CacheItemPolicy();
                    policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(168);
                    _cache.Set("PhotoGoogle", lDataGoogle, policy);
                }
            }
            // Unlike IndexRelax's PhotoRelax, this list also requires Active == 1.
            ViewBag.PhotoRelax = lDataGoogle.Where(x => x.Active == 1 && x.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(x => x.Id).Skip(0).Take(DefaultPageSize).ToList();
            List<RelaxPhotoDataContract> lData = (List<RelaxPhotoDataContract>)_cache["Photo"];
            if (lData == null)
            {
                lData = await Task.Run(() => _photoController.GetPhotoDataContracts().ToList());
                if (lData.Any())
                {
                    CacheItemPolicy policy = new CacheItemPolicy();
                    policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);
                    _cache.Set("Photo", lData, policy);
                }
            }
            ViewBag.RelaxPhotoDataContracts = lData.Where(x => x.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(x => x.Id).Skip(0).Take(DefaultPageSize).ToList();
            ViewBag.url = "http://funzone.example/Home/RelaxHighlight";
            ViewBag.Title = "Relax 2s | Hình ảnh và Infographic";
            ViewBag.Decription = "thu thập và phân loại hình ảnh phục vụ đam mê giải trí của con người";
            ViewBag.Keyword = "Hình ảnh,Photo,Relax,hinh anh đẹp";
            return View();
        }

        /// <summary>
        /// 43200 seconds is 12 hours. VaryByParam "*" keeps one copy per set of parameter values,
        /// so cul=vi and cul=en are cached apart. While a copy is served the action does not run,
        /// nor do GetCulture and GetInfoBasic.
        /// </summary>
        [OutputCache(Duration = 43200, VaryByParam = "*")]
        public async Task<ActionResult> RelaxOpinion(string cul)
        {
            GetCulture(cul);
            GetInfoBasic();
            List<RelaxStoryDataContract> lOpinion = await Task.Run(() => GetRelaxMobileOpinion(1));
            // Only the first item of page 1 reaches the view.
            ViewBag.OpinionDataContracts = lOpinion.Take(1).ToList();
            return View();
        }


        [OutputCache(Duration = 43200, VaryByParam = "*")]
        public async Task<ActionResult> RelaxReport(string cul)
        {
            GetCulture(cul);
            GetInfoBasic();
            List<RelaxStoryDataContract> lData = await Task.Run(() => GetPaginatedMobileMarketReport(1));   
            // Likewise only the first report of page 1 is shown.
            ViewBag.ReportGoogle = lData.Take(1).ToList();
            return View();
        }

        /// <summary>
        /// With no cul parameter, cached copies differ only by any other request parameters.
        /// </summary>
        [OutputCache(Duration = 43200, VaryByParam = "*")]
        public async Task<ActionResult> RelaxReview()
        {
            GetCulture();
            GetInfoBasic();
            // The whole first page goes to the view, with no language filter applied in this
            // action.
            ViewBag.RelaxReviewDataContracts = await Task.Run(() => GetPaginatedMobileRelaxReview(1));
            ViewBag.url = "http://funzone.example/Home/RelaxReview";

            ViewBag.Title = "Relax 2s | Hình ảnh và Infographic";
            ViewBag.Decription = "thu thập và phân loại hình ảnh phục vụ đam mê giải trí của con người";
            ViewBag.Keyword = "Relax 2s,Relax,infographic,phim hay,hot,clip";
            return View();
        }

        /// <summary>
        /// 143200 seconds is about 39.8 hours, much longer than the other output-cached pages.
        /// </summary>
        [OutputCache(Duration = 143200, VaryByParam = "*")]
        public async Task<ActionResult> RelaxGooglePlay()
        {
            GetCulture();
            GetInfoBasic();
            // First page (page size "PageSize" in appSettings)
            ViewBag.GoogleDataContracts = await Task.Run(() => GetPaginatedMobileGoogles(1));
            ViewBag.url = "http://funzone.example/Home/RelaxGooglePlay";
            ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblGooglePlayTitle");

            // These assignments replace the url and Title set just above, so the
            // lblGooglePlayTitle resource value is discarded and the fixed title reaches the view.
            ViewBag.url = "http://funzone.example/Home/RelaxGooglePlay";
            ViewBag.Title = "Đánh giá và bình luận ứng dụng Android được yêu thích nhất Google Play, App Relax | Đánh giá và bình luận ứng dụng Android được yêu thích nhất Google Play";
            ViewBag.Decription = "Đánh giá và bình luận ứng dụng Android được yêu thích nhất Google Play, App Relax";
            ViewBag.Keyword = "sách hay,hay nhất,sách nên đọc,sách Relax";

            return View();
        }
        

        //Return News
        [HttpPost]
        public async Task<JsonResult> GetJsonRelaxNews(RelaxStoryDataContract relaxStory, string type)
        {
            // relaxStory, bound from the posted form, is the filter; the first page (0) of 20
            // items is requested.
            List<RelaxStoryDataContract> lStory = await Task.Run(() => GetPaginatedRelaxNews(relaxStory, 0, 20));
            // The list is serialized to a JSON string and Json wraps it again, so the client
            // receives an object whose data field is a string it must parse a second time.
            var js = await Task.Run(() => Newtonsoft.Json.JsonConvert.SerializeObject(lStory));
            return Json(new { data = js });
        }
        public async Task<ActionResult> DetailRelax(string cul, long catId, long id)
        {
            GetCulture(cul);
            GetInfoBasic();
            // "News" is shared with TechnologyNews, which loads it with the same 27-hour expiry.
            List<RelaxStoryDataContract> lData = (List<RelaxStoryDataContract>)_cache["News"];
            if (lData == null)
            {
                lData = await Task.Run(() => _storyController.GetStoryDataContracts().ToList());
                if (lData.Any())
                {
                    CacheItemPolicy policy = new CacheItemPolicy();
                    policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);
                    _cache.Set("News", lData, policy);
                }
            }

            int languageCode = Convert.ToInt32(Session["LanguageCode"]);
            // Lists other active stories of the same category and language, newest first, capped
            // at DefaultPageSize.
            ViewBag.RelaxReviewDataContracts = lData.Where(p => p.Active == 1 && p.Languagecode == languageCode && p.CategoryId == catId).OrderByDescending(x => x.Id).Skip(0).Take(DefaultPageSize).ToList();
            // Story id of category catId in the session's language; if absent, back to the home page.
            RelaxStoryDataContract item = lData.FirstOrDefault(p => p.Active == 1 && p.Id == id && p.Languagecode == languageCode && p.CategoryId == catId);
            if (item == null)
                return Redirect("/");
            // A parent category of 0 marks a top-level item, and then its own category is
            // used as the major category.
            long parentCategoryId = ParentCategoryOf(item.CategoryId);
            // Example: an item of category 12 whose parent is 0 gives catejor 12; with parent 3 it
            // gives catejor 3.
            long? catejor = (parentCategoryId == 0) ? item.CategoryId : parentCategoryId;
            ViewBag.catejor = catejor;
            ViewBag.catesub = item.CategoryId;
            ViewBag.CategoryName = item.CategoryName;
            ViewBag.catid = catId;
            ViewBag.id = id;
            // This page's absolute URL (Domain), the tag being the title without accents
            ViewBag.meta = 
                       ConfigurationManager.AppSettings["Domain"] + "/Home/DetailRelax/" + cul + "/" + catId + "/" + id + "/" +
                                                         Server.UrlEncode(Utility.ConvertToUnSign(item.Name).Replace(" ", "-"));
            // For cul "vi", catId 12, id 345 and an unaccented name "Hello World", meta ends in
            // "/Home/DetailRelax/vi/12/345/Hello-World", spaces becoming hyphens before URL
            // encoding. The larger list is then loaded from catId and catejor.
            ViewBag.RelaxStoryDataContractBig = await Task.Run(() => GetListNewsBigCatNews(catId, catejor));

            // RawUrl includes the path and any query string of this request.
            ViewBag.url = "http://funzone.example" + Request.RawUrl;
            ViewBag.Title = "Relax 2s | " + item.Name;
            ViewBag.Decription = "Relax 2s | " + item.Name;
            ViewBag.Keyword = "Relax 2s | " + item.Name;
            // The view is counted within the request (a detached thread that throws brings the whole site down),
            // only for the story found above, without reading Session.
            await Task.Run(delegate ()
            {
                // item is an element of lData, so the increment shows in the cached list without a
                // reload, while UpdateView records the view in storage. Setting the key again also
                // restarts its 27 hours on each view.
                item.View += 1;
                _storyController.UpdateView(id);
                // Stored again with the 27-hour expiry the list gets on load.
                _cache.Set("News", lData, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
            });
            // The found story is the view's model; the lists above go through ViewBag.
            return View(item);
        }
        public async Task<ActionResult> DetailRelaxNew(string cul, long catId, long id, string meta = null)
        {
            GetCulture(cul);
            GetInfoBasic();
            // The list is loaded on every request here; this action does not use _cache.
            List<RelaxStoryDataContract> lData = await Task.Run(() => GetListRelaxWithImage());
            int languageCode = Convert.ToInt32(Session["LanguageCode"]);
            ViewBag.RelaxReviewDataContracts = lData.Where(p => p.Active == 1 && p.Languagecode == languageCode && p.CategoryId == catId).OrderByDescending(x => x.Id).Skip(0).Take(DefaultPageSize).ToList();
            RelaxStoryDataContract item = lData.FirstOrDefault(p => p.Active == 1 && p.Id == id && p.Languagecode == languageCode && p.CategoryId == catId);
            if (item == null)
                return Redirect("/");
            long parentCategoryId = ParentCategoryOf(item.CategoryId);
            long? catejor = (parentCategoryId == 0) ? item.CategoryId : parentCategoryId;
            ViewBag.catejor = catejor;
            ViewBag.catesub = item.CategoryId;
            ViewBag.CategoryName = item.CategoryName;
            ViewBag.catid = catId;
            ViewBag.id = id;
            // ?? binds more loosely than +, so a non-null meta replaces the whole URL; otherwise
            // it is built as in DetailRelax but with the DetailRelaxNew path.
            ViewBag.meta = meta ??
                       ConfigurationManager.AppSettings["Domain"] + "/Home/DetailRelaxNew/" + cul + "/" + catId + "/" + id + "/" +
                                                         Server.UrlEncode(Utility.ConvertToUnSign(item.Name).Replace(" ", "-"));
            // The larger list comes from GetListNewsRelaxWithImage and does not depend on catId.
            ViewBag.RelaxStoryDataContractBig = await Task.Run(() => GetListNewsRelaxWithImage());

            ViewBag.url = "http://funzone.example" + Request.RawUrl;
            ViewBag.Title = "Đánh giá phim chi tiết: " + item.Name;
            ViewBag.Decription = "Đánh giá phim " + item.Name;
            ViewBag.Keyword = "Đánh giá phim " + item.Name;
            // No view count is recorded here, unlike DetailRelax and DetailRelaxStory.
            return View(item);
        }



        public async Task<ActionResult> DetailRelaxStory(string cul, long id, string meta = null)
        {
            // GetInfoBasic is not called here, unlike the other detail pages.
            GetCulture(cul);
            ViewBag.id = id;
            // The session's language (GetCulture has just set it from cul).
            int languageCode = Convert.ToInt32(Session["LanguageCode"]);
            // A contract holding only Languagecode and Id is the query, and GetListStoryRelax
            // answers with a single story.
            RelaxStoryDataContract relaxDataContract = await Task.Run(() => GetListStoryRelax(new RelaxStoryDataContract()
            {
                Languagecode = languageCode,
                Id = id
            }));
            // When the first lookup returns no content, the same story is fetched in any other
            // language (Languagecode 0).
            if (string.IsNullOrEmpty(relaxDataContract.Detail))
                relaxDataContract = await Task.Run(() => GetListStoryRelax(new RelaxStoryDataContract()
                {
                    Id = id
                }));
            // The view is counted within the request: an error on a detached thread brings the whole site down.
            await Task.Run(delegate ()
            {
                // UpdateView runs for id whether or not either lookup found content.
                _storyController.UpdateView(id);
            });

            ViewBag.StoryDataContract = relaxDataContract;
            ViewBag.url = "http://funzone.example/Home/DetailRelaxStory/" + id;
            // ViewBag is dynamic, so Name is resolved at run time on whatever contract was stored
            // above.
            ViewBag.Title = ViewBag.StoryDataContract.Name;
            ViewBag.Decription = ViewBag.StoryDataContract.Name;
            ViewBag.Keyword = ViewBag.StoryDataContract.Name;


            return View();
        }       
        public async Task<ActionResult> TechnologyNews(string cul = null)
        {
            // The catch renders the view with no model if any step below throws.
            try
            {
                GetCulture(cul);
                GetInfoBasic();
                // Read under the same "Photo" key as IndexRelax and RelaxHighlight.
                List<RelaxPhotoDataContract> lData = (List<RelaxPhotoDataContract>)_cache["Photo"];
                if (lData == null)
                {
                    // On a miss this fills the shared "Photo" key with every photo, as GetInfoBasic does.
                    lData = await Task.Run(() => _photoController.GetPhotoDataContracts().ToList());
                    if (lData.Any())
                    {
                        CacheItemPolicy policy = new CacheItemPolicy();
                        policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);
                        _cache.Set("Photo", lData, policy);
                    }
                }

                // Same language, Id-descending and DefaultPageSize rule as the other photo lists.
                ViewBag.RelaxPhotoDataContracts = lData.Where(x => x.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(x => x.Id).Skip(0).Take(DefaultPageSize).ToList();
                List<RelaxStoryDataContract> lNews = (List<RelaxStoryDataContract>)_cache["News"];
                if (lNews == null)
                {
                    // Fills the "News" entry that DetailRelax reads, with the same 27-hour expiry;
                    // this action puts no part of it into ViewBag.
                    lNews = await Task.Run(() => _storyController.GetStoryDataContracts().ToList());
                    if (lNews.Any())
                    {
                        CacheItemPolicy policy = new CacheItemPolicy();
                        policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);
                        _cache.Set("News", lNews, policy);
                    }
                }
                // When cul is null, the URL ends with the trailing slash.
                ViewBag.url = "http://funzone.example/Home/TechnologyNews/" + cul;
                ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblTitleTechnologyNews");
                ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblDecriptionTechlonogyNews");
                ViewBag.Keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblKeywordTechlonogyNews");
                // The model is page 1 of GetPaginatedTechnologyNews; later pages come through the
                // AJAX actions below.
                return View(await Task.Run(() => GetPaginatedTechnologyNews(1)));
            }
            catch (Exception ex)
            {
                return View();
            }
        }
        public async Task<ActionResult> AjaxRelaxGM(int page)
        {
            // The page number goes straight through, with no culture step before the partial
            // renders.
            List<RelaxStoryDataContract> lData = await Task.Run(() => GetPaginatedTechnologyNews(page));


            return PartialView("_AjaxNewsList", lData);
        }
        /// <summary>
        /// The request must carry a valid anti-forgery token in both form and cookie, or it is
        /// rejected before the action runs; culture and basic info are set first for the partial.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public async Task<ActionResult> AjaxTechModalRelax(int page)
        {
            GetCulture();
            GetInfoBasic();
            List<RelaxStoryDataContract> lData = await Task.Run(() => GetPaginatedTechnologyNews(page));
            return PartialView("_AjaxTechModalRelax", lData);
        }
        /// <summary>
        /// Same data as AjaxTechModalRelax, but served on GET without the token check and rendered
        /// with a different partial.
        /// </summary>
        public async Task<ActionResult> AjaxTechModal(int page)
        {
            GetCulture();
            GetInfoBasic();
            List<RelaxStoryDataContract> lData = await Task.Run(() => GetPaginatedTechnologyNews(page));
            return PartialView("_AjaxTechModal", lData);
        }
        public async Task<ActionResult> AjaxListRelaxReSult(RelaxStoryDataContract encyclopediaData, int page = 0)
        {
            // encyclopediaData, bound from the request, is the filter; page defaults to 0, the
            // first page as NewsList also uses it, and DefaultPageSize sets the size.
            List<RelaxStoryDataContract> lData = await Task.Run(() => GetPaginatedRelaxNews(encyclopediaData, page, DefaultPageSize));
            return PartialView("_DetailRelaxList", lData);
        }
    }
}
