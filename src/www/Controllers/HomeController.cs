/*
 * Handles language switching and gathers shared page data for this controller. The three language
 * actions and GetCulture keep two session values in step: Session["LanguageCode"] as an integer
 * LanguageCode and Session["Culture"] as a culture string. Every other method reads the language
 * code back to filter content. GetInfoBasic fills ViewBag with menus and sidebar lists from
 * MemoryCache.Default, loading each list from CommonService on a cache miss by blocking on the
 * async call, then calls GetInfoMenu. The GetPaginated helpers read lists from _cache under the
 * same keys ("Photo", "Video", "News", "Meme") and return one page of items, highest Id first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Runtime.Caching;
using System.Threading.Tasks;
using System.Web.Mvc;
using FredCK.FCKeditorV2;
using www.Models;
using www.Core.Contract.DataContract;
using www.Core.Contract.ServiceContract;
using Core.Contract.DataContract;
using System.IO.Compression;

namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        #region Functions
        /// <summary>
        /// Page size for every GetPaginated helper, and the cap on the LatestFlow list built in
        /// GetInfoBasic.
        /// </summary>
        private const int DefaultPageSize = 20;
        /// <summary>
        /// Switches the session to Vietnamese and sends the user back to the referring page. When
        /// cul holds the culture currently in the URL, every occurrence of it in the referrer path
        /// is swapped for the new one: referrer /en-US/photo with cul en-US becomes /vi-VN/photo. A
        /// given cul must be non-empty, because String.Replace rejects an empty search string.
        /// </summary>
        public ActionResult vi_VN(string cul = null)
        {
            Session["LanguageCode"] = (int)LanguageCode.Vietnamese;
            Session["Culture"] = "vi-VN";
            // UrlReferrer is null when the browser sent no Referer header, and the action then
            // falls back to Index.
            var url = Request.UrlReferrer;
            string redirect = string.Empty;
            if (url != null)
            {
                // LocalPath drops the query string of the referring page, so only the path is
                // carried into the redirect.
                redirect = url.LocalPath;
            }
            if (!string.IsNullOrEmpty(redirect))
            {
                if (cul != null)
                {
                    redirect = redirect.Replace(cul, Convert.ToString(Session["Culture"]));
                }
                Response.Redirect(redirect);
            }
            // Used when there is no referrer path; the new culture becomes the cul route value of
            // Index.
            return RedirectToAction("Index", "Home", new { cul = Session["Culture"] });
        }
        /// <summary>
        /// Same flow as vi_VN, storing English and en-US.
        /// </summary>
        public ActionResult en_US(string cul = null)
        {
            Session["LanguageCode"] = (int)LanguageCode.English;
            Session["Culture"] = "en-US";
            var url = Request.UrlReferrer;
            string redirect = string.Empty;
            if (url != null)
            {
                redirect = url.LocalPath;
            }
            if (!string.IsNullOrEmpty(redirect))
            {
                if (cul != null)
                {
                    redirect = redirect.Replace(cul, Convert.ToString(Session["Culture"]));
                }
                Response.Redirect(redirect);
            }
            return RedirectToAction("Index", "Home", new { cul = Session["Culture"] });
        }
        /// <summary>
        /// Same flow as vi_VN, storing Chinese and zh-CN.
        /// </summary>
        public ActionResult zh_CN(string cul = null)
        {
            Session["LanguageCode"] = (int)LanguageCode.Chinese;
            Session["Culture"] = "zh-CN";
            var url = Request.UrlReferrer;
            string redirect = string.Empty;
            if (url != null)
            {
                redirect = url.LocalPath;
            }
            if (!string.IsNullOrEmpty(redirect))
            {
                if (cul != null)
                {
                    redirect = redirect.Replace(cul, Convert.ToString(Session["Culture"]));
                }
                Response.Redirect(redirect);
            }
            return RedirectToAction("Index", "Home", new { cul = Session["Culture"] });
        }

        /// <summary>
        /// Makes sure both session language values are set for the request. A culture from the
        /// route wins over the stored one. Only when both are missing is the language code taken
        /// from _utilities.GetLanguageCode.
        /// </summary>
        private void GetCulture(string cul = null)
        {
            if (cul == null && Session["Culture"] == null)
            {
                int languageCode = _utilities.GetLanguageCode();
                Session["LanguageCode"] = languageCode;
                // Any code other than Chinese or Vietnamese falls back to en-US.
                Session["Culture"] = languageCode == (int)LanguageCode.Chinese
                    ? "zh-CN"
                    : languageCode == (int)LanguageCode.Vietnamese
                        ? "vi-VN"
                        : "en-US";
                return;
            }
            string culture = Convert.ToString(cul ?? Session["Culture"]);
            // Only vi-VN and zh-CN are recognised. Any other string maps to English while the
            // string itself is still stored as the culture, so cul fr-FR gives LanguageCode
            // English and Culture fr-FR.
            Session["LanguageCode"] = culture == "vi-VN" ? (int)LanguageCode.Vietnamese: culture == "zh-CN" ? (int)LanguageCode.Chinese : (int)LanguageCode.English;
            Session["Culture"] = culture;
        }

        /// <summary>
        /// Reads Session["LanguageCode"] as a number, so GetCulture or one of the language actions
        /// should run first. Otherwise the string is empty and Convert.ToInt32 throws.
        /// Runs synchronously: ViewBag is complete before the view is rendered.
        /// </summary>
        private void GetInfoBasic()
        {
            string sessionLanguageCode = Convert.ToString(Session["LanguageCode"]);

            // Get basical category
            ICommonService commonService = new www.Core.Services.CommonService();
            // MemoryCache.Default is process-wide, so lists loaded here are shared by all users
            // and requests. Each key is reloaded only when its entry is missing.
            var cache = System.Runtime.Caching.MemoryCache.Default;
            if (cache["Category"] == null)
            {
                // .Result blocks the request thread until the service call completes, which keeps
                // this method synchronous.
                cache["Category"] = commonService.GetRelaxCategorysAsync().Result;
            }
            var model = (List<RelaxCategoryDataContract>)cache["Category"];
            // If the category list could not be loaded, none of the ViewBag values below are set
            // and GetInfoMenu is not called.
            if (model != null)
            {
                // Set default general infomation to display client side.
                ViewBag.Title = "FunnyZone";
                ViewBag.Keyword = "";
                ViewBag.Logo = "/Content/Images/Logo.gif";
                // Main menu holds active categories of Type 1 in the session language, in Ord
                // order. The flow menu below uses Type 2 the same way.
                ViewBag.MenuMain = model.Where(p => p.Active == 1 && p.Type == 1 && p.Languagecode == Convert.ToInt32(sessionLanguageCode)).OrderBy(o => o.Ord).ToList();
                ViewBag.MenuFlow = model.Where(p => p.Active == 1 && p.Type == 2 && p.Languagecode == Convert.ToInt32(sessionLanguageCode)).OrderBy(o => o.Ord).ToList();

                // Rage comics and memes share the "Meme" cache entry and are split by Type below.
                if (cache["Meme"] == null)
                {
                    cache["Meme"] = commonService.GetRelaxRagcomicMemeListAsync().Result;
                }
                var ragcomic = (List<RelaxRagcomicMemeDataContract>)cache["Meme"];

                // Latest ragcomic (rage comic: Type 0, meme: Type 1, as in the back office; rage comics have no language)
                var latestRagcomic = ragcomic.Where(p => p.Active == 1 && p.Type == 0).OrderByDescending(o => o.Id).Take(6).ToList();
                ViewBag.LatestRagcomic = latestRagcomic;

                // Latest meme
                var latestMeme = ragcomic.Where(p => p.Active == 1 && p.Type == 1).OrderByDescending(o => o.Id).Take(6).ToList();
                ViewBag.LatestMeme = latestMeme;

                // Latest flow
                if (cache["News"] == null)
                {
                    // Stories are cached under the key "News". The news, flow and story paging
                    // helpers all read this one list.
                    cache["News"] = commonService.GetRelaxStorysAsync().Result;
                }
                var story = (List<RelaxStoryDataContract>)cache["News"];
                // Latest stories of the categories in the flow menu (Type 2), in the session's language
                var flowIds = ((List<RelaxCategoryDataContract>)ViewBag.MenuFlow).Select(c => c.Id).ToList();
                // Reads MenuFlow set above, so these lines must stay in this order. Keeps the 20
                // highest-Id active stories in the session language whose category is in the flow
                // menu.
                ViewBag.LatestFlow = story.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(sessionLanguageCode) && flowIds.Contains(p.CategoryId)).OrderByDescending(o => o.Id).Take(DefaultPageSize).ToList();

                // Top special tag
                if (cache["Photo"] == null)
                {
                    cache["Photo"] = commonService.GetRelaxPhotosAsync().Result;
                }
                var photo = (List<RelaxPhotoDataContract>)cache["Photo"];
                if (cache["Video"] == null)
                {
                    cache["Video"] = commonService.GetRelaxVideosAsync().Result;
                }
                var video = (List<RelaxVideoDataContract>)cache["Video"];
                var listSpecialTagCached = new List<RelaxTopTagDataContract>();
                // The top tag list comes straight from the service on each request and is not
                // cached.
                var listSpecialTag = commonService.GetTopTag();
                listSpecialTag.ForEach(tag =>
                {
                    // A tag matches when its title is a substring of the item's Tag text, so a
                    // title inside a longer word also counts. This count ignores Active and
                    // language.
                    var photoGroup = photo.Where(p => p.Tag != null && p.Tag.Contains(tag.Title)).ToList();
                    var videoGroup = video.Where(p => p.Tag != null && p.Tag.Contains(tag.Title)).ToList();
                    long count = photoGroup.Count() + videoGroup.Count();
                    if (count > 0)
                    {
                        var tagWithAvatar = new RelaxTopTagDataContract()
                        {
                            Id = tag.Id,
                            Title = tag.Title,
                            Count = count,
                            Avatar = ((photoGroup.Count > 0 ? photoGroup.First().Image : ((videoGroup.Count > 0 ? "https://img.youtube.com/vi/" + videoGroup.First().Code + "/0.jpg" : string.Empty))) ?? "/Content/Images/image_not_found.png").Replace("~", ""),
                            Type = photoGroup.Count > 0 ? 0 : 1
                        };
                        // Tags with no matching photo or video are left out of the list.
                        listSpecialTagCached.Add(tagWithAvatar);
                    }
                });
                ViewBag.listSpecialTag = listSpecialTagCached;

                // Top latest photo
                var listPhoto = photo.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(sessionLanguageCode) && p.CategoryId == 6).ToList();
                // This list shows the 11 newest active photos of category 6 (comic photos) in the current
                // language.
                ViewBag.listTopPhoto = listPhoto.OrderByDescending(o => o.Id).Take(11).ToList();

                // Top account
                if (cache["Account"] == null)
                {
                    cache["Account"] = commonService.GetRelaxAccountDataContractAsync().Result;
                }
                var account = (List<RelaxAccountDataContract>)cache["Account"];
                // Takes the twelve accounts with the highest Totalpoint across all languages. The
                // view gets null when the account list is null.
                ViewBag.listTopAccount = account != null ? account.OrderByDescending(o => o.Totalpoint).Take(12) : null;

                // Friendly web
                if (cache["Friendly_Web"] == null)
                {
                    cache["Friendly_Web"] = commonService.GetRelaxFriendlyWebDataContractAsync().Result;
                }
                // Filtered by language only, with no Active check.
                ViewBag.listTopWeb = ((List<RelaxFriendlyWebDataContract>)cache["Friendly_Web"]).Where(p => p.Languagecode == Convert.ToInt32(sessionLanguageCode)).ToList();

                // Nguoi noi ve ngay hom nay
                var listNgNoiVe = new List<RelaxStoryDataContract>();
                // LatestFlow is already ordered by Id descending, so the first story seen for a
                // category is its newest one.
                var latestFlow = ViewBag.LatestFlow as IEnumerable<RelaxStoryDataContract>;
                if (latestFlow != null)
                {
                    foreach (var item in latestFlow)
                    {
                        if (listNgNoiVe.All(p => p.CategoryId != item.CategoryId))
                        {
                            listNgNoiVe.Add(item);
                        }
                    }
                    // Keeps one story per category, then orders by category. For example, flow
                    // stories Id 50 (cat 3), 48 (cat 5) and 47 (cat 3) leave 50 and 48, listed as
                    // 48 then 50.
                    listNgNoiVe = listNgNoiVe.OrderByDescending(o => o.CategoryId).ToList();
                }
                ViewBag.listNgNoiVe = listNgNoiVe;

                // Top latest photo
                var listPhotoSexy = photo.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(sessionLanguageCode) && p.CategoryId == 7).ToList();
                // This list shows the 11 newest active photos of category 7 (sexy photos) in the current
                // language.
                ViewBag.listTopPhotoSexy = listPhotoSexy.OrderByDescending(o => o.Id).Take(11).ToList();

                // Layout menu, adverts and videos
                GetInfoMenu();

            }
        }

        #endregion
        #region Photo
        /// <summary>
        /// Returns one page of active category 6 photos in the session language. A missing "Photo"
        /// entry yields an empty page rather than an error. Convert.ToInt32 turns a null session
        /// value into 0, so with no language code set only items whose Languagecode is 0 match.
        /// </summary>
        private List<RelaxPhotoDataContract> GetPaginatedPhoto(int page = 1)
        {
            // Calcule the begining of each page
            int startRec = page * DefaultPageSize - DefaultPageSize;
            // Page 1 starts at 0 and page 3 at 40. Page 0 or a negative page would start below
            // zero, so it is clamped and returns the first page.
            startRec = startRec < 0 ? 0 : startRec;
            List<RelaxPhotoDataContract> photo = (List<RelaxPhotoDataContract>)_cache["Photo"];
            if(photo == null)
            {
                photo = new List<RelaxPhotoDataContract>();
            }
            return photo.Where(p => p.Active == 1 && p.CategoryId == 6 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(o => o.Id).Skip(startRec).Take(DefaultPageSize).ToList();
        }

        /// <summary>
        /// Same as GetPaginatedPhoto, for category 7.
        /// </summary>
        private List<RelaxPhotoDataContract> GetPaginatedPhotoSexy(int page = 1)
        {
            // Calcule the begining of each page
            int startRec = page * DefaultPageSize - DefaultPageSize;
            startRec = startRec < 0 ? 0 : startRec;
            List<RelaxPhotoDataContract> photo = (List<RelaxPhotoDataContract>)_cache["Photo"];
            if (photo == null)
            {
                photo = new List<RelaxPhotoDataContract>();
            }
            return photo.Where(p => p.Active == 1 && p.CategoryId == 7 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(o => o.Id).Skip(startRec).Take(DefaultPageSize).ToList();
        }
        #endregion
        #region Video
        /// <summary>
        /// Same paging, for active category 8 videos in the session language, read from the "Video"
        /// entry.
        /// </summary>
        private List<RelaxVideoDataContract> GetPaginatedVideo(int page = 1)
        {
            // Calcule the begining of each page
            int startRec = page * DefaultPageSize - DefaultPageSize;
            startRec = startRec < 0 ? 0 : startRec;
            List<RelaxVideoDataContract> video = (List<RelaxVideoDataContract>)_cache["Video"];
            if (video == null)
            {
                video = new List<RelaxVideoDataContract>();
            }
            return video.Where(p => p.Active == 1 && p.CategoryId == 8 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(o => o.Id).Skip(startRec).Take(DefaultPageSize).ToList();
        }
        #endregion
        #region News
        /// <summary>
        /// Pages through stories of categories 9 and 10 together. The two helpers below each page
        /// through only one of these categories.
        /// </summary>
        private List<RelaxStoryDataContract> GetPaginatedNews(int page = 1)
        {
            // Calcule the begining of each page
            int startRec = page * DefaultPageSize - DefaultPageSize;
            startRec = startRec < 0 ? 0 : startRec;
            List<RelaxStoryDataContract> news = (List<RelaxStoryDataContract>)_cache["News"];
            if (news == null)
            {
                news = new List<RelaxStoryDataContract>();
            }
            return news.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && (p.CategoryId == 9 || p.CategoryId == 10)).OrderByDescending(o => o.Id).Skip(startRec).Take(DefaultPageSize).ToList();
        }

        private List<RelaxStoryDataContract> GetPaginatedHotNews(int page = 1)
        {
            // Calcule the begining of each page
            int startRec = page * DefaultPageSize - DefaultPageSize;
            startRec = startRec < 0 ? 0 : startRec;
            List<RelaxStoryDataContract> news = (List<RelaxStoryDataContract>)_cache["News"];
            if (news == null)
            {
                news = new List<RelaxStoryDataContract>();
            }
            return news.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && p.CategoryId == 9).OrderByDescending(o => o.Id).Skip(startRec).Take(DefaultPageSize).ToList();
        }

        private List<RelaxStoryDataContract> GetPaginatedTechnologyNews(int page = 1)
        {
            // Calcule the begining of each page
            int startRec = page * DefaultPageSize - DefaultPageSize;
            startRec = startRec < 0 ? 0 : startRec;
            List<RelaxStoryDataContract> news = (List<RelaxStoryDataContract>)_cache["News"];
            if (news == null)
            {
                news = new List<RelaxStoryDataContract>();
            }
            return news.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && p.CategoryId == 10).OrderByDescending(o => o.Id).Skip(startRec).Take(DefaultPageSize).ToList();
        }
        #endregion
        #region Flow

        /// <summary>
        /// Pages through active stories of category catId in the session language. With the default
        /// catId of 0, only stories whose CategoryId is 0 match.
        /// </summary>
        private List<RelaxStoryDataContract> GetPaginatedStory(int page = 1, long catId = 0)
        {
            // Calcule the begining of each page
            int startRec = page * DefaultPageSize - DefaultPageSize;
            startRec = startRec < 0 ? 0 : startRec;
            List<RelaxStoryDataContract> story = (List<RelaxStoryDataContract>)_cache["News"];
            if (story == null)
            {
                story = new List<RelaxStoryDataContract>();
            }
            return story.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && p.CategoryId == catId).OrderByDescending(o => o.Id).Skip(startRec).Take(DefaultPageSize).ToList();
        }

        /// <summary>
        /// Filters and pages exactly like GetPaginatedStory.
        /// </summary>
        private List<RelaxStoryDataContract> GetPaginatedAngleSaid(int page = 1, long catId = 0)
        {
            // Calcule the begining of each page
            int startRec = page * DefaultPageSize - DefaultPageSize;
            startRec = startRec < 0 ? 0 : startRec;
            List<RelaxStoryDataContract> story = (List<RelaxStoryDataContract>)_cache["News"];
            if (story == null)
            {
                story = new List<RelaxStoryDataContract>();
            }
            return story.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && p.CategoryId == catId).OrderByDescending(o => o.Id).Skip(startRec).Take(DefaultPageSize).ToList();
        }
        #endregion
        #region Ragcomic

        /// <param name="page">Current page which user choice</param>
        /// <param name="type">Type of Ragcomic and Meme</param>
        private List<RelaxRagcomicMemeDataContract> GetPaginatedRagcomic(int page = 1, int type = 0)
        {
            // Calcule the begining of each page
            int startRec = page * DefaultPageSize - DefaultPageSize;
            startRec = startRec < 0 ? 0 : startRec;
            List<RelaxRagcomicMemeDataContract> meme = (List<RelaxRagcomicMemeDataContract>)_cache["Meme"];
            if(meme == null)
            {
                meme = new List<RelaxRagcomicMemeDataContract>();
            }
            // No language filter is applied, so items of every language share one sequence of
            // pages. A type of 0 or 1 picks one kind, as in GetInfoBasic.
            return meme.Where(p => p.Active == 1 && p.Type == type).OrderByDescending(o => o.Id).Skip(startRec).Take(DefaultPageSize).ToList();
        }

        #endregion
    }
}
