/*
 * Adds photos and stories directly through the site's controllers, then fetches public pages over
 * HTTP to check what a visitor sees. Category ids and the page size come from the appSettings in
 * the site's Web.config, read once into Settings. Each test uses a new visitor whose session
 * cookie holds the Vietnamese language choice. Read fails the test on any status other than OK
 * before decoding HTML entities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Core.Contract.DataContract;
using www.Controllerss;
using www.Core.Contract.DataContract;
using www.Models;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Photo gallery, overview and detail pages of HomeController.Relax/Galleries: data added through the business classes into the database
    /// of the running site, then pages read over HTTP (Vietnamese session).
    /// </summary>
    public class RelaxPagesTests
    {
        /// <summary>
        /// Loaded once when the class is first used; a missing file or appSettings section fails at
        /// that point.
        /// </summary>
        static readonly XElement Settings = XDocument.Load(System.IO.Path.Combine(Site.WwwDir, "Web.config")).Root.Element("appSettings");

        /// <summary>
        /// Value of the add element with this key; Single throws if the key is missing or appears
        /// twice.
        /// </summary>
        static string Setting(string key) => (string)Settings.Elements("add").Single(a => (string)a.Attribute("key") == key).Attribute("value");

        /// <summary>
        /// Adds one active photo in language 1 for user 1, with an image path built from the name,
        /// run through Site.OnSite; returns what PhotoController.Add returns.
        /// </summary>
        static long AddPhoto(long category, string name) => Site.OnSite(() => new PhotoController().Add(new List<RelaxPhotoDataContract>
        {
            new RelaxPhotoDataContract { Date = DateTime.Now, CategoryId = category, Active = 1, Userid = 1, Name = name, Tag = "t", Image = "/Images/" + name + ".png", Languagecode = 1 }
        }));

        /// <summary>
        /// One story data contract per language, named after the item plus the language code, so
        /// languages 1 and 2 give "&lt;name&gt; 1" and "&lt;name&gt; 2"; the detail text carries
        /// the same suffix.
        /// </summary>
        static long AddStory(long category, string name, params int[] languages) => Site.OnSite(() => new StoryController().Add(languages.Select(l =>
            new RelaxStoryDataContract { Date = DateTime.Now, CategoryId = category, Active = 1, Userid = 1, Image = "/Images/" + name + ".png", Name = name + " " + l, Tag = "t", Detail = "<p>nội dung " + name + " " + l + "</p>", Languagecode = l }).ToList()));

        /// <summary>Visitor with a Vietnamese session (the session cookie is kept).</summary>
        static HttpClient Visitor()
        {
            // The cookie container keeps the session cookie across requests.
            var client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
            // This request sets the Vietnamese language in the session.
            client.GetAsync(Site.Url + "/Home/vi_VN").Result.EnsureSuccessStatusCode();
            return client;
        }

        static string Read(HttpResponseMessage response)
        {
            var html = response.Content.ReadAsStringAsync().Result;
            // The status and body go into the failure message.
            Assert.True(response.StatusCode == HttpStatusCode.OK, response.StatusCode + "\n" + html);
            return WebUtility.HtmlDecode(html);
        }

        [Theory]
        [InlineData("MeldaLia", "AjaxMeldaLia", true)]
        [InlineData("ToanCanh", "AjaxListPanorama", true)]
        [InlineData("ChetChoTay", "AjaxListVietNam", true)]
        [InlineData("FatTime", "AjaxListFatTime", true)]
        [InlineData("NotreDame", "AjaxListNotreDame", false)]
        public void Gallery_shows_the_first_page_of_its_category_and_the_next_page(string page, string paging, bool post)
        {
            var name = Posts.Uid("anh");
            var pageSize = int.Parse(Setting("PageSize"));
            // Adds pageSize + 1 photos, numbered -00 up to, for example, -12 when PageSize is 12,
            // so one photo spills over to page 2.
            for (var i = 0; i <= pageSize; i++) AddPhoto(long.Parse(Setting(page)), name + "-" + i.ToString("00"));
            var visitor = Visitor();

            var first = Read(visitor.GetAsync(Site.Url + "/Home/" + page).Result);
            // Newest first: the last photo added and -01 are on page 1, but the first photo added,
            // -00, is not.
            Assert.Contains(name + "-" + pageSize.ToString("00"), first);
            Assert.Contains(name + "-01", first);
            Assert.DoesNotContain(name + "-00", first);

            HttpResponseMessage response;
            if (post)
            {
                // The POST pagers need the anti-forgery token taken from the hidden field on the
                // first page.
                var token = Regex.Match(first, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
                response = visitor.PostAsync(Site.Url + "/Home/" + paging, new FormUrlEncodedContent(new Dictionary<string, string> { { "__RequestVerificationToken", token }, { "page", "2" } })).Result;
            }
            else response = visitor.GetAsync(Site.Url + "/Home/" + paging + "?page=2").Result;
            var next = Read(response);
            // The first image alt on page 2 starts with the name of the first photo added.
            Assert.StartsWith(name + "-00", Regex.Match(next, "alt=\"([^\"]+)\"").Groups[1].Value);
        }

        [Theory]
        [InlineData("/Home/NewsList", "vathe2")]
        [InlineData("/Home/RelaxList", "Review")]
        [InlineData("/Home/OpinionList", "Opinion")]
        [InlineData("/Home/MarketReport", "MarketReport")]
        [InlineData("/Home/AjaxListRelaxReview?page=1", "Review")]
        [InlineData("/Home/AjaxListGoogle?page=1", "GooglePlay")]
        [InlineData("/Home/IndexRelax", "Opinion")]
        public void Overview_list_shows_a_new_story_of_its_category_in_the_visitors_language(string url, string key)
        {
            var name = Posts.Uid("tin");
            // Adds a story in languages 1 and 2.
            AddStory(long.Parse(Setting(key)), name, 1, 2);
            var html = Read(Visitor().GetAsync(Site.Url + url).Result);
            // The Vietnamese visitor sees only the language-1 version.
            Assert.Contains(name + " 1", html);
            Assert.DoesNotContain(name + " 2", html);
        }

        [Theory]
        [InlineData("DetailRelaxNew", new[] { 1, 2 }, 1)]
        [InlineData("DetailRelaxStory", new[] { 1, 2 }, 1)]
        // Story without a Vietnamese version: the story detail page shows the English version.
        [InlineData("DetailRelaxStory", new[] { 2 }, 2)]
        public void Detail_shows_the_story_in_the_visitors_language(string action, int[] storyLanguages, int shown)
        {
            var name = Posts.Uid("ct");
            var category = long.Parse(Setting("Review"));
            var id = AddStory(category, name, storyLanguages);
            // Story detail URLs have no category segment; the last segment is a fixed "t".
            var url = action == "DetailRelaxStory" ? $"/Home/{action}/vi-VN/{id}/t" : $"/Home/{action}/vi-VN/{category}/{id}/t";
            var html = Read(Visitor().GetAsync(Site.Url + url).Result);
            // Checks the title and body of the version with code shown.
            Assert.Contains("<h1>" + name + " " + shown + "</h1>", html);
            Assert.Contains("<p>nội dung " + name + " " + shown + "</p>", html);
        }
    }
}
