/*
 * Handles visitor sign-in through external OAuth providers and keeps the per-session login state
 * that other pages read. Page actions first call GetCulture to set the session culture and
 * language code, then GetInfoBasic to fill ViewBag with menu, advertisement and video lists.
 * GetInfoBasic filters by that language code, so the call order matters. Visitor accounts are held
 * in the process-wide MemoryCache under "UserClient". ExternalLoginCallback looks up the
 * provider's user name there and, when it is not found, adds the account through LoginController
 * and appends it to the cached list. The outcome is kept in the Session keys Success, Username,
 * Alt and UserId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Mime;
using System.Runtime.Caching;
using System.Threading.Tasks;
using System.Web;
using System.Web.Configuration;
using System.Web.Mvc;
using System.Web.Security;
using Core.Contract.DataContract;
using Controllerss;
using DotNetOpenAuth.AspNet;
using Microsoft.Web.WebPages.OAuth;
using WebMatrix.WebData;
using www.Core.Contract.DataContract;
using www.Models;
using www.Controllerss;

namespace www.Controllers
{
    /// <summary>
    /// The class-level Authorize applies to every action without AllowAnonymous; here that is only
    /// RemoveExternalLogins, which also relies on User.Identity.Name being set.
    /// </summary>
    [Authorize]
    public class AccountController : Controller
    {
        /// <summary>
        /// MemoryCache.Default is one store for the whole process, so "Menu", "Advertise", "Video"
        /// and "UserClient" are shared by all requests and all instances of this controller.
        /// </summary>
        private readonly ObjectCache _cache = MemoryCache.Default;
        /// <summary>
        /// The helper controllers are created again with every AccountController instance and are
        /// used here only as data sources.
        /// </summary>
        readonly LoginController _loginController = new LoginController();
        readonly MenuController _menuController = new MenuController();
        readonly AdvertiseController _advertiseController = new AdvertiseController();
        readonly VideoController _videoController = new VideoController();
        readonly Utilities _utilities = new Utilities();
        /// <summary>
        /// With no argument and no culture in the session, the language is detected and mapped to a
        /// culture string. Otherwise the culture comes from cul or the session and is mapped back
        /// to a code. For example, cul "zh-CN" stores the Chinese code, while "fr-FR" stores the
        /// English code but keeps "fr-FR" as Culture.
        /// </summary>
        private void GetCulture(string cul = null)
        {
            if (cul == null && Session["Culture"] == null)
            {
                var lang = _utilities.GetLanguageCode();
                Session["LanguageCode"] = lang;

                // Any detected code other than Vietnamese or Chinese falls back to "en-US".
                Session["Culture"] = lang == (int)LanguageCode.Vietnamese ? "vi-VN" : lang == (int)LanguageCode.Chinese ? "zh-CN" : "en-US";
            }
            else
            {
                var culture = Convert.ToString(cul ?? Session["Culture"]);
                Session["LanguageCode"] = culture == "vi-VN" ? (int)LanguageCode.Vietnamese : culture == "zh-CN" ? (int)LanguageCode.Chinese : (int)LanguageCode.English;
                Session["Culture"] = culture;
            }
        }
        /// <summary>
        /// Each list is read from the cache first and loaded only on a miss. An empty result is
        /// never cached, so an empty table is queried again on every request.
        /// </summary>
        private void GetInfoBasic()
        {
            var menu = (List<RelaxMenuDataContract>)_cache["Menu"];
            var adv = (List<RelaxAdvertiseDataContract>)_cache["Advertise"];
            var videos = (List<RelaxVideoDataContract>)_cache["Video"];
            if (menu == null)
            {
                menu = _menuController.GetMenuDataContracts().ToList();
                if (menu.Any())
                {
                    CacheItemPolicy policy = new CacheItemPolicy();
                    // Each cache entry expires at a fixed time 27 hours after it was stored,
                    // whether or not it is read in the meantime.
                    policy.AbsoluteExpiration = System.DateTimeOffset.Now.AddHours(27);
                    _cache.Set("Menu", menu, policy);
                }

            }
            // Keeps only active menus of type 1 in the session language. If
            // Session["LanguageCode"] is missing, Convert.ToInt32 yields 0, so GetCulture has to
            // run before this.
            ViewBag.RelaxMenuDataContracts = menu.Where(p => p.Active == 1 && p.Type == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"])).ToList();

            if (adv == null)
            {
                adv = _advertiseController.GetAdvertiseDataContracts().ToList();
                if (adv.Any())
                {
                    CacheItemPolicy policy = new CacheItemPolicy();
                    policy.AbsoluteExpiration = System.DateTimeOffset.Now.AddHours(27);
                    _cache.Set("Advertise", adv, policy);
                }
            }
            ViewBag.RelaxAdvertiseDataContracts = adv.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"])).ToList();

            if (videos == null)
            {
                videos = _videoController.GetVideoDataContracts().ToList();
                if (videos.Any())
                {
                    CacheItemPolicy policy = new CacheItemPolicy();
                    policy.AbsoluteExpiration = System.DateTimeOffset.Now.AddHours(27);
                    _cache.Set("Video", videos, policy);
                }
            }
            // Newest first by Id; with ten matching videos the ones with the six highest Ids reach
            // the view.
            var media = videos.Where(p => p.Active == 1 && p.Languagecode == Convert.ToInt32(Session["LanguageCode"])).OrderByDescending(o => o.Id).ToList();
            ViewBag.RelaxVideoDataContracts = media.Skip(0).Take(6).ToList();
        }

        //
        // GET: /Account/Login

        [AllowAnonymous]
        public async Task<ActionResult> Login()
        {
            // Any failure while preparing culture, layout data or the user cache is swallowed, so
            // the login view is still returned, possibly with empty ViewBag lists.
            try
            {
                GetCulture();
                GetInfoBasic();

                
                // Preloads the visitor list into the cache so that the callback can find returning
                // users without a database read.
                await Task.Run(() => LoadUserClient());
            }
            catch (Exception)
            { }
            
            
            return View();
        }
        /// <summary>
        /// Returns the query unevaluated; LoadUserClient runs it with ToList.
        /// </summary>
        private IQueryable<RelaxLoginsDataContract> GetLoginDatabase()
        {
            return _loginController.GetAllClientUser();
        }

        /// <summary>
        /// Caches the visitor accounts as "UserClient" for 27 hours when they aren't cached yet.
        /// </summary>
        private void LoadUserClient()
        {
            // Loads only when the entry is absent; an empty user table leaves it absent, so the
            // next call queries again.
            if (_cache["UserClient"] == null)
            {
                var users = GetLoginDatabase().ToList();
                if (users.Any())
                {
                    _cache.Set("UserClient", users, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                }
            }
        }

        //
        // POST: /Account/LogOff

        [HttpPost]
        [AllowAnonymous]
        public ActionResult LogOff()
        {
            // Only Success and Username are reset; Alt and UserId stay in the session until it
            // ends or a later login overwrites them.
            Session["Success"] = false;
            Session["Username"] = string.Empty;
            return RedirectToAction("Index", "Home");
        }

        /// <summary>
        /// The callback URL carries returnUrl through the provider round trip, and
        /// ExternalLoginResult performs the redirect when MVC executes it.
        /// </summary>
        [HttpPost]
        [AllowAnonymous]
        [ValidateAntiForgeryToken]
        public ActionResult ExternalLogin(string provider, string returnUrl)
        {
            return new ExternalLoginResult(provider, Url.Action("ExternalLoginCallback", new { ReturnUrl = returnUrl }));
        }
        /// <summary>
        /// Requests the profile picture address and returns the final ResponseUri after the request
        /// has followed any redirect. Any failure returns an empty string. The response is closed
        /// in finally whether or not the request succeeded.
        /// </summary>
        private string GetPictureUrl(string faceBookId)
        {
            WebResponse response = null;
            string pictureUrl = string.Empty;

            try
            {
                // The FacebookPictureUrl app setting, when present, must contain a {0} placeholder
                // for the id. Without a setting the Graph picture endpoint is used.
                var request = WebRequest.Create(string.Format(WebConfigurationManager.AppSettings["FacebookPictureUrl"] ?? "https://graph.facebook.com/{0}/picture", faceBookId));
                response = request.GetResponse();
                pictureUrl = response.ResponseUri.ToString();
            }
            catch (Exception)
            {

            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
            }

            return pictureUrl;
        }
        [AllowAnonymous]
        public async Task<ActionResult> ExternalLoginCallback(string returnUrl)
        {
            try
            {
                // This URL must match the callback that ExternalLogin sent to the provider,
                // including ReturnUrl, because verification compares them.
                var result = OAuthWebSecurity.VerifyAuthentication(Url.Action("ExternalLoginCallback", new { ReturnUrl = returnUrl }));
                if (!result.IsSuccessful)
                {
                    return RedirectToAction("ExternalLoginFailure");
                }
                // Set inside the task when a session login is recorded; after the task it decides
                // between the post pages and the login redirect.
                bool check = false;
                await Task.Run(() =>
                {
                    // The user list expired or was never loaded (e.g. after a restart): read it as Login does, so a returning user is found and not added again
                    LoadUserClient();
                    // The entry can still be null after LoadUserClient when the user table is
                    // empty, which leads to the else branch; that branch starts a new cached list.
                    if (_cache["UserClient"] != null)
                    {
                        var listRelaxLoginsDataContracts = (List<RelaxLoginsDataContract>) _cache["UserClient"];
                        var knownLogin =
                            listRelaxLoginsDataContracts.FirstOrDefault(p => p.UserName == result.UserName);
                        if (knownLogin != null)
                        {
                            Session["Success"] = true;
                            // For a returning user Username holds the stored image path, not the
                            // account name, and Alt holds the display name.
                            Session["Username"] = knownLogin.Image;
                            Session["Alt"] = knownLogin.MemberName;
                            Session["UserId"] = knownLogin.Id;
                            check = true;
                            return;
                        }
                        // Provider names are compared in lower case. A provider that matches none
                        // of these branches leaves the session unchanged and check false, so the
                        // request ends at the login redirect.
                        if (result.Provider.ToLower() == "google" || result.Provider.ToLower() == "linkedin" || result.Provider.ToLower() == "twitter")
                        {
                            // These providers supply only a user name, so it is used as member
                            // name and email. Birthday is set to the current time and Role to 0.
                            var loginsDataContract = new RelaxLoginsDataContract
                            {
                                UserName = result.UserName,
                                MemberName = result.UserName,
                                Active = 1,
                                Email = result.UserName,
                                Birthday = DateTime.Now,
                                Role = 0
                            };
                            var newId = _loginController.Add(loginsDataContract);
                            // A value of zero or less from Add is treated as a failed insert. The
                            // session is then marked as not logged in and the list is left
                            // unchanged.
                            if (Convert.ToInt32(newId) > 0)
                            {

                                loginsDataContract.Id = newId;
                                listRelaxLoginsDataContracts.Add(loginsDataContract);
                                // The cached list is changed in place and stored again, which
                                // resets its 27-hour expiry.
                                _cache.Set("UserClient", listRelaxLoginsDataContracts, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                                Session["Success"] = true;
                                // No image is stored for these providers, so Username is null.
                                Session["Username"] = null;
                                Session["UserId"] = newId;
                                Session["Alt"] = result.UserName;
                                check = true;
                                return;
                            }
                            Session["Success"] = false;
                            Session["Username"] = string.Empty;
                        }
                        else if (result.Provider.ToLower() == "facebook")
                        {
                            // The picture is saved under Images/u/ with the Facebook id as file
                            // name before the account is added. A failed download throws and ends
                            // at the catch that redirects to Login.
                            var pictureUrl = GetPictureUrl(result.ExtraData["id"]);
                            var fileName = string.Concat("Images/u/", result.ExtraData["id"], ".jpg");
                            using (var wc = new WebClient())
                                wc.DownloadFile(pictureUrl, Server.MapPath("~/" + fileName));

                            var loginsDataContract = new RelaxLoginsDataContract
                            {
                                UserName = result.UserName,
                                Gender = result.ExtraData["gender"] == "male" ? 1 : 0,
                                MemberName = result.ExtraData["name"],
                                Active = 1,
                                Email = result.UserName,
                                Birthday = DateTime.Now,
                                Password = result.ExtraData["id"],
                                Image = fileName,
                                Role = 0
                            };
                            var newId = _loginController.Add(loginsDataContract);
                            if (Convert.ToInt32(newId) > 0)
                            {
                                loginsDataContract.Id = newId;
                                listRelaxLoginsDataContracts.Add(loginsDataContract);

                                _cache.Set("UserClient", listRelaxLoginsDataContracts, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                                Session["Success"] = true;
                                Session["Username"] = fileName;
                                Session["Alt"] = result.ExtraData["name"];
                                Session["UserId"] = newId;
                                check = true;
                                return;
                            }
                            Session["Success"] = false;
                            Session["Username"] = string.Empty;
                        }
                        else if (result.Provider.ToLower() == "yahoo")
                        {
                            // Yahoo's fullName becomes the member name, while the session's Alt
                            // below is set from the user name.
                            var loginsDataContract = new RelaxLoginsDataContract
                            {
                                UserName = result.UserName,
                                MemberName = result.ExtraData["fullName"],
                                Active = 1,
                                Email = result.UserName,
                                Birthday = DateTime.Now,
                                Role = 0,
                            };
                            var newId = _loginController.Add(loginsDataContract);
                            if (Convert.ToInt32(newId) > 0)
                            {
                                loginsDataContract.Id = newId;
                                listRelaxLoginsDataContracts.Add(loginsDataContract);
                                _cache.Set("UserClient", listRelaxLoginsDataContracts, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                                Session["Success"] = true;
                                Session["Username"] = null;
                                Session["Alt"] = result.UserName;
                                Session["UserId"] = newId;
                                check = true;
                                return;
                            }
                            Session["Success"] = false;
                            Session["Username"] = string.Empty;
                        }

                    }
                    else
                    {
                        // This branch runs when no user list is cached. It repeats the three
                        // provider cases, but after a successful Add it reads the cache again and
                        // creates the list if it is still absent.
                        if (result.Provider.ToLower() == "google" || result.Provider.ToLower() == "linkedin" || result.Provider.ToLower() == "twitter")
                        {
                            var loginsDataContract = new RelaxLoginsDataContract
                            {
                                UserName = result.UserName,
                                MemberName = result.UserName,
                                Email = result.UserName,
                                Active = 1,
                                Birthday = DateTime.Now,
                                Role = 0
                            };
                            var newId = _loginController.Add(loginsDataContract);
                            if (Convert.ToInt32(newId) > 0)
                            {
                                // The cache is read here rather than reused from the outer scope,
                                // because no list existed when the branch was entered.
                                var listRelaxLoginsDataContracts = (List<RelaxLoginsDataContract>)_cache["UserClient"];
                                loginsDataContract.Id = newId;
                                if (listRelaxLoginsDataContracts == null)
                                {
                                    listRelaxLoginsDataContracts = new List<RelaxLoginsDataContract>();
                                }
                                listRelaxLoginsDataContracts.Add(loginsDataContract);
                                _cache.Set("UserClient", listRelaxLoginsDataContracts, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                                Session["Success"] = true;
                                Session["Username"] = null;
                                Session["Alt"] = result.UserName;
                                Session["UserId"] = newId;
                                check = true;
                                return;
                            }
                            Session["Success"] = false;
                            Session["Username"] = string.Empty;
                        }

                        else if (result.Provider.ToLower() == "facebook")
                        {
                            // Same download and field mapping as the Facebook case above.
                            var pictureUrl = GetPictureUrl(result.ExtraData["id"]);
                            var fileName = string.Concat("Images/u/", result.ExtraData["id"], ".jpg");
                            using (var wc = new WebClient())
                                wc.DownloadFile(pictureUrl, Server.MapPath("~/" + fileName));

                            var loginsDataContract = new RelaxLoginsDataContract
                            {
                                UserName = result.UserName,
                                Gender = result.ExtraData["gender"] == "male" ? 1 : 0,
                                MemberName = result.ExtraData["name"],
                                Email = result.UserName,
                                Active = 1,
                                Birthday = DateTime.Now,
                                Password = result.ExtraData["id"],
                                Image = fileName,
                                Role = 0
                            };
                            var newId = _loginController.Add(loginsDataContract);
                            if (Convert.ToInt32(newId) > 0)
                            {
                                var listRelaxLoginsDataContracts = (List<RelaxLoginsDataContract>)_cache["UserClient"];
                                loginsDataContract.Id = newId;
                                if (listRelaxLoginsDataContracts == null)
                                {
                                    listRelaxLoginsDataContracts = new List<RelaxLoginsDataContract>();
                                }
                                listRelaxLoginsDataContracts.Add(loginsDataContract);
                                _cache.Set("UserClient", listRelaxLoginsDataContracts, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                                Session["Success"] = true;
                                Session["Username"] = fileName;
                                Session["Alt"] = result.ExtraData["name"];
                                Session["UserId"] = newId;
                                check = true;
                                return;
                            }
                            Session["Success"] = false;
                            Session["Username"] = string.Empty;
                        }
                        else if (result.Provider.ToLower() == "yahoo")
                        {
                            var loginsDataContract = new RelaxLoginsDataContract
                            {
                                UserName = result.UserName,
                                MemberName = result.ExtraData["fullName"],
                                Active = 1,
                                Email = result.UserName,
                                Birthday = DateTime.Now,
                                Role = 0,
                            };
                            // Same Yahoo mapping as above; a successful insert starts or extends
                            // the cached list.
                            var newId = _loginController.Add(loginsDataContract);
                            if (Convert.ToInt32(newId) > 0)
                            {
                                var listRelaxLoginsDataContracts = (List<RelaxLoginsDataContract>)_cache["UserClient"];
                                loginsDataContract.Id = newId;
                                if (listRelaxLoginsDataContracts == null)
                                {
                                    listRelaxLoginsDataContracts = new List<RelaxLoginsDataContract>();
                                }
                                listRelaxLoginsDataContracts.Add(loginsDataContract);
                                _cache.Set("UserClient", listRelaxLoginsDataContracts, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                                Session["Success"] = true;
                                Session["Username"] = null;
                                Session["Alt"] = result.UserName;
                                Session["UserId"] = newId;
                                check = true;
                                return;
                            }
                            Session["Success"] = false;
                            Session["Username"] = string.Empty;
                        }
                    }
                });
                // Session["check"] records which post page the visitor was trying to reach. Values
                // 1 to 7 choose that page; a missing value goes to Post.
                if (check)
                {
                    if (Session["check"] != null)
                    {
                        switch (Convert.ToInt32(Session["check"]))
                        {
                            case 1:
                                return RedirectToAction("PostImage", "Home");
                            case 2:
                                return RedirectToAction("PostVideo", "Home");
                            case 3:
                                return RedirectToAction("PostStory", "Home");
                            case 4:
                                return RedirectToAction("PostAngleSaid", "Home");
                            case 5:
                                return RedirectToAction("PostNews", "Home");

                            case 6:
                                return RedirectToAction("Ragecomic", "Home");
                            case 7:
                                return RedirectToAction("Meme", "Home");
                            // Any other value of Session["check"] falls out of the switch and
                            // reaches the final Login redirect even though the login succeeded.
                            default:
                                break;
                        }
                    }
                    else
                    {

                        return RedirectToAction("Post", "Home");
                    }
                }
            }
            catch (Exception)
            {
                // Exceptions from verification, the download or Add send the visitor back to the
                // login page; session values set before the exception remain.
                return RedirectToAction("Login", "Account");
            }
            return RedirectToAction("Login", "Account");
        }

        //
        // GET: /Account/ExternalLoginFailure

        [AllowAnonymous]
        public ActionResult ExternalLoginFailure()
        {
            // Layout data is prepared as on the login page, and failures are ignored so that the
            // failure view still renders.
            try
            {
                GetCulture();
                GetInfoBasic();
            }
            catch (Exception)
            {

            }

            return View();
        }

        /// <summary>
        /// Child action that renders the configured provider buttons; returnUrl is passed to the
        /// partial through ViewBag.
        /// </summary>
        [AllowAnonymous]
        [ChildActionOnly]
        public ActionResult ExternalLoginsList(string returnUrl)
        {
            ViewBag.ReturnUrl = returnUrl;
            return PartialView("_ExternalLoginsListPartial", OAuthWebSecurity.RegisteredClientData);
        }

        [ChildActionOnly]
        public ActionResult RemoveExternalLogins()
        {
            // Requires an authenticated user, because the lookups use User.Identity.Name and
            // WebSecurity.GetUserId.
            var accounts = OAuthWebSecurity.GetAccountsFromUserName(User.Identity.Name);
            var externalLogins =
                accounts.Select(
                    account =>
                    new { account, clientData = OAuthWebSecurity.GetOAuthClientData(account.Provider) })
                .Select(
                    a =>
                    new ExternalLogin
                    {
                        Provider = a.account.Provider,
                        ProviderDisplayName = a.clientData.DisplayName,
                        ProviderUserId = a.account.ProviderUserId,
                    }).ToList();
            // The remove button is shown only if another external login or a local account remains
            // afterwards, so the user keeps a way to sign in.
            ViewBag.ShowRemoveButton = externalLogins.Count > 1 ||
                                       OAuthWebSecurity.HasLocalAccount(WebSecurity.GetUserId(User.Identity.Name));
            return PartialView("_RemoveExternalLoginsPartial", externalLogins);
        }

        #region Helpers

        public enum ManageMessageId
        {
            ChangePasswordSuccess,
            SetPasswordSuccess,
            RemoveLoginSuccess,
        }
        /// <summary>
        /// Defers the provider redirect until MVC executes the result, so that it runs with the
        /// current request context.
        /// </summary>
        internal class ExternalLoginResult : ActionResult
        {
            public ExternalLoginResult(string provider, string returnUrl)
            {
                Provider = provider;
                ReturnUrl = returnUrl;
            }

            public string Provider { get; private set; }
            public string ReturnUrl { get; private set; }

            public override void ExecuteResult(ControllerContext context)
            {
                try
                {
                    // RequestAuthentication writes the redirect to the provider for Provider, with
                    // ReturnUrl as the address the provider returns to.
                    OAuthWebSecurity.RequestAuthentication(Provider, ReturnUrl);
                }
                catch (Exception)
                {
                    // Provider not found: go back to the login page.
                    context.HttpContext.Response.Redirect(new UrlHelper(context.RequestContext).Action("Login", "Account"), false);
                }

            }
        }

        #endregion
    }
}
