/*
 * Serves a story detail page and a story search page from one list of stories held in the memory
 * cache under "News". Each action first calls GetCulture and GetInfoBasic. It loads the list from
 * the story data source only when the cache entry is missing, then filters it by active flag, the
 * session's LanguageCode and category. The detail action also raises the story's view count both
 * in storage and in the cached list. Results reach the views through ViewBag entries and the
 * returned model.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Threading.Tasks;
using System.Web.Mvc;
using Core.Contract.DataContract;

#endregion

namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        public async Task<ActionResult> StoryDetail(string cul, long catId = 0, long id = 0)
        {
            // A missing id binds to 0, so both a missing id and a non-positive id fall through to
            // the redirect at the end.
            if (id > 0)
            {
                GetCulture(cul);
                GetInfoBasic();
                var lst = (List<RelaxStoryDataContract>) _cache["News"];
                // An empty result is not cached, so while storage holds no stories, every request
                // reloads the list.
                if (lst == null)
                {
                    lst = await Task.Run(() => _storyController.GetStoryDataContracts().ToList());
                    if (lst.Any())
                    {
                        CacheItemPolicy policy;
                        policy = new CacheItemPolicy();
                        policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);
                        _cache.Set("News", lst, policy);
                    }
                }
                // Related stories are the active ones in the same language and category, excluding
                // the one shown, newest first by Id, at most DefaultPageSize. Language is matched
                // by comparing string forms, so a session LanguageCode of 2 matches a Languagecode
                // of 2.
                ViewBag.StoryCategory = lst.Where(p =>
                    p.Active == 1 &&
                    p.Languagecode.ToString() == Convert.ToString(Session["LanguageCode"]) && p.CategoryId == catId &&
                    p.Id != id)
                    .OrderByDescending(p => p.Id)
                    .Skip(0)
                    .Take(DefaultPageSize)
                    .ToList();
                // This lookup ignores language, so a cached entry with this id in any language
                // counts as a match.
                var cachedStory = lst.FirstOrDefault(p => p.Id == id);
                if (cachedStory != null)
                {
                    await Task.Run(() => _storyController.UpdateView(cachedStory.Id));
                    // The cached list instance is changed in place, so later requests reading
                    // "News" see the new count. Setting the entry again restarts the 27-hour
                    // expiry from now.
                    cachedStory.View += 1;
                    _cache.Set("News", lst, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    // The share link joins culture, category, id and tag with slashes. For
                    // example, culture en, category 11, id 42 and tag abc give
                    // .../StoryDetail/en/11/42/abc.
                    ViewBag.url = "http://stories.example/Home/StoryDetail/" + cul + "/" + cachedStory.CategoryId + "/" +
                                  cachedStory.Id + "/" + "" + cachedStory.Tag;
                    ViewBag.Image = "http://stories.example/" + cachedStory.Image;
                    ViewBag.Title = cachedStory.Name;
                    ViewBag.Decription = cachedStory.Decription;
                    ViewBag.Keyword = cachedStory.Keyword;
                }
                else
                {
                    // Without a cached match the page still renders, using a generic title from
                    // the resources for the session culture.
                    ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryTitle");
                }
                // The story read from the database, in the visitor's language (with the view just counted)
                var languageCode = Convert.ToInt64(Session["LanguageCode"]);
                // This can yield null when no stored row has this id in the session language, and
                // the view then receives null.
                var story = await Task.Run(() => _storyController.GetStoryDataContract().FirstOrDefault(p => p.Id == id && p.Languagecode == languageCode));

                return View(story);
            }
            return RedirectToAction(@"Index", "Home", new {cul = Session["Culture"]});
        }

        // Story search by name (the old name Search clashed with the general search page in .3)
        public async Task<ActionResult> StorySearch(string cul, string keySearch)
        {
            GetCulture(cul);
            GetInfoBasic();
            // A blank or whitespace-only phrase skips the search and returns to the home page.
            if (string.IsNullOrWhiteSpace(keySearch))
            {
                return RedirectToAction(@"Index", @"Home", new {cul = Session["Culture"]});
            }
            ViewBag.KeySearch = keySearch;
            var lst = (List<RelaxStoryDataContract>) _cache["News"];
            if (lst == null)
            {
                lst = await Task.Run(() => _storyController.GetStoryDataContracts().ToList());
                if (lst.Any())
                {
                    CacheItemPolicy policy;
                    policy = new CacheItemPolicy();
                    policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);
                    _cache.Set("News", lst, policy);
                }
            }
            // This matches active items outside categories 11 through 15 whose name contains the
            // phrase. Both sides pass through Utility.ConvertToUnSign and lowercasing, and a null
            // name is treated as empty text.
            ViewBag.HotNews = lst.Where(
                p =>
                    p.Active == 1 &&
                    p.Languagecode.ToString() == Convert.ToString(Session["LanguageCode"]) &&
                    (p.CategoryId != 14 && p.CategoryId != 11 && p.CategoryId != 12 && p.CategoryId != 13 &&
                     p.CategoryId != 15)
                && Utility.ConvertToUnSign(p.Name ?? string.Empty).ToLower().Contains(Utility.ConvertToUnSign(keySearch).ToLower()))
                .OrderByDescending(p => p.Id)
                .ToList();
            // This takes every active story in categories 11 through 15 for the language, with no
            // name filter. The next step narrows this list by the phrase.
            ViewBag.HotStory =
                lst.Where(
                    p =>
                         p.Active == 1 &&
                        p.Languagecode.ToString() == Convert.ToString(Session["LanguageCode"]) &&
                        (p.CategoryId == 14 || p.CategoryId == 11 || p.CategoryId == 12 || p.CategoryId == 13 ||
                         p.CategoryId == 15))
                    .OrderByDescending(p => p.Id)
                    .ToList();
            // Stories (categories 11-15) whose name holds the phrase, in the visitor's language
            var stories = await Task.Run(() => ((List<RelaxStoryDataContract>)ViewBag.HotStory).Where(p => Utility.ConvertToUnSign(p.Name ?? string.Empty).ToLower().Contains(Utility.ConvertToUnSign(keySearch).ToLower())).ToList());
            // These are the distinct tags of the matched stories, shown as the tag list on the
            // results page.
            ViewBag.TaglLstStory = (from b in stories
                select b.Tag).ToList().Distinct().ToList();

            return View(stories);
        }
    }
}
