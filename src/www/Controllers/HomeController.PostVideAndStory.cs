/*
 * Handles two more posting actions of the home controller. PostVide takes a YouTube watch URL,
 * builds the video's thumbnail URL from its v= code and stores the result as a photo in category
 * 6; it also shows the cached photos that carry such thumbnails. PostStory takes a title, summary,
 * body and image file and stores them as a story. Both follow the pattern of the image and video
 * posts: redirect to login unless Session["Success"] is true, refuse after eight posts or within
 * the same minute of the day, add through the data layer, append the item with its new id to the
 * cached list, and replace the session throttle entry.
 */
using Core.Contract.DataContract;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using www.Core.Contract.DataContract;

namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        /// <summary>
        /// This action has no HttpPost attribute, so it answers every verb. A request without form
        /// fields stops at the title check, after the list of YouTube-thumbnail photos has been
        /// placed in ViewBag.
        /// </summary>
        public async Task<ActionResult> PostVide(FormCollection collection)
        {
            if (!Convert.ToBoolean(Session["Success"]))
            {
                Session["check"] = 2;
                return RedirectToAction("Login", "Account");
            }
            try
            {
                 GetCulture(null);
        GetInfoBasic();
        // The cached "Photo" list also holds ordinary images. Only entries whose Image starts with
        // the YouTube thumbnail host are shown, most viewed first.
        var PhotoComic = (List<RelaxPhotoDataContract>)_cache["Photo"];

        if (PhotoComic == null)
            PhotoComic = new List<RelaxPhotoDataContract>();

        // YouTube videos posted as photos: recognized by their YouTube thumbnail
        ViewBag.PhotoComic = PhotoComic.Where(r => r.Image != null && r.Image.StartsWith("https://img.youtube.com/")).OrderByDescending(r=>r.View).ToList();

        // Post count and time of the last post, kept in the session where the visitor cannot change them
        var reqCookies = (HttpCookie)Session["timepostVideo"];

        // This shares "timepostVideo" with PostVideo, so posts through either action count toward
        // the same limit of eight and the same one-minute gap.
        if (reqCookies != null)
        {
            if (Convert.ToInt32(reqCookies["times"]) > 7)
            {
                ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblmaxPost");
                return View();
            }

            var minute = DateTime.Now.Hour*60 + DateTime.Now.Minute;
            if (minute - Convert.ToInt32(reqCookies["hour"]) < 1)
            {
                ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblspacehour");
                return View();
            }
        }

        var name = collection["txtName"];
        var url = collection["txtUrl"];

        if (string.IsNullOrEmpty(name))
        {
            ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblTitle");
            return View();
        }

        if (string.IsNullOrEmpty(url))
        {
            ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblUrl");
            return View();
        }

        if (!url.Contains("www.youtube.com"))
        {
            ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblErrorUrl");
            return View();
        }

        var code = url.IndexOf('?') > 0 ? (url.Substring(url.IndexOf("v=") + 2)) : null;
        if (string.IsNullOrEmpty(code))
        {
            ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblErrorUrl1");
            return View();
        }
            await Task.Run(() =>
            {
                // CategoryId 6 matches the comic choice that PostImage offers. Detail is just the
                // title, and Image is the thumbnail URL, which is what the filter above
                // recognizes.
                var relaxPhoto = new RelaxPhotoDataContract
                {
                    CategoryId = 6, // rage comic
                    Name = name,
                    Tag = Utility.ConvertToUnSign(name).Replace(".", ""),
                    Priority = 0,
                    Languagecode = Convert.ToInt32(Session["LanguageCode"]),
                    Detail = name,
                    Date = DateTime.Now,
                    Userid = Convert.ToInt32(Session["UserId"]),
                    View = 0,
                    Active = 2,
                    Image = "https://img.youtube.com/vi/" + code + "/maxresdefault.jpg"
                };

                // The item goes through the photo data layer rather than the video one, so it
                // joins the "Photo" cache list.
                var videoId = _photoController.Add(new List<RelaxPhotoDataContract> { relaxPhoto });
                if (videoId > 0)
                {
                    var listVideos = (List<RelaxPhotoDataContract>)_cache["Photo"];
                    if (listVideos == null)
                    {
                        listVideos = new List<RelaxPhotoDataContract>();
                    }
                    relaxPhoto.Id = videoId;
                    listVideos.Add(relaxPhoto);
                    _cache.Set("Photo", listVideos, new System.Runtime.Caching.CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });

                    ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblPostSuccess");

                    // The throttle entry is written only after a positive id, so an insert that
                    // returns nothing leaves the counter and stamp unchanged.
                    var photoCookies = new HttpCookie("timepostVideo");
                    photoCookies["times"] =
                        (Convert.ToInt32(reqCookies != null ? (reqCookies["times"] ?? "0") : "0") + 1)
                        .ToString();
                    photoCookies["hour"] = (DateTime.Now.Hour*60 + DateTime.Now.Minute).ToString();
                    Session["timepostVideo"] = photoCookies;
                }
            });
        // Any exception inside the try is swallowed, and the view is returned with whatever
        // message was already set.
        return View();
            }
            catch (Exception)
            {
            }
        return View();
        }

        /// <summary>
        /// ValidateInput(false) lets fields containing markup reach the action. The body is
        /// HTML-encoded before it is stored, while the summary is stored as posted and the title
        /// only has its apostrophes removed.
        /// </summary>
        [HttpPost]
        [ValidateInput(false)]
        public async Task<ActionResult> PostStory(FormCollection collection)
        {
            if (!Convert.ToBoolean(Session["Success"]))
            {
                // The value 3 marks the story action in session before the redirect.
                Session["check"] = 3;
                return RedirectToAction("Login", "Account");
            }
            try
            { 
                GetCulture(null);
        GetInfoBasic();
        // Story categories run from 11 to 15. The posted StoryType value becomes CategoryId, and a
        // missing value converts to 0.
        var Story = new List<SelectListItem>
        {
            new SelectListItem
            {
                Text = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryLove"),
                Value = "11",
                Selected = true
            },
            new SelectListItem
            {
                Text = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryShort"),
                Value = "12"
            },
            new SelectListItem
            {
                Text = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryComic"),
                Value = "13"
            },
            new SelectListItem
            {
                Text = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryVova"),
                Value = "14"
            }

            ,new SelectListItem
            {
                Text = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryGhost"),
                Value = "15"
            }
        };

        ViewBag.StoryType = Story;

        // Post count and time of the last post, kept in the session where the visitor cannot change them
        var reqCookies = (HttpCookie)Session["timepostStory"];

        if (reqCookies != null)
        {
            // A missing times or hour value counts as "0". An entry without a count therefore
            // never blocks on the limit, and without a stamp the minute gap is measured from
            // minute 0.
            if (Convert.ToInt32((reqCookies["times"] != null ? reqCookies["times"] : "0")) > 7)
            {
                ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblmaxPost");
                return View();
            }

            var minute = DateTime.Now.Hour*60 + DateTime.Now.Minute;
            if (minute - Convert.ToInt32(reqCookies["hour"] != null ? reqCookies["hour"] : "0") < 1)
            {
                ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblspacehour");
                return View();
            }
        }

        // The image goes under Images/News/, and the story joins the "News" cache list.
        var path = "Images/News/";
        var categoryId = collection["StoryType"];
        var name = collection["txtName"];
        var summary = collection["txtSummary"];
        var detail = collection["txtdetail"];
        var file = Request.Files["fufile"];

        // All four inputs are required. The file must also have a non-empty name and pass
        // IsImageFileName, and its size is not checked anywhere in this action.
        if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(summary) || string.IsNullOrEmpty(detail) ||
            file == null)
        {
            ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblRequire");
            return View();
        }

        if (string.IsNullOrEmpty(file.FileName))
        {
            ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblMessagePostImage");
            return View();
        }

        if (!IsImageFileName(file.FileName))
        {
            ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblMessagePostImage");
            return View();
        }
            await Task.Run(() =>
            {
                name = name.Replace("'", "");

                var fileType = new FileInfo(file.FileName).Extension;
                var vTemp = file.FileName.Substring(0, file.FileName.IndexOf(fileType, StringComparison.Ordinal));

                // The stored name is built the same way as in the image posts, from the user id,
                // the date and time parts and the ticks, with the uploaded extension appended.
                var vName = Convert.ToString(Session["UserId"]) + "_" + DateTime.Now.Year + "_" + DateTime.Now.Month
                            + "_" + DateTime.Now.Day + "_" + DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" +
                            DateTime.Now.Second + "_" + DateTime.Now.Ticks;

                var reqFileName = vName + fileType;

                var relaxStory = new RelaxStoryDataContract
                {
                    Active = 2,
                    Name = name,
                    Tag = Utility.ConvertToUnSign(name).Replace("'", "").Replace(".", "").Replace(' ', '-'),
                    Decription = summary,
                    Priority = 1,
                    Keyword = name,
                    Languagecode = Convert.ToInt32(Session["LanguageCode"]),
                    Detail = HttpUtility.HtmlEncode(detail),
                    IsDefault = 0,
                    View = 0,
                    Image = path + reqFileName,
                    Date = DateTime.Now,
                    CategoryId = Convert.ToInt32(categoryId),
                    Userid = Convert.ToInt32(Session["UserId"]),
                    Report = 0,
                    UserBrower = 0
                };

                // The story is inserted first, and the file is saved only when Add returns a
                // positive id. A failed insert therefore leaves nothing on disk, while Image
                // already records the planned path.
                var newsId = _storyController.Add(new List<RelaxStoryDataContract> { relaxStory });
                if (newsId > 0)
                {
                    var listNews = (List<RelaxStoryDataContract>)_cache["News"];
                    if (listNews == null)
                    {
                        listNews = new List<RelaxStoryDataContract>();
                    }
                    relaxStory.Id = newsId;
                    listNews.Add(relaxStory);
                    _cache.Set("News", listNews, new System.Runtime.Caching.CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });

                    // If SaveAs throws, the story is already in the database and in the cache, and
                    // the exception reaches the catch below.
                    file.SaveAs(Server.MapPath("~/" + path + reqFileName));

                    ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblPostSuccess");

                    var photoCookies = new HttpCookie("timepostStory");
                    photoCookies["times"] =
                        (Convert.ToInt32(reqCookies != null ? (reqCookies["times"] ?? "0") : "0") + 1)
                            .ToString();
                    photoCookies["hour"] = (DateTime.Now.Hour*60 + DateTime.Now.Minute).ToString();
                    Session["timepostStory"] = photoCookies;
                }
            });

        return View();
            }
            catch (Exception)
            {
                // Every exception, from validation through the insert and the save, ends with the
                // lblDecription message.
                ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblDecription");
                return View();
            }
           
        }
    }
}
