/*
 * Tests the public story pages against a live site. Stories are written straight into its
 * database, then the rendered HTML is checked. Each test inserts approved stories through Insert
 * with unique names from Posts.Uid, calls Posts.Refresh, and then requests or posts pages through
 * a Site instance. Assertions match a content row by "name language". The Vietnamese pages must
 * show the language 1 row and the en-US pages the language 2 row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using www.Models;
using Xunit;

namespace Tests
{
    /// <summary>Public story pages: list per category (and scroll page), detail counting views, story search (Home/List).</summary>
    public class StoryTests
    {
        /// <summary>Approved story, written straight into the site's database: one content row per language ("name language"); returns its id.</summary>
        static long Insert(int category, string name, DateTime date, params int[] languages)
        {
            using (var db = Site.Db())
            {
                // The story row needs an owning login, so a fresh one is created per story.
                var login = new RelaxLogin { username = Posts.Uid("khach"), password = "", role = 3, active = 1 };
                db.RelaxLogins.InsertOnSubmit(login);
                // Submitting here assigns login.id, which the story row below copies into userId.
                db.SubmitChanges();
                var r = new NEWS_REF { date = date, priority = 1, image = "Images/News/" + name + ".png", categoryId = category, isdefault = 0, active = 1, userId = login.id, view = 0, report = 0, userbrower = 0 };
                db.NEWS_REFs.InsertOnSubmit(r);
                // Submitting assigns r.id before the content rows reference it through newid.
                db.SubmitChanges();
                foreach (var language in languages)
                    db.NEWS_VALUEs.InsertOnSubmit(new NEWS_VALUE { newid = r.id, languagecode = language, name = name + " " + language, tag = name, keyword = "kw" + name, decription = "mô tả", detail = "nội dung " + name });
                db.SubmitChanges();
                return r.id;
            }
        }

        /// <summary>One story (Vietnamese and English) for each category 11-15, added once for the whole class.</summary>
        static readonly Lazy<Dictionary<int, string>> Kinds = new Lazy<Dictionary<int, string>>(() =>
        {
            // Range(11, 5) yields categories 11 through 15, each mapped to its own unique story
            // name.
            var names = Enumerable.Range(11, 5).ToDictionary(c => c, c => Posts.Uid("truyen" + c + "_"));
            foreach (var kind in names) Insert(kind.Key, kind.Value, DateTime.Now, 1, 2);
            Posts.Refresh("Confide", "11");
            return names;
        });

        [Theory]
        [InlineData("StoryLove", "GetStoryLoveDataContract", 11)]
        [InlineData("StoryShort", "GetStoryShortDataContract", 12)]
        [InlineData("StoryComic", "GetStoryComicDataContract", 13)]
        [InlineData("StoryVova", "GetStoryVovaDataContract", 14)]
        [InlineData("StoryGhost", "GetStoryGhostDataContract", 15)]
        public void Story_list_shows_its_kinds_stories_in_the_visitors_language(string page, string scroll, int category)
        {
            var names = Kinds.Value;
            var site = new Site();
            // Each kind is checked twice: in the full en-US page, cut down by Site.Content, and in
            // the raw scroll response for page 1. Both must show only the language 2 row of this
            // category and nothing from the other four.
            foreach (var html in new[] { Site.Content(site.Get("/Home/" + page + "?cul=en-US")), site.Get("/Home/" + scroll + "?page=1") })
            {
                Assert.Contains(names[category] + " 2", html);
                Assert.DoesNotContain(names[category] + " 1", html);
                foreach (var other in names.Where(n => n.Key != category)) Assert.DoesNotContain(other.Value, html);
            }
        }

        [Fact]
        public void Story_page_puts_each_kind_in_its_section()
        {
            var names = Kinds.Value;
            var html = new Site().Get("/Home/Story?cul=vi-VN");
            // Singleline lets the pattern span line breaks, and the lazy group stops at the first
            // closing ul. A missing section gives an empty string, so the Contains checks below
            // fail instead of throwing.
            Func<string, string> section = id => Regex.Match(html, "<ul id=\"" + id + "\">(.*?)</ul>", RegexOptions.Singleline).Groups[1].Value;
            Assert.Contains(names[11] + " 1", section("love"));
            Assert.Contains(names[12] + " 1", section("short"));
            Assert.Contains(names[13] + " 1", section("comic"));
            // Categories 14 and 15 share the same "vova-ghost" section.
            Assert.Contains(names[14] + " 1", section("vova-ghost"));
            Assert.Contains(names[15] + " 1", section("vova-ghost"));
            // The vi-VN page must carry no language 2 row at all.
            Assert.DoesNotContain(names[11] + " 2", html);
        }

        [Theory]
        [InlineData("StoryDetail")]
        [InlineData("Details")]
        public void Story_detail_counts_a_view(string action)
        {
            var name = Posts.Uid("chitiet");
            var id = Insert(12, name, DateTime.Now, 1);
            Posts.Refresh("Confide", "11");
            var site = new Site();
            // The first visit only counts a view. Its response is discarded, and the second one is
            // checked.
            site.Get("/Home/" + action + "/vi-VN/12/" + id + "/" + name);
            var html = Site.Content(site.Get("/Home/" + action + "/vi-VN/12/" + id + "/" + name));
            Assert.Contains(name + " 1", html);
            // The view count starts at 0, so two visits must show 2, both on the page and in the
            // stored row.
            Assert.Contains("<span id=\"views\">2</span>", html);
            using (var db = Site.Db()) Assert.Equal(2, db.NEWS_REFs.Single(r => r.id == id).view);
        }

        /// <summary>
        /// The story is dated 10 March at 10:00. It is still found when the range ends on the 10th,
        /// so the end date covers that whole day. A range from the 11th misses it, as does one with
        /// only an end of the 9th. Two empty bounds find it.
        /// </summary>
        [Theory]
        [InlineData("1971-03-01", "1971-03-10", true)]
        [InlineData("1971-03-10", "1971-03-10", true)]
        [InlineData("1971-03-11", "1971-04-30", false)]
        [InlineData("", "1971-03-09", false)]
        [InlineData("", "", true)]
        public void List_finds_stories_by_date_range(string from, string to, bool found)
        {
            var name = Posts.Uid("ngay");
            Insert(13, name, new DateTime(1971, 3, 10, 10, 0, 0), 1);
            Posts.Refresh("Confide", "11");
            var site = new Site();
            // The Vietnamese List page is loaded before the search form is posted.
            site.Get("/Home/List?cul=vi-VN");
            site.Post(Posts.F("typeKey", "dateStory", "orderby", "dateStory", "dateFrom", from, "dateTo", to));
            var list = Regex.Match(site.Html, "<ul id=\"found\">(.*?)</ul>", RegexOptions.Singleline).Groups[1].Value;
            Assert.Equal(found, list.Contains(name + " 1"));
        }

        [Theory]
        [InlineData("Title", "")]
        [InlineData("Contents", "nội dung ")]
        [InlineData("Keyword", "kw")]
        public void List_finds_stories_by_name_or_the_chosen_field_whatever_the_case(string field, string prefix)
        {
            var name = Posts.Uid("tim");
            Insert(11, name, DateTime.Now, 1, 2);
            Posts.Refresh("Confide", "11");
            var site = new Site();
            // The name is sent upper-cased yet still matches the stored lower-case text, so the
            // search ignores case. Only the Vietnamese row is listed.
            var list = Regex.Match(site.Get("/Home/List?cul=vi-VN&keySearch=" + name.ToUpper()), "<ul id=\"found\">(.*?)</ul>", RegexOptions.Singleline).Groups[1].Value;
            Assert.Contains(name + " 1", list);
            Assert.DoesNotContain(name + " 2", list);
            // Each field is searched with text as stored in it. For example, Contents holds "nội
            // dung " + name and Keyword holds "kw" + name.
            site.Post(Posts.F("orderby", field, "keySearch", prefix + name));
            list = Regex.Match(site.Html, "<ul id=\"found\">(.*?)</ul>", RegexOptions.Singleline).Groups[1].Value;
            Assert.Contains(name + " 1", list);
        }
    }
}
