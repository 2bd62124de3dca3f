/*
 * Serves the meme page to logged-in sessions: it sets culture and basic page info, fills the
 * "Meme" cache entry from the meme service when it is absent, then filters the cached list into
 * the first page for the view. The service is queried only when the entry is missing or has
 * expired.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Net.WebSockets;
using Microsoft.Web.WebPages.OAuth;
using WebMatrix.WebData;
using www.Models;
using www.Core.Contract.DataContract;
using Core.Contract.DataContract;
using System.Threading.Tasks;
using System.Runtime.Caching;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using www;
using www.Core;
using www.Core.Contract.ServiceContract;

namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        [HttpGet]
        public async Task<ActionResult> Meme(string cul = null)
        {
            // A missing session value converts to false, so a session without the flag is sent to
            // login.
            var success = Convert.ToBoolean(Session["Success"]);
            if (success == false)
            {
                Session["check"] = 7;
                return RedirectToAction("Login", "Account");
            }
            GetCulture(cul);
            GetInfoBasic();

            try
            {
                if (_cache["Meme"] == null)
                {
                    var lData = await Task.Run(() => _rageComicMemeController.GetRagcomicMemeDataContracts().ToList());
                    // An empty result is not cached, so the next request queries the service
                    // again.
                    if (lData.Any())
                    {
                        CacheItemPolicy rules = new CacheItemPolicy();
                        rules.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);
                        _cache.Set("Meme", lData.ToList(), rules);
                    }
                }

                // If nothing was cached, the cast yields null and the empty list below is used.
                List<RelaxRagcomicMemeDataContract> memes = (List<RelaxRagcomicMemeDataContract>)_cache["Meme"];
                if (memes == null)
                {
                    memes = new List<RelaxRagcomicMemeDataContract>();
                }
                var data = await Task.Run(() => {
                    // Only active entries of type 1 (meme, as on the back-office page) are shown, newest first by Id, capped at
                    // DefaultPageSize (page 1; later pages through MemePartial).
                    return memes.Where(p => p.Active == 1 && (p.Type == 1)).OrderByDescending(o => o.Id).Skip(0).Take(DefaultPageSize).ToList();
                });

                return View(data);
            }
            catch (Exception)
            {
            }

            // Reached only when the try block throws; the view then gets no model.
            return View();
        }
    }
}
