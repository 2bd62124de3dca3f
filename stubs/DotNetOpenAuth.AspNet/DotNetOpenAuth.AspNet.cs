// Stand-in for DotNetOpenAuth.AspNet (not served by NuGet here), written from what
// src/www/Controllers/AccountController.cs and Microsoft.Web.WebPages.OAuth (stubs/) need:
// AuthenticationResult (IsSuccessful, Provider, ProviderUserId, UserName, ExtraData) and
// IAuthenticationClient, the client that OAuthWebSecurity registers.
// The outside sign-in services (Google, Facebook, Twitter, LinkedIn, Yahoo) can't be had here,
// so SignInPageClient stands in for each of them: RequestAuthentication sends the visitor to
// SignInPage, a page served by the site itself (route "OAuth/SignIn", registered at start, for incoming requests only),
// where the visitor types the name they sign in with and picks a gender; the page posts them back
// to the callback URL, and VerifyAuthentication reads them from the request.
// ProfilePicture stands in for Facebook's picture address (graph.facebook.com/{id}/picture, the
// setting FacebookPictureUrl in Web.config points at it): route "OAuth/Picture/{id}" answers with
// a small JPEG drawn from the id, so each id has its own picture.
// What it does not do: no OAuth/OpenID protocol, no keys, no tokens, no calls to any outside
// host; the name typed is taken as it is (it is the provider user id and the user name, and
// "id", "name" and "fullName" of ExtraData; "gender" is "male" or "female").
namespace DotNetOpenAuth.AspNet
{
    using System.Collections.Generic;
    using System.Web;

    /// <summary>Login result returned by the provider.</summary>
    public class AuthenticationResult
    {
        public AuthenticationResult(bool isSuccessful, string provider, string providerUserId, string userName, IDictionary<string, string> extraData)
        {
            IsSuccessful = isSuccessful;
            Provider = provider;
            ProviderUserId = providerUserId;
            UserName = userName;
            ExtraData = extraData ?? new Dictionary<string, string>();
        }

        public bool IsSuccessful { get; private set; }
        public string Provider { get; private set; }
        public string ProviderUserId { get; private set; }
        public string UserName { get; private set; }
        public IDictionary<string, string> ExtraData { get; private set; }
    }

    /// <summary>A login provider: sends the visitor to its page, then reads the answer at the callback.</summary>
    public interface IAuthenticationClient
    {
        string ProviderName { get; }
        void RequestAuthentication(HttpContextBase context, string returnUrl);
        AuthenticationResult VerifyAuthentication(HttpContextBase context);
    }
}

namespace DotNetOpenAuth.AspNet.Clients
{
    using System;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.Routing;

    /// <summary>Substitute provider: the site's own SignInPage asks for the user name.</summary>
    public class SignInPageClient : IAuthenticationClient
    {
        public SignInPageClient(string providerName)
        {
            ProviderName = providerName;
        }

        public string ProviderName { get; private set; }

        public void RequestAuthentication(HttpContextBase context, string returnUrl)
        {
            var url = VirtualPathUtility.ToAbsolute("~/" + SignInPage.Url) + "?provider=" + Uri.EscapeDataString(ProviderName) +
                      "&returnUrl=" + Uri.EscapeDataString(returnUrl);
            context.Response.Redirect(url, false);
        }

        public AuthenticationResult VerifyAuthentication(HttpContextBase context)
        {
            var name = (context.Request.Form[SignInPage.UserNameField] ?? string.Empty).Trim();
            if (name.Length == 0)
                return new AuthenticationResult(false, ProviderName, null, null, null);
            var extraData = new Dictionary<string, string> { { "id", name }, { "name", name }, { "fullName", name }, { "gender", context.Request.Form[SignInPage.GenderField] ?? string.Empty } };
            return new AuthenticationResult(true, ProviderName, name, name, extraData);
        }
    }

    /// <summary>Sign-in page of the substitute provider: the visitor types a name, the form sends it to the callback URL.
    /// Its route only matches incoming requests (IRouteConstraint); it is not used to build URLs for actions.</summary>
    public class SignInPage : IHttpHandler, IRouteHandler, IRouteConstraint
    {
        public const string Url = "OAuth/SignIn";
        public const string UserNameField = "username";
        public const string GenderField = "gender";

        public bool IsReusable { get { return true; } }

        public IHttpHandler GetHttpHandler(RequestContext requestContext)
        {
            return this;
        }

        public bool Match(HttpContextBase httpContext, Route route, string parameterName, RouteValueDictionary values, RouteDirection routeDirection)
        {
            return routeDirection == RouteDirection.IncomingRequest;
        }

        public void ProcessRequest(HttpContext context)
        {
            var provider = HttpUtility.HtmlEncode(context.Request.QueryString["provider"]);
            var returnUrl = HttpUtility.HtmlAttributeEncode(context.Request.QueryString["returnUrl"] ?? "/");
            context.Response.ContentType = "text/html";
            context.Response.Charset = "utf-8";
            context.Response.Write("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>" + provider + "</title></head><body>\n" +
                                   "<h1>" + provider + "</h1>\n" +
                                   "<form method=\"post\" action=\"" + returnUrl + "\">\n" +
                                   "<label>Tên đăng nhập <input type=\"text\" name=\"" + UserNameField + "\"></label>\n" +
                                   "<select name=\"" + GenderField + "\"><option value=\"male\">Nam</option><option value=\"female\">Nữ</option></select>\n" +
                                   "<button type=\"submit\">Đăng nhập</button>\n" +
                                   "</form>\n</body></html>");
        }
    }

    /// <summary>The stand-in's profile picture: a 50×50 JPEG of mirrored squares coloured from the MD5 hash of the id.</summary>
    public class ProfilePicture : IHttpHandler, IRouteHandler, IRouteConstraint
    {
        public const string Url = "OAuth/Picture/{id}";
        string _id;

        public bool IsReusable { get { return false; } }

        public IHttpHandler GetHttpHandler(RequestContext requestContext)
        {
            return new ProfilePicture { _id = Convert.ToString(requestContext.RouteData.Values["id"]) };
        }

        public bool Match(HttpContextBase httpContext, Route route, string parameterName, RouteValueDictionary values, RouteDirection routeDirection)
        {
            return routeDirection == RouteDirection.IncomingRequest;
        }

        public void ProcessRequest(HttpContext context)
        {
            byte[] hash;
            using (var md5 = System.Security.Cryptography.MD5.Create())
                hash = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(_id ?? string.Empty));
            using (var bitmap = new System.Drawing.Bitmap(50, 50))
            using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
            using (var brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(hash[0], hash[1], hash[2])))
            using (var stream = new System.IO.MemoryStream())
            {
                graphics.Clear(System.Drawing.Color.White);
                // The three left columns (15 cells, one hash bit each) are mirrored onto the two right ones.
                for (var i = 0; i < 15; i++)
                {
                    if ((hash[3 + i / 8] >> (i % 8) & 1) == 0) continue;
                    graphics.FillRectangle(brush, i / 5 * 10, i % 5 * 10, 10, 10);
                    graphics.FillRectangle(brush, (4 - i / 5) * 10, i % 5 * 10, 10, 10);
                }
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
                context.Response.ContentType = "image/jpeg";
                context.Response.BinaryWrite(stream.ToArray());
            }
        }
    }
}
