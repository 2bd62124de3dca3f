/*
 * Tests the visitor-facing speaker pages and the rage comic and meme pages against data put in
 * through the back office. Two lazily built dictionaries, Kinds and Images, create the shared
 * stories and uploaded images once, on first use. Every test in the class then reads from them.
 * List tests fetch each page in one culture and check that only the matching category's or type's
 * items appear, in that language. The detail and download tests read the database to compare view
 * counts and the returned image bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The "speaker" pages (Home/AngleSaid*: list by category, scroll page, detail counting views) and rage comics / memes
    /// (Home/Ragecomic, Meme: list by category, image download). Data goes in through the back office (PostConfide, RageComic),
    /// i.e. through StoryController / RageComic_MemeController, and straight into the site's "News" / "Meme" cache.
    /// </summary>
    public class AngleSaidRageComicTests : IClassFixture<SitemapFixture>
    {
        static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==");

        /// <summary>One story (Vietnamese "name", English "name 2") for each category 16-19, added once for the whole class.</summary>
        static readonly Lazy<Dictionary<int, string>> Kinds = new Lazy<Dictionary<int, string>>(() =>
            Enumerable.Range(16, 4).ToDictionary(c => c, c =>
            {
                // Posts.Uid makes the name unique, so substring checks against the other
                // categories' names cannot collide.
                var name = Posts.Uid("noi" + c + "_");
                Posts.Add("/Admin/PostConfide.aspx", c.ToString(), name, 2);
                return name;
            }));

        static long Id(string name)
        {
            // Finds the story id from the value row whose name matches exactly. The English value
            // row ends in " 2", so it does not match.
            using (var db = Site.Db()) return Convert.ToInt64(db.NEWS_VALUEs.First(v => v.name == name).newid);
        }

        static long Views(long id)
        {
            // Reads the REF row's view counter; Convert.ToInt64 turns a null count into 0.
            using (var db = Site.Db()) return Convert.ToInt64(db.NEWS_REFs.Single(r => r.id == id).view);
        }

        [Theory]
        [InlineData("AngleSaidLove", "GetAngleSaidLoveDataContract", 16)]
        [InlineData("AngleSaidFamily", "GetAngleSaidFamilyDataContract", 17)]
        [InlineData("AngleSaidWorkplace", "GetAngleSaidWorkplaceDataContract", 18)]
        [InlineData("AngleSaidOffice", "AngleSaidOfficePartial", 18)]
        [InlineData("AngleSaidPregnancy", "GetAngleSaidPregnancyDataContract", 19)]
        public void Angle_said_list_shows_its_kinds_items_in_the_visitors_language(string page, string scroll, int category)
        {
            var names = Kinds.Value;
            var site = new Site();
            // The full page in English (through Site.Content) and the first page of its scroll
            // endpoint must both pass the same checks.
            foreach (var html in new[] { Site.Content(site.Get("/Home/" + page + "?cul=en-US")), site.Get("/Home/" + scroll + "?page=1") })
            {
                // With the closing </a> in the pattern, the Vietnamese name cannot match inside
                // the English one. For a story named X the list must hold >X 2</a> and not >X</a>.
                Assert.Contains(">" + names[category] + " 2</a>", html);
                Assert.DoesNotContain(">" + names[category] + "</a>", html);
                // The other categories' stories must not appear at all. AngleSaidOffice reuses
                // category 18, so it expects the workplace story.
                foreach (var other in names.Where(n => n.Key != category)) Assert.DoesNotContain(other.Value, html);
            }
            // Shared page: each category in its own section, in Vietnamese.
            var all = site.Get("/Home/AngleSaid?cul=vi-VN");
            // Each category has its own ul on the shared page, and the capture below is only that
            // list's inner HTML.
            var section = new Dictionary<int, string> { { 16, "love" }, { 17, "family" }, { 18, "workplace" }, { 19, "pregnancy" } }[category];
            Assert.Contains(">" + names[category] + "</a>", Regex.Match(all, "<ul id=\"" + section + "\">(.*?)</ul>", RegexOptions.Singleline).Groups[1].Value);
        }

        [Theory]
        [InlineData("AngleSaidDetail", 17)]
        [InlineData("AngleSaidPregnancyDetails", 19)]
        public void Angle_said_detail_counts_a_view(string action, int category)
        {
            var name = Kinds.Value[category];
            var id = Id(name);
            var before = Views(id);
            // The detail URL is action, culture, category, story id, then the name. In English the
            // heading shows the English value.
            var html = Site.Content(new Site().Get("/Home/" + action + "/en-US/" + category + "/" + id + "/" + name));
            Assert.Contains("<h2>" + name + " 2</h2>", html);
            // One visit must raise the stored count by exactly one.
            Assert.Equal(before + 1, Views(id));
        }

        /// <summary>The admin uploads a (visible) image of the given type on RageComic.aspx; returns its id.</summary>
        static long Upload(string type, string file)
        {
            var site = new Site().Login();
            site.Get("/Admin/RageComic.aspx");
            // lbtinsert1 opens the add form. The save then posts the chosen type, the active flag
            // and the image under fufile.
            site.Post(new Dictionary<string, string>(), "lbtinsert1");
            site.Post(new Dictionary<string, string> { { "ddlType", type }, { "chkactive", "on" } }, "lbtsave1", "", Tuple.Create("fufile", file, Png));
            Assert.Contains("alert('1 bản ghi đã được thêm thành công.')", site.Html);
            // Images are stored by their path under Images/RagComic, so the unique file name finds
            // exactly one row.
            using (var db = Site.Db()) return db.MEME_RAGCOMICs.Single(m => m.image == "Images/RagComic/" + file).id;
        }

        /// <summary>The class's rage comic (type 0) and meme (type 1), added once.</summary>
        static readonly Lazy<Dictionary<int, string>> Images = new Lazy<Dictionary<int, string>>(() =>
            new[] { 0, 1 }.ToDictionary(t => t, t =>
            {
                // A unique file name keeps the Single lookup in Upload unambiguous.
                var file = Posts.Uid("anhche" + t + "_") + ".png";
                Upload(t.ToString(), file);
                return file;
            }));

        /// <summary>Signed-in visitor (rage comic / meme lists are open only to signed-in visitors).</summary>
        static Visitor SignedIn()
        {
            var visitor = new Visitor();
            // Signs in through the google provider with a fresh account, since the lists need a
            // signed-in visitor.
            visitor.SignIn("google", Posts.Uid("khach"));
            return visitor;
        }

        [Theory]
        [InlineData("Ragecomic", "GetRagcomicDataContract", "ComicPartial", 0)]
        [InlineData("Meme", "GetMemeDataContract", "MemePartial", 1)]
        public void Rage_comic_and_meme_lists_show_their_kinds_images(string page, string scroll, string partial, int type)
        {
            var files = Images.Value;
            var visitor = SignedIn();
            // Each kind is checked in three views, all at page 1: the full page, the scroll
            // endpoint and the partial.
            foreach (var html in new[] { Site.Content(visitor.Html("/Home/" + page + "?cul=en-US")), visitor.Html("/Home/" + scroll + "?page=1"), visitor.Html("/Home/" + partial + "?page=1") })
            {
                Assert.Contains("src=\"/Images/RagComic/" + files[type] + "\"", html);
                // 1 - type picks the other kind. Type 0 must not show the meme's file, and type 1
                // must not show the rage comic's.
                Assert.DoesNotContain(files[1 - type], html);
            }
        }

        [Fact]
        public void Download_gives_the_visitor_the_image_and_a_390px_copy()
        {
            var file = Images.Value[1];
            long id;
            // The class's meme; its id drives both download endpoints.
            using (var db = Site.Db()) id = db.MEME_RAGCOMICs.Single(m => m.image == "Images/RagComic/" + file).id;
            var visitor = SignedIn();

            // Meme with an id returns the stored file unchanged, so the body must equal the
            // uploaded bytes.
            var original = visitor.Send(HttpMethod.Post, "/Home/Meme?id=" + id, new Dictionary<string, string>());
            Assert.Equal(HttpStatusCode.OK, original.StatusCode);
            Assert.Equal("image/png", original.Content.Headers.ContentType.MediaType);
            Assert.Equal(Png, original.Content.ReadAsByteArrayAsync().Result);

            var small = visitor.Send(HttpMethod.Post, "/Home/DownLoadFile?id=" + id, new Dictionary<string, string>());
            Assert.Equal(HttpStatusCode.OK, small.StatusCode);
            Assert.Equal("image/png", small.Content.Headers.ContentType.MediaType);
            var bytes = small.Content.ReadAsByteArrayAsync().Result;
            // PNG signature, then the width in the IHDR chunk (bytes 16-19).
            Assert.Equal(Png.Take(8), bytes.Take(8));
            // The width is a big-endian 32-bit number. 390 arrives as the bytes 0, 0, 1, 134, and
            // (1 << 8) | 134 gives 390.
            Assert.Equal(390, (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19]);
            // Removes the resized copy the download left under Content/DownFile, named after the
            // id with new.png appended.
            File.Delete(Path.Combine(Site.WwwDir, "Content", "DownFile", id + "new.png"));
        }
    }
}
