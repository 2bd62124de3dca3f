using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Threading.Tasks;
using System.Web.Mvc;
using www.Core.Contract.DataContract;

namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        //GET: /Home/VideoDetail
        /// <summary>
        /// load detail video
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<ActionResult> VideoDetail(string cul, long id = 0, int index = 0)
        {
            try
            {
                // The id must be positive even when an index is given.
                if (id <= 0)
                {
                    return RedirectToAction("Index", "Home", new { cul = Session["Culture"] });
                }
                GetCulture(cul);
                GetInfoBasic();
                var photos = (List<RelaxPhotoDataContract>)_cache["Photo"];
                if (photos == null)
                {
                    photos = new List<RelaxPhotoDataContract>();
                }

                // Shows the five newest active photos, or none when the photo cache is empty.
                ViewBag.PhotoComic = photos.Where(p => p.Active == 1).Distinct().OrderByDescending(p => p.Id).Skip(0).Take(5).ToList();
                var videos = (List<RelaxVideoDataContract>)_cache["Video"];
                if (videos == null)
                {
                    videos = await Task.Run(() => _videoController.GetVideoDataContracts().ToList());
                    // An empty result is not cached, so the next request fetches again.
                    if (videos.Any())
                    {
                        var policy = new CacheItemPolicy
                        {
                            AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                        };
                        _cache.Set("Video", videos, policy);
                    }
                }

                // Starts as an empty instance, so it stays empty when the id matches no video.
                var videoDetail = new RelaxVideoDataContract();

                // Positions are counted in this newest-first list of active videos of the session's
                // language, the same order the redirect actions use.
                var videoOrder = videos.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(p => p.Id).ToList();
                // Only a positive index selects by position; 0 or negative selects by id.
                if (index > 0)
                {
                    // An index past the end wraps to 0, the newest video. Example: with 10 videos,
                    // index 10 shows position 0.
                    index = index >= videoOrder.Count ? 0 : index;
                    videoDetail = videoOrder[index];
                    var dataVideo = videoDetail;
                    if (dataVideo != null)
                    {
                        await Task.Run(async () =>
                        {
                            // The view count is changed in the database and on the cached object
                            // itself, and the list is stored again under the same key.
                            _videoController.UpdateView(dataVideo.Id);
                            dataVideo.View = dataVideo.View + 1;
                            _cache.Set("Video", videos, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                        });
                    }
                }
                else
                {
                    var dataVideo = videoOrder.FirstOrDefault(p => p.Id == id);
                    if (dataVideo != null)
                    {

                        await Task.Run(async () =>
                        {
                            _videoController.UpdateView(id);
                            dataVideo.View = dataVideo.View + 1;
                            _cache.Set("Video", videos, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                        });

                        videoDetail = dataVideo;
                    }
                }

                if (videoDetail != null)
                {
                    ViewBag.url = "http://videosite.example/Home/VideoDetail/" + cul + "/" + videoDetail.Id + "/" + videoDetail.Tag;
                    ViewBag.Image = string.Format("https://i.ytimg.com/vi/{0}/0.jpg/", videoDetail.Code);
                    ViewBag.Title = videoDetail.Name;
                    ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblVideoDecription");
                    ViewBag.Keyword = videoDetail.Name;
                }
                else
                {
                    ViewBag.Title = Utility.GetResource.GetResouceValue(Session["Culture"], "lblVideoTitle");
                    ViewBag.Decription = Utility.GetResource.GetResouceValue(Session["Culture"], "lblVideoDecription");
                }
                // The view plays the item's YouTube code.
                var detail = await Task.Run(() => videoDetail);
                return View(detail);
            }
            catch (Exception ex)
            {

            }
            // Any exception falls through to the view with no model.
            return View();
        }


        /// <summary>
        /// go to the previous video
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<ActionResult> VideoBack(string cul, long id)
        {
            try
            {
                var videos = (List<RelaxVideoDataContract>)_cache["Video"];
                if (videos == null)
                {
                    videos = await Task.Run(() => _videoController.GetVideoDataContracts().ToList());
                    if (videos.Any())
                    {
                        var policy = new CacheItemPolicy
                        {
                            AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                        };
                        _cache.Set("Video", videos, policy);
                    }
                }
                var data = videos.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(p => p.Id).ToList();
                // IndexOf gives -1 when the id is not in the list, so index becomes -2; a video at
                // position 0 gives -1. Both fall back to lookup by id in the other action.
                // Example: id at position 3 redirects with index 2 and that video's id, the next
                // newer video; position 1 gives index 0 and the newest video's id.
                var index = data.IndexOf(data.FirstOrDefault(p => p.Id == id)) - 1;
                return RedirectToAction("VideoDetail", "Home", new { cul = cul, id = index >= 0 ? data[index].Id : id, index = index });
            }
            catch (Exception)
            {

            }
            // Reached only after an exception; goes back to the video list.
            return RedirectToAction("Video", "Home", new { cul = cul });
        }
    }
}
