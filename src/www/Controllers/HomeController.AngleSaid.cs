/*
 * Builds the AngleSaid page. It reads the story list from the shared cache under "News", loading
 * it from the story controller when the cache has none. It keeps the active stories in the
 * session's language code and fills four ViewBag lists by category, along with localized title,
 * description and keywords. If any step throws, setup stops and the view still renders.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Caching;
using Core.Contract.DataContract;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        // GET: /Home/AngleSaid
        public async Task<ActionResult> AngleSaid(string cul = null)
        {
            try
            {
                GetCulture(cul);
                GetInfoBasic();

                List<RelaxStoryDataContract> lData = (List<RelaxStoryDataContract>)_cache["News"];
                if (lData == null)
                {
                    lData = await Task.Run(() => _storyController.GetStoryDataContracts().ToList());
                    // An empty result is not cached, so the next request queries again.
                    if (lData.Any())
                    {
                        // Absolute expiry: the entry is dropped 27 hours after it is stored,
                        // however often it is read.
                        CacheItemPolicy policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                        _cache.Set("News", lData, policy);
                    }
                }
                // The query is lazy, so each ToList below runs the filter again.
                var lNews = lData.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(o => o.Id);

                ViewBag.AngleSaidLove = lNews.Where(p => p.CategoryId == 16).OrderByDescending(o => o.Id).Skip(0).Take(10).ToList();
                ViewBag.AngleSaidFamily = lNews.Where(p => p.CategoryId == 17).OrderByDescending(o => o.Id).Skip(0).Take(10).ToList();
                // The first two categories take at most 10 items, while these two take
                // DefaultPageSize.
                ViewBag.AngleSaidWorkplace = lNews.Where(p => p.CategoryId == 18).OrderByDescending(o => o.Id).Skip(0).Take(DefaultPageSize).ToList();
                ViewBag.AngleSaidPregnancy = lNews.Where(p => p.CategoryId == 19).OrderByDescending(o => o.Id).Skip(0).Take(DefaultPageSize).ToList();

                //Page Info
                ViewBag.url = "http://www.stories.example/Home/AngleSaid/" + cul;
                ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidTitle");
                ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidDecription");
                ViewBag.Keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidKeyword");
            }
            catch (Exception ex)
            {
            }

            // This is also reached after an exception, with ViewBag only partly set.
            return View();
        }

    }
}
