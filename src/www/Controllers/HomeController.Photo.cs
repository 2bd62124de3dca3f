/*
 * Two actions render a photo page for the culture given in the route. Each sets the culture and
 * basic info, then reads the full photo list from the shared cache under "Photo", fetching and
 * caching it if absent. It filters that list to active photos in the session's language and fills
 * ViewBag with the first page of photos outside categories 6 and 7, plus the page's URL and
 * localized texts. The view's model is the first page of category 6 photos. Any exception is
 * swallowed, and a view with no model is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using www.Core.Contract;
using System.Xml.XPath;
using System.Data;
using System.Threading.Tasks;
using www.Core.Contract.DataContract;
using System.Runtime.Caching;

using Microsoft.CSharp.RuntimeBinder;
using System.Runtime.CompilerServices;

namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        public async Task<ActionResult> Photo(string cul)
        {
            try
            {
                GetCulture(cul);
                GetInfoBasic();

                // A missing entry gives null. An entry of another type throws
                // InvalidCastException, which ends in the catch below.
                var lphotos = (System.Collections.Generic.List<www.Core.Contract.DataContract.RelaxPhotoDataContract>)_cache["Photo"];
                if (lphotos == null)
                {
                    lphotos = await Task.Run(() => _photoController.GetPhotoDataContracts().ToList());

                    // An empty result is not cached, so the next request fetches the list again.
                    if (lphotos.Any())
                    {
                        CacheItemPolicy policy = new CacheItemPolicy();
                        // Absolute expiry: the entry is dropped 27 hours after it is set, however
                        // often it is read.
                        policy.AbsoluteExpiration = System.DateTimeOffset.Now.AddHours(27);
                        _cache.Set("Photo", lphotos, policy);

                    }

                }
                // Active photos of the session's language. This query is deferred and runs again
                // each time it is enumerated. Highest Id comes first.
                var lphotos0 = lphotos.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(p => p.Id);
                // Take caps the list at DefaultPageSize and returns fewer items if fewer match.
                ViewBag.RelaxPhotoDataContracts = lphotos0.Where(p => p.CategoryId != 6 && p.CategoryId != 7).Distinct().Skip(0).Take(DefaultPageSize).ToList();

                // The URL uses cul exactly as given, so a null cul leaves a trailing slash.
                ViewBag.url = "http://photosite.example/Home/Photo/" + cul;
                ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblTitlePhoto");
                ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblDecriptionPhoto");
                ViewBag.Keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblKeywordPhoto");


                // The deferred filter, including the Session read, runs here on a thread-pool
                // thread.
                var task = Task.Run(() => lphotos0.Where(p => p.CategoryId == 6).Take(DefaultPageSize).ToList());
                return View(await task);
            }
            catch (Exception ex)
            {               
            }
            // Reached only after an exception.
            return View();
        }

        /// <summary>
        /// Same steps as Photo, except that Distinct is not applied and the URL path differs.
        /// </summary>
        public async Task<ActionResult> PhotoComic(string cul)
        {
            try
            {
                GetCulture(cul);
                GetInfoBasic();

                var lphotos = (System.Collections.Generic.List<www.Core.Contract.DataContract.RelaxPhotoDataContract>)_cache["Photo"];
                if (lphotos == null)
                {
                    lphotos = await Task.Run(() => _photoController.GetPhotoDataContracts().ToList());

                    if (lphotos.Any())
                    {
                        CacheItemPolicy policy = new CacheItemPolicy();
                        policy.AbsoluteExpiration = System.DateTimeOffset.Now.AddHours(27);
                        _cache.Set("Photo", lphotos, policy);

                    }

                }
                // Active photos of the session's language, deferred like in Photo, so both lists
                // below re-run the filter and sort.
                var lphotos0 = lphotos.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(p => p.Id);
                // Without Distinct, any repeated entries in the cached list stay in this list.
                ViewBag.RelaxPhotoDataContracts = lphotos0.Where(p => p.CategoryId != 6 && p.CategoryId != 7).Skip(0).Take(DefaultPageSize).ToList();

                ViewBag.url = "http://photosite.example/Home/PhotoComic/" + cul;
                ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblTitlePhoto");
                ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblDecriptionPhoto");
                ViewBag.Keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblKeywordPhoto");


                var task = Task.Run(() => lphotos0.Where(p => p.CategoryId == 6).Take(DefaultPageSize).ToList());
                return View(await task);
            }
            catch (Exception ex)
            {
            }
            // Reached only after an exception, giving a view with no model.
            return View();
        }
    }
}
