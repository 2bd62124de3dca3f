/*
 * Handles the POST side of the angle-said and news forms. Each one checks the sign-in flag,
 * rebuilds the category dropdown so every return path can redraw the form, and applies a
 * per-session post limit. It then checks the fields and the picture name, saves the story, appends
 * it to the cached "News" list and writes the picture under Images/News. The two methods differ
 * only in the dropdown, the form field that holds the category, the Session["check"] number and
 * the session key of the limit. The save runs in a Task.Run lambda, and its exceptions surface at
 * the await, where they set a general message.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using Core.Contract.DataContract;
using System.Runtime.Serialization.Json;
using System;
using System.Net.Mail;
using System.Security.Cryptography;

namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        /// <summary>
        /// ValidateInput(false) lets markup in txtdetail pass request validation. The detail is
        /// HTML-encoded before it is stored.
        /// </summary>
        [HttpPost]
        [ValidateInput(false)]
        public async Task<ActionResult> PostAngleSaid(FormCollection collection)
        {
          // This is the same sign-in check as the GET form. It writes 4 into Session["check"]
          // before the redirect.
          if (!Convert.ToBoolean(Session["Success"]))
            {
                Session["check"] = 4;
                return RedirectToAction("Login", "Account");
            }
            GetCulture();
            GetInfoBasic();
            // The dropdown is rebuilt on every POST because each exit, whether success or error,
            // returns this same view.
            var category = new List<SelectListItem>
                        {
                            new SelectListItem
                                {
                                    Text = Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidLove"),
                                    Value = "16",
                                    Selected=true
                                },
                                new SelectListItem
                                {
                                    Text = Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidFamily"),
                                    Value = "17",
                                },
                                new SelectListItem
                                {
                                    Text = Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidWorkplace"),
                                    Value = "18",
                                },
                                new SelectListItem
                                {
                                    Text = Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidPregnancy"),
                                    Value = "19"
                                }
                        };
            ViewBag.AngleSaidType = category;
            // Post count and time of the last post, kept in the session where the visitor cannot change them
            var reqCookies = (HttpCookie)Session["timepostAngleSaid"];
            // No entry means nothing has been posted from this session yet, so both limits are
            // skipped.
            if (reqCookies!=null)
            {
                // times counts successful posts. Once it reaches 8, every further post in this
                // session gets lblmaxPost.
                if (Convert.ToInt32(reqCookies["times"] ?? "0") > 7)
                {
                    ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblmaxPost");
                    return View();
                }
                // hour holds the last post time as minutes since midnight. A post at 10:15 stores
                // 615, so another at 10:15 gives 0 and is refused, while one at 10:16 gives 1 and
                // proceeds.
                if ((DateTime.Now.Hour*60 + DateTime.Now.Minute) - Convert.ToInt32(reqCookies["hour"] ?? "0") < 1)
                {
                    ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblspacehour");
                    return View();
                }
            }
            string path = "Images/News/";
            // This is the selected value, such as "16". Convert.ToInt32 later gives 0 if it is
            // missing and throws on non-numeric text, which ends in the lblDecription message.
            var categoryId = collection["AngleSaidType"];
            var name = collection["txtName"];
            var summary = collection["txtSummary"];
            var detail = collection["txtdetail"];
            HttpPostedFileBase file = Request.Files["fufile"];
            // file is null when the request has no fufile part.
            if(string.IsNullOrEmpty(name) || string.IsNullOrEmpty(summary) || string.IsNullOrEmpty(detail) || file == null)
            {
                ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblRequire");
                return View();
            }
            // The part exists but has an empty name when the file input was submitted without a
            // choice.
            if (string.IsNullOrEmpty(file.FileName))
            {
                ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblMessagePostImage"); return View();
            }
            var task = Task.Run(() =>
            {
                // Apostrophes are removed before the name is used for Name, Tag and Keyword.
                name = name.Replace("'", "");
                FileInfo fi = new FileInfo(file.FileName);
                string extension = fi.Extension;
                string savedName = file.FileName.Substring(0, file.FileName.IndexOf(extension, StringComparison.Ordinal));
                // The new name joins UserId, year, month, day, hour, minute, second and Ticks with
                // underscores. The Ticks part keeps two uploads within the same second apart.
                string newname = Convert.ToString(Session["UserId"]) + "_" + DateTime.Now.Year + "_" + DateTime.Now.Month + "_" + DateTime.Now.Day + "_" + DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second + "_" +DateTime.Now.Ticks;
                // The test uses the client's file name. On a rejected extension the lambda returns
                // without saving, the task completes normally and the view shows
                // lblMessagePostImage.
                if (!IsImageFileName(fi.Name))
                {
                    ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblMessagePostImage");
                    return;
                }
                // The stored name is the generated one plus the original extension, and the
                // original base name is not kept.
                savedName = newname + extension;
                // For Tag, quotes and dots are dropped from the ConvertToUnSign result and spaces
                // become hyphens, so "a b.c" becomes "a-bc".
                var rel = new RelaxStoryDataContract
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
                    Image = path + savedName,
                    Date = DateTime.Now,
                    CategoryId = Convert.ToInt32(categoryId),
                    Userid = Convert.ToInt32(Session["UserId"]),
                    Report = 0,
                    UserBrower = 0,
                };
                var newStories = new List<RelaxStoryDataContract> { rel };
                // The result of Add serves both as the success test and as the new Id. A value of
                // 0 or less skips everything below and leaves ViewBag.Message unset.
                var addresult = _storyController.Add(newStories);
                if (addresult > 0)
                {
                    // The story is appended to the cached list when one exists. Otherwise "News"
                    // is stored holding only this story. Either way the expiry is reset to 27
                    // hours from now.
                    var cachedNews = (List<RelaxStoryDataContract>)_cache["News"];
                    if (cachedNews == null)
                    {
                        cachedNews = new List<RelaxStoryDataContract>();
                    }
                    rel.Id = addresult;
                    cachedNews.Add(rel);
                    _cache.Set("News", cachedNews, new System.Runtime.Caching.CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    // The picture is written after the story row and the cache entry are in place.
                    // A failing SaveAs throws to the await with both already done.
                    file.SaveAs(Server.MapPath("~/" + path + savedName));
                    ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblPostSuccess");
                    var newCookie = new HttpCookie("timepostAngleSaid");
                    // The count carries over from the previous entry plus one, so the first post
                    // stores 1. A new object replaces the session entry.
                    newCookie["times"] = (Convert.ToInt32(reqCookies != null ? reqCookies["times"] ?? "0" : "0") + 1).ToString();
                    newCookie["hour"] = (DateTime.Now.Hour*60 + DateTime.Now.Minute).ToString();
                    Session["timepostAngleSaid"] = newCookie;
                }
            });
            try
            {
                // The await rethrows any exception from the lambda, including session or ViewBag
                // access on the pool thread.
                await task;
            }
            catch(Exception)
            {
                ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblDecription");
            }
            // Every path that reaches the end returns the same view, with whichever message was
            // set.
            return View();
        }

        [HttpPost]
        [ValidateInput(false)]
        public async Task<ActionResult> PostNews(FormCollection collection)
        {
            // This is the same sign-in check as the GET news form, with check number 5.
            if (!Convert.ToBoolean(Session["Success"]))
            {
                Session["check"] = 5;
                return RedirectToAction("Login", "Account");
            }
            GetCulture();
            GetInfoBasic();
            var category = new List<SelectListItem>
                        {
                            new SelectListItem
                                {
                                    Text = Utility.GetResource.GetResouceValue(Session["Culture"], "lblNewsHot"),
                                    Value = "9",
                                    Selected=true
                                },
                                new SelectListItem
                                {
                                    Text = Utility.GetResource.GetResouceValue(Session["Culture"], "lblNewsTechnology"),
                                    Value = "10",
                                },
                        };
            // Only values 9 and 10 are offered, matching the GET PostNews form.
            ViewBag.NewsType = category;

            // Post count and time of the last post, kept in the session where the visitor cannot change them
            var reqCookies = (HttpCookie)Session["timepostNews"];
            // This limit is kept under timepostNews, apart from timepostAngleSaid, so each form
            // has its own eight-post limit and one-minute spacing.
            if(reqCookies!=null)
            {
                if (Convert.ToInt32(reqCookies["times"] ?? "0") > 7)
                {
                    ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblmaxPost");
                    return View();
                }
                if ((DateTime.Now.Hour*60 + DateTime.Now.Minute) - Convert.ToInt32(reqCookies["hour"] ?? "0") < 1)
                {
                    ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblspacehour");
                    return View();
                }
            }
            string path = "Images/News/";
            // The category comes from the NewsType select rather than AngleSaidType.
            var categoryId = collection["NewsType"];
            var name = collection["txtName"];
            var summary = collection["txtSummary"];
            var detail = collection["txtdetail"];
            HttpPostedFileBase file = Request.Files["fufile"];
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(summary) || string.IsNullOrEmpty(detail) || file == null)
            {
                ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblRequire");
                return View();
            }
            if (string.IsNullOrEmpty(file.FileName))
            {
                ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblMessagePostImage"); return View();
            }
            var task = Task.Run(() =>
            {
                name = name.Replace("'", "");
                FileInfo fi = new FileInfo(file.FileName);
                string extension = fi.Extension;
                string savedName = file.FileName.Substring(0, file.FileName.IndexOf(extension, StringComparison.Ordinal));
                string newname = Convert.ToString(Session["UserId"]) + "_" + DateTime.Now.Year + "_" + DateTime.Now.Month + "_" + DateTime.Now.Day + "_" + DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second + "_" + DateTime.Now.Ticks;
                if (!IsImageFileName(fi.Name))
                {
                    ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblMessagePostImage");
                    return;
                }
                savedName = newname + extension;
                var rel = new RelaxStoryDataContract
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
                    Image = path + savedName,
                    Date = DateTime.Now,
                    CategoryId = Convert.ToInt32(categoryId),
                    Userid = Convert.ToInt32(Session["UserId"]),
                    Report = 0,
                    UserBrower = 0,
                };
                var newStories = new List<RelaxStoryDataContract> { rel };
                // From here on, the steps match PostAngleSaid: the Id is taken from Add, the story
                // is appended to "News" and the picture is saved under Images/News.
                var addresult = _storyController.Add(newStories);
                if (addresult > 0)
                {
                    var cachedNews = (List<RelaxStoryDataContract>)_cache["News"];
                    if (cachedNews == null)
                    {
                        cachedNews = new List<RelaxStoryDataContract>();
                    }
                    rel.Id = addresult;
                    cachedNews.Add(rel);
                    _cache.Set("News", cachedNews, new System.Runtime.Caching.CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    file.SaveAs(Server.MapPath("~/" + path + savedName));
                    ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblPostSuccess");
                    var newCookie = new HttpCookie("timepostNews");
                    newCookie["times"] = (Convert.ToInt32(reqCookies != null ? reqCookies["times"] ?? "0" : "0") + 1).ToString();
                    newCookie["hour"] = (DateTime.Now.Hour*60 + DateTime.Now.Minute).ToString();
                    // Both forms append to the same cached "News" list, whatever category the
                    // story has.
                    Session["timepostNews"] = newCookie;
                }
            });
            try
            {
                await task;
            }
            catch (Exception)
            {
                ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblDecription");
            }
            return View();
        }

        /// <summary>
        /// Path.GetExtension includes the dot, so "photo.JPG" gives ".JPG", and a name with no
        /// extension gives an empty string.
        /// </summary>
        private static bool IsImageFileName(string fileName)
        {
            // The same picture types as the other uploads
            return Utilities.IsImageExtension(Path.GetExtension(fileName));
        }
    }
}
