using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Khách đăng nhập qua nhà cung cấp ngoài (Account/Login → ExternalLogin → trang của nhà cung cấp thay thế
    /// → ExternalLoginCallback) và đăng xuất (Account/LogOff). Không theo các chuyển hướng: xem header Location.
    /// </summary>
    public class AccountTests
    {
        readonly HttpClient _client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false });

        HttpResponseMessage Send(HttpMethod method, string path, Dictionary<string, string> form = null)
        {
            var request = new HttpRequestMessage(method, Site.Url + path);
            if (form != null) request.Content = new FormUrlEncodedContent(form);
            return _client.SendAsync(request).Result;
        }

        string Html(string path)
        {
            return Send(HttpMethod.Get, path).Content.ReadAsStringAsync().Result;
        }

        static string Location(HttpResponseMessage response)
        {
            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            return response.Headers.Location.OriginalString;
        }

        /// <summary>Chọn nhà cung cấp ở Account/Login; nếu được gửi sang trang của nó thì gõ tên và gửi; trả về nơi chuyển đến cuối cùng.</summary>
        string SignIn(string provider, string name)
        {
            var login = Html("/Account/Login");
            var form = Regex.Match(login, "<form action=\"([^\"]+)\" method=\"post\"><input name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"");
            var next = Location(Send(HttpMethod.Post, WebUtility.HtmlDecode(form.Groups[1].Value), new Dictionary<string, string>
            {
                { "__RequestVerificationToken", form.Groups[2].Value }, { "provider", provider }
            }));
            if (!next.StartsWith("/OAuth/SignIn")) return next;
            var page = Html(next);
            var callback = WebUtility.HtmlDecode(Regex.Match(page, "<form method=\"post\" action=\"([^\"]+)\"").Groups[1].Value);
            return Location(Send(HttpMethod.Post, callback, new Dictionary<string, string> { { "username", name } }));
        }

        static int Logins(string name)
        {
            using (var db = Site.Db())
                return db.RelaxLogins.Count(l => l.username == name);
        }

        [Fact]
        public void Visitor_signs_in_through_a_provider_is_added_once_and_found_again()
        {
            var login = Html("/Account/Login");
            foreach (var provider in new[] { "google", "facebook", "twitter", "linkedin", "yahoo" })
                Assert.Contains("name=\"provider\" value=\"" + provider + "\"", login);

            var name = "acc_" + Guid.NewGuid().ToString("N").Substring(0, 10);
            // Chưa có trang đăng bài nào ghi Session["check"]: về trang Post.
            Assert.Equal("/Home/Post", SignIn("google", name));
            using (var db = Site.Db())
            {
                var added = db.RelaxLogins.Single(l => l.username == name);
                Assert.Equal(1, added.active);
                Assert.Equal(0, added.role);
                var member = db.RelaxMembers.Single(m => m.id == added.memberid);
                Assert.Equal(name, member.name);
                Assert.Equal(name, member.mail);
            }

            // Lần sau: tìm thấy, không thêm lần nữa.
            Assert.Equal("/Home/Post", SignIn("linkedin", name));
            Assert.Equal(1, Logins(name));
        }

        [Theory]
        [InlineData("khong-co", "/Account/Login")]
        [InlineData("twitter", "/Account/ExternalLoginFailure")]
        public void Sign_in_refused_adds_no_login(string provider, string expected)
        {
            // Nhà cung cấp không đăng ký → về Login; không gõ tên → nhà cung cấp từ chối → ExternalLoginFailure.
            Assert.Equal(expected, SignIn(provider, ""));
            Assert.Equal(0, Logins(""));
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Get, expected).StatusCode);
        }

        [Fact]
        public void Visitor_signs_out_and_goes_home()
        {
            Assert.Equal("/", Location(Send(HttpMethod.Post, "/Account/LogOff")));
            Assert.Equal(HttpStatusCode.NotFound, Send(HttpMethod.Get, "/Account/LogOff").StatusCode);
        }

        [Theory]
        [InlineData("GetCulture")]
        [InlineData("GetInfoBasic")]
        public void Helpers_are_not_actions(string name)
        {
            Assert.Equal(HttpStatusCode.NotFound, Send(HttpMethod.Get, "/Account/" + name).StatusCode);
        }
    }
}
