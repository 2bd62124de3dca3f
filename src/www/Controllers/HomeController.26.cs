using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using System.Web.Http.Results;
using Utility;
using System.Threading.Tasks;

using System.Runtime.Caching;
using CaldaRex.MyDictionary;







using System.Net.Mail;
using System.Net.Http;
using System.Net.Http.Handlers;
using System.Net.Http.Headers;

using Newtonsoft.Json;






namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        

        public async Task<ActionResult> AngleSaidLove(string cul)
        {

            try
            {
                
                GetCulture(cul);
                GetInfoBasic();
                // The cached list sits under the key "News", so any other code using that key
                // shares this list. A missing entry comes back as null and triggers a fresh load.
                List<Core.Contract.DataContract.RelaxStoryDataContract> lData = (List<Core.Contract.DataContract.RelaxStoryDataContract>)_cache["News"];

                if (lData == null)
                {
                    lData = await Task.Run(() => GetPaginatedAngleSaid(1, DefaultPageSize));
                    // An empty result is not cached, so the next request tries the load again.
                    if (lData.Any())
                    {
                        CacheItemPolicy policy = new CacheItemPolicy();
                        // The expiry is absolute, not sliding: the entry is dropped 27 hours after
                        // it is stored, even if it is read often.
                        policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);
                        _cache.Set("News", lData, policy);
                    }
                }
                // Only active stories in category 17 in the session's language are kept, newest Id
                // first.
                ViewBag.StoryLove = lData.Where(p => (p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && p.CategoryId == 17)).OrderByDescending(o => o.Id).Skip(0).Take(DefaultPageSize).ToList();
                ViewBag.url = "http://storysite.example/Home/AngleSaidLove/" + cul;
                ViewBag.Title = GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidTitle");
                ViewBag.Decription = GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidDecription");
                ViewBag.Keyword = GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidKeyword");
                // The view model is a separate fetch of page 1, sixteen stories, without the
                // language filter.
                List<Core.Contract.DataContract.RelaxStoryDataContract> StoryLove = await Task.Run(() => GetPaginatedAngleSaid(1, 16));
                return View(StoryLove);

            }
            catch (Exception) { }
            // Any exception above lands here, and the view is rendered with no model.
            return View();
        }



        /// <summary>
        /// Pages count from 1, sixteen stories per page, matching the first page the full view
        /// loads.
        /// </summary>
        public async Task<ActionResult> AngleSaidLovePartial(int page)
        {
            List<Core.Contract.DataContract.RelaxStoryDataContract> lData = await Task.Run(() => GetPaginatedAngleSaid(page, 16));
            return PartialView("AngleSaidLovePartial", lData);
        }

    }
}
