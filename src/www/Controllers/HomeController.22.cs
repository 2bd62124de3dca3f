using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Threading.Tasks;
using System.Data.Entity;
using System.Runtime.Caching;

using StoryFac = Core.BusinessLogic.Story;
using StoryPartialFac = Core.BusinessLogic.StoryPartial;

using Utility;
using Core.Contract.DataContract;

namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        //
        // GET: /Home/
        public async Task<ActionResult> Index(string cateName, string title, string s, string cul)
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
                    // On a cache miss the list is loaded for the first id from UncommonData; if
                    // that sequence is empty, First() throws and the catch renders the view
                    // without a model.
                    lData = await Task.Run(() => GetStoryPartialByCategoryId(UncommonData().Select(o => o.Id).First()));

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

                // From the cached list, only category 8 is used, newest first, limited to the
                // first page of DefaultPageSize.
                ViewBag.StoryShort = lData.Where(o => o.CategoryId == 8).OrderByDescending(o => o.PublishDate).Skip(0).Take(DefaultPageSize).ToList();
                ViewBag.url = "http://stories.example/Home/StoryGhost/" + cul;
                ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryTitle");
                ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryDecription");
                ViewBag.Keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryKeyword");
                // The model is loaded directly for category 8 on each request and does not come
                // from the cache.
                var model = await Task.Run(() => GetStoryPartialByCategoryId(8));
                return View(model);
            }

            catch (Exception ex)
            {
                return View();
            }
        }

      public async Task<ActionResult> GetPaginatedStory(int page)
        {

            // Page size is fixed at 15 here, separate from DefaultPageSize.
            var data = await Task.Run(() => GetPaginatedStory(page, 15));
          return    PartialView("StoryVovaAndGhostPartial",data);
        }

        public async Task<ActionResult> Details(long catId, long id, string url, string s, string cul, bool lang = false)
        {
            try
            {
                GetCulture(cul);
                GetInfoBasic();
                

                var lData = await Task.Run(() => GetStoryPartialByCategoryId(catId));

                if (url == null)
                {
                    // With no url, the first active story in the session language for this
                    // category is saved.
                    RelaxStoryDataContract firsordefault = lData.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"])
                    && p.CategoryId == catId).FirstOrDefault();

                    if (firsordefault != null)
                    {
                        GetSaveStoryById(catId, firsordefault.Id, cul);
                    }
                }
                else
                {
                    GetSaveStoryByUrl(catId, id, url, cul);
                }

                // A missing LanguageCode converts to 0, so only stories with language code 0
                // match.
                var obj = await Task.Run(() => lData.FirstOrDefault(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"])
                  && p.Id == id));
                ViewBag.BreadCount = "<a href='" + Session["DomainPath"] + "'>" + Utility.GetResource.GetResouceValue(Session["Culture"], "HomeName") + "</a>";
                ViewBag.BreadCount += " » <a href='" + Session["DomainPath"] + "/" + Utility.GetResource.GetResouceValue(Session["Culture"], "TxtRuleStory") + ".html'>" + Utility.GetResource.GetResouceValue(Session["Culture"], "DetauilStory") + "</a>";

                if (obj != null)
                {
                    ViewBag.BreadCount += " » <a href='" + Session["DomainPath"] + "/" + obj.UrlSeo.Trim() + ".html'>" + obj.Title + "</a>";
                }

                ViewBag._Title = obj.Title.Trim();
                ViewBag._UrlImage = obj.UrlImageMedium;
                ViewBag._Decription = obj.Description;


                var lDataTag = await Task.Run(() => GetStoryPartialTag());

                // If any tags exist at all, keywords come from this story's active tags and can be
                // an empty string; the title is used only when the whole tag list is empty.
                if (lDataTag.Any())
                {
                    var result = string.Join(",", lDataTag.Where(p => p.Active == 1 && p.StoryPartialId == id).ToList().Select(p => p.Name.Trim()));
                    ViewBag._Keywords = result;
                }
                else
                {
                    ViewBag._Keywords = obj.Title.Trim();
                }

                return View(obj);

            }
            catch (Exception ex)
            {
                // Any exception renders the view without a model.
                return View();
            }

        }
    }
}
