using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Core.Contract.DataContract;

namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        /// <summary>
        /// Builds the story page: loads approved, in-use stories once, shares them through the
        /// "News" cache entry, then fills one ViewBag list per section plus the page's link, title,
        /// description and keywords.
        /// </summary>
        public async System.Threading.Tasks.Task<ActionResult> Story(string cul)
        {
            try
            {
                GetCulture(cul);
                GetInfoBasic();

                // Any other action using the "News" key must store a List<RelaxStoryDataContract>,
                // or this cast throws and the page renders with no data.
                var newStory = (List<RelaxStoryDataContract>)_cache["News"];
                if (newStory == null)
                {
                    // Every story in every language (as GetInfoBasic); the sections below are cut from this list.
                    newStory =
                        await
                            System.Threading.Tasks.Task.Run(
                                () =>
                                    _storyController.GetStoryDataContracts().ToList());

                    // An empty result is not cached, so the next request queries again instead of
                    // showing empty sections for 27 hours.
                    if (newStory.Any())
                    {
                        var cacheItemPolicy = new System.Runtime.Caching.CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                        _cache.Set("News", newStory, cacheItemPolicy);
                    }
                }

                // Only approved stories (Active 1) in the visitor's language
                List<RelaxStoryDataContract> lStory = newStory.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"])).ToList();

                // Descending Id puts the newest stories first; comic and love sections keep at
                // most 10, the short and vova/ghost sections keep DefaultPageSize.
                // Category ids as on the story posting page: love 11, short 12, comic 13, Vova 14, ghost 15
                var comicOrderByDesc = lStory.Where(p => p.CategoryId == 13).OrderByDescending(o => o.Id);
                var comicStory = comicOrderByDesc.Skip(0).Take(10).ToList();
                ViewBag.ComicStory = comicStory;
                //Story comic


                var loveOrderByDesc = lStory.Where(p => p.CategoryId == 11).OrderByDescending(o => o.Id);
                var LoveStory = loveOrderByDesc.Skip(0).Take(10).ToList();
                ViewBag.LoveStory = LoveStory;
                //Story love

                var shortOrderByDesc = lStory.Where(p => p.CategoryId == 12).OrderByDescending(o => o.Id);
                var shortStory = shortOrderByDesc.Skip(0).Take(DefaultPageSize).ToList();
                ViewBag.ShortStory = shortStory;
                //Story ShortStory

                var vovaOrderByDesc = lStory.Where(p => p.CategoryId == 14 || p.CategoryId == 15).OrderByDescending(o => o.Id);
                var vovaStory = vovaOrderByDesc.Skip(0).Take(DefaultPageSize).ToList();
                ViewBag.VovaAndGhost = vovaStory;
                //Story Vova and ghost

                ViewBag.url = "http://stories.example/Home/Story/" + cul;
                // Text is read for the culture held in Session["Culture"], so GetCulture must run
                // before this.
                string title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryTitle");
                string decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryDecription");
                string keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryKeyword");
                ViewBag.Title = title;
                ViewBag.Decription = decription;
                ViewBag.Keyword = keyword;

            }
            catch { }
            // Any exception is swallowed, so the view still renders with whatever ViewBag values
            // were set before the failure.
            return View();
        }

    }
}
