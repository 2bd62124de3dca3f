using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Web.Mvc;
using www.Core.Contract.DataContract;
using www.Core.DataSource.Dao;
using www.Utility;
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
                // Both actions share the "Photo" cache entry, which holds every language and
                // state, so each request filters it again by active flag and session language.
                var photos = (List<RelaxPhotoDataContract>)_cache["Photo"];
                if (photos == null)
                {
                    photos = await Task.Run(() =>
                    {
                        return  _photoController.GetAll(new RelaxPhotoDataContract());
                    });
                    // Only a non-empty list is cached, so an empty result is fetched again on the
                    // next request.
                    if (photos.Any())
                    {
                        var policy = new CacheItemPolicy();
                        // The expiry is absolute, so the list is reloaded 27 hours after it was
                        // cached however often it is read.
                        policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);
                        _cache.Set("Photo", photos, policy);
                    }
                }

                var lphotos = photos.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(p => p.Id);
                ViewBag.RelaxPhotoDataContracts = lphotos.Where(p => p.Id > 0).Skip(0).Take(DefaultPageSize).ToList();
                ViewBag.url = "http://gallery.example/Home/PhotoSexy/" + cul;
                ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblTitlePhoto");
                ViewBag.Keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblKeywordPhoto");
                ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblDecriptionPhoto");

                return View(await Task.Run(() =>
                {
                    return lphotos.ToList();
                }));
            }
            catch (Exception ex)
            {

            }
            return View();
        }

        public async Task<ActionResult> PhotoDetail(long id, string cul)
        {
            GetCulture(cul);
            int index = 0;
            GetInfoBasic();
            var lphoto = (List<RelaxPhotoDataContract>)_cache["Photo"];
            if (lphoto == null)
            {

                lphoto = await Task.Run(() =>
                {
                    return _photoController.GetAll(new RelaxPhotoDataContract());
                });
                if (lphoto.Any())
                {
                    var policy = new CacheItemPolicy();
                    policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);
                    _cache.Set("Photo", lphoto, policy);
                }
            }

            var lp = lphoto.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]));
            var lphotos = lp.OrderByDescending(p => p.ViewCount);
            // index becomes the photo's zero-based position by view count; if the id is absent it
            // ends equal to the list length.
            foreach (var p in lphotos)
            {
                if (p.Id == id)
                {
                    break;
                }
                index++;
            }

            // The window starts 8 places before the photo. With index 20 it skips 12; with index 3
            // it skips -5, which LINQ treats as 0.
            ViewBag.RelaxPhotoDataContracts = lphotos.Where(p => p.Id > 0).Skip(index >= 0 ? index - 8 : index).Take(DefaultPageSize * 2).ToList();
            // This equals index + 1, so index 20 gives 21.
            ViewBag.index = (index >= 0 ? index - 8 : index) + 9;
            // The value is 15 past ViewBag.index, so 21 gives 36.
            ViewBag.countindex = ViewBag.index + 15;
            var photo = lp.Where(p => p.Id == id).FirstOrDefault();
            // The view count update is not awaited, so the page renders without waiting for it.
            Task.Run(() =>
            {
                _photoController.UpdateView(id);
            });
            ViewBag.Title = photo.Name;
            ViewBag.url = "http://gallery.example/Home/PhotoDetail/" + id + "/" + cul;
            ViewBag.Keyword = photo.Metakey;
            ViewBag.Decription = photo.Description;
            return View(await Task.Run(() =>
            {
                 return _photoController.GetPhotos();
            }));
        }
    }
}
