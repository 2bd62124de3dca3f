/*
 * Handles the two upload actions of the home controller. PostImage stores one or more image files
 * under Images/ImgComic/ and records them as a photo, and PostVideo records a video code. Both
 * first send visitors whose Session["Success"] is not true to the login page. Both then apply the
 * same per-session throttle: a post counter and a minute-of-day stamp, held as an HttpCookie
 * object in session state, read before the post and replaced only after the data layer returns a
 * positive id. A successful insert also appends the new item, with that id, to the shared "Photo"
 * or "Video" list in _cache and resets that list's 27-hour expiry.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using System;
using System.IO;
using System.Runtime.Caching;
using System.Threading.Tasks;
using System.Timers;
using System.Web;
using www.Core.Contract.DataContract;

namespace www.Controllers
{
    public partial class HomeController : Controller
    {
        /// <summary>
        /// Accepts the image form. Typeimage selects the category, and the files come from
        /// Request.Files rather than from the bound collection. Every path ends in View(), with
        /// ViewBag.Message holding the localized text for a message key. Any exception is
        /// swallowed, so the view is still returned.
        /// </summary>
        [HttpPost]
        public async Task<ActionResult> PostImage([Bind(Include =
                    "txtName, txtCode, PostEvent, txtPostSource, txtPhotoCopy, picData, Typeimage, ReturnUrl")]
            FormCollection collection)
        {
            // A missing or false Session["Success"] counts as not logged in, because
            // Convert.ToBoolean of null gives false.
            if (!Convert.ToBoolean(Session["Success"]))
            {
                // The value 1 marks the image action in session before the redirect.
                Session["check"] = 1;
                return RedirectToAction("Login", "Account");
            }

            try
            {

                // These calls run before any early return, so they have run on every path that
                // returns the view.
                GetCulture(null);
                GetInfoBasic();
                // Category choices offered to the view; the posted Typeimage value later becomes
                // CategoryId.
                List<SelectListItem> photoTypes = new List<SelectListItem>
                          {
                          new SelectListItem
                          {
                            Text = Utility.GetResource.GetResouceValue(Session["Culture"], "lblImageComic"),
                            Value = "6",
                            Selected = true 
                          },
                          new SelectListItem
                          {
                            Text = Utility.GetResource.GetResouceValue(Session["Culture"], "lblImageSexy"),
                            Value = "7"
                          }
                        };
                ViewBag.Typeimage = photoTypes;
                // Post count and time of the last post, kept in the session where the visitor cannot change them
                var reqCookies = (HttpCookie)Session["timepost"];
                // No entry means there was no earlier successful post in this session, so both
                // checks are skipped.
                if (reqCookies != null)
                {
                    var timepost = Convert.ToInt32(reqCookies["times"]);
                    // times counts successful posts, so once the eighth post has set times to 8,
                    // every later attempt stops here.
                    if (timepost > 7)
                    {
                        ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblmaxPost");
                        return View();
                    }
                    // Minutes since midnight; the post is refused while this equals the stored
                    // stamp. Example: a post at 14:05 stores 845, so another attempt at 14:05
                    // gives 845 - 845 = 0 and is refused, while one at 14:06 gives 1 and passes.
                    var time = DateTime.Now.Hour*60 + DateTime.Now.Minute;
                    if (time - Convert.ToInt32(reqCookies["hour"]) < 1)
                    {
                        ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblspacehour");
                        return View();
                    }
                }

                HttpFileCollectionBase filecol = Request.Files;
                if (filecol == null)
                {
                    ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblMessagePostImage");
                    return View();
                }
                var name = collection["txtName"];
                if (string.IsNullOrEmpty(name))
                {
                    ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblTitle");
                    return View();
                }
                // Apostrophes are stripped from the title, which is then also used for the alt
                // attributes and the tag.
                name = name.Replace("'", "");
                var detail = string.Empty;
                // The path is relative to the site root. Server.MapPath("~/" + ...) turns it into
                // the physical folder, and the same string with a leading slash forms the img src.
                var folder = "Images/ImgComic/";
                var img = string.Empty;

                // With one file, its path goes into Image and Detail stays empty. With several
                // files, Image stays empty and each file becomes an img tag in Detail. With no
                // files, neither is filled and the record is still added.
                if (filecol.Count == 1)
                {
                    var postedFile = filecol[0];
                    if (postedFile != null)
                    {
                        var intLength = postedFile.ContentLength;
                        // 5242880 bytes is 5 × 1024 × 1024, a 5 MB limit on this single file.
                        if (intLength > 5242880)
                        {
                            ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"],
                                "lblImagelengh");
                            return View();
                        }
                        
                        // The extension includes its leading dot, such as ".png", so it can be
                        // appended straight to the generated name.
                        var extension = new FileInfo(postedFile.FileName).Extension;
                        if (!Utilities.IsImageExtension(extension))
                        {
                            ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"],
                                "lblMessagePostImage");
                            return View();
                        }
                        // The stored name ignores the uploaded name. It is built from the user id,
                        // the date and time parts and DateTime.Now.Ticks, in the form
                        // 42_Y_M_D_h_m_s_ticks.png.
                        var fileName = Convert.ToString(Session["UserId"]) + "_" + DateTime.Now.Year + "_" +
                                       DateTime.Now.Month + "_" + DateTime.Now.Day + "_" +
                                       DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second +
                                       "_" + DateTime.Now.Ticks;
                        var imgName = fileName + extension;
                        img = folder + imgName;
                        // The file is written before the database insert, so it stays on disk even
                        // if the insert later fails or throws.
                        postedFile.SaveAs(Server.MapPath("~/" + img));
                    }
                    else
                    {
                        ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"],
                            "lblMessagePostImage");
                        return View();
                    }
                }
                else if (filecol.Count > 1)
                {
                    // Every file is checked before any is saved, so one bad extension rejects the
                    // whole upload without writing anything. The 5 MB limit here applies to the
                    // total size of all files.
                    double intLength = 0;
                    for (var i = 0; i < filecol.Count; i++)
                    {
                        var postedFile = filecol[i];
                        if (postedFile != null)
                        {
                            intLength = intLength + postedFile.ContentLength;
                            if (!Utilities.IsImageExtension(new FileInfo(postedFile.FileName).Extension))
                            {
                                ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"],
                                    "lblMessagePostImage");
                                return View();
                            }
                        }
                    }
                    // Example: three 2 MB files total 6291456 bytes, which is above 5242880, so
                    // none of them is saved.
                    if (intLength > 5242880)
                    {
                        ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"],
                            "lblImagelengh");
                        return View();
                    }
                    for (var i = 0; i < filecol.Count; i++)
                    {
                        var postedFile = filecol[i];
                        if (postedFile != null)
                        {
                            var extension = new FileInfo(postedFile.FileName).Extension;
                            var fileName = Convert.ToString(Session["UserId"]) + "_" + DateTime.Now.Year + "_" +
                                           DateTime.Now.Month + "_" + DateTime.Now.Day + "_" +
                                           DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second +
                                           "_" + DateTime.Now.Ticks + "_" + i; // the position keeps names apart within one clock tick
                            var imgName = fileName + extension;
                            postedFile.SaveAs(Server.MapPath("~/" + folder + imgName));
                            // The alt text uses the apostrophe-free name, and the whole Detail
                            // string is HTML-encoded before it is stored.
                            detail += "<img src='/" + folder + imgName + "' alt='" + name + "' /> <br />";
                        }
                    }
                }

                try
                {
                    // The insert, cache update and throttle update run on a thread-pool thread.
                    // The action awaits that work, so any message set inside is in place before
                    // View() runs.
                    await Task.Run(() =>
                    {
                        // Active = 2 is the value every new post in both files is created with.
                        // Tag is the ConvertToUnSign form of the name, with apostrophes and dots
                        // removed and spaces turned into hyphens.
                        var photo = new RelaxPhotoDataContract
                        {
                            Active = 2,
                            Name = name,
                            Tag = Utility.ConvertToUnSign(name).Replace("'", "").Replace(".", "").Replace(' ', '-'),
                            Priority = 1,
                            Languagecode = Convert.ToInt32(Session["LanguageCode"]),
                            Detail = HttpUtility.HtmlEncode(detail),
                            Image = img,
                            IsDefault = 0,
                            View = 0,
                            Date = DateTime.Now,
                            CategoryId = Convert.ToInt32(collection["Typeimage"]),
                            Userid = Convert.ToInt32(Session["UserId"]),
                            Report = 0,
                            UserBrower = 0
                        };
                        // Add receives a one-item list, and its result is used as the new record's
                        // id. Zero or less means nothing was added, so the cache, message and
                        // throttle stay unchanged and the view returns with no message.
                        var response = _photoController.Add(new List<RelaxPhotoDataContract> {photo});
                        if (response > 0)
                        {
                        
                            // If there is no "Photo" entry, a new list is started that holds only
                            // this photo; otherwise the photo is appended to the cached list. Set
                            // then stores the list back with a fresh 27-hour absolute expiry.
                            var res = (List<RelaxPhotoDataContract>) _cache["Photo"];
                            if (res == null)
                            {
                                res = new List<RelaxPhotoDataContract>();
                            }
                            photo.Id = response;
                            res.Add(photo);
                            ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"],
                                "lblPostSuccess");
                            _cache.Set("Photo", res, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                            // The counter is rebuilt as the previous value plus one, starting from
                            // 0 when there was none, and the stamp is the current minute of the
                            // day. Storing it in Session is what the checks at the top read on the
                            // next post.
                            var cookie = new HttpCookie("timepost")
                            {
                                Values = {["times"] = (Convert.ToInt32(reqCookies != null ? reqCookies["times"] ?? "0" : "0") + 1).ToString() }
                            };
                            cookie.Values["hour"] = (DateTime.Now.Hour*60 + DateTime.Now.Minute).ToString();
                            Session["timepost"] = cookie;
                        }
                    });
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
            }
            // This is reached on success, when Add returns no id, and after any exception from
            // either try block.
            return View();
        }

        /// <summary>
        /// Records a video from the txtVideo code, with no file upload. The category is fixed at 8,
        /// and the throttle uses its own session key.
        /// </summary>
        [HttpPost]
        public async Task<ActionResult> PostVideo([Bind(Include =
                    "txtName, PostEvent, txtPostSource, txtPhotoCopy, txtVideo, ReturnUrl")] FormCollection collection)
        {
            if (!Convert.ToBoolean(Session["Success"]))
            {
                // The value 2 marks the video action in session before the redirect.
                Session["check"] = 2;
                return RedirectToAction("Login", "Account");
            }
            GetCulture(null);
            GetInfoBasic();
            // Post count and time of the last post, kept in the session where the visitor cannot change them
            var reqCookies = (HttpCookie)Session["timepostVideo"];
            if (reqCookies != null)
            {
                var timepost = Convert.ToInt32(reqCookies["times"]);
                if (timepost > 7)
                {
                    ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblmaxPost");
                    return View();
                }
                var time = DateTime.Now.Hour*60 + DateTime.Now.Minute;
                if (time - Convert.ToInt32(reqCookies["hour"]) < 1)
                {
                    ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblspacehour");
                    return View();
                }
            }
            var name = collection["txtName"];
            var code = collection["txtVideo"];
            // A missing title or code skips the insert and returns the view with no message set.
            if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(code))
            {
                // Only the part before the first '&' is kept, so "abc123&t=30" becomes "abc123".
                // An '&' at position 0 is not treated as a cut point, and the code is then kept
                // whole.
                var ampersand = code.IndexOf('&');
                var strCode = ampersand > 0 ? code.Substring(0, ampersand) : code;
                name = name.Replace("'", "");
                await Task.Run(() =>
                {
                    var video = new RelaxVideoDataContract
                    {
                        Active = 2,
                        Priority = 1,
                        Name = name,
                        Tag = Utility.ConvertToUnSign(name).Replace("'", "").Replace(".", "").Replace(' ', '-'),
                        Code = strCode,
                        Languagecode = Convert.ToInt32(Session["LanguageCode"]),
                        IsDefault = 0,
                        CategoryId = 8,
                        Userid = Convert.ToInt32(Session["UserId"]),
                        Date = DateTime.Now,
                        Report = 0,
                      
                        View = 0
                    };
                    // This follows the same flow as PostImage, except that nothing here catches
                    // exceptions, so an exception from Add or the cache reaches the caller.
                    var response = _videoController.Add(new List<RelaxVideoDataContract> { video });
                    if (response > 0)
                    {
                        var res = (List<RelaxVideoDataContract>) _cache["Video"];
                        if (res == null)
                        {
                            res = new List<RelaxVideoDataContract>();
                        }
                        video.Id = response;
                        res.Add(video);
                        _cache.Set("Video", res, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                        ViewBag.Message = Utility.GetResource.GetResouceMessage(Session["Culture"], "lblPostSuccess");
                        // The entry is stored under "timepostVideo", the same key PostVide reads
                        // and writes, so both actions share one counter and one stamp.
                        var cookie = new HttpCookie("timepostVideo")
                        {
                            Values = {["times"] = (Convert.ToInt32(reqCookies != null ? reqCookies["times"] ?? "0" : "0") + 1).ToString() }
                        };
                        cookie.Values["hour"] = (DateTime.Now.Hour * 60 + DateTime.Now.Minute).ToString();
                        Session["timepostVideo"] = cookie;
                    }
                });
            }
            return View();
        }
    }
}
