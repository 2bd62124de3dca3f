/*
 * Two MVC actions render a news article page and a photo gallery from lists held in the shared
 * _cache under "News" and "Photo". On a cache miss each list is loaded from its store controller
 * and cached for 27 hours, but only when it is non-empty. Each action calls GetCulture and then
 * GetInfoBasic before reading the session's LanguageCode, which filters every list shown. Any
 * exception is swallowed and the action falls back to View() with no model.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using Core.Contract.DataContract;
using www.Core.Contract.DataContract;

namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        /// <summary>
        /// With the default id of 0, or any negative id, the action redirects to Index in the
        /// session culture; catId only picks the sidebar category.
        /// </summary>
        public async Task<ActionResult> NewsDetail(string cul, long catId = 0, long id = 0)
        {
            try
            {
                if (id > 0)
                {
                    // These two calls run before Session["LanguageCode"] and Session["Culture"]
                    // are read below.
                    GetCulture(cul);
                    GetInfoBasic();
                    // A missing entry yields null; an entry of another type makes the cast throw,
                    // which the catch below absorbs.
                    List<RelaxStoryDataContract> newsList = (List<RelaxStoryDataContract>)_cache["News"];
                    if (newsList == null)
                    {
                        newsList = await Task.Run(() => _storyController.GetStoryDataContracts().ToList());
                        // An empty result is not cached, so every request reloads until the store
                        // returns items.
                        if (newsList.Any())
                        {
                            CacheItemPolicy absExpiration = new CacheItemPolicy();
                            DateTimeOffset offset = DateTimeOffset.Now;
                            // The expiry is absolute: the entry is dropped 27 hours after being
                            // set, however often it is read.
                            absExpiration.AbsoluteExpiration = offset.AddHours(27.0);
                            _cache.Set("News", newsList, absExpiration, null);
                        }
                    }
                    // The sidebar holds at most DefaultPageSize active items of the session's language
                    // from the requested category, newest first; Distinct uses the element type's equality.
                    int languageCode = Convert.ToInt32(Session["LanguageCode"]);
                    this.ViewBag.RelaxNewsDataContracts =
                        newsList
                        .Where(p => p.CategoryId == catId && p.Active == 1 && p.Languagecode == languageCode)
                        .OrderByDescending(p => p.Id)
                        .Distinct()
                        .Skip(0)
                        .Take(DefaultPageSize)
                        .ToList();
                    // The article is matched on id and language only, not on catId.
                    var news = newsList.FirstOrDefault(p => p.Id == id && p.Languagecode == languageCode);
                    if (news != null)
                    {
                        // The counter is raised in the store and on the cached item, so this page
                        // shows the new count without a reload.
                        await Task.Run(() => _storyController.UpdateView(id));
                        news.View = news.View + 1;
                        // Stored again with the 27-hour expiry the list gets on load.
                        _cache.Set("News", newsList, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27.0) }, null);
                        // For example, cul "en", CategoryId 3, Id 42 and Tag "t" give
                        // .../Home/NewsDetail/en/3/42/t.
                        this.ViewBag.url = (("http://news-site.example/Home/NewsDetail/" + cul) + "/" + news.CategoryId) + "/" + news.Id + "/" + news.Tag;
                        this.ViewBag.Image = "http://news-site.example/" + news.Image;
                        this.ViewBag.Title = news.Name;
                        this.ViewBag.Decription = news.Decription;
                        this.ViewBag.Keyword = news.Keyword;
                    }
                    else
                    {
                        // The title comes from the "lblTitleNews" resource for the session
                        // culture.
                        this.ViewBag.Title = Utility.GetResource.GetResouceValue(this.Session["Culture"], "lblTitleNews");
                    }
                    // The full article (in the session's language) is loaded by id even when it is
                    // absent from the cached list, in which case only the generic title is set.
                    RelaxStoryDataContract newsDetail = await Task.Run<RelaxStoryDataContract>(() => _storyController.GetStoryDataContracts().FirstOrDefault(p => p.Id == id && p.Languagecode == languageCode));
                    // newsDetail is null when the store has no article with this id and language.
                    return View(newsDetail);
                }
                return RedirectToAction("Index", "Home", new { cul = Session["Culture"] });
            }
            catch (Exception)
            {
            }
            // Reached only after an exception, so the view gets no model.
            return View();
        }

        /// <summary>
        /// Shows the newest active photos of category 6 in the session's language.
        /// </summary>
        public async Task<ActionResult> Gallery(string cul)
        {
            try
            {
                GetCulture(cul);
                GetInfoBasic();
                // "Photo" holds every photo (as GetInfoBasic); this page takes the first page of category 6
                // in the session's language.
                List<RelaxPhotoDataContract> photos = _cache["Photo"] as List<RelaxPhotoDataContract>;
                if (photos == null)
                {
                    photos = await Task.Run<List<RelaxPhotoDataContract>>(() => _photoController.GetPhotoDataContracts().ToList());
                    // As with news, an empty list stays uncached.
                    if (photos.Any())
                    {
                        CacheItemPolicy absExpiration = new CacheItemPolicy();
                        DateTimeOffset offset = DateTimeOffset.Now;
                        absExpiration.AbsoluteExpiration = offset.AddHours(27.0);
                        _cache.Set("Photo", photos, absExpiration, null);
                    }
                }
                // LanguageCode is converted again for each photo tested.
                IOrderedEnumerable<RelaxPhotoDataContract> lphotos = photos.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(p => p.Id);
                // The newest DefaultPageSize photos by Id, since ordering precedes Take.
                this.ViewBag.RelaxPhotoDataContracts = lphotos.Where(p => p.CategoryId == 6).Take(DefaultPageSize).ToList();
                // The same list is also the view model.
                return View(ViewBag.RelaxPhotoDataContracts);
            }
            catch (Exception)
            {
            }
            // Exception path only.
            return View();
        }
    }
}
