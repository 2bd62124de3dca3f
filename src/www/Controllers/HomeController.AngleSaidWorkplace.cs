/*
 * Serves two story lists, workplace and office, which both show category 18 and differ only in
 * their canonical address and the views they render. Each full-page action first sets up culture
 * and page info. It then takes the complete story list from the shared "News" cache entry, loading
 * and caching it on a miss. Next it filters to active stories in the session language and renders
 * the first page. The partial actions fetch later pages through GetPaginatedAngleSaid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using Core.Contract.DataContract;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Runtime.Caching;

namespace www.Controllers
{
    public partial class HomeController : Controller
    {

        /// <summary>
        /// Renders the first page of active category-18 (workplace) stories for the session language, newest
        /// first by Id.
        /// </summary>
        public async Task<ActionResult> AngleSaidWorkplace(string cul)
        {
            try
            {
                // Called before the Session language and culture values are read below.
                GetCulture(cul);
                GetInfoBasic();
                // A missing entry casts to null, which triggers the load; an entry of another type
                // would throw InvalidCastException here.
                var lData = (List<RelaxStoryDataContract>)_cache["News"];
                if (lData == null)
                {
                    lData = await Task.Run(() =>
                    {
                        // Every story in every language (the shared "News" key); filtered by language and category below
                        return _storyController.GetStoryDataContracts().ToList(); //Lấy tin mới nhất;
                    });
                    // An empty result is not cached, so each request retries the load until
                    // stories exist; a non-empty list expires 27 hours after it is stored, however
                    // often it is read.
                    if (lData.Any())
                    {
                        var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                        _cache.Set("News", lData, policy);
                    }
                }

                // Convert.ToInt32 turns a missing LanguageCode into 0. Example: matching stories
                // with Ids 5, 9 and 7 come out as 9, 7, 5, cut to DefaultPageSize items; Skip(0)
                // makes this page one.
                ViewBag.StoryComic = lData.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && p.CategoryId == 18).OrderByDescending(o => o.Id).Skip(0).Take(DefaultPageSize).ToList();
                // Canonical address for this list, ending in the culture segment passed in.
                ViewBag.url = "http://storyhub.example/Home/AngleSaidWorkplace/" + cul;
                // Title, description and keywords come from resources keyed by the session
                // culture, and the office list uses the same three keys.
                ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidTitle");
                ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidDecription");
                ViewBag.Keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidKeyword");
                // Same query as ViewBag.StoryComic, so the view gets the same page both as its
                // model and in the ViewBag.
                var model = await Task.Run(() =>
                {
                    return lData.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && p.CategoryId == 18).OrderByDescending(o => o.Id).Skip(0).Take(DefaultPageSize).ToList();
                });
                return View(model);
            }
            catch (Exception ex)
            {
            }
            return View();
        }
        public async Task<ActionResult> AngleSaidWorkplacePartial(int page)
        {
            var model = await Task.Run(() =>
            {
                // Next page of category 18, DefaultPageSize stories a page like the first.
                return GetPaginatedAngleSaid(page, 18);
            });
            // Renders only the requested page through its partial view, without the full page
            // setup above.
            return PartialView("AngleSaidWorkplacePartial", model);
        }
        /// <summary>
        /// The office list is the same category as the workplace (18): the seed has no category of its own for it.
        /// </summary>
        public async Task<ActionResult> AngleSaidOffice(string cul)
        {
            try
            {
                GetCulture(cul);
                GetInfoBasic();
                // Same shared cache entry and loading rule as the workplace list, so a load by
                // either action serves both.
                var lData = (List<RelaxStoryDataContract>)_cache["News"];
                if (lData == null)
                {
                    lData = await Task.Run(() =>
                    {
                        return _storyController.GetStoryDataContracts().ToList(); //Lấy tin mới nhất;
                    });
                    if (lData.Any())
                    {
                        var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                        _cache.Set("News", lData, policy);
                    }
                }
                ViewBag.StoryComic = lData.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && p.CategoryId == 18).OrderByDescending(o => o.Id).Skip(0).Take(DefaultPageSize).ToList();

                // This address and the view names are the only differences from the workplace
                // action.
                ViewBag.url = "http://storyhub.example/Home/AngleSaidOffice/" + cul;
                ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidTitle");
                ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidDecription");
                ViewBag.Keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidKeyword");
                var model = await Task.Run(() =>
                {
                    return lData.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && p.CategoryId == 18).OrderByDescending(o => o.Id).Skip(0).Take(DefaultPageSize).ToList();
                });
                return View(model);
            }
            catch (Exception)
            {
            }
            return View();
        }
        public async Task<ActionResult> AngleSaidOfficePartial(int page)
        {
            try
            {
                // Same category 18 paging as the workplace partial.
                var model = await Task.Run(() =>
                {
                    return GetPaginatedAngleSaid(page, 18);
                });
                return PartialView("AngleSaidOfficePartial", model);
            }
            catch (Exception)
            {
            }
            return null;
        }
    }
}
