/*
 * Renders the first page of active category-7 photos in the session's language, taking the full
 * photo list from the shared cache entry "Photo" or, on a miss, from _photoController. A non-empty
 * fetched list is cached for 27 hours. GetCulture and GetInfoBasic run before any Session read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using www.Core.Contract.DataContract;
using System.Threading.Tasks;
using System.Runtime.Caching;
using System.Web.WebSockets;
using System.Collections.Concurrent;

namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        public async Task<ActionResult> PhotoSexy(string cul)
        {
            try
            {
                GetCulture(cul);
                GetInfoBasic();
                var photos = (List<RelaxPhotoDataContract>)_cache["Photo"];
                // A missing or expired entry yields null, so the list is fetched again.
                if (photos == null)
                {
                    photos = await Task.Run(() =>
                    {
                        return  _photoController.GetPhotoDataContracts().ToList();
                    });
                    // An empty result is not cached, so the next request retries the fetch.
                    if (photos.Any())
                    {
                        var policy = new CacheItemPolicy();
                        policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);
                        _cache.Set("Photo", photos, policy);
                    }
                }

                // Active sexy photos (category 7) of the session's language
                var lphotos = photos.Where(p => p.Active == 1 && p.CategoryId == 7 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(p => p.Id);
                // Newest Id comes first; with 40 matches and DefaultPageSize 20, the 20 highest
                // Ids are kept.
                ViewBag.RelaxPhotoDataContracts = lphotos.Where(p => p.Id > 0).Skip(0).Take(DefaultPageSize).ToList();
                ViewBag.url = "http://gallery.example/Home/PhotoSexy/" + cul;
                ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblTitlePhoto");
                ViewBag.Keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblKeywordPhoto");
                ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblDecriptionPhoto");

                return View(await Task.Run(() =>
                {
                    return lphotos.Take(DefaultPageSize).ToList();
                }));
            }
            catch (Exception ex)
            {

            }
            // Reached only after an exception, so the view gets no model.
            return View();
        }
    }
}
