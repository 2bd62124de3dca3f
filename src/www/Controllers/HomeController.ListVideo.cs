using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Core;
using Core.Contract.DataContract;
using www.Core.Contract.DataContract;
using System.Runtime.Caching;
using System.Data.Entity.Core.Objects;
using System.Threading.Tasks;
namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        public async Task<ActionResult> VideoNext(string cul, long id)
        {
            try
            {
                List<RelaxVideoDataContract> lVideo = (List<RelaxVideoDataContract>)_cache["Video"];
                if (lVideo == null)
                {
                    // An empty result is not cached, so the list is fetched again on each request
                    // until a call returns videos.
                    lVideo = await Task.Run(() => _videoController.GetVideoDataContracts().ToList());
                    if (lVideo.Any())
                    {
                        CacheItemPolicy policy = new CacheItemPolicy() { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                        _cache.Set("Video", lVideo, policy);
                    }
                }

                // Only active videos in the session's language count toward the position; a
                // missing LanguageCode converts to 0.
                var videos = lVideo.Where(o => o.Active == 1 && o.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(o => o.Id).ToList();
                // The index is the video's 1-based position in the newest-first list, that is the
                // 0-based index of the next video, so the third newest gives index 3 (and that
                // video's id); an id not in the list gives IndexOf -1 and index 0.
                var index = videos.IndexOf(videos.FirstOrDefault(j => j.Id == id)) + 1;
                return RedirectToAction("VideoDetail", "Home", new { cul, id = index < videos.Count ? videos[index].Id : id, index });
            }
            catch (Exception) { }
            // Any failure above lands on the video list page.
            return RedirectToAction(nameof(Video), "Home", new { cul });
        }

        public async Task<ActionResult> ListVideo(string cul, string keySearch)
        {
            try
            {
                GetCulture(cul);
                GetInfoBasic();


                // This action only reads the cache, so before any fill a search returns no videos.
                var lVideo = (List<RelaxVideoDataContract>)_cache["Video"];
                if (lVideo == null)
                {
                    lVideo = new List<RelaxVideoDataContract>();
                }

                ViewBag.url = "http://videosite.example/Home/ListVideo/" + cul;
                ViewBag.Image = "//s.ytimg.com/yts/img/youtube_logo_stacked-vfl225ZTx.png";
                ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblVideoTitle");
                ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblVideoDecription");
                ViewBag.Keyword = Utility.GetResource.GetResouceValue(Session["Culture"], "lblVideoKeyword");
                // Name and search text are both accent-stripped and lowercased, so matching
                // ignores case and accents; at most 100 newest results are shown.
                // An empty search box gives no results.
                var lVideoNew = await Task.Run(() => lVideo.Where(p => !string.IsNullOrEmpty(keySearch) && p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"]) && Utility.ConvertToUnSign(p.Name).ToLower().Contains(Utility.ConvertToUnSign(keySearch).ToLower())).Distinct().OrderByDescending(o => o.Id).Skip(0).Take(100).ToList());
                return View(lVideoNew);

            }
            catch (Exception) { }
            return View();
        }

    }
}
