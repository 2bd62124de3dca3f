using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using System.Threading.Tasks;
using Core.Contract.DataContract;

using System.Runtime.Caching;







using System.Net.Mail;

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
                List<RelaxStoryDataContract> lData = (List<RelaxStoryDataContract>)_cache["News"];

                if (lData == null)
                {
                    // Every story in every language, as GetInfoBasic, so other pages reading "News" miss nothing
                    lData = await Task.Run(() => _storyController.GetStoryDataContracts().ToList());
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
                // Only active stories in category 16 (love) in the session's language are kept, newest Id
                // first.
                ViewBag.StoryLove = lData.Where(p => (p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && p.CategoryId == 16)).OrderByDescending(o => o.Id).Skip(0).Take(DefaultPageSize).ToList();
                ViewBag.url = "http://storysite.example/Home/AngleSaidLove/" + cul;
                ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidTitle");
                ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidDecription");
                ViewBag.Keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidKeyword");
                // Page 1 of category 16, in the session's language.
                List<RelaxStoryDataContract> StoryLove = await Task.Run(() => GetPaginatedAngleSaid(1, 16));
                return View(StoryLove);

            }
            catch (Exception) { }
            // Any exception above lands here, and the view is rendered with no model.
            return View();
        }



        /// <summary>
        /// Next page (counted from 1) of category 16, DefaultPageSize stories a page like the first.
        /// </summary>
        public async Task<ActionResult> AngleSaidLovePartial(int page)
        {
            List<RelaxStoryDataContract> lData = await Task.Run(() => GetPaginatedAngleSaid(page, 16));
            return PartialView("AngleSaidLovePartial", lData);
        }

    }
}
