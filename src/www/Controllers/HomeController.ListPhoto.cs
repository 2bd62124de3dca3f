/*
 * Two actions build pages from the photo list held in _cache under "Photo", and a missing entry is
 * treated as an empty list. ListPhoto searches that list by name, sends the newest results to the
 * view as its model and puts a smaller set of other matches from categories 6 and 7 in ViewBag.
 * Videos pairs the seven newest photos with the first page of videos. Both call GetCulture and
 * GetInfoBasic before reading any session values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using www.Core.Contract.DataContract;
using System.Security.Cryptography;
using www.Models;
using www.Core;
using System.Linq.Expressions;
using www.Core.Contract.ServiceContract;
using System.Web.Caching;
using www.Core.Contract;

namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        private const string prefix = "http://site.example/";
        public async Task<ActionResult> ListPhoto(string cul, string keySearch)
        {
            try
            {
                GetCulture(cul);
                GetInfoBasic();
                // If the cache entry holds another type, this cast throws and the catch below
                // handles it.
                var PhotoList = (List<RelaxPhotoDataContract>)_cache["Photo"];
                if (PhotoList == null)
                { PhotoList = new List<RelaxPhotoDataContract>(); }
                // Names are compared with accents stripped and lowercased on both sides, so a
                // search without accents still matches accented names. Larger Id counts as newer.
                // Only active photos of the session's language; an empty search finds none.
                var matches = PhotoList.Where(p => !string.IsNullOrEmpty(keySearch) && p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && Utility.ConvertToUnSign(p.Name).ToLower().Contains(Utility.ConvertToUnSign(keySearch).ToLower())).OrderByDescending(d => d.Id).Where(p => Utility.ConvertToUnSign(p.Name).ToLower().Contains(Utility.ConvertToUnSign(keySearch).ToLower())).Distinct();
                var topMatches = matches.OrderByDescending(n => n.Id).Skip(0).Take(100).ToList();
                // Only matches beyond the first 100 can qualify, because topMatches are excluded:
                // with 130 matches, the 30 oldest are checked for category 6 or 7, and at most 30
                // of them reach ViewBag.
                var otherComicPhotos = matches.Where(p => !topMatches.Select(d => d.Id).Contains(p.Id) && (p.CategoryId ==7 || p.CategoryId == 6 )).OrderByDescending(d => d.Id).Skip(0).Take(30).ToList();
                ViewBag.RelaxPhotoDataContracts = otherComicPhotos;
                // With cul "en" and keySearch "cat", this gives prefix followed by
                // "Home/ListPhoto/en/cat".
                ViewBag.url = prefix + "Home/ListPhoto/" + cul + "/" + keySearch;
                ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblListPhoto");
                ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblDecriptionPhoto");
                ViewBag.Keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblKeywordDefault");
                // Task.Run only wraps the list that is already built; the model is the newest 100
                // matches.
                return View(await Task.Run(() => topMatches));
            }
            catch (Exception ex)
            {
            }
            // This is reached only when the try block throws, so the view gets no model and only
            // the ViewBag values set before the failure.
            return View();
        }

        public async Task<ActionResult> Videos(string cul)
        {
            GetCulture(cul);
            GetInfoBasic();
            var PhotoList = (List<RelaxPhotoDataContract>)_cache["Photo"];
            if (PhotoList == null)
            { PhotoList = new List<RelaxPhotoDataContract>(); }
            // Unlike ListPhoto, this has no Active or language filter: it keeps the seven highest
            // Ids of the whole cached list.
            PhotoList = PhotoList.OrderByDescending(n => n.Id).Skip(0).Take(7).ToList();
            ViewBag.RelaxPhotoDataContracts = PhotoList;
            var videos = await Task.Run(() =>
            {
                // Only the first page of videos is shown, DefaultPageSize items long (active, of
                // the session's language, newest first).
                return GetPaginatedVideo(1);
            });
            return View(videos);
        }
    }
}
