/*
 * Three actions serve a photo detail page from a photo list shared through the cache key "Photo",
 * and each loads that list from the photo service when the cache is empty. Back and Next find the
 * current photo in the active, newest-first list for the session's language code, then redirect to
 * PhotoDetail with a neighbouring index and id. PhotoDetail picks the photo by index when the
 * index is positive and by id otherwise. It adds one view in the database and on the cached
 * object, then fills the ViewBag page metadata. On any exception, Back and Next go to the Photo
 * action and PhotoDetail returns a view without a model.
 */
using System;
using System.Net.Mail;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Web;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Transactions;
using System.Web.Security;
using System.Xml.XPath;
using System.Web.UI;
using System.Runtime.Caching;
using www.Core.Contract.DataContract;
using www.Core.Contract.ServiceContract;
using www.Core.Services;
using WebMatrix.WebData;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        /// <summary>
        /// Redirects to PhotoDetail with the index one before this photo's position in the
        /// newest-first active list of the session's language, and that photo's id. If the id is
        /// not found, IndexOf returns -1, so the index becomes -2, which PhotoDetail treats as
        /// "show by id".
        /// </summary>
        public async Task<ActionResult> Back(long id, string prev, string cul)
        {
            try
            {
                // The list is cached for 27 hours from loading. An empty result is not cached, so
                // the next request asks the service again.
                var photo = (List<RelaxPhotoDataContract>)_cache["Photo"];
                if (photo == null)
                {
                    photo = await Task.Run(() => _photoController.GetPhotoDataContracts().ToList());
                    if (photo.Any())
                    {
                        CacheItemPolicy policy = new CacheItemPolicy();
                        policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);
                        _cache.Set("Photo", photo, policy);
                    }
                }
                // Convert.ToInt32 turns a missing LanguageCode session value into 0, so then only
                // photos with language code 0 match. PhotoDetail filters and orders the same way,
                // so the index passed on points into the same list as long as the cache is
                // unchanged.
                var items = photo.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(t => t.Date).ToList();
                // At position 0 the index becomes -1, so PhotoDetail shows the photo by id instead
                // of moving; at position 1 the index 0 goes by the id of the newest photo.
                var i = items.IndexOf(items.FirstOrDefault(p => p.Id.Equals(id))) - 1;
                return RedirectToAction("PhotoDetail", "Home", new { cul, id = i >= 0 ? items[i].Id : id, index = i });
            }
            catch (System.Exception)
            { }
            return RedirectToAction("Photo", "Home", new { cul });
        }

        /// <summary>
        /// Redirects with the index one past this photo's position and that photo's id. An unknown
        /// id gives -1 + 1 = 0, which PhotoDetail treats as "show by id".
        /// </summary>
        public async Task<ActionResult> Next(long id, string Next, string cul)
        {
            try
            {
                // Same load-and-cache step as in Back.
                var photo = (List<RelaxPhotoDataContract>)_cache["Photo"];
                if (photo == null)
                {
                    photo = await Task.Run(() => _photoController.GetPhotoDataContracts().ToList());
                    if (photo.Any())
                    {
                        CacheItemPolicy policy = new CacheItemPolicy();
                        policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);
                        _cache.Set("Photo", photo, policy);
                    }
                }
                var items = photo.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(t => t.Date).ToList();
                var i = items.IndexOf(items.FirstOrDefault(p => p.Id.Equals(id))) + 1;
                // At the last photo the index equals the count and the id stays the current one.
                // With five photos, position 4 gives index 5, which PhotoDetail wraps to 0, so the
                // newest photo is shown.
                return RedirectToAction("PhotoDetail", "Home", new { cul, id = i < items.Count ? items[i].Id : id, index = i});
            }
            catch (System.Exception)
            { }
            return RedirectToAction("Photo", "Home");
        }

        public async Task<ActionResult> PhotoDetail(long id = 0, string cul = null, int index = 0)
        {
            try
            {
                // A missing or non-positive id leaves the page before any cache or session work.
                if (id <= 0)
                {
                    return RedirectToAction("Index", "Home");
                }
                GetCulture(cul);
                GetInfoBasic();
                var photo = (List<RelaxPhotoDataContract>)_cache["Photo"];
                if (photo == null)
                {
                    photo = await Task.Run(() => _photoController.GetPhotoDataContracts().ToList());
                    if (photo.Any())
                    {
                        CacheItemPolicy policy = new CacheItemPolicy();
                        policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);
                        _cache.Set("Photo", photo, policy);
                    }
                }
                var relaxPhotoDataContract = new RelaxPhotoDataContract();
                RelaxPhotoDataContract p = null;
                var foto = photo.Where(t => t.Active == 1 && t.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(t => t.Date).ToList();
                // Only a positive index chooses by position. The values 0 and -1 from Back and
                // Next fall through to the id lookup.
                if (index > 0)
                {
                    // An index past the end wraps to the newest photo. If the list is empty,
                    // foto[0] throws and the catch returns the view without a model.
                    index = index >= foto.Count ? 0 : index;
                    relaxPhotoDataContract = foto[index];
                    // The view counted is the one of the photo shown at that index, in the
                    // database and on the cached object.
                    var v = relaxPhotoDataContract;
                    if (v != null)
                    {
                        await Task.Run(() => { _photoController.UpdateView(v.Id); v.View++; });
                        // Setting the same list again restarts its 27-hour expiry.
                        _cache.Set("Photo", photo, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    }
                }
                else
                {
                    // Only an active photo in the session's language is found. Otherwise the model
                    // stays the new, empty contract and no view is counted.
                    p = foto.FirstOrDefault(p1 => p1.Id == id);
                    if (p != null)
                    {
                        await Task.Run(() => { _photoController.UpdateView(id); p.View++; });
                        _cache.Set("Photo", photo, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                        relaxPhotoDataContract = p;
                    }
                }
                if (relaxPhotoDataContract != null)
                {
                    // The share link is built from cul, the photo's id and its tag, so a null cul
                    // leaves that path segment empty.
                    ViewBag.url = "http://www.site.example/Home/PhotoDetail/" + cul + "/" + relaxPhotoDataContract.Id + "/" + relaxPhotoDataContract.Tag;
                    ViewBag.Image = "http://www.site.example/" + relaxPhotoDataContract.Image;
                    ViewBag.Title = relaxPhotoDataContract.Name;
                    ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblDecriptionPhoto");
                    ViewBag.Keyword = relaxPhotoDataContract.Name;
                }
                else
                {
                    ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblTitlePhoto");
                }
                return View(await Task.Run(() => relaxPhotoDataContract));
            }
            catch (System.Exception ex)
            { }
            // Reached only after an exception, so the view gets no model and none of the ViewBag
            // metadata set above.
            return View();
        }
    }
}
