/*
 * Checks the public news, photo and video lists and detail pages against items created through
 * StoryController, PhotoController and VideoController, run on the site. Each item gets a
 * language-1 row carrying the category and a language-2 row whose name ends in "en". A vi-VN page
 * must therefore show the name and never the English one. After adding items a test calls
 * Posts.Refresh for the kind and category, then reads pages through a Site session. It extracts
 * the #list block, the view counter and the <h2> heading. Names come from Posts.Uid, so each test
 * matches only its own items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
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
    /// Public news, photo and video pages (issue 9): data added through the business classes into the running site's database,
    /// then the site's cache is refreshed with the "Làm mới" button of the review page (Brower*.aspx).
    /// </summary>
    public class NewsPhotoVideoTests
    {
        /// <summary>Adds a visible story (news), with Vietnamese name and English name+"en".</summary>
        static long Story(long category, string name) => Site.OnSite(() => new StoryController()).Add(new List<RelaxStoryDataContract>
        {
            new RelaxStoryDataContract { Date = DateTime.Now, CategoryId = category, Active = 1, Userid = 1, Image = "/Images/" + name + ".png",
                Name = name, Tag = name, Keyword = "kw", Decription = "mô tả", Detail = "<p>nội dung " + name + "</p>", Languagecode = 1 },
            new RelaxStoryDataContract { Name = name + "en", Tag = name, Keyword = "kw", Decription = "desc", Detail = "<p>" + name + "</p>", Languagecode = 2 }
        });

        /// <summary>
        /// Returns the new photo's id. Its image path is relative, not rooted at /, which the
        /// picture test depends on.
        /// </summary>
        static long Photo(long category, string name) => Site.OnSite(() => new PhotoController()).Add(new List<RelaxPhotoDataContract>
        {
            new RelaxPhotoDataContract { Date = DateTime.Now, CategoryId = category, Active = 1, Userid = 1, Name = name, Tag = name, Image = "Images/ImgComic/" + name + ".png", Languagecode = 1 },
            new RelaxPhotoDataContract { Name = name + "en", Tag = name, Image = "Images/ImgComic/" + name + ".png", Languagecode = 2 }
        });

        /// <summary>
        /// Videos always go to category 8. The language-1 code is a full watch link ending in the
        /// name.
        /// </summary>
        static long Video(string name) => Site.OnSite(() => new VideoController()).Add(new List<RelaxVideoDataContract>
        {
            new RelaxVideoDataContract { Date = DateTime.Now, CategoryId = 8, Active = 1, Userid = 1, Name = name, Tag = name, Code = "https://www.youtube.com/watch?v=" + name, Languagecode = 1 },
            new RelaxVideoDataContract { Name = name + "en", Tag = name, Code = name, Languagecode = 2 }
        });

        /// <summary>The page's main list (#list).</summary>
        static string List(string html) => Regex.Match(html, "<div id=\"list\">(.*?)</div>", RegexOptions.Singleline).Groups[1].Value;

        /// <summary>
        /// int.Parse throws FormatException when the page has no views span, because the group is
        /// then empty.
        /// </summary>
        static int Views(string html) => int.Parse(Regex.Match(html, "<span id=\"views\">(\\d+)</span>").Groups[1].Value);

        /// <summary>
        /// Reads the first &lt;h2&gt; in the part Site.Content returns, HTML-decoded; it is empty
        /// when there is none.
        /// </summary>
        static string Heading(string html) => WebUtility.HtmlDecode(Regex.Match(Site.Content(html), "<h2>(.*?)</h2>").Groups[1].Value);

        [Fact]
        public void News_lists_hot_and_all_news_of_the_language_and_a_detail_counts_views()
        {
            var hot = Posts.Uid("hot");
            var tech = Posts.Uid("tech");
            // Uses categories 9, 10 and 11: HotNews must list only 9, and News must list 9 and 10
            // but not 11.
            var hotId = Story(9, hot);
            Story(10, tech);
            var love = Posts.Uid("love");
            Story(11, love);
            Posts.Refresh("Confide", "9");
            var site = new Site();

            var hotList = List(site.Get("/Home/HotNews?cul=vi-VN"));
            // Appending "<" requires the name to end at a tag, so the English name+"en" cannot
            // match.
            Assert.Contains(hot + "<", hotList);
            Assert.DoesNotContain(hot + "en", hotList);
            Assert.DoesNotContain(tech, hotList);

            var all = List(site.Get("/Home/News?cul=vi-VN"));
            Assert.Contains(hot + "<", all);
            Assert.Contains(tech + "<", all);
            Assert.DoesNotContain(love, all);

            // Asking for the same detail again must show one more view. The en-US URL with the
            // same id must show the English name.
            var first = Views(site.Get("/Home/NewsDetail/vi-VN/9/" + hotId + "/" + hot));
            Assert.Contains("nội dung " + hot, site.Html);
            Assert.Equal(hot, Heading(site.Html));
            // The related list must hold a link carrying this story's name.
            Assert.Contains(">" + hot + "<", Regex.Match(site.Html, "<ul id=\"related\">.*?</ul>", RegexOptions.Singleline).Value);
            Assert.Equal(first + 1, Views(site.Get("/Home/NewsDetail/vi-VN/9/" + hotId + "/" + hot)));
            Assert.Equal(hot + "en", Heading(site.Get("/Home/NewsDetail/en-US/9/" + hotId + "/" + hot)));
        }

        [Fact]
        public void Photos_list_by_category_and_language_detail_counts_views_back_next_and_search()
        {
            var older = Posts.Uid("comic");
            var newer = Posts.Uid("comic");
            var sexy = Posts.Uid("sexy");
            // older is added before newer: Next from newer must reach older, and Back from older
            // must reach newer.
            var olderId = Photo(6, older);
            var newerId = Photo(6, newer);
            Photo(7, sexy);
            Posts.Refresh("Photo", "6");
            var site = new Site();

            var comic = List(site.Get("/Home/PhotoComic?cul=vi-VN"));
            Assert.Contains(newer + "<", comic);
            Assert.DoesNotContain(newer + "en", comic);
            Assert.DoesNotContain(sexy, comic);
            Assert.Contains(newer + "<", List(site.Get("/Home/Photo?cul=vi-VN")));
            var sexyList = List(site.Get("/Home/PhotoSexy?cul=vi-VN"));
            Assert.Contains(sexy + "<", sexyList);
            Assert.DoesNotContain(newer, sexyList);

            var first = Views(site.Get("/Home/PhotoDetail/vi-VN/" + newerId + "/" + newer));
            Assert.Equal(newer, Heading(site.Html));
            Assert.Equal(first + 1, Views(site.Get("/Home/PhotoDetail/vi-VN/" + newerId + "/" + newer)));

            Assert.Equal(older, Heading(site.Get("/Home/Next/vi-VN/" + newerId + "/" + newer)));
            Assert.Equal(newer, Heading(site.Get("/Home/Back/vi-VN/" + olderId + "/" + older)));

            // Search ignores case, so the upper-cased name still finds the photo. An empty
            // keySearch lists nothing.
            Assert.Contains(older + "<", List(site.Get("/Home/ListPhoto?cul=vi-VN&keySearch=" + older.ToUpper())));
            Assert.DoesNotContain("<li>", List(site.Get("/Home/ListPhoto?cul=vi-VN&keySearch=")));
        }

        [Fact]
        public void Videos_list_of_the_language_detail_plays_code_counts_views_back_next_and_search()
        {
            var older = Posts.Uid("video");
            var newer = Posts.Uid("video");
            var olderId = Video(older);
            var newerId = Video(newer);
            Posts.Refresh("Video", "8");
            var site = new Site();

            foreach (var page in new[] { "/Home/Video?cul=vi-VN", "/Home/Videos?cul=vi-VN" })
            {
                var list = List(site.Get(page));
                Assert.Contains(newer + "<", list);
                Assert.DoesNotContain(newer + "en", list);
            }

            var first = Views(site.Get("/Home/VideoDetail/vi-VN/" + newerId + "/" + newer));
            Assert.Equal(newer, Heading(site.Html));
            // The detail plays the stored link in its embed form, ending in the name and a closing
            // quote.
            Assert.Contains("https://www.youtube.com/embed/" + newer + "\"", site.Html);
            Assert.Equal(first + 1, Views(site.Get("/Home/VideoDetail/vi-VN/" + newerId + "/" + newer)));

            Assert.Equal(older, Heading(site.Get("/Home/VideoNext/vi-VN/" + newerId + "/" + newer)));
            Assert.Equal(newer, Heading(site.Get("/Home/VideoBack/vi-VN/" + olderId + "/" + older)));

            Assert.Contains(older + "<", List(site.Get("/Home/ListVideo?cul=vi-VN&keySearch=" + older)));
            Assert.DoesNotContain("<li>", List(site.Get("/Home/ListVideo?cul=vi-VN&keySearch=")));
        }

        [Fact]
        public void Picture_stored_relative_to_the_site_root_and_the_logo_load_on_list_and_detail_pages()
        {
            var name = Posts.Uid("pic");
            // Writes a small file where the relative image path points, so the picture request has
            // a file to serve.
            File.WriteAllBytes(Path.Combine(Site.WwwDir, "Images", "ImgComic", name + ".png"), new byte[] { 0x89, 0x50, 0x4E, 0x47 });
            var id = Photo(6, name);
            Posts.Refresh("Photo", "6");
            var site = new Site();
            foreach (var page in new[] { "/Home/Photo?cul=vi-VN", "/Home/PhotoDetail/vi-VN/" + id + "/" + name })
            {
                // Each src is resolved against the page's own URL, as a browser does. A src
                // relative to the page would resolve differently on /Home/Photo and on
                // /Home/PhotoDetail/vi-VN/{id}/{name}.
                var picture = Regex.Match(site.Get(page), "<img src=\"([^\"]*" + name + "\\.png)\"").Groups[1].Value;
                var logo = Regex.Match(site.Html, "<a href=\"/\"><img src=\"([^\"]+)\"").Groups[1].Value;
                Assert.EndsWith("Logo.gif", logo);
                foreach (var src in new[] { picture, logo })
                    new Site().Get(new Uri(new Uri(Site.Url + site.Path), src).PathAndQuery);
            }
        }

        [Theory]
        [InlineData("PhotoSexy", "GetPhotoSexyDataContract")]
        [InlineData("Video", "GetVideooDataContract")]
        public void First_page_and_next_page_share_no_item(string list, string next)
        {
            // Adds 21 new items so page 2 has items for the NotEmpty check.
            for (var i = 0; i < 21; i++)
                if (list == "Video") Video(Posts.Uid("video"));
                else Photo(7, Posts.Uid("sexy"));
            Posts.Refresh(list == "Video" ? "Video" : "Photo", list == "Video" ? "8" : "7");
            var site = new Site();
            // Takes ids from detail links; for example, /PhotoDetail/vi-VN/123/ gives 123.
            Func<string, List<string>> ids = html => Regex.Matches(html, "/(?:PhotoDetail|VideoDetail)/[^/]+/(\\d+)/").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            var first = ids(List(site.Get("/Home/" + list + "?cul=vi-VN")));
            // The next-page action takes only page and relies on the session. None of its ids may
            // repeat one from the first page.
            var second = ids(site.Get("/Home/" + next + "?page=2"));
            Assert.NotEmpty(second);
            Assert.Empty(first.Intersect(second));
        }

        /// <summary>The next pages (Get*DataContract) return the list of the right category, in the session's language.</summary>
        [Theory]
        [InlineData("GetHotNewsDataContract", "Confide", 9, 10)]
        [InlineData("GetNewsDataContract", "Confide", 10, 11)]
        [InlineData("GetPhotoDataContract", "Photo", 6, 7)]
        [InlineData("GetPhotoSexyDataContract", "Photo", 7, 6)]
        [InlineData("GetVideooDataContract", "Video", 8, 0)]
        public void Next_pages_hold_the_category_of_the_list(string action, string kind, int category, int other)
        {
            var name = Posts.Uid("page");
            var otherName = Posts.Uid("other");
            // Picks the adder for the kind. Videos ignore the category, and other = 0 means no
            // second item is added.
            Func<int, string, long> add = kind == "Confide" ? (c, n) => Story(c, n) : kind == "Photo" ? (c, n) => Photo(c, n) : (Func<int, string, long>)((c, n) => Video(n));
            add(category, name);
            if (other > 0) add(other, otherName);
            Posts.Refresh(kind, category.ToString());
            var site = new Site();
            // Sets the session language to vi-VN, since the paging actions carry no cul.
            site.Get("/Home/Index?cul=vi-VN");

            var page = site.Get("/Home/" + action + "?page=1");
            Assert.Contains(name + "<", page);
            Assert.DoesNotContain(name + "en", page);
            Assert.DoesNotContain(otherName, page);
            // The item must be on page 1 only, not again on page 2.
            Assert.DoesNotContain(name, site.Get("/Home/" + action + "?page=2"));
        }
    }
}
