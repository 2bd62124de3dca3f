/*
 * Fills the layout's ViewBag with menu, advert and video lists, and serves the Top10Story page.
 * Each list is read from the shared memory cache and loaded through its own controller on a miss.
 * Loaded lists are cached for 27 hours, and every request then filters them to active items in the
 * session's language. Top10Story instead loads default data through the client on each call and
 * returns the newest matching items in categories 11 and 13.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Threading.Tasks;
using System.Web.Mvc;
using Core.Contract.DataContract;
using www.Controllerss;
using Controllerss;
using System.Web;
using www.Core.Contract.DataContract;

namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        /// <summary>
        /// Layout menu, adverts and videos (same ViewBag keys as AccountController); called by GetInfoBasic.
        /// </summary>
        private void GetInfoMenu()
        {
            // A miss or expired entry gives null here, which triggers the reload below; the cached
            // lists hold every language and are filtered per request.
            var menu = (List<RelaxMenuDataContract>)_cache["Menu"];
            var advertises = (List<RelaxAdvertiseDataContract>)_cache["Advertise"];
            var video = (List<RelaxVideoDataContract>)_cache["Video"];

            if (menu == null)
            {
                menu = _menuController.GetMenuDataContracts().ToList();
                // An empty result is not cached, so the next request queries again.
                if (menu.Any())
                {
                    var policy = new CacheItemPolicy
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                    };
                    _cache.Set("Menu", menu, policy);
                }
            }
            // Convert.ToInt32 turns a missing LanguageCode session value into 0, so only
            // language-0 items would match.
            ViewBag.RelaxMenuDataContracts = menu.Where(o => o.Active == 1 && o.Languagecode == Convert.ToInt32(Session["LanguageCode"])).ToList();

            if (advertises == null)
            {
                advertises = _advertiseController.GetAdvertiseDataContracts().ToList();
                if (advertises.Any())
                {
                    var policy = new CacheItemPolicy
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                    };
                    _cache.Set("Advertise", advertises, policy);
                }

            }
            ViewBag.RelaxAdvertiseDataContracts = advertises.Where(o => o.Active == 1 && o.Languagecode == Convert.ToInt32(Session["LanguageCode"])).ToList();

            if (video == null)
            {
                video = _videoController.GetVideoDataContracts().ToList();
                if (video.Any())
                {
                    var policy = new CacheItemPolicy
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                    };
                    _cache.Set("Video", video, policy);
                }
            }
            // Videos also need a non-blank Code; the six highest Ids are kept, so Ids 3 to 10 give
            // 10 down to 5.
            ViewBag.RelaxVideoDataContracts = video.Where(o => o.Active == 1 && o.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && !string.IsNullOrWhiteSpace(o.Code)).OrderByDescending(o => o.Id).Skip(0).Take(6).ToList();
        }


        public async Task<ActionResult> Top10Story(string id)
        {
            IEnumerable<RelaxPhotoDataContract> photoDataContracts = null;
            IEnumerable<RelaxVideoDataContract> videoDataContracts = null;
            IEnumerable<RelaxMenuDataContract> menuDataContracts = null;
            IEnumerable<RelaxAdvertiseDataContract> advertiseDataContracts = null;
            // Task.Run moves the synchronous client call off the request thread.
            var data = await Task.Run(() => _defaultClient.GetDefaultDataContracts(ref photoDataContracts, ref videoDataContracts, ref menuDataContracts, ref advertiseDataContracts));

            // Keeps active category 11 or 13 items in the session language, newest Id first, at
            // most DefaultPageSize of them.
            var lData = await Task.Run(() => data.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && (p.CategoryId == 11 || p.CategoryId == 13))
                    .OrderByDescending(o => o.Id).Skip(0).Take(DefaultPageSize).ToList());
            return View(lData);
        }
    }
}
