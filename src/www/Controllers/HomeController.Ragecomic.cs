using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Core.Contract.DataContract;
using System.Net;
using System.Xml.Serialization;
using System.Net.Mail;
using System.Collections.Concurrent;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Core.Common;
using WebMatrix.WebData;
using www.Models;
using System.Web.Routing;
using System.Data.Common;
using System.Web.Security;
using Newtonsoft.Json;
using System.Runtime.Caching;

namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        #region ragecomic nongthinn

        /// <summary>
        /// Login gate for the rage comic list. Builds the shared "Meme" cache on a miss, then shows
        /// the first page (DefaultPageSize) of active items of type 0 (rage comics, as on the back-office page) with the highest Id first.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult> Ragecomic(string cul = null)
        {
            try
            {
                // A missing "Success" session value converts to false, so visitors with no session
                // are sent to login. Setting "check" to 6 marks this page as the one to come back
                // to.
                if (!Convert.ToBoolean(Session["Success"]))
                {
                    Session["check"] = 6;
                    return RedirectToAction("Login", "Account");
                }

                GetCulture(cul);

                GetInfoBasic();

                if (_cache["Meme"] == null)
                {
                    var lData = await Task.Run(
                        () =>
                            _rageComicMemeController.GetRagcomicMemeDataContracts().ToList()
                    );
                    // An empty result is never cached, so every request queries again until an
                    // item exists.
                    if (lData.Any())
                    {
                        var policy = new CacheItemPolicy
                        {
                            AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                        };
                        // The list is cached under one key for all visitors. It lasts 27
                        // hours from when it was set.
                        _cache.Set("Meme", lData.ToList(), policy);
                    }
                }

                // The cache entry can expire between the check above and this read, so null falls
                // back to an empty list.
                var memes = (List<RelaxRagcomicMemeDataContract>)_cache["Meme"] ??
                             new List<RelaxRagcomicMemeDataContract>();

                var result = await Task.Run(
                    () =>
                        memes.Where(p=>p.Active == 1 && p.Type== 0)
                            .OrderByDescending(o => o.Id)
                            .Skip(0)
                            .Take(DefaultPageSize)
                            .ToList()
                      );
                return View(result);
            }
            catch (Exception)
            {

            }
            return View();
        }

        public async Task<ActionResult> ComicPartial(int page)
        {
            var lData = await Task.Run(() => GetPaginatedRagcomic(page, 0));
            return PartialView("ComicPartial", lData);
        }

        #endregion

        #region Meme Lubealng

        /// <summary>
        /// Sends the visitor the original picture of a cached rage comic / meme. Ids not in
        /// the cache go back to the list.
        /// </summary>
        [HttpPost]
        public async Task<ActionResult> Meme(long id)
        {
            try
            {
                GetCulture(null);
                GetInfoBasic();

                var lData = (List<RelaxRagcomicMemeDataContract>)_cache["Meme"] ?? new List<RelaxRagcomicMemeDataContract>();
                var first = lData.FirstOrDefault(p => p.Id == id);
                if (first == null)
                {
                    // A "check" of 6 means the visitor came from the rage comic page and is sent
                    // back there.
                    if (Convert.ToString(Session["check"]) == "6")
                        return RedirectToAction("Ragecomic", "Home");
                    else
                        return RedirectToAction("Meme", "Home");
                }
                // The picture lies under the site root (Images/RagComic/...) and is sent straight to the visitor
                string filename = first.Image.Substring(first.Image.LastIndexOf('/') + 1);
                return File(Server.MapPath("~/" + first.Image.TrimStart('/')), MimeMapping.GetMimeMapping(filename), filename);
            }
            catch (Exception)
            {

            }
            return RedirectToAction("Ragecomic", "Home");
        }

        public async Task<ActionResult> MemePartial(int page)
        {
            var lData = await Task.Run(() => GetPaginatedRagcomic(page, 1));
            return PartialView("ComicPartial", lData);
        }
        #endregion
    }
}
