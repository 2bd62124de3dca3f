using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Threading.Tasks;
using System.Runtime.Caching;

using Core.Contract.DataContract;

namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        //
        // GET: /Home/StoryGhost (ghost stories, category 15)
        public async Task<ActionResult> StoryGhost(string cateName, string title, string s, string cul)
        {
            try
            {
                // Culture is set first because the later resource lookups and the language filter
                // read Session["Culture"] and Session["LanguageCode"].
                GetCulture(cul);
                GetInfoBasic();

                List<RelaxStoryDataContract> lData = (List<RelaxStoryDataContract>)_cache["News"];

                if (lData == null)
                {
                    // "News" holds every story in every language (as GetInfoBasic).
                    lData = await Task.Run(() => _storyController.GetStoryDataContracts().ToList());

                    // Only a non-empty list is cached, so an empty result is fetched again on
                    // every request.
                    if (lData.Any())
                    {
                        CacheItemPolicy policy = new CacheItemPolicy();
                        // The absolute expiry is 27 hours, so the cached list refreshes once a day
                        // plus three hours, whether or not it is read.
                        policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);
                        _cache.Set("News", lData, policy);
                    }

                }

                // From the cached list, only category 15 (ghost) in the session language is used,
                // newest first, limited to the first page of DefaultPageSize.
                ViewBag.StoryShort = lData.Where(o => o.Active == 1 && o.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && o.CategoryId == 15).OrderByDescending(o => o.Date).Skip(0).Take(DefaultPageSize).ToList();
                ViewBag.url = "http://stories.example/Home/StoryGhost/" + cul;
                ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryTitle");
                ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryDecription");
                ViewBag.Keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryKeyword");
                // The model is the first page of category 15.
                var model = await Task.Run(() => GetPaginatedStory(1, 15));
                return View(model);
            }

            catch (Exception ex)
            {
                return View();
            }
        }

      public async Task<ActionResult> GetStoryGhostDataContract(int page)
        {

            // Next page of ghost stories (category 15).
            var data = await Task.Run(() => GetPaginatedStory(page, 15));
          return    PartialView("StoryVovaAndGhostPartial",data);
        }

        public async Task<ActionResult> Details(long catId, long id, string url, string s, string cul, bool lang = false)
        {
            try
            {
                GetCulture(cul);
                GetInfoBasic();
                

                var lData = await Task.Run(() => ((List<RelaxStoryDataContract>)_cache["News"]).Where(p => p.CategoryId == catId).ToList());

                if (url == null)
                {
                    // With no url, the view is counted when the story is active in the session
                    // language for this category.
                    RelaxStoryDataContract viewedStory = lData.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"])
                    && p.CategoryId == catId && p.Id == id).FirstOrDefault();

                    if (viewedStory != null)
                    {
                        _storyController.UpdateView(viewedStory.Id);
                        viewedStory.View += 1;
                    }
                }
                else
                {
                    _storyController.UpdateView(id);
                }

                // A missing LanguageCode converts to 0, so only stories with language code 0
                // match.
                var story = await Task.Run(() => lData.FirstOrDefault(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"])
                  && p.Id == id));
                ViewBag.BreadCount = "<a href='" + Session["DomainPath"] + "'>" + Utility.GetResource.GetResouceValue(Session["Culture"], "HomeName") + "</a>";
                ViewBag.BreadCount += " » <a href='" + Session["DomainPath"] + "/" + Utility.GetResource.GetResouceValue(Session["Culture"], "TxtRuleStory") + ".html'>" + Utility.GetResource.GetResouceValue(Session["Culture"], "DetauilStory") + "</a>";

                if (story != null)
                {
                    ViewBag.BreadCount += " » <a href='" + Session["DomainPath"] + "/" + story.Tag.Trim() + ".html'>" + story.Name + "</a>";
                }

                ViewBag._Title = story?.Name.Trim();
                ViewBag._UrlImage = story?.Image;
                ViewBag._Decription = story?.Decription;


                // The story's keywords in every language (the rows with the same Id in the category)
                var lDataTag = lData.Where(p => !string.IsNullOrWhiteSpace(p.Keyword)).ToList();

                // If any keywords exist in the category, keywords come from this story's active rows and can be
                // an empty string; the title is used only when the whole list is empty.
                if (lDataTag.Any())
                {
                    var result = string.Join(",", lDataTag.Where(p => p.Active == 1 && p.Id == id).ToList().Select(p => p.Keyword.Trim()));
                    ViewBag._Keywords = result;
                }
                else
                {
                    ViewBag._Keywords = story?.Name.Trim();
                }

                return View(story);

            }
            catch (Exception ex)
            {
                // Any exception renders the view without a model.
                return View();
            }

        }
    }
}
