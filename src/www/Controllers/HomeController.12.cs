using System;
using System.Net.Mail;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Data.Linq;
using Utility;
using System.Web;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Web.Http;
using System.Transactions;
using System.Web.Security;
using System.Xml.XPath;
using System.Web.UI;
using System.Runtime.Caching;
using www.Core.Contract.DataContract;
using www.Core.Contract.ServiceContract;
using www.Core.Services;
using www.DataContracts;
using www.ViewModel;
using www.Helper;
using WebMatrix.WebData;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        /// <summary>
        /// Redirects to PhotoDetail with the index one before this photo's position in the
        /// newest-first active list. If the id is not found, IndexOf returns -1, so the index
        /// becomes -2, which PhotoDetail treats as "show by id".
        /// </summary>
        private async Task<ActionResult> PhotoDetailSorted(long id, string prev, string cul)
        {
            try
            {
                var photo = (List<RelaxPhotoDataContract>)_cache["Photo"];
                if (photo == null)
                {
                    photo = await Task.Run(() => _service.GetAllPhotoActive());
                    // An empty result is not cached, so every request reloads it until a photo
                    // exists.
                    if (photo.Any())
                    {
                        CacheItemPolicy policy = new CacheItemPolicy();
                        // The photo list is held in the cache for 27 hours from the time of
                        // loading, not from the last use.
                        policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);
                        _cache.Set("Photo", photo, policy);
                    }
                }
                var items = photo.Where(p => p.IsActive).OrderByDescending(t => t.AddDate).ToList();
                // At position 0 the index becomes -1, so PhotoDetail shows the photo by id instead
                // of moving.
                var i = items.IndexOf(items.FirstOrDefault(p => p.Id.Equals(id))) - 1;
                return RedirectToAction("PhotoDetail", "Home", new { cul, id = id, index = i });
            }
            catch (System.Exception)
            { }
            return RedirectToAction("Photo", "Home", new { cul });
        }

        /// <summary>
        /// Redirects with the index one past this photo's position. An unknown id gives -1 + 1 = 0,
        /// which PhotoDetail treats as "show by id".
        /// </summary>
        private async Task<ActionResult> PhotoDetailNextSorted(long id, string Next, string cul)
        {
            try
            {
                var photo = (List<RelaxPhotoDataContract>)_cache["Photo"];
                if (photo == null)
                {
                    photo = await Task.Run(() => _service.GetAllPhotoActive());
                    if (photo.Any())
                    {
                        CacheItemPolicy policy = new CacheItemPolicy();
                        policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);
                        _cache.Set("Photo", photo, policy);
                    }
                }
                var items = photo.Where(p => p.IsActive).OrderByDescending(t => t.AddDate).ToList();
                var i = items.IndexOf(items.FirstOrDefault(p => p.Id.Equals(id))) + 1;
                return RedirectToAction("PhotoDetail", "Home", new { cul, id = id, index = i});
            }
            catch (System.Exception)
            { }
            return RedirectToAction("Photo", "Home");
        }

        private async Task<ActionResult> PhotoDetail(long id, string cul, int index = 0)
        {
            try
            {
                if (id <= 0)
                {
                    return RedirectToAction("Index", "Home");
                }
                GetCulture(null);
                GetInfoBasic();
                var photo = (List<RelaxPhotoDataContract>)_cache["Photo"];
                if (photo == null)
                {
                    photo = await Task.Run(() => _service.GetAllPhotoActive());
                    if (photo.Any())
                    {
                        CacheItemPolicy policy = new CacheItemPolicy();
                        policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);
                        _cache.Set("Photo", photo, policy);
                    }
                }
                var relaxPhotoDataContract = new RelaxPhotoDataContract();
                RelaxPhotoDataContract p = null;
                var foto = photo.Where(t => t.IsActive).OrderByDescending(t => t.AddDate).ToList();
                // A positive index chooses the photo by its position in the sorted active list,
                // and an index past the end wraps to 0. With 5 photos, index 5 shows the newest.
                if (index > 0)
                {
                    index = index >= foto.Count ? 0 : index;
                    relaxPhotoDataContract = foto[index];
                    // The view counted is the one for the id passed in, which can differ from the
                    // photo shown at that index.
                    var v = photo.FirstOrDefault(p1 => p1.Id == id);
                    if (v != null)
                    {
                        await Task.Run(() => v.View++);
                        // This counts a view on the cached object itself, so the count lasts only
                        // as long as the cached list.
                        _cache["Photo"] = photo;
                    }
                }
                else
                {
                    p = photo.FirstOrDefault(p1 => p1.Id == id);
                    if (p != null)
                    {
                        await Task.Run(() => p.View++);
                        _cache["Photo"] = photo;
                        relaxPhotoDataContract = p;
                    }
                }
                // When the id is not found and the index is not positive, this still holds the new
                // empty contract and is never null, so the shared values are built from its empty
                // fields.
                if (relaxPhotoDataContract != null)
                {
                    // The address takes the form PhotoDetail/{cul}/{Id}/{Tag}.
                    ViewBag.url = "http://www.site.example/Home/PhotoDetail/" + cul + "/" + relaxPhotoDataContract.Id + "/" + relaxPhotoDataContract.Tag;
                    ViewBag.Image = "http://www.site.example/" + relaxPhotoDataContract.Image;
                    ViewBag.Title = relaxPhotoDataContract.Name;
                    ViewBag.Decription = GetResource.GetResouceValue(Session["Culture"], "lblDecriptionPhoto");
                    ViewBag.Keyword = relaxPhotoDataContract.Name;
                }
                else
                {
                    ViewBag.Title = GetResource.GetResouceValue(Session["Culture"], "lblTitlePhoto");
                }
                return View(await Task.Run(() => relaxPhotoDataContract));
            }
            catch (System.Exception ex)
            { }
            return View();
        }
    }
}
