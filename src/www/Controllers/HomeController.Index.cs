/*
 * Builds the home page for the requested culture. It sets up the culture and basic site info, then
 * fills ViewBag with stories, videos, menus and adverts and passes photos to the view as the
 * model, each list filtered to active items in the session's language code. When all five cache
 * keys hold values, stories and photos are read from the shared cache and the other three lists
 * are not put in ViewBag. Otherwise one default-client call fetches all five lists and caches
 * them. Any exception falls through to a view with no model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Threading.Tasks;
using System.Web.Mvc;
using Core.Contract.DataContract;
using www.Core.Contract.DataContract;

namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        /// <summary>
        /// Default function.
        /// </summary>
        /// <returns>Return Action View().</returns>
        public async Task<ActionResult> Index(string cul = null)
        {
            try
            {
                IEnumerable<RelaxPhotoDataContract> photoDataContracts = null;
                IEnumerable<RelaxVideoDataContract> videoDataContracts = null;
                IEnumerable<RelaxMenuDataContract> menuDataContracts = null;
                IEnumerable<RelaxAdvertiseDataContract> advertiseDataContracts = null;
                // These calls run before Session["LanguageCode"] is read; Convert.ToInt32 turns a
                // null session value into 0, so that code becomes the filter.
                GetCulture(cul);
                GetInfoBasic();
                int languageCode = Convert.ToInt32(Session["LanguageCode"]);
                var lPhotoDataContract = new List<RelaxPhotoDataContract>();
                // Every cache entry written in this request shares this policy and expires 27
                // hours after it was set, whether or not it is used in between.
                var policy = new CacheItemPolicy
                {
                    AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                };
                // If even one of the five keys is empty, all five lists are fetched and
                // overwritten, not only the missing one.
                if (_cache["News"] == null || _cache["Photo"] == null || _cache["Video"] == null || _cache["Menu"] == null || _cache["Advertise"] == null)
                {
                    var lData = await Task.Run(() =>
                    {
                        // The lambda captures the four locals, so the lists assigned through the
                        // ref parameters are visible here once the await completes.
                        return _defaultClient.GetDefaultDataContracts(ref photoDataContracts, ref videoDataContracts, ref menuDataContracts, ref advertiseDataContracts).ToList();
                    });
                    ViewBag.RelaxStoryDataContracts = await Task.Run(() =>
                    {
                        // Active stories in the session's language, newest first, as in the cache-reading branch.
                        return lData.Where(l => l.Active == 1 && l.Languagecode == languageCode).OrderByDescending(l => l.Date).ToList().Take(DefaultPageSize).ToList();
                    });
                    // Stories are cached unfiltered, for all languages, so later requests in other
                    // cultures can filter the same entry.
                    _cache.Set("News", lData.ToList(), policy);
                    // DefaultClient fills the four lists through ref parameters.
                    if (photoDataContracts == null) { photoDataContracts = new List<RelaxPhotoDataContract>(); }
                    // Materialising to a List matters because the cache-reading branch casts each
                    // entry to List; any other type there would throw and end in the empty view.
                    photoDataContracts = photoDataContracts.ToList();
                    // Skip(0) leaves the sequence unchanged; Take(30) keeps at most the 30 newest,
                    // e.g. 45 matching photos yield 30.
                    lPhotoDataContract = photoDataContracts.Where(l => l.Active == 1 && l.Languagecode == languageCode).OrderByDescending(l => l.Date).Skip(0).Take(30).ToList();
                    _cache.Set("Photo", photoDataContracts, policy);
                    if (videoDataContracts == null) { videoDataContracts = new List<RelaxVideoDataContract>(); }
                    videoDataContracts = videoDataContracts.ToList();
                    // Only the six newest matching videos reach the view.
                    ViewBag.RelaxVideoDataContracts = videoDataContracts.Where(l => l.Active == 1 && l.Languagecode == languageCode).OrderByDescending(l => l.Date).Skip(0).Take(6).ToList();
                    _cache.Set("Video", videoDataContracts, policy);
                    if (menuDataContracts == null) { menuDataContracts = new List<RelaxMenuDataContract>(); }
                    menuDataContracts = menuDataContracts.ToList();
                    // Menus and adverts are only filtered, with no ordering or size limit.
                    ViewBag.RelaxMenuDataContracts = menuDataContracts.Where(l => l.Active == 1 && l.Languagecode == languageCode).ToList();
                    _cache.Set("Menu", menuDataContracts, policy);
                    if (advertiseDataContracts == null) { advertiseDataContracts = new List<RelaxAdvertiseDataContract>(); }
                    advertiseDataContracts = advertiseDataContracts.ToList();
                    ViewBag.RelaxAdvertiseDataContracts = advertiseDataContracts.Where(l => l.Active == 1 && l.Languagecode == languageCode).ToList();
                    _cache.Set("Advertise", advertiseDataContracts, policy);
                }
                else
                {
                    // Both entries can still be null if they expired or were evicted after the
                    // check above, which the null tests below handle.
                    var RelaxStoryDataContracts = (List<RelaxStoryDataContract>)(_cache["News"]);
                    var RelaxPhotoDataContracts = (List<RelaxPhotoDataContract>)(_cache["Photo"]);
                    if (RelaxStoryDataContracts == null)
                    {
                        RelaxStoryDataContracts = await Task.Run(() =>
                        {
                            return _storyController.GetStoryDataContracts().ToList();
                        });
                        // An empty result is not cached, so the next request fetches again instead
                        // of serving an empty list for 27 hours.
                        if (RelaxStoryDataContracts.Any())
                        {
                            _cache.Set("News", RelaxStoryDataContracts, policy);
                        }
                    }
                    // This is the same filter and page size as the fetch branch, so both paths
                    // show the same stories.
                    ViewBag.RelaxStoryDataContracts = RelaxStoryDataContracts.Where(l => l.Active == 1 && l.Languagecode == languageCode).OrderByDescending(l => l.Date).Skip(0).Take(DefaultPageSize).ToList();
                    if (RelaxPhotoDataContracts == null)
                    {
                        RelaxPhotoDataContracts = await Task.Run(() =>
                        {
                            return _photoController.GetPhotoDataContracts().ToList();
                        });
                        if (RelaxPhotoDataContracts.Any())
                        {
                            _cache.Set("Photo", RelaxPhotoDataContracts, policy);
                        }
                    }
                    lPhotoDataContract = RelaxPhotoDataContracts.Where(l => l.Active == 1 && l.Languagecode == languageCode).OrderByDescending(l => l.Date).Skip(0).Take(30).ToList();
                }
                ViewBag.url = "http://www.site.example/";
                // Title, keyword and description text are looked up by the culture stored in the
                // session.
                ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblTitle");
                ViewBag.Keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblKeywordDefault");
                ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblDecriptionDefault");
                // View model: the 30 newest active photos in the session's language.
                var model = await Task.Run(() =>
                {
                    return lPhotoDataContract;
                });
                // The model is the photo list built in whichever branch ran, holding up to 30
                // items.
                return View(model);
            }
            catch (Exception)
            {
            }

            // Reached only after an exception; ViewBag may be partly filled and the view gets no
            // model.
            return View();
        }
    }
}
