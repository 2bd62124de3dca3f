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
        public async Task<ActionResult> Index()
        {
            try
            {
                List<RelaxPhotoDataContract> photoDataContracts = null;
                List<RelaxVideoDataContract> videoDataContracts = null;
                List<RelaxMenuDataContract> menuDataContracts = null;
                List<RelaxAdvertiseDataContract> advertiseDataContracts = null;
                GetCulture(cul);
                var lPhotoDataContract = new List<RelaxPhotoDataContract>();
                // One policy is shared by every Set call in this request, so all entries expire
                // together 27 hours from this moment.
                var policy = new CacheItemPolicy
                {
                    AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                };
                // A miss on any one of the five keys takes this branch and rewrites all five
                // entries, so the entries always share one expiry.
                if (_cache["News"] == null || _cache["Photo"] == null || _cache["Video"] == null || _cache["Menu"] == null || _cache["Advertise"] == null)
                {
                    var lData = await Task.Run(() =>
                    {
                        return MailInformationNew(false);
                    });
                    ViewBag.RelaxStoryDataContracts = await Task.Run(() =>
                    {
                        // Takes AlaPageSize stories with no IsVisible filter, unlike the
                        // cached-path query which keeps only visible stories and takes
                        // DefaultPageSize.
                        return lData.OrderByDescending(l => l.DatePost).ToList().Take(AlaPageSize).ToList();
                    });
                    // ToList stores a separate copy, so the cached list holds the results as
                    // materialized at this point.
                    _cache.Set("News", lData.ToList(), policy);
                    // The four local lists are never assigned before this point, so each one is
                    // cached and shown as an empty list.
                    if (photoDataContracts == null) { photoDataContracts = new List<RelaxPhotoDataContract>(); }
                    // The newest 30 visible photos are computed here, but objPostImage is what
                    // goes to the view.
                    lPhotoDataContract = photoDataContracts.Where(l => l.IsVisible == true).OrderByDescending(l => l.DatePost).Skip(0).Take(30).ToList();
                    _cache.Set("Photo", photoDataContracts, policy);
                    if (videoDataContracts == null) { videoDataContracts = new List<RelaxVideoDataContract>(); }
                    ViewBag.RelaxVideoDataContracts = videoDataContracts.Where(l => l.IsVisible == true).OrderByDescending(l => l.DatePost).Skip(0).Take(6).ToList();
                    _cache.Set("Video", videoDataContracts, policy);
                    if (menuDataContracts == null) { menuDataContracts = new List<RelaxMenuDataContract>(); }
                    ViewBag.RelaxMenuDataContracts = menuDataContracts.Where(l => l.IsVisible == true).ToList();
                    _cache.Set("Menu", menuDataContracts, policy);
                    if (advertiseDataContracts == null) { advertiseDataContracts = new List<RelaxAdvertiseDataContract>(); }
                    ViewBag.RelaxAdvertiseDataContracts = advertiseDataContracts.Where(l => l.IsVisible == true).ToList();
                    _cache.Set("Advertise", advertiseDataContracts, policy);
                }
                else
                {
                    GetInfoBasic();
                    var RelaxStoryDataContracts = (List<RelaxStoryDataContract>)(_cache["News"]);
                    var RelaxPhotoDataContracts = (List<RelaxPhotoDataContract>)(_cache["Photo"]);
                    if (RelaxStoryDataContracts == null)
                    {
                        RelaxStoryDataContracts = await Task.Run(() =>
                        {
                            return MailInformationNew(false).ToList();
                        });
                        // An empty result is not cached, so the next request loads the stories
                        // again instead of serving an empty list for 27 hours.
                        if (RelaxStoryDataContracts.Any())
                        {
                            _cache.Set("News", RelaxStoryDataContracts, policy);
                        }
                    }
                    ViewBag.RelaxStoryDataContracts = RelaxStoryDataContracts.Where(l => l.IsVisible == true).OrderByDescending(l => l.DatePost).Skip(0).Take(DefaultPageSize).ToList();
                    if (RelaxPhotoDataContracts == null)
                    {
                        RelaxPhotoDataContracts = await Task.Run(() =>
                        {
                            return PhotoInformation(false);
                        });
                        if (RelaxPhotoDataContracts.Any())
                        {
                            _cache.Set("Photo", RelaxPhotoDataContracts, policy);
                        }
                    }
                    lPhotoDataContract = RelaxPhotoDataContracts.Where(l => l.IsVisible == true).OrderByDescending(l => l.DatePost).Skip(0).Take(30).ToList();
                }
                ViewBag.url = "http://www.site.example/";
                ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblTitle");
                ViewBag.Keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblKeywordDefault");
                ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblDecriptionDefault");
                // Loads photos with true on every request, including cache hits, and passes them
                // to the view as its model.
                var objPostImage = await Task.Run(() =>
                {
                    return PhotoInformation(true);
                });
                return View(objPostImage);
            }
            catch (Exception)
            {
            }

            // Reached only when an exception is thrown, so the view gets no model and any ViewBag
            // values not yet set are missing.
            return View();
        }
    }
}
