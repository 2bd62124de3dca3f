/*
 * Renders the gallery pages and a combined index page, each as a first page plus a list action
 * that returns later pages as a partial view. Every page action calls GetCulture and GetInfoBasic
 * before building its lists. Most lists are read from the shared MemoryCache under a fixed key. On
 * a miss they come from a loader and are stored only when non-empty. They are then filtered on
 * Session["LanguageCode"], sorted by descending Id and cut to DefaultPageSize. The list actions
 * pass the page number straight to the loaders' page overloads and apply no filter of their own.
 */
using Core.Contract;
using Core.Contract.DataContract;
using www.Core.Contract.DataContract;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using System.Configuration;
using System.Dynamic;
using System.Runtime.Caching;
using System.Web.UI;
using System.Transactions;

namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        // MeldaLia - dòng đời : a day in the life
        public async Task<ActionResult> MeldaLia(string cul)
        {
            // The cul route value is passed on here, while the other gallery pages call GetCulture
            // with no argument.
            GetCulture(cul);
            GetInfoBasic();


            // A missing key casts to null, which starts the load. The cached list is one object
            // shared by every request and user, so it must only be read here and never sorted or
            // changed in place.
            List<RelaxPhotoDataContract> lData = (List<RelaxPhotoDataContract>)_cache["People"];
            if (lData == null)
            {
                // The cache holds every language, and the filter below picks one per request.
                lData = await Task.Run(() => GetPaginatedGalleryPeople());
                // An empty result is not cached, so while the loader returns nothing, every
                // request calls it again.
                if (lData.Any())
                {
                    CacheItemPolicy policy = new CacheItemPolicy();
                    // 168 hours is seven days. The expiry is absolute, so it counts from the load,
                    // not from the last read.
                    policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(168);
                    _cache.Set("People", lData, policy);
                }
            }

            // Where and OrderByDescending build a new list and leave the cached one untouched.
            // Convert.ToInt32 gives 0 for a missing session value, so then only items with
            // Languagecode 0 match. With a DefaultPageSize of 20 and 50 matching items, the view
            // gets the 20 highest Ids.
            ViewBag.dataGalleryPeople = lData.Where(x => x.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(x => x.Id).Skip(0).Take(DefaultPageSize).ToList();
            // These four values go to the view. Decription keeps that spelling, and reading
            // ViewBag.Description would yield null.
            ViewBag.url = "http://photogallery.example/Home/MeldaLia";
            ViewBag.Title = "meldalia,getty images,dòng đời";
            ViewBag.Decription = "thu thập và phân loại hình ảnh bồi dưỡng tài năng thẩm mỹ của con người";
            ViewBag.Keyword = "getty images,intenational,Úc,australia,new zealand,Tây Âu,Đức,Ý,Cộng hòa Séc,Slovakia,Áo,Hungary,slovenia,Ba Lan,Tây Ban Nha,Bắc phi,Bồ Đào Nha,Pháp";
            return View();
        }

        /// <summary>
        /// POST with an anti-forgery token, so the page script must send the token with each page
        /// request.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public async Task<ActionResult> AjaxMeldaLia(int page)
        {
            // The first-page view above is read from the cache, but later pages query the source
            // directly, so they can reflect newer data than page one.
            List<RelaxPhotoDataContract> lData = await Task.Run(() => GetPaginatedGalleryPeople(page));
            // The partial receives the loader's page as returned, with no language filter or sort
            // applied here.
            return PartialView("_AjaxMeldaLia", lData);
        }

        // toàn cảnh : panorama


        public async Task<ActionResult> ToanCanh()
        {
            // No culture argument is given, unlike MeldaLia.
            GetCulture();
            GetInfoBasic();
            // The panorama list has its own key, "Panor", with the same seven-day,
            // cache-only-when-non-empty pattern as "People".
            List<RelaxPhotoDataContract> lData = (List<RelaxPhotoDataContract>)_cache["Panor"];
            if (lData == null)
            {
                lData = await Task.Run(() => GetPaginatedGalleryPanorma());
                if (lData.Any())
                {
                    CacheItemPolicy policy = new CacheItemPolicy();
                    policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(168);
                    _cache.Set("Panor", lData, policy);
                }
            }

            // Same language filter, newest-first order and DefaultPageSize cut as the people
            // gallery.
            ViewBag.dataGalleryPanorama = lData.Where(x => x.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(x => x.Id).Skip(0).Take(DefaultPageSize).ToList();
            ViewBag.url = "http://photogallery.example/Home/ToanCanh";
            ViewBag.Title = "toan canh + ảnh ngoạn mục";
            ViewBag.Decription = "thu thập và phân loại hình ảnh bồi dưỡng khả năng tư duy phán đoán, sức anh hùng và tài năng thẩm mỹ ";
            ViewBag.Keyword = "beautiful photos from Lucas Moreau";
            return View();
        }

        /// <summary>
        /// Like AjaxMeldaLia, this needs the anti-forgery token in the POST.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public async Task<ActionResult> AjaxListPanorama(int page)
        {
            // The page number goes to the loader as received. Nothing here bounds it, so 0 or a
            // negative value is passed on unchanged.
            List<RelaxPhotoDataContract> lData = await Task.Run(() => GetPaginatedGalleryPanorma(page));
            return PartialView("_AjaxToanCanh", lData);
        }

        // Chết cho Tây sung sướng ca ngợi : Việt Nam liệt sỹ Vietnam Glory
        public async Task<ActionResult> ChetChoTay()
        {
            // _cache is never used here, and the Viet Nam gallery is loaded from the source on
            // every request.
            GetCulture();
            // The four head values are set before the list is loaded. If the loader throws, the
            // exception leaves the action.
            GetInfoBasic();
            ViewBag.Decription = "thu thập và phân loại hình ảnh bồi dưỡng khả năng tư duy phán đoán, sức anh hùng và tài năng thẩm mỹ";
            ViewBag.url = "http://photogallery.example/Home/ChetChoTay";
            ViewBag.Title = "chết cho tây sướng ca ngợi,Việt Nam liệt sỹ Vietnam Glory,Việt Nam anh hùng, du lịch Việt Nam";
            ViewBag.Keyword = "tư duy phán đoán, sức anh hùng và tài năng thẩm mỹ";
            List<RelaxPhotoDataContract> lData = await Task.Run(() => GetPaginatedGalleryVietNam());
            // This gallery is not filtered by language, so items of every language are mixed,
            // newest Id first.
            ViewBag.GalleryVietNam = lData.OrderByDescending(x => x.Id).Skip(0).Take(DefaultPageSize).ToList();
            return View();
        }

        [HttpPost, ValidateAntiForgeryToken]
        public async Task<ActionResult> AjaxListVietNam(int page)
        {
            // The page goes to GetPaginatedGalleryVietNam unchanged, and the result renders
            // through _AjaxVietNam.
            List<RelaxPhotoDataContract> lData = await Task.Run(() => GetPaginatedGalleryVietNam(page));
            return PartialView("_AjaxVietNam", lData);
        }

        //all time favorite: fashion, beauty, travel
        public async Task<ActionResult> FatTime()
        {
            GetCulture();
            GetInfoBasic();
            // "Area" is cached for 168 hours, every language; the filter below picks one.
            List<RelaxPhotoDataContract> lData = (List<RelaxPhotoDataContract>)_cache["Area"];
            if (lData == null)
            {
                // The regional gallery is loaded here and cached under "Area" only when it is
                // non-empty.
                lData = await Task.Run(() => GetPaginatedGalleryRegion());
                if (lData.Any())
                {
                    CacheItemPolicy policy = new CacheItemPolicy();
                    policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(168);
                    _cache.Set("Area", lData, policy);
                }
            }

            // The view reads this list as GalleryRegionDataContract, not under a gallery-specific
            // name like the others.
            ViewBag.GalleryRegionDataContract = lData.Where(x => x.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(x => x.Id).Skip(0).Take(DefaultPageSize).ToList();
            ViewBag.url = "http://photogallery.example/Home/FatTime";
            ViewBag.Title = "luon luon yeu thich";
            ViewBag.Decription = "bồi dưỡng tư duy phán đoán, sức anh hùng và tài năng thẩm mỹ của con người";
            ViewBag.Keyword = "cuoc song,du lich,thoi trang";
            return View();
        }

        [HttpPost, ValidateAntiForgeryToken]
        public async Task<ActionResult> AjaxListFatTime(int page)
        {
            List<RelaxPhotoDataContract> lData = await Task.Run(() => GetPaginatedGalleryRegion(page));
            // The partial's name, _AjaxLuonLuonYeuThich, does not follow the action's name.
            return PartialView("_AjaxLuonLuonYeuThich", lData);
        }


        public async Task<ActionResult> NotreDame()
        {
            // First page of the "NotreDame" category in the session's language, not cached.
            GetCulture();
            GetInfoBasic();
            // Page 1 is requested explicitly. If the NotreDame app setting is absent, the loader
            // receives null as its category.
            ViewBag.RelaxPhotoDataContracts = await Task.Run(() => GetPaginatedMobilePhotosByCategory(ConfigurationManager.AppSettings["NotreDame"], 1));
            ViewBag.url = "http://photogallery.example/Home/NotreDame";
            ViewBag.Title = "Notre Dame";
            ViewBag.Decription = "Phân tích bảy cặp công nghệ cạnh tranh quyết định sự phát triển của mỗi doanh nghiệp công nghệ giúp tư duy phán đoán tốt hơn";
            ViewBag.Keyword = "Notre Dame,Nhà thờ Đức bà,đẹp thế giới";
            return View();
        }

        /// <summary>
        /// This action carries no HttpPost or ValidateAntiForgeryToken attribute, so it answers GET
        /// requests without a token.
        /// </summary>
        public async Task<ActionResult> AjaxListNotreDame(int page)
        {
            // The category key comes from app setting "NotreDame" and is passed through as a
            // string.
            List<RelaxPhotoDataContract> lData = await Task.Run(() => GetPaginatedMobilePhotosByCategory(ConfigurationManager.AppSettings["NotreDame"], page));
            return PartialView("_AjaxNotreDame", lData);
        }

        /// <summary>
        /// Same cache keys and loaders as IndexRelax, but shorter lists: opinions and market reports
        /// take 5, and Google reports take 8 instead of DefaultPageSize.
        /// </summary>
        public async Task<ActionResult> IndexCore(string cul)
        {
            try
            {
                // The whole body is in the try, so a failure in GetCulture or GetInfoBasic also
                // ends in the catch below.
                GetCulture(cul);
                GetInfoBasic();
                // "Photo" (every photo) is shared with GetInfoBasic, IndexRelax, RelaxHighlight and
                // TechnologyNews.
                List<RelaxPhotoDataContract> lData = (List<RelaxPhotoDataContract>)_cache["Photo"];

                if (lData == null)
                {
                    lData = await Task.Run(() => _photoController.GetPhotoDataContracts().ToList());
                    if (lData.Any())
                    {
                        CacheItemPolicy policy = new CacheItemPolicy();
                        // Photos expire after 27 hours. The other lists in this action use 24, 14,
                        // 7, 178 and 42 hours.
                        policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);
                        _cache.Set("Photo", lData, policy);
                    }
                }

                // Each visit shows the newest DefaultPageSize photos in the session's language.
                ViewBag.RelaxPhotoDataContracts = lData.Where(x => x.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(x => x.Id).Skip(0).Take(DefaultPageSize).ToList();

                List<RelaxStoryDataContract> lOpinion = (List<RelaxStoryDataContract>)_cache["Opinion"];

                if (lOpinion == null)
                {
                    // Opinions are loaded here and cached under "Opinion" for 24 hours.
                    lOpinion = await Task.Run(() => GetRelaxMobileOpinion());
                    if (lOpinion.Any())
                    {
                        CacheItemPolicy policy = new CacheItemPolicy();
                        policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(24);
                        _cache.Set("Opinion", lOpinion, policy);
                    }
                }

                // Opinions are ranked by their View field, not by Id, so the five with the highest
                // View values in the language come first.
                ViewBag.OpinionDataContracts = lOpinion.Where(x => x.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(x => x.View).Skip(0).Take(5).ToList();



                // "Report" and "ReportGG" are filled by the same loader but expire separately,
                // after 14 and 7 hours. After one of them reloads, the two lists can differ.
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
                // ViewBag.ReportGoogle is drawn from "Report", while
                // ViewBag.RelaxReportDataContracts below comes from "ReportGG".
                ViewBag.ReportGoogle = lReport.Where(x => x.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(x => x.Id).Skip(0).Take(8).ToList();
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

                // Only five items of "ReportGG" reach the view, newest Id first.
                ViewBag.RelaxReportDataContracts = lReportGG.Where(x => x.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(x => x.Id).Skip(0).Take(5).ToList();


                List<RelaxStoryDataContract> lReview = (List<RelaxStoryDataContract>)_cache["Review"];
                if (lReview == null)
                {
                    lReview = await Task.Run(() => GetPaginatedMobileRelaxReview());
                    if (lReview.Any())
                    {
                        CacheItemPolicy policy = new CacheItemPolicy();
                        // At 178 hours, this is the longest lifetime in the action, a little over
                        // seven days.
                        policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(178);
                        _cache.Set("Review", lReview, policy);
                    }
                }
                // Unlike Index, this keeps reviews without filtering on Active, IsCode, CategoryId
                // or CategoryName.
                ViewBag.RelaxReviewDataContracts = lReview.Where(x => x.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(x => x.Id).Skip(0).Take(DefaultPageSize).ToList();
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


                // The Google list is cached under the lower-case key "googles". It is filtered and
                // cut to DefaultPageSize like the photos.
                ViewBag.GoogleDataContracts = lGoogle.Where(a => a.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(x => x.Id).Skip(0).Take(DefaultPageSize).ToList();

                return View();
            }
            catch (Exception ex)
            {
                // Any exception, whether from a loader, a cache cast or the session, ends here.
                // The view then renders with only the ViewBag entries set before the failure.
                return View();
            }
        }
    }
}
