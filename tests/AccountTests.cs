/*
 * Drives the running public site over HTTP as one visitor whose cookies persist across requests,
 * and checks the results in the database through Site.Db(). Send builds either url-encoded or
 * multipart requests. Location asserts a 302 and returns its target. SignIn scrapes the login form
 * and its anti-forgery token, posts a provider, and, when redirected under /OAuth/SignIn, posts
 * the name and gender to that page's form. Each test class instance has its own Visitor and uses
 * random user names, so tests share neither cookies nor rows.
 */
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
    /// Visitor on the public site: keeps cookies, does not follow redirects (see the Location header), signs in through the stand-in provider.
    /// </summary>
    public class Visitor
    {
        /// <summary>
        /// Given to the handler, so cookies from each response, such as session and sign-in
        /// cookies, are sent with every later request.
        /// </summary>
        public readonly CookieContainer Cookies = new CookieContainer();
        readonly HttpClient _client;

        public Visitor()
        {
            // Redirects are not followed, so tests can assert the 302 and read its Location
            // themselves.
            _client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = false });
        }

        public HttpResponseMessage Send(HttpMethod method, string path, Dictionary<string, string> form = null, Tuple<string, string, byte[]> file = null)
        {
            var request = new HttpRequestMessage(method, Site.Url + path);
            // With a file, the form fields go in as string parts first, and the file follows with
            // Item1 as the field name, Item2 as the file name and Item3 as the bytes.
            if (file != null)
            {
                var multipart = new MultipartFormDataContent();
                foreach (var f in form) multipart.Add(new StringContent(f.Value), f.Key);
                multipart.Add(new ByteArrayContent(file.Item3), file.Item1, file.Item2);
                request.Content = multipart;
            }
            else if (form != null) request.Content = new FormUrlEncodedContent(form);
            // Result blocks until the response arrives, so each step finishes before the next
            // request.
            return _client.SendAsync(request).Result;
        }

        public string Html(string path)
        {
            return Send(HttpMethod.Get, path).Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// Fails the test unless the status is 302 Found. OriginalString returns the header as
        /// sent, so relative targets compare directly with paths such as /Home/Post.
        /// </summary>
        public static string Location(HttpResponseMessage response)
        {
            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            return response.Headers.Location.OriginalString;
        }

        /// <summary>Picks a provider on Account/Login; if sent to its page, types a name and submits; returns the final redirect target.</summary>
        public string SignIn(string provider, string name, string gender = "female")
        {
            var login = Html("/Account/Login");
            // Depends on the exact markup order of the login form. Group 1 is the HTML-encoded
            // action, and group 2 is the token that must be posted back with it.
            var form = Regex.Match(login, "<form action=\"([^\"]+)\" method=\"post\"><input name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"");
            var next = Location(Send(HttpMethod.Post, WebUtility.HtmlDecode(form.Groups[1].Value), new Dictionary<string, string>
            {
                { "__RequestVerificationToken", form.Groups[2].Value }, { "provider", provider }
            }));
            // Any other first redirect is the final answer. For example, an unknown provider is
            // sent back to /Account/Login without visiting a provider page.
            if (!next.StartsWith("/OAuth/SignIn")) return next;
            var page = Html(next);
            // The action is HTML-decoded because any & in its query string appears as &amp; inside
            // the attribute.
            var callback = WebUtility.HtmlDecode(Regex.Match(page, "<form method=\"post\" action=\"([^\"]+)\"").Groups[1].Value);
            return Location(Send(HttpMethod.Post, callback, new Dictionary<string, string> { { "username", name }, { "gender", gender } }));
        }
    }

    /// <summary>
    /// Visitor signs in through an external provider (Account/Login → ExternalLogin → the stand-in provider's page
    /// → ExternalLoginCallback) and signs out (Account/LogOff).
    /// </summary>
    public class AccountTests
    {
        readonly Visitor _visitor = new Visitor();

        HttpResponseMessage Send(HttpMethod method, string path, Dictionary<string, string> form = null) => _visitor.Send(method, path, form);
        string Html(string path) => _visitor.Html(path);
        static string Location(HttpResponseMessage response) => Visitor.Location(response);
        string SignIn(string provider, string name) => _visitor.SignIn(provider, name);

        /// <summary>
        /// Counts logins with exactly this username, using a fresh context so rows saved by the
        /// site are seen.
        /// </summary>
        static int Logins(string name)
        {
            using (var db = Site.Db())
                return db.RelaxLogins.Count(l => l.username == name);
        }

        [Fact]
        public void Visitor_signs_in_through_a_provider_is_added_once_and_found_again()
        {
            // The login page must offer a button for each of the five providers.
            var login = Html("/Account/Login");
            foreach (var provider in new[] { "google", "facebook", "twitter", "linkedin", "yahoo" })
                Assert.Contains("name=\"provider\" value=\"" + provider + "\"", login);

            // The first ten hex characters of a new GUID make the name unique per run, so rows
            // left by earlier runs do not collide with it.
            var name = "acc_" + Guid.NewGuid().ToString("N").Substring(0, 10);
            // No posting page has set Session["check"] yet: back to the Post page.
            Assert.Equal("/Home/Post", SignIn("google", name));
            Assert.Contains("<span id=\"visitor-name\">" + name + "</span>", Html("/Home/Post"));
            using (var db = Site.Db())
            {
                // Single also proves that exactly one login exists for the name.
                var added = db.RelaxLogins.Single(l => l.username == name);
                Assert.Equal(1, added.active);
                Assert.Equal(0, added.role);
                var member = db.RelaxMembers.Single(m => m.id == added.memberid);
                Assert.Equal(name, member.name);
                Assert.Equal(name, member.mail);
            }

            // Next time: found, not added again.
            Assert.Equal("/Home/Post", SignIn("linkedin", name));
            Assert.Equal(1, Logins(name));
        }

        [Fact]
        public void Facebook_visitor_is_added_with_name_gender_and_saved_picture_and_returns_to_the_posting_page()
        {
            // A post from a signed-out visitor is redirected to sign-in. The later redirect shows
            // that the posting page was kept as the return target.
            Assert.Equal("/Account/Login", Location(Send(HttpMethod.Post, "/Home/PostImage", new Dictionary<string, string> { { "txtName", "x" } })));
            var name = "fb_" + Guid.NewGuid().ToString("N").Substring(0, 10);
            Assert.Equal("/Home/PostImage", _visitor.SignIn("facebook", name, "male"));
            using (var db = Site.Db())
            {
                var member = db.RelaxMembers.Single(m => m.id == db.RelaxLogins.Single(l => l.username == name).memberid);
                // Joined into one string so a single assertion reports all three values: the name,
                // gender 1 for male, and a relative image path.
                Assert.Equal(name + "|1|Images/u/" + name + ".jpg", member.name + "|" + member.gender + "|" + member.image);
            }
            var picture = System.IO.File.ReadAllBytes(System.IO.Path.Combine(Site.WwwDir, "Images", "u", name + ".jpg"));
            // FF D8 is the JPEG start-of-image marker, so the saved picture file is a JPEG.
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, picture.Take(2));
            Assert.Contains("<img src=\"/Images/u/" + name + ".jpg\"", Html("/Home/PostImage"));
        }

        [Theory]
        [InlineData("khong-co", "/Account/Login")]
        [InlineData("twitter", "/Account/ExternalLoginFailure")]
        public void Sign_in_refused_adds_no_login(string provider, string expected)
        {
            // Unregistered provider → back to Login; no name typed → the provider refuses → ExternalLoginFailure.
            Assert.Equal(expected, SignIn(provider, ""));
            // An empty name must not leave a login row behind.
            Assert.Equal(0, Logins(""));
            // Both refusal targets are real pages that answer 200.
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Get, expected).StatusCode);
        }

        [Theory]
        [InlineData("PostImage")]
        [InlineData("PostVideo")]
        [InlineData("PostStory")]
        [InlineData("PostAngleSaid")]
        [InlineData("PostNews")]
        public void Visitor_sent_to_sign_in_by_a_posting_page_comes_back_to_it_signed_in_and_signs_out(string page)
        {
            // Posting while signed out → sign-in page; after signing in → back to the same posting page, showing own name.
            Assert.Equal("/Account/Login", Location(Send(HttpMethod.Post, "/Home/" + page, new Dictionary<string, string> { { "txtName", "x" } })));
            var name = "acc_" + Guid.NewGuid().ToString("N").Substring(0, 10);
            Assert.Equal("/Home/" + page, SignIn("google", name));
            Assert.Contains("<span id=\"visitor-name\">" + name + "</span>", Html("/Home/" + page));

            // Sign out: back to the home page, and the posting page asks for sign-in again.
            Assert.Equal("/", Location(Send(HttpMethod.Post, "/Account/LogOff")));
            // Once signed out, a GET of the posting page is redirected to sign-in again.
            Assert.Equal("/Account/Login", Location(Send(HttpMethod.Get, "/Home/" + page)));
            // LogOff answers POST only, and a GET of it gets 404.
            Assert.Equal(HttpStatusCode.NotFound, Send(HttpMethod.Get, "/Account/LogOff").StatusCode);
        }

        [Theory]
        [InlineData("GetCulture")]
        [InlineData("GetInfoBasic")]
        public void Helpers_are_not_actions(string name)
        {
            // These members of the account controller must not be reachable as routes.
            Assert.Equal(HttpStatusCode.NotFound, Send(HttpMethod.Get, "/Account/" + name).StatusCode);
        }
    }
}
