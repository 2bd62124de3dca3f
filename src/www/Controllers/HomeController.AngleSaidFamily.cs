/*
 * Serves the family category of stories as a full page and as a paged partial. The full page reads
 * the shared "News" list from the cache and loads every story into it when it is absent. It then
 * filters that list by the session language code and category 17.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Core.Contract;
using Core.Contract.DataContract;

namespace www.Controllers
{
    public partial class HomeController : Controller
    {

    
        public async Task<ActionResult> AngleSaidFamily(string cul)
        {
            try
            {
                GetCulture(cul);
                GetInfoBasic();
                List<RelaxStoryDataContract> lData = (List<RelaxStoryDataContract>)_cache["News"];
                // On a cache miss the stories load on a worker thread. An empty result is not
                // cached, so the next request tries the load again.
                if (lData == null)
                {
                    lData = await Task.Run(() => _storyController.GetStoryDataContracts().ToList());

                   
                    if (lData.Any())
                    {
                        // Absolute expiration drops the list 27 hours after it is set, however
                        // often it is read.
                        CacheItemPolicy policy = new CacheItemPolicy
                        {
                            AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                        };

                        //Cache object
                        _cache.Set("News", lData, policy);
                    }
                }
                // Keeps active stories in the session language and category 17 (family), newest Id first,
                // limited to the first DefaultPageSize items.
                ViewBag.StoryShort = lData
                                .Where(p => p.Active == 1 &&
                                            p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) &&
                                            p.CategoryId == 17)
                                .OrderByDescending(o => o.Id).Skip(0)
                                .Take(HomeController.DefaultPageSize).ToList();
                // The culture argument is appended unchanged to the page URL, so a null culture
                // gives a URL ending in a slash.
                ViewBag.url = "http://portal.example/Home/AngleSaidFamily/" + cul;
                // Title, description and keyword text are looked up by resource key in the session
                // culture.
                ViewBag.Title =  Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidTitle");
                ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidDecription");
                ViewBag.Keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidKeyword");
                // Builds the same filtered list again as the view model, so ViewBag.StoryShort and
                // the model hold equal items.
                var model = await Task.Run(() => lData
                                .Where(p => p.Active == 1 &&
                                            p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) &&
                                            p.CategoryId == 17)
                                .OrderByDescending(o => o.Id).Skip(0)
                                .Take(HomeController.DefaultPageSize).ToList());
                return View(model);
            }
            catch (Exception ex)
            {

            }
            // Reached only after an exception is caught, and the view then gets no model.
            return View();
        }
        /// <summary>
        /// Renders one page of category 17 stories into the family partial, with the page number
        /// defaulting to 1.
        /// </summary>
        public async Task<ActionResult> PartialBox4(int page = 1)
        {
            var lData = await System.Threading.Tasks.Task.Run(() => GetPaginatedAngleSaid(page, 17));
            return PartialView("AngleSaidFamilyPartial", lData);


        }
    }
    
    
}
