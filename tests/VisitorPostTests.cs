/*
 * Drives the public site's visitor post pages over HTTP, then reads the database directly to check
 * what each post left behind. A visitor is signed in first and its login id is read from
 * RelaxLogins. Each theory posts a form, with a file when the page takes one, and looks the post
 * up by its name through Saved, which joins the value table to the reference table of that post
 * kind. The tests share the site's database and image folder, so each post gets a name from
 * Posts.Uid and the checks look only for that name, never at row counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Signed-in visitor posts on the public site (Home/PostImage, PostVideo, PostVide, PostStory, PostAngleSaid, PostNews):
    /// the post awaits review (active 2) under the visitor's name; the number of posts is limited in the visitor's session.
    /// </summary>
    public class VisitorPostTests
    {
        static readonly byte[] Png = { 0x89, 0x50, 0x4E, 0x47 };

        /// <summary>New visitor signed in through the stand-in provider; returns the visitor's login id.</summary>
        static long SignedIn(Visitor visitor)
        {
            var name = Posts.Uid("khach");
            // The sign-in must end on /Home/Post. Single then fails the test if the sign-in left
            // no login row for the name, or more than one.
            Assert.Equal("/Home/Post", visitor.SignIn("google", name));
            using (var db = Site.Db()) return db.RelaxLogins.Single(l => l.username == name).id;
        }

        /// <summary>(active, categoryId, userId, video code or image) of the post named "name" in the post type's table.</summary>
        static Tuple<int, long?, long?, string> Saved(string kind, string name)
        {
            using (var db = Site.Db())
            {
                // Any kind other than photo or video falls through to the news tables, which the
                // story, angle-said and news pages all use. There, categoryId is cast to long? so
                // all three branches yield the same tuple type. SingleOrDefault gives null when no
                // post has the name, which the refusal tests rely on, and throws if two posts do.
                if (kind == "photo")
                    return db.PHOTO_VALUEs.Where(v => v.name == name).Join(db.PHOTO_REFs, v => v.photoid, r => r.id, (v, r) => Tuple.Create(r.active, r.categoryId, r.userId, v.image)).SingleOrDefault();
                if (kind == "video")
                    return db.VIDEO_VALUEs.Where(v => v.name == name).Join(db.VIDEO_REFs, v => v.videoid, r => r.id, (v, r) => Tuple.Create(r.active, r.categoryId, r.userId, v.link)).SingleOrDefault();
                return db.NEWS_VALUEs.Where(v => v.name == name).Join(db.NEWS_REFs, v => v.newid, r => r.id, (v, r) => Tuple.Create(r.active, (long?)r.categoryId, r.userId, r.image)).SingleOrDefault();
            }
        }

        [Theory]
        [InlineData("PostImage", "photo", "Typeimage", "7", "fuImage", null)]
        [InlineData("PostVideo", "video", null, "8", null, "dQw4w9WgXcQ")]
        [InlineData("PostVide", "photo", null, "6", null, "https://img.youtube.com/vi/dQw4w9WgXcQ/maxresdefault.jpg")]
        [InlineData("PostStory", "story", "StoryType", "14", "fufile", null)]
        [InlineData("PostAngleSaid", "story", "AngleSaidType", "18", "fufile", null)]
        [InlineData("PostNews", "story", "NewsType", "10", "fufile", null)]
        public void Signed_in_visitor_posts_and_the_post_waits_for_approval(string page, string kind, string typeField, string category, string fileField, string code)
        {
            var visitor = new Visitor();
            var userId = SignedIn(visitor);
            var name = Posts.Uid("bai");
            var form = new Dictionary<string, string>
            {
                { "txtName", name }, { "txtSummary", "tóm tắt" },
                // YouTube code with parameters after '&': only the code is kept.
                { "txtVideo", "dQw4w9WgXcQ&t=5" }, { "txtUrl", "https://www.youtube.com/watch?v=dQw4w9WgXcQ" }
            };
            // Only pages with a type selector are sent a category. For PostVideo and PostVide the
            // expected 8 or 6 is still asserted below, so the page must set that category itself.
            if (typeField != null) form[typeField] = category;
            // HTML content only on the article pages ([ValidateInput(false)]).
            if (fileField == "fufile") form["txtdetail"] = "<p>nội dung</p>";
            // The file is null for the two video pages, which get their content from txtVideo or
            // txtUrl instead.
            var file = fileField == null ? null : Tuple.Create(fileField, "anh.png", Png);
            var response = visitor.Send(HttpMethod.Post, "/Home/" + page, form, file);
            Assert.True(response.StatusCode == HttpStatusCode.OK, response.Content.ReadAsStringAsync().Result);

            var saved = Saved(kind, name);
            Assert.NotNull(saved);
            // Item1 is active, and 2 marks a post awaiting review.
            Assert.Equal(2, saved.Item1);
            Assert.Equal(long.Parse(category), saved.Item2);
            Assert.Equal(userId, saved.Item3);
            // With a code, Item4 must match it exactly: PostVideo expects dQw4w9WgXcQ although
            // txtVideo sent dQw4w9WgXcQ&t=5. Without a code, Item4 is an image path under the site
            // root, and the file must exist there.
            if (code != null) Assert.Equal(code, saved.Item4);
            else Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Site.WwwDir, saved.Item4)), saved.Item4);
        }

        static Dictionary<string, string> Form(string name)
        {
            // Every page's type field is filled at once, so one form serves each page in the tests
            // below; a page ignores the fields it does not read.
            return new Dictionary<string, string> { { "txtName", name }, { "Typeimage", "6" }, { "StoryType", "11" }, { "AngleSaidType", "16" }, { "NewsType", "9" }, { "txtSummary", "t" }, { "txtdetail", "d" } };
        }

        [Theory]
        [InlineData("PostImage", "photo")]
        [InlineData("PostStory", "story")]
        [InlineData("PostAngleSaid", "story")]
        [InlineData("PostNews", "story")]
        public void Second_post_within_a_minute_is_refused_by_the_server_whatever_cookies_the_browser_keeps(string page, string kind)
        {
            string second = null, html = null;
            // There are at most three tries. second and html keep the values of the last try, so
            // the assertions still run even if every try crossed a minute boundary.
            for (var tries = 0; tries < 3; tries++)
            {
                var visitor = new Visitor();
                SignedIn(visitor);
                // The two posts fall in the same minute of the clock.
                if (DateTime.Now.Second > 40) System.Threading.Thread.Sleep((61 - DateTime.Now.Second) * 1000);
                // start is taken after any wait. For example, 10:05:12 and an answer at 10:05:14
                // give the same yyyyMMddHHmm string, so the loop ends.
                var start = DateTime.Now;
                var first = Posts.Uid("bai");
                visitor.Send(HttpMethod.Post, "/Home/" + page, Form(first), Tuple.Create("fufile", "anh.png", Png));
                // The first post must be saved, or refusing the second would prove nothing.
                Assert.NotNull(Saved(kind, first));
                // The browser keeps only the session cookie.
                foreach (Cookie c in visitor.Cookies.GetCookies(new Uri(Site.Url)))
                    if (c.Name != "ASP.NET_SessionId") c.Expired = true;
                second = Posts.Uid("bai");
                html = visitor.Send(HttpMethod.Post, "/Home/" + page, Form(second), Tuple.Create("fufile", "anh.png", Png)).Content.ReadAsStringAsync().Result;
                // A slow answer can carry the second post into the next minute, where it is allowed: try again with a new visitor.
                if (DateTime.Now.ToString("yyyyMMddHHmm") == start.ToString("yyyyMMddHHmm")) break;
            }
            // A refusal shows as the message paragraph, and no row is saved under the second name.
            Assert.Contains("<p id=\"message\">", html);
            Assert.Null(Saved(kind, second));
        }

        [Theory]
        [InlineData("PostImage", "photo")]
        [InlineData("PostStory", "story")]
        [InlineData("PostNews", "story")]
        public void Vector_picture_is_refused(string page, string kind)
        {
            // Only .jpg .jpeg .png .gif .bmp pictures are stored under the site.
            var visitor = new Visitor();
            SignedIn(visitor);
            var name = Posts.Uid("bai");
            // The picture is a well-formed SVG, so it differs from the allowed pictures only in
            // its type.
            var svg = System.Text.Encoding.UTF8.GetBytes("<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"1\" height=\"1\"/>");
            var html = visitor.Send(HttpMethod.Post, "/Home/" + page, Form(name), Tuple.Create("fufile", "anh.svg", svg)).Content.ReadAsStringAsync().Result;
            Assert.Contains("<p id=\"message\">", html);
            Assert.Null(Saved(kind, name));
        }

        [Fact]
        public void Send_saves_the_visitors_question()
        {
            var name = Posts.Uid("hoi");
            // The answer's location must be /Home/Contact, and the question must then be stored in
            // CONTACTs with txtContents as its detail.
            Assert.Equal("/Home/Contact", Visitor.Location(new Visitor().Send(HttpMethod.Post, "/Home/Send", new Dictionary<string, string>
            {
                { "txtName", name }, { "txtEmail", "khach@relax.vn" }, { "txtMobile", "0900" }, { "txtTitle", "Hỏi" }, { "txtContents", "Noi dung" }
            })));
            using (var db = Site.Db()) Assert.Equal("Noi dung", db.CONTACTs.Single(c => c.name == name).detail);
        }
    }
}
