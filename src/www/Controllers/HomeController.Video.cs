/*
 * Serves a video list page, further pages of that list as a partial view, and a single-video
 * detail page. Video and Detail share one cached list under the "Video" key of _cache. On a miss,
 * that list is loaded from _videoController, sorted by descending Id and cached for 27 hours, but
 * only when it is non-empty. Each action then filters the list to active videos whose Languagecode
 * matches Session["LanguageCode"]. Detail also caches each video it finds under its id for one
 * day, and starts _videoController.UpdateView on a background task that is never awaited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using www.Core.Contract.DataContract;
using System.Runtime.Caching;
using System.Threading.Tasks;
namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        public async Task<ActionResult> Video(string cul)
        {
            // Any exception anywhere in the block is swallowed, and the page falls back to the
            // plain view without a model.
            try
            {
                GetCulture(cul);
                GetInfoBasic();
                // The "Photo" entry is only read here, never loaded; when it is absent the empty
                // list leaves PhotoComic empty.
                var photo = (List<RelaxPhotoDataContract>)_cache["Photo"];
                if (photo==null)
                {
                    photo = new List<RelaxPhotoDataContract>();
                }
                
                // Takes the five highest-id photos that have a tag.
                ViewBag.PhotoComic = photo.Where(p => p.Tag != null).Distinct().OrderByDescending(p => p.Id).Skip(0).Take(5).ToList();
                var cacheVideo = (List<RelaxVideoDataContract>)_cache["Video"];
                if (cacheVideo == null)
                {
                    // An empty result is not cached, so every request queries _videoController
                    // again until some videos exist.
                    cacheVideo = await Task.Run(() => _videoController.GetVideoDataContracts().OrderByDescending(p => p.Id).ToList());
                    if (cacheVideo.Any())
                    {
                        var policy = new CacheItemPolicy()
                        {
                            AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                        };
                        _cache.Set("Video", cacheVideo, policy);
                    }
                }
                // Convert.ToInt32 of a missing session value gives 0, so with no language code
                // only videos with Languagecode 0 are listed.
                var lvideo = cacheVideo.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(p => p.Id).ToList();
                ViewBag.url = "http://video-site.example/Home/Video/" + cul;
                ViewBag.Image = "//s.ytimg.com/yts/img/youtube_logo_stacked-vfl225ZTx.png";
                ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblVideoTitle");
                ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblVideoDecription");
                ViewBag.Keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblVideoKeyword");
                // Only the first DefaultPageSize videos of the newest-first list are rendered;
                // later pages come through VideoPartial.
                var video = await Task.Run(() => lvideo.Take(DefaultPageSize).ToList()
                );
                return View(video);
            }
            catch (Exception)
            {

            }

            return View();
           
        }
        public async Task<ActionResult> VideoPartial(int page)
        {
            // The page number is passed unchanged to GetPaginatedVideo, and its result is rendered
            // as the "VideoPartial" partial view.
            var video = await Task.Run(() => GetPaginatedVideo(page)
            );
            return PartialView("VideoPartial", video);
        }
        public async Task<ActionResult> Detail(long id, string cul)
        {
            GetCulture(cul);
            GetInfoBasic();
            // Unlike Video, a missing "Photo" entry is not replaced here, so PhotoComic may be
            // null.
            var lphoto = (List<RelaxPhotoDataContract>)_cache["Photo"];
            ViewBag.PhotoComic = lphoto;
            ViewBag.url = "http://video-site.example/Home/Detail/" + id;
            var lvideo = (List<RelaxVideoDataContract>)_cache["Video"];
            // This is the same load-and-cache step as in Video, so whichever action runs first
            // fills the shared "Video" entry.
            if (lvideo == null)
            {
                lvideo = await Task.Run(() => _videoController.GetVideoDataContracts().OrderByDescending(p => p.Id).ToList());
                if (lvideo.Any())
                {
                    var policy = new CacheItemPolicy()
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                    };
                    _cache.Set("Video", lvideo, policy);
                }

            }
            ViewBag.lvideo = lvideo.Where(p=>p.Active==1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(p => p.Id).ToList();
            // Per-video entries use the id's decimal string as their key; for example, id 42 is
            // stored under "42".
            var video= (RelaxVideoDataContract)_cache.Get(id.ToString());
            if (video == null)
            {
                // The update starts before the lookup, so it runs even for ids that then redirect
                // to the list.
                Task.Run(() => { _videoController.UpdateView(id); });
                // The id must also be active and in the session's language, not just present in
                // the list.
                video = lvideo.Where(p => p.Id == id && p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"])).FirstOrDefault();
                if (video != null)
                {
                    ViewBag.Image = "http://i.ytimg.com/vi/"+video.Code+"/hqdefault.jpg";
                    // Videos have no description: the title is the video's name, the description comes from the resources.
                    ViewBag.Title = video.Name;
                    ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblVideoDecription");
                    ViewBag.Keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblVideoKeyword");
                    CacheItemPolicy policy = new CacheItemPolicy
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddDays(1)
                    };
                     // The entry keeps this video for one day even if the "Video" list is reloaded
                     // in the meantime.
                     _cache.Set(id.ToString(), video, policy);
                    return View("VideoDetail", video);
                }
                else
                {
                    // An id that is not active in the visitor's language sends them to the video
                    // list.
                    return RedirectToAction("Video", "Home", new { cul });
                }
               

            }
            else
            {
                
                // A cached video is served without rechecking Active or the session language,
                // because that check happened when it was cached.
                ViewBag.Image = "http://i.ytimg.com/vi/" + video.Code + "/hqdefault.jpg";
                ViewBag.Title = video.Name;
                ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblVideoDecription");
                ViewBag.Keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblVideoKeyword");
                // Here the update starts only after the view data is set, but it is still not
                // awaited.
                Task.Run(() => { _videoController.UpdateView(id); });
                return View("VideoDetail", video);
            }
            
           
        }
    }
}
