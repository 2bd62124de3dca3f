using System.Web.Routing;
using DotNetOpenAuth.AspNet.Clients;
using Microsoft.Web.WebPages.OAuth;

namespace www
{
    /// <summary>
    /// Registers the external login providers that AccountController.ExternalLoginCallback handles.
    /// No real service is available here: each provider is a SignInPageClient (stubs/DotNetOpenAuth.AspNet),
    /// whose sign-in page (SignInPage) is served by the site itself.
    /// </summary>
    public static class AuthConfig
    {
        public static void RegisterAuth()
        {
            // Placed before the default route {controller}/{action}/{id}.
            var page = new SignInPage();
            RouteTable.Routes.Insert(0, new Route(SignInPage.Url, null, new RouteValueDictionary { { "direction", page } }, page));
            var picture = new ProfilePicture();
            RouteTable.Routes.Insert(0, new Route(ProfilePicture.Url, null, new RouteValueDictionary { { "direction", picture } }, picture));
            OAuthWebSecurity.RegisterClient(new SignInPageClient("google"), "Google", null);
            OAuthWebSecurity.RegisterClient(new SignInPageClient("facebook"), "Facebook", null);
            OAuthWebSecurity.RegisterClient(new SignInPageClient("twitter"), "Twitter", null);
            OAuthWebSecurity.RegisterClient(new SignInPageClient("linkedin"), "LinkedIn", null);
            OAuthWebSecurity.RegisterClient(new SignInPageClient("yahoo"), "Yahoo", null);
        }
    }
}
