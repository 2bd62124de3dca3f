using System.Web.Routing;
using DotNetOpenAuth.AspNet.Clients;
using Microsoft.Web.WebPages.OAuth;

namespace www
{
    /// <summary>
    /// Đăng ký các nhà cung cấp đăng nhập ngoài mà AccountController.ExternalLoginCallback xử lý.
    /// Dịch vụ thật không có ở đây: mỗi nhà cung cấp là SignInPageClient (stubs/DotNetOpenAuth.AspNet),
    /// trang đăng nhập của nó (SignInPage) do chính trang web phục vụ.
    /// </summary>
    public static class AuthConfig
    {
        public static void RegisterAuth()
        {
            // Đặt trước route mặc định {controller}/{action}/{id}.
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
