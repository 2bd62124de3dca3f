/*
 * Serves the information pages, the sign-in-gated forms for posting images, videos, stories,
 * angle-said items and news, the contact and search handlers, rage comic and meme scrolling, and a
 * PNG download. It also declares the helper instances and the cache shared by the partial
 * HomeController. Each post form reads Session["Success"] first. When that is false, it writes its
 * own number into Session["check"] and redirects to Account/Login. The form pages fill ViewBag
 * dropdowns whose values are category ids, which the POST handlers read back. Most actions wrap
 * GetCulture and GetInfoBasic in a try whose catch is empty, so the view renders even when they
 * fail.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using FredCK.FCKeditorV2;
using Core.Contract.DataContract;
using www.Core.Contract.DataContract;
using www.Controllerss;
using www.Controllers;

namespace www.Controllers {
    public partial class HomeController : Controller {
        /// <summary>
        /// The culture comes from Session["Culture"], not from a route value.
        /// </summary>
        public async Task<ActionResult> GetAngleSaidPregnancyDataContract(int page){
                string cul = Session["Culture"] as string;
                GetCulture(cul);
                GetInfoBasic();
                // 19 is the category id offered as lblAngleSaidPregnancy on the PostAngleSaid
                // form. The first argument is the requested page.
                var pagedList = await Task.Run(() => GetPaginatedAngleSaid(page, 19));

                return PartialView("AngleSaidPregnancyPartial", pagedList);
        }
        /// <summary>
        /// This action has no verb attribute. It maps the named form fields onto a contact record
        /// of type Question.
        /// </summary>
        public async Task<ActionResult> Send(FormCollection collection)
        {
            RelaxContactDataContract contact = new RelaxContactDataContract();
            contact.Name = collection["txtName"];
            contact.Email = collection["txtEmail"];
            contact.Tel = collection["txtMobile"];
            contact.Title = collection["txtTitle"];
            contact.Detail = collection["txtContents"];
            // The date is the server's local time when the form arrives.
            contact.Date = DateTime.Now;
            contact.Type = (int)www.Core.Contract.Enum.EnumRelaxContactType.Question;
            // Save the question for the back office to answer; not saved if a required field is missing
            if (!string.IsNullOrEmpty(contact.Name) && !string.IsNullOrEmpty(contact.Email) && !string.IsNullOrEmpty(contact.Detail))
            {
                // Only Detail is HTML-encoded before storage, so markup typed in the message is
                // kept as text. Name, Email, Tel and Title are stored as typed.
                contact.Detail = HttpUtility.HtmlEncode(contact.Detail);
                _contactController.Add(contact);
            }

            // The redirect to Contact happens whether or not the question was saved, and no
            // message is set either way.
            return RedirectToAction("Contact", "Home");
        }

        public ActionResult Introduce(String cul = null) {
            try {
                // Exceptions from these two calls are dropped, and the view is always returned.
                // Policy, FAQ, Rules, Post and Search (GET) follow the same pattern.
                GetCulture(cul);
                GetInfoBasic();
            } catch (Exception ex) {
            }

            return View();
        }

        public ActionResult Policy(String cul = null) {
            try {
                GetCulture(cul);
                GetInfoBasic();
            } catch (Exception ex) {
            }

            return View();
        }

        public ActionResult FAQ(String cul = null) {
            try {
                GetCulture(cul);
                GetInfoBasic();
            } catch (Exception ex) {
            }

            return View();
        }

        public ActionResult Rules(String cul = null) {
            try {
                GetCulture(cul);
                GetInfoBasic();
            } catch (Exception ex) {
            }

            return View();
        }

        public ActionResult Post(String cul = null) {
            try {
                GetCulture(cul);
                GetInfoBasic();
            } catch (Exception ex) {
            }

            return View();
        }

        [HttpGet]
        public ActionResult PostImage(String cul = null) {
            try {
                // Convert.ToBoolean gives false for a missing session value, so a visitor with no
                // Success flag is redirected. The check numbers are 1 for image, 2 for video, 3
                // for story, 4 for angle-said and 5 for news.
                if (Convert.ToBoolean(Session["Success"]) == false) {
                    Session["check"] = 1;
                    return RedirectToAction("Login", "Account");
                }
                GetCulture(cul);
                GetInfoBasic();

                // The values 6 and 7 are category ids. PostVideo lists cached photos of these same
                // two categories.
                List<SelectListItem> items = new List<SelectListItem> {
                    new SelectListItem {Text = Utility.GetResource.GetResouceValue(Session["Culture"], "lblImageComic"), Value = "6", Selected = true},
                    new SelectListItem {Text = Utility.GetResource.GetResouceValue(Session["Culture"], "lblImageSexy"), Value = "7"}
                };
                ViewBag.Typeimage = items;

            } catch (Exception ex) {
            }

            return View();
        }


        [HttpGet]
        public ActionResult PostVideo(String cul = null) {
            try {
                if (Convert.ToBoolean(Session["Success"]) == false) {
                    Session["check"] = 2;
                    return RedirectToAction("Login", "Account");
                }
                GetCulture(cul);
                GetInfoBasic();

                // This reads "Photo" from the cache only and never loads it. When the entry has
                // expired or was never filled, the list stays empty.
                var listPhoto = (List<RelaxPhotoDataContract>)_cache["Photo"];
                if (listPhoto == null) {
                    listPhoto = new List<RelaxPhotoDataContract>();
                }

                // The list keeps photos with Active 1, the session's language and category 6 or 7,
                // newest first and with no page limit.
                ViewBag.PhotoComic = listPhoto.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"])
                                      && (p.CategoryId == 6 || p.CategoryId == 7)).OrderByDescending(o => o.Id).ToList();
            } catch (Exception exception) {
            }
            return View();
        }

        [HttpGet]
        public ActionResult PostStory(String cul = null) {
            try {
                if (Convert.ToBoolean(Session["Success"]) == false) {
                    Session["check"] = 3;
                    return RedirectToAction("Login", "Account");
                }
                GetCulture(cul);
                GetInfoBasic();
                // These are story category ids 11 to 15, and 11 is preselected.
                List<SelectListItem> items = new List<SelectListItem> {
                    new SelectListItem {Text = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryLove"), Value = "11", Selected = true},
                    new SelectListItem {Text = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryShort"), Value = "12"},
                        new SelectListItem {Text = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryComic"), Value = "13"},
                        new SelectListItem {Text = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryVova"), Value = "14"},
                         new SelectListItem {Text = Utility.GetResource.GetResouceValue(Session["Culture"], "lblStoryGhost"), Value = "15"}
                };

                ViewBag.StoryType = items;

            } catch (Exception ex) {
            }

            return View();
        }


        [HttpGet]
        public ActionResult PostAngleSaid(String cul = null) {
            try {
                if (Convert.ToBoolean(Session["Success"]) == false) {
                    Session["check"] = 4;
                    return RedirectToAction("Login", "Account");
                }
                GetCulture(cul);
                GetInfoBasic();
                // These are category ids 16 to 19. The POST PostAngleSaid rebuilds the same list
                // so the form can be redrawn.
                List<SelectListItem> items = new List<SelectListItem> {
                    new SelectListItem {Text = Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidLove"), Value = "16", Selected = true},
                    new SelectListItem {Text = Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidFamily"), Value = "17"},
                        new SelectListItem {Text = Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidWorkplace"), Value = "18"},
                        new SelectListItem {Text = Utility.GetResource.GetResouceValue(Session["Culture"], "lblAngleSaidPregnancy"), Value = "19"}
                };
                ViewBag.AngleSaidType = items;

            } catch (Exception ex) {
            }

            return View();
        }

        
        [HttpGet]
        public ActionResult PostNews(String cul = null) {
            try {
                if (Convert.ToBoolean(Session["Success"]) == false) {
                    Session["check"] = 5;
                    return RedirectToAction("Login", "Account");
                }
                GetCulture(cul);
                GetInfoBasic();

                // These are news category ids 9 and 10. The POST PostNews rebuilds the same pair.
                List<SelectListItem> items = new List<SelectListItem> {
                    new SelectListItem {Text = Utility.GetResource.GetResouceValue(Session["Culture"], "lblNewsHot"), Value = "9", Selected = true},
                    new SelectListItem {Text = Utility.GetResource.GetResouceValue(Session["Culture"], "lblNewsTechnology"), Value = "10"}
                };
                ViewBag.NewsType = items;

            } catch (Exception ex) {
            }

            return View();
        }


        public async Task<ActionResult> GetRagcomicDataContract(int page)
        {
            string cul = Session["Culture"] as string;
            GetCulture(cul);
            GetInfoBasic();
            
            // The second argument is 0 here and 1 in GetMemeDataContract. Both render the same
            // RagcomicScroll partial.
            var pagedList = await Task.Run(() => GetPaginatedRagcomic(page, 0));

            return PartialView("RagcomicScroll", pagedList);
        }
        [HttpPost]
        public async Task<ActionResult> DownLoadFile(long id)
        {
            // The full list is loaded and the first item with this Id is taken. If none matches,
            // ragcomic is null and its first use inside the try throws, which leads to the catch
            // and the redirect.
            RelaxRagcomicMemeDataContract ragcomic = await Task.Run(() => _rageComicMemeController.GetRagcomicMemeDataContracts().FirstOrDefault(m => m.Id == id));
             
            // Content is resolved to its physical folder. DownFile is created under it on the
            // first download, and CreateDirectory does nothing if the folder exists.
            string systemPath = Server.MapPath("/Content");
            try
            {
                // The thumbnail (PNG) is kept in Content/DownFile; the original lies under the site root (Images/RagComic/...)
                Directory.CreateDirectory(systemPath + "/DownFile");
                // For an Id of 42, the file is stored as Content/DownFile/42new.png and sent to
                // the browser as 42.png.
                string path = systemPath + "/DownFile/" + ragcomic.Id + "new.png";
                // The scaled copy is made once per Id. Later downloads read the stored file, so a
                // changed original is not picked up while that file exists.
                if (System.IO.File.Exists(path) == false)
                {
                    // Leading slashes are trimmed from ragcomic.Image and the rest is mapped from
                    // the site root, so "/Images/RagComic/a.jpg" becomes
                    // "~/Images/RagComic/a.jpg".
                    using (var originalImage = new Bitmap(Image.FromFile(Server.MapPath("~/" + ragcomic.Image.TrimStart('/')))))
                    using (var newImage = PhoUtil.Scale(originalImage, 390, String.Empty, "png"))
                    {
                        // The scaled image is always written as PNG, whatever format the original
                        // had.
                        newImage.Save(path, System.Drawing.Imaging.ImageFormat.Png);
                    }
                }
                byte[] fileBytes = System.IO.File.ReadAllBytes(path);
                // The bytes are read back from disk even right after saving, so both the first and
                // later downloads take the same path.
                return File(fileBytes,"image/png", ragcomic.Id + ".png");
            }
            catch (Exception ex)
            {
                // Could not be loaded (no picture, broken picture): back to the list
                Console.Write(ex.Message);
            }

            // This is reached only after an exception in the try.
            return RedirectToAction("Ragecomic", "Home");
        } 
        public async Task<ActionResult> GetMemeDataContract(int page)
        {
            string cul = Session["Culture"] as string;
            GetCulture(cul);
            GetInfoBasic();
            var pagedList = await Task.Run(() => GetPaginatedRagcomic(page, 1));

            return PartialView("RagcomicScroll", pagedList);
        }
        [HttpGet]
        public ActionResult Search(String cul = null) {
            try {
                GetCulture(cul);
                GetInfoBasic();
            } catch (Exception ex) {
            }
            return View();
        }

        [HttpPost]
        public ActionResult Search(FormCollection collection)
        {
            try
            {
                // The rad field picks the search target and txtSearch holds the text.
                string rad = Convert.ToString(collection["rad"]);
                string key = Convert.ToString(collection["txtSearch"]);
                if (string.IsNullOrEmpty(key))
                {
                    // Mesage writes an alert script to the response, and the search view is then
                    // rendered after it.
                    Mesage(Utility.GetResource.GetResouceValue(Session["Culture"], "lblSearchMessage"));
                    return View();
                }
                // Values of story, video and image redirect to List, ListVideo and ListPhoto,
                // passing the trimmed key and the session culture as route values. Any other or
                // missing rad value falls through to the plain view.
                if (rad == "story")
                {
                    return RedirectToAction("List", "Home", new {
                        cul = Session["Culture"],
                        keySearch = key.Trim()
                    });
                }
                if (rad == "video")
                {
                    return RedirectToAction("ListVideo", "Home", new {
                        cul = Session["Culture"],
                        keySearch = key.Trim()
                    });
                }
                if (rad == "image")
                {
                    return RedirectToAction("ListPhoto", "Home", new {
                        cul = Session["Culture"],
                        keySearch = key.Trim()
                    });
                }
            }
            catch (Exception ex)
            {
            }

            // This is reached when rad matched none of the three targets or an exception was
            // caught.
            return View();
        }

        /// <summary>
        /// These helpers are created with each HomeController instance. ASP.NET MVC creates a
        /// controller per request, so the helpers live only for that request.
        /// </summary>
        private readonly DefaultClient _defaultClient = new DefaultClient();
        private readonly StoryController _storyController = new StoryController();
        private readonly PhotoController _photoController = new PhotoController();
        private readonly VideoController _videoController = new VideoController();
        private readonly global::Controllerss.ContactController _contactController = new global::Controllerss.ContactController();
        private readonly global::Controllerss.MenuController _menuController = new global::Controllerss.MenuController();
        private readonly global::Controllerss.AdvertiseController _advertiseController = new global::Controllerss.AdvertiseController();
        private readonly global::Controllerss.RageComic_MemeController _rageComicMemeController = new global::Controllerss.RageComic_MemeController();
        /// <summary>
        /// MemoryCache.Default is one instance per process, so entries set here are seen by every
        /// request, user and language.
        /// </summary>
        private readonly System.Runtime.Caching.ObjectCache _cache = System.Runtime.Caching.MemoryCache.Default;
        private readonly Utilities _utilities = new Utilities();

        /// <summary>
        /// Response.Write runs before the view renders, so the script ends up ahead of the page
        /// markup.
        /// </summary>
        private void Mesage(String msg) {
            Response.Write("<script>alert('" + msg + "');</script>");
        }
    }
}
