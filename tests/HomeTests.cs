/*
 * Tests the public site, and one back-office page, end to end over HTTP against a running site and
 * its database. PublicData.Seed writes one story, two photos, a video, a link, an advert, a tag
 * type, a rage image, a meme image and a site contact, with a value row for each language code. It
 * then loads the home page once so the cache holds them. The HomeTests constructor fails every
 * test if seeding threw. Tests fetch pages through Site or Send, cut out one <ul> section with
 * Section, and compare it with the run-tagged names from PublicData and with rows read straight
 * from the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using www.Models;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Public-site data, written into the site's database before the run's first request (Site calls Seed),
    /// then the cache is loaded at once: the public site loads MemoryCache only once. Each item has one copy per language 1, 2, 3, its name ending in "-language code".
    /// </summary>
    public static class PublicData
    {
        /// <summary>
        /// Eight hex characters of a new GUID, taken once per test run. Every seeded name embeds
        /// it, so assertions never match rows left by earlier runs.
        /// </summary>
        public static readonly string R = Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Holds the exception from a failed Seed. The HomeTests constructor asserts it is null, so
        /// a seeding failure shows up in every test instead of as scattered content mismatches.
        /// </summary>
        public static Exception Error;
        /// <summary>
        /// Set before any work starts, so a Seed that throws is not retried on the next call; later
        /// callers see only Error.
        /// </summary>
        static bool _done;
        /// <summary>
        /// The tests pair these codes with vi-VN, en-US and zh-CN, in that order, as the
        /// Language_switch theory data shows.
        /// </summary>
        static readonly long[] Languages = { 1, 2, 3 };

        /// <summary>
        /// Example: with R = "a1b2c3d4", Story(2) is "Storya1b2c3d4-2". A test checks a language by
        /// looking for the name with that suffix.
        /// </summary>
        public static string Story(long lang) => "Story" + R + "-" + lang;
        public static string Comic(long lang) => "Comic" + R + "-" + lang;
        public static string Sexy(long lang) => "Sexy" + R + "-" + lang;
        public static string Video(long lang) => "Video" + R + "-" + lang;
        public static string Web(long lang) => "Web" + R + "-" + lang;
        public static string Ad(long lang) => "Ad" + R + "-" + lang;
        /// <summary>
        /// One tag for all languages. The comic photo's tag is Tag + "-comic", so the top-tag
        /// section contains Tag either way.
        /// </summary>
        public static string Tag => "tag" + R;
        /// <summary>
        /// Image paths of the two MEME_RAGCOMIC rows: type 0 holds Rage and type 1 holds Meme. The
        /// layout test expects each only in its own section.
        /// </summary>
        public static string Rage => "/Images/rage" + R + ".png";
        public static string Meme => "/Images/meme" + R + ".png";

        public static void Seed()
        {
            // Runs its body at most once per process, however many test classes call it.
            if (_done) return;
            _done = true;
            try
            {
                using (var db = Site.Db())
                {
                    // The seeded rows are owned by the existing admin login. First throws if no
                    // login is named admin, and that exception ends up in Error.
                    long admin = db.RelaxLogins.First(l => l.username == "admin").id;
                    // Reference rows carry category, state and owner only; their names live in the
                    // *_VALUE rows added per language below.
                    var story = new NEWS_REF { date = DateTime.Now, priority = 1, categoryId = 11, active = 1, userId = admin, view = 0, report = 0 };
                    var comic = new PHOTO_REF { date = DateTime.Now, priority = 1, categoryId = 6, isdefault = 0, active = 1, userId = admin, view = 0, type = 0 };
                    var sexy = new PHOTO_REF { date = DateTime.Now, priority = 1, categoryId = 7, isdefault = 0, active = 1, userId = admin, view = 0, type = 0 };
                    var video = new VIDEO_REF { date = DateTime.Now, priority = 1, categoryId = 8, isdefault = 0, active = 1, userId = admin, view = 0 };
                    var link = new LINK_REF { link = "http://web" + R + ".example/", target = "_blank", ord = 1, active = 1 };
                    var ad = new ADVERTISE_REF { ord = 1, type = 1 };
                    var type = new TYPE_REF { ord = 0, active = 1 };
                    db.NEWS_REFs.InsertOnSubmit(story);
                    db.PHOTO_REFs.InsertOnSubmit(comic);
                    db.PHOTO_REFs.InsertOnSubmit(sexy);
                    db.VIDEO_REFs.InsertOnSubmit(video);
                    db.LINK_REFs.InsertOnSubmit(link);
                    db.ADVERTISE_REFs.InsertOnSubmit(ad);
                    db.TYPE_REFs.InsertOnSubmit(type);
                    db.MEME_RAGCOMICs.InsertOnSubmit(new MEME_RAGCOMIC { image = Rage, type = 0, active = 1 });
                    db.MEME_RAGCOMICs.InsertOnSubmit(new MEME_RAGCOMIC { image = Meme, type = 1, active = 1 });
                    db.CONTACTs.InsertOnSubmit(new CONTACT { title = "Info" + R, company = "Relax", mail = "info@relax.example", detail = "Hà Nội", date = DateTime.Now, type = 1, active = 1 });
                    // This first SubmitChanges inserts the reference rows so their generated ids
                    // are filled in. The value rows below need story.id, comic.id and the rest as
                    // foreign keys.
                    db.SubmitChanges();
                    foreach (var lang in Languages)
                    {
                        db.NEWS_VALUEs.InsertOnSubmit(new NEWS_VALUE { newid = story.id, languagecode = lang, name = Story(lang), tag = "story" + R, detail = "..." });
                        db.PHOTO_VALUEs.InsertOnSubmit(new PHOTO_VALUE { photoid = comic.id, languagecode = lang, name = Comic(lang), tag = Tag + "-comic", image = "/Images/comic.png", report = 0 });
                        db.PHOTO_VALUEs.InsertOnSubmit(new PHOTO_VALUE { photoid = sexy.id, languagecode = lang, name = Sexy(lang), tag = "sexy" + R, image = "/Images/sexy.png", report = 0 });
                        db.VIDEO_VALUEs.InsertOnSubmit(new VIDEO_VALUE { videoid = video.id, languagecode = lang, name = Video(lang), tag = "video" + R, link = "code" + R, report = 0 });
                        db.LINK_VALUEs.InsertOnSubmit(new LINK_VALUE { linkid = link.id, languagecode = lang, name = Web(lang) });
                        // The advert runs from today for 30 days, so it is current for the whole
                        // test run.
                        db.ADVERTISE_VALUEs.InsertOnSubmit(new ADVERTISE_VALUE { advertiseid = ad.id, languagecode = lang, name = Ad(lang), image = "/Images/ad.png", link = "http://ad.example/", target = "_blank", FromDate = DateTime.Today, ToDate = DateTime.Today.AddDays(30), active = 1 });
                        db.TYPE_VALUEs.InsertOnSubmit(new TYPE_VALUE { typeid = type.id, languagecode = lang, name = "Tag " + R, tag = Tag });
                    }
                    // Writes the 21 value rows, 7 for each of the 3 languages.
                    db.SubmitChanges();
                }
                // Load the public site's cache now, before stories from other tests push into the latest list.
                new Site().Get("/");
            }
            catch (Exception e)
            {
                Error = e;
            }
        }
    }

    /// <summary>
    /// Public site (HomeController): home page, layout, language switch, static pages, contact, search.
    /// </summary>
    public class HomeTests
    {
        public HomeTests()
        {
            // xUnit builds a new instance for each test, so this check runs before every test.
            Assert.Null(PublicData.Error);
        }

        /// <summary>The page's &lt;ul id="…"&gt; section (HTML-decoded).</summary>
        static string Section(string html, string id)
        {
            // Entities are decoded first so ids and names match as plain text. The slice runs from
            // the id attribute to the next </ul>; Substring throws if no </ul> follows.
            html = WebUtility.HtmlDecode(html);
            int start = html.IndexOf("id=\"" + id + "\"");
            Assert.True(start >= 0, "no #" + id);
            return html.Substring(start, html.IndexOf("</ul>", start) - start);
        }

        /// <summary>One request that does not follow redirects, in the session of cookies.</summary>
        static HttpResponseMessage Send(CookieContainer cookies, string path, HttpContent form = null, string referer = null)
        {
            // Redirects are not followed, so tests can read the 302 and its Location. The shared
            // CookieContainer carries the session from call to call.
            var client = new HttpClient(new HttpClientHandler { CookieContainer = cookies, AllowAutoRedirect = false });
            // A null form means GET; otherwise the request is a POST carrying the form.
            var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, Site.Url + path) { Content = form };
            if (referer != null) request.Headers.Referrer = new Uri(referer);
            return client.SendAsync(request).Result;
        }

        /// <summary>
        /// Returns the language-lang names of active categories whose typeid equals parent. The
        /// layout test expects typeid 1 in menu-main and typeid 2 in menu-flow.
        /// </summary>
        static List<string> CategoryNames(long lang, long parent)
        {
            using (var db = Site.Db())
            {
                // Two queries: ids first, then Contains turns into an SQL IN list over them.
                var ids = db.CATEGORY_REFs.Where(c => c.typeid == parent && c.active == 1).Select(c => c.id).ToList();
                return db.CATEGORY_VALUEs.Where(v => ids.Contains(v.categoryid) && v.languagecode == lang).Select(v => v.name).ToList();
            }
        }

        [Fact]
        public void Home_page_lists_the_newest_active_stories_photos_and_videos_of_the_visitors_language()
        {
            // The vi-VN session is language 1. Both seeded photo rows appear in the one photos
            // section.
            var html = WebUtility.HtmlDecode(new Site("vi-VN").Get("/"));
            Assert.Contains(PublicData.Story(1), Section(html, "stories"));
            Assert.Contains(PublicData.Comic(1), Section(html, "photos"));
            Assert.Contains(PublicData.Sexy(1), Section(html, "photos"));
            Assert.Contains(PublicData.Video(1), Section(html, "videos"));
            Assert.Contains("id=\"menu-main\"", html);
        }

        [Fact]
        public void Layout_shows_menus_memes_tags_photos_flow_links_and_adverts_of_the_language()
        {
            // FAQ stands in for any page drawn with the shared layout; en-US means language 2
            // everywhere on it.
            var html = new Site("en-US").Get("/Home/FAQ");
            var main = Section(html, "menu-main");
            var flow = Section(html, "menu-flow");
            Assert.All(CategoryNames(2, 1), name => Assert.Contains(name, main));
            Assert.All(CategoryNames(2, 2), name => Assert.Contains(name, flow));
            // A flow category must not leak into the main menu. First throws if there are no flow
            // categories.
            Assert.DoesNotContain(CategoryNames(2, 2).First(), main);
            Assert.Contains(PublicData.Rage, Section(html, "latest-ragcomic"));
            // Rage and meme images are split by MEME_RAGCOMIC.type.
            Assert.DoesNotContain(PublicData.Meme, Section(html, "latest-ragcomic"));
            Assert.Contains(PublicData.Meme, Section(html, "latest-meme"));
            Assert.Contains(PublicData.Tag, Section(html, "top-tag"));
            Assert.Contains(PublicData.Comic(2), Section(html, "top-photo"));
            Assert.Contains(PublicData.Sexy(2), Section(html, "top-photo-sexy"));
            // The comic photo must stay out of the other photo section.
            Assert.DoesNotContain(PublicData.Comic(2), Section(html, "top-photo-sexy"));
            Assert.Contains(PublicData.Story(2), Section(html, "latest-flow"));
            Assert.Contains(PublicData.Web(2), Section(html, "friendly-web"));
            // Only the session's language link appears: Web(1) must be absent under en-US.
            Assert.DoesNotContain(PublicData.Web(1), Section(html, "friendly-web"));
            Assert.Contains(PublicData.Ad(2), Section(html, "advertise"));
        }

        [Theory]
        [InlineData("en_US", "vi-VN", "en-US", 2)]
        [InlineData("vi_VN", "zh-CN", "vi-VN", 1)]
        [InlineData("zh_CN", "en-US", "zh-CN", 3)]
        public void Language_switch_returns_to_the_same_page_in_the_new_culture(string action, string from, string to, long lang)
        {
            var cookies = new CookieContainer();
            var page = "/Home/StoryDetail/{0}/11/5/abc";
            // Example, action en_US from vi-VN: GET /Home/en_US?cul=vi-VN with Referer
            // …/Home/StoryDetail/vi-VN/11/5/abc must redirect to /Home/StoryDetail/en-US/11/5/abc,
            // which swaps only the culture segment.
            var response = Send(cookies, "/Home/" + action + "?cul=" + from, referer: Site.Url + string.Format(page, from));
            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            Assert.Equal(string.Format(page, to), response.Headers.Location.OriginalString);
            // Sent with the same cookies, so the home page must now render in the new language.
            var html = Send(cookies, "/").Content.ReadAsStringAsync().Result;
            Assert.Contains(PublicData.Story(lang), Section(html, "stories"));
            Assert.All(CategoryNames(lang, 1), name => Assert.Contains(name, Section(html, "menu-main")));
        }

        /// <summary>First visit: the browser language (even with a ;q= suffix) picks the session's language; every list filters by it.</summary>
        [Theory]
        [InlineData("vi-VN,vi;q=0.9", 1)]
        [InlineData("zh-CN;q=0.8", 3)]
        [InlineData("fr-FR", 2)]
        public void First_visit_takes_the_browser_language_and_lists_follow_the_session(string browser, long lang)
        {
            // The q-suffixes must not affect which culture is picked. fr-FR matches none of the
            // three cultures and is expected to fall back to language 2.
            var html = WebUtility.HtmlDecode(new Site(browser).Get("/"));
            var stories = Section(html, "stories");
            foreach (var other in new long[] { 1, 2, 3 })
                Assert.Equal(other == lang, stories.Contains(PublicData.Story(other)));
            Assert.Contains(PublicData.Video(lang), Section(html, "videos"));
            Assert.Contains(PublicData.Ad(lang), Section(html, "advertise"));
        }

        [Fact]
        public void Cache_is_filled_once_a_story_added_later_is_not_listed()
        {
            // Seed has already filled the cache, so this first request cannot be what loads it.
            var site = new Site("vi-VN");
            site.Get("/");
            var late = "Late" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (var db = Site.Db())
            {
                // Same shape as the seeded story, but inserted straight into the database after
                // the cache was filled.
                var story = new NEWS_REF { date = DateTime.Now, priority = 1, categoryId = 11, active = 1, userId = db.RelaxLogins.First(l => l.username == "admin").id };
                db.NEWS_REFs.InsertOnSubmit(story);
                // Submitted on its own first so story.id exists for the value row.
                db.SubmitChanges();
                db.NEWS_VALUEs.InsertOnSubmit(new NEWS_VALUE { newid = story.id, languagecode = 1, name = late });
                db.SubmitChanges();
            }
            var stories = Section(site.Get("/"), "stories");
            Assert.Contains(PublicData.Story(1), WebUtility.HtmlDecode(stories));
            // late holds only letters and hex digits, so this check needs no decoding.
            Assert.DoesNotContain(late, stories);
        }

        [Theory]
        [InlineData("Introduce", "lblTraining")]
        [InlineData("Policy", "lblPolicy")]
        [InlineData("FAQ", "lblFAQ")]
        [InlineData("Rules", "lblRule")]
        public void Static_page_shows_its_text_in_the_layout(string page, string key)
        {
            // Each static page renders inside the layout. Its div id is the action name and its
            // heading is the zh-CN resource text for key; the top-photo section shows the layout
            // is present in language 3.
            var html = WebUtility.HtmlDecode(new Site("zh-CN").Get("/Home/" + page));
            Assert.Contains("<div id=\"" + page + "\">", html);
            Assert.Contains("<h2>" + www.Controllers.Utility.GetResource.GetResouceValue("zh-CN", key) + "</h2>", html);
            Assert.Contains(PublicData.Comic(3), Section(html, "top-photo"));
        }

        /// <summary>
        /// Every field is filled. The detail holds an ampersand so the test can see how it is
        /// stored.
        /// </summary>
        static Dictionary<string, string> ContactForm(string name) => new Dictionary<string, string>
        {
            { "txtName", name }, { "txtCompany", "Công ty" }, { "txtAddress", "Hà Nội" }, { "txtTel", "0912345678" }, { "txtEmail", "khach@example.com" }, { "txtDetail", "Xin chào Tom & Jerry" }
        };

        static bool Saved(string name)
        {
            // A submitted message is stored as a CONTACT of type 2 with isanswer 0. The contacts
            // shown on the page are type 1.
            using (var db = Site.Db())
                return db.CONTACTs.Any(c => c.name == name && c.type == 2 && c.isanswer == 0);
        }

        [Fact]
        public void Contact_page_shows_the_site_contact_and_saves_the_message_as_a_question()
        {
            var site = new Site();
            var html = WebUtility.HtmlDecode(site.Get("/Home/Contact"));
            List<string> titles;
            using (var db = Site.Db())
                titles = db.CONTACTs.Where(c => c.type == 1 && c.active == 1).Select(c => c.title).ToList();
            // At least one active type-1 contact title must appear as an <h3>.
            Assert.Contains(titles, t => html.Contains("<h3>" + t + "</h3>"));

            var name = "Khach" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Posts the form back from the contact page just loaded; the visitor must stay on
            // /Home/Contact.
            site.Post(ContactForm(name));
            Assert.Equal("/Home/Contact", site.Path);
            Assert.True(Saved(name));
            string detail;
            using (var db = Site.Db())
                detail = db.CONTACTs.Single(c => c.name == name).detail;
            // The detail is stored HTML-encoded: "&" becomes "&amp;", and decoding gives back the
            // typed text.
            Assert.Contains("&amp;", detail);
            Assert.Equal("Xin chào Tom & Jerry", WebUtility.HtmlDecode(detail));
        }

        [Theory]
        [InlineData("txtName")]
        [InlineData("txtCompany")]
        [InlineData("txtAddress")]
        [InlineData("txtTel")]
        [InlineData("txtEmail")]
        [InlineData("txtDetail")]
        public void Contact_form_refuses_an_empty_field(string field)
        {
            var site = new Site();
            site.Get("/Home/Contact");
            var name = "Khach" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var form = ContactForm(name);
            // Blanking any one field must keep the visitor on the page and save nothing.
            form[field] = "";
            site.Post(form);
            Assert.Equal("/Home/Contact", site.Path);
            Assert.False(Saved(name));
        }

        [Theory]
        [InlineData("story", "/Home/List")]
        [InlineData("video", "/Home/ListVideo")]
        [InlineData("image", "/Home/ListPhoto")]
        public void Search_sends_the_visitor_to_the_list_of_what_they_typed(string rad, string list)
        {
            var cookies = new CookieContainer();
            // Sets the session to vi-VN first; the redirect takes cul=vi-VN from the session.
            Send(cookies, "/Home/vi_VN");
            var response = Send(cookies, "/Home/Search", new FormUrlEncodedContent(new Dictionary<string, string> { { "rad", rad }, { "txtSearch", " mèo " } }));
            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            // The typed text is trimmed and percent-encoded, so " mèo " becomes
            // keySearch=m%C3%A8o. Each radio value leads to its own list action.
            Assert.Equal(list + "?cul=vi-VN&keySearch=" + Uri.EscapeDataString("mèo"), response.Headers.Location.OriginalString);
        }

        /// <summary>A session that opens the back office first already has a language code: the Delete button on a category row deletes that language's copy.</summary>
        [Fact]
        public void Back_office_first_session_holds_the_browser_language_code()
        {
            var name = "Cat" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Login signs the vi-VN session into the back office without any visit to the public
            // site first.
            var site = new Site("vi-VN").Login();
            site.Get("/Admin/Category.aspx");
            // Insert, save a category called name, go back, then jump to the last grid page, where
            // the new row is expected.
            site.Post(new Dictionary<string, string>(), "lbtinsert1");
            site.Post(new Dictionary<string, string> { { "txtname", name }, { "txtKeyword", "kw" }, { "txtdecription", "mô tả" }, { "txtord", "5" }, { "chkactive", "on" } }, "lbtsave1");
            site.Post(new Dictionary<string, string>(), "lbtback1");
            site.Post(new Dictionary<string, string>(), "grid_Category", "Page$Last");
            // Rows are matched one <tr> at a time, non-greedily. First throws if the new category
            // is not on the last page.
            var row = System.Text.RegularExpressions.Regex.Matches(site.Html, "<tr>.*?</tr>", System.Text.RegularExpressions.RegexOptions.Singleline)
                .Cast<System.Text.RegularExpressions.Match>().Select(m => m.Value).First(r => r.Contains(name));
            // The row's control prefix plus lbtdelete names that row's delete button; for example,
            // grid_Category$ctl05$ gives grid_Category$ctl05$lbtdelete.
            site.Post(new Dictionary<string, string>(), System.Text.RegularExpressions.Regex.Match(row, @"grid_Category\$ctl\d+\$").Value + "lbtdelete");
            using (var db = Site.Db())
                Assert.False(db.CATEGORY_VALUEs.Any(v => v.name == name && v.languagecode == 1));
        }
    }
}
