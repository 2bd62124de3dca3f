/*
 * Exercises the review pages where staff approve or delete visitor posts, and the admin pages that
 * list what a chosen staff member approved. Pending writes a pending photo, video or story
 * straight into the database. Opened drives a fresh admin session to that post's detail, Save
 * approves it, and Approve chains the two. State and Exists read the database back, so tests can
 * check the active flag, the approver and whether the value row survived. Several tests keep two
 * sessions open at once to show that each one acts on the post it opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using www.Models;
using Xunit;

namespace Tests
{
    /// <summary>Brower* (staff review visitor posts) and Brower*Admin (admin views the posts a staff member approved).</summary>
    public class BrowerTests : IClassFixture<SitemapFixture>
    {
        /// <summary>Visitor post awaiting review (Active 2), written straight into the site's database; returns its id.</summary>
        static long Pending(string kind, int category, string name, long language = 1)
        {
            using (var db = Site.Db())
            {
                // Each pending post gets its own visitor login with role 3, and that login's id
                // becomes the post's userId.
                var login = new RelaxLogin { username = Posts.Uid("khach"), password = "", role = 3, active = 1 };
                db.RelaxLogins.InsertOnSubmit(login);
                // Submitted at once so login.id holds the generated key before the REF row uses
                // it.
                db.SubmitChanges();
                long id;
                if (kind == "Photo")
                {
                    // Active 2 marks the photo as waiting for review, and userbrower 0 means no
                    // approver yet. The REF row is submitted before its value row so r.id is
                    // known.
                    var r = new PHOTO_REF { date = DateTime.Now, priority = 1, categoryId = category, isdefault = 0, active = 2, userId = login.id, view = 0, userbrower = 0, type = 0 };
                    db.PHOTO_REFs.InsertOnSubmit(r);
                    db.SubmitChanges();
                    // The assignment inside the initializer also stores the REF id as the method's
                    // result. Photos and videos always get language 1.
                    db.PHOTO_VALUEs.InsertOnSubmit(new PHOTO_VALUE { photoid = id = r.id, languagecode = 1, name = name, tag = name, image = "Images/ImgComic/" + name + ".png", detail = "", report = 0 });
                }
                else if (kind == "Video")
                {
                    var r = new VIDEO_REF { date = DateTime.Now, priority = 1, categoryId = category, isdefault = 0, active = 2, userId = login.id, view = 0, userbrower = 0 };
                    db.VIDEO_REFs.InsertOnSubmit(r);
                    db.SubmitChanges();
                    db.VIDEO_VALUEs.InsertOnSubmit(new VIDEO_VALUE { videoid = id = r.id, languagecode = 1, name = name, tag = name, link = "abc", report = 0 });
                }
                else
                {
                    // Stories keep the image path on the REF row rather than the value row, and
                    // use the language the caller passed.
                    var r = new NEWS_REF { date = DateTime.Now, priority = 1, image = "Images/News/" + name + ".png", categoryId = category, isdefault = 0, active = 2, userId = login.id, view = 0, report = 0, userbrower = 0 };
                    db.NEWS_REFs.InsertOnSubmit(r);
                    db.SubmitChanges();
                    db.NEWS_VALUEs.InsertOnSubmit(new NEWS_VALUE { newid = id = r.id, languagecode = language, name = name, tag = name, keyword = "kw", decription = "mô tả", detail = "nội dung" });
                }
                // Writes whichever value row was queued above.
                db.SubmitChanges();
                return id;
            }
        }

        static Tuple<int, long?> State(string kind, long id)
        {
            using (var db = Site.Db())
            {
                // Returns (active, userbrower); Single fails the test if the REF row is missing.
                if (kind == "Photo") return db.PHOTO_REFs.Where(r => r.id == id).Select(r => Tuple.Create(r.active, r.userbrower)).Single();
                if (kind == "Video") return db.VIDEO_REFs.Where(r => r.id == id).Select(r => Tuple.Create(r.active, r.userbrower)).Single();
                return db.NEWS_REFs.Where(r => r.id == id).Select(r => Tuple.Create(r.active, r.userbrower)).Single();
            }
        }

        /// <summary>The admin (login 1) opens the review page of the post type, refreshes the pending list, opens the post's detail, then approves it.</summary>
        static Site Approve(string kind, string category, string name, string language = "1")
        {
            return Save(Opened(kind, category, name, language), kind, category, name, language);
        }

        /// <summary>A new admin session on Brower{page}.aspx (staff: the staff member chosen on the Admin pages) with the post's detail opened.</summary>
        static Site Opened(string page, string category, string name, string language = "1", string staff = null)
        {
            // The same drop-down values go with every postback, so the page keeps its category and
            // language filters.
            var keep = Posts.F("ddlCategory1", category, "ddlLanguage", language);
            var site = new Site().Login();
            site.Get("/Admin/Brower" + page + ".aspx");
            // On the Admin pages the staff drop-down is chosen first, so the grid shows only that
            // staff member's approvals.
            if (staff != null)
            {
                keep["ddlStaff"] = staff;
                site.Post(keep, "ddlStaff");
            }
            // The category change followed by a refresh fills the grid. InRow then gives the
            // detail link of the row holding the name.
            site.Post(keep, "ddlCategory1");
            site.Post(keep, "lbtrefresh1");
            site.Post(keep, Posts.InRow(site, "grid_PostConfide", name, "lbtdetail", keep));
            // The detail must show the post's name before any save or delete runs against it.
            Assert.Contains(name, site.Html);
            return site;
        }

        /// <summary>Approves the post opened on the review page (a story with its form and a picture).</summary>
        static Site Save(Site site, string kind, string category, string name, string language = "1")
        {
            var keep = Posts.F("ddlCategory1", category, "ddlLanguage", language);
            // Stories are saved with the whole form and a picture, in the chosen language. Photos
            // and videos only need the filters posted back.
            if (kind == "Confide")
            {
                var form = Posts.Form(category, name);
                form["ddlLanguage"] = language;
                site.Post(form, "lbtsave1", "", Posts.Image());
            }
            else site.Post(keep, "lbtsave1");
            // The page answers with either the edit message or the approve message, so both are
            // accepted.
            Assert.Matches("alert\\('(Sửa|Duyệt) Thành Công !'\\)", site.Html);
            return site;
        }

        static bool Exists(string kind, long id)
        {
            using (var db = Site.Db())
            {
                // True while the post still has a value row in any language.
                if (kind == "Photo") return db.PHOTO_VALUEs.Any(v => v.photoid == id);
                if (kind == "Video") return db.VIDEO_VALUEs.Any(v => v.videoid == id);
                return db.NEWS_VALUEs.Any(v => v.newid == id);
            }
        }

        [Theory]
        [InlineData("Photo", 6, "/Home/PhotoDetail/vi-VN/")]
        [InlineData("Video", 8, "/Home/VideoDetail/vi-VN/")]
        [InlineData("Confide", 12, "/Home/StoryDetail/vi-VN/12/")]
        public void Approval_moves_pending_post_to_active_and_writes_its_link_to_sitemap(string kind, int category, string kindLink)
        {
            var name = Posts.Uid("khach");
            var id = Pending(kind, category, name);
            var site = Approve(kind, category.ToString(), name);

            // Approval moves active from 2 to 1 and sets userbrower to the approving admin, login
            // 1.
            Assert.Equal(Tuple.Create(1, (long?)1), State(kind, id));
            // The approved post must have left the pending grid.
            Assert.Null(Posts.InRow(site, "grid_PostConfide", name, "lbtdetail", Posts.F("ddlCategory1", category.ToString(), "ddlLanguage", "1")));
            // The sitemap must gain a loc ending in the kind's detail path, the id and the name.
            // Story links also carry category 12 in the path.
            Assert.Contains(kindLink + id + "/" + name + "</loc>", File.ReadAllText(SitemapFixture.PathName));
        }

        [Fact]
        public void A_story_posted_in_English_only_is_approved_from_its_row_and_shown_in_English()
        {
            var name = Posts.Uid("khach");
            // Language 2 only, so the story has no Vietnamese value row.
            var id = Pending("Confide", 13, name, 2);
            Approve("Confide", "13", name, "2");
            Assert.Equal(1, State("Confide", id).Item1);
            // The English story list must then show it.
            Assert.Contains(">" + name + "<", Site.Content(new Site().Get("/Home/StoryComic?cul=en-US")));
        }

        [Fact]
        public void Staff_deletes_a_pending_post()
        {
            var name = Posts.Uid("khach");
            var id = Pending("Photo", 7, name);
            var keep = Posts.F("ddlCategory1", "7", "ddlLanguage", "1");
            var site = new Site().Login();
            site.Get("/Admin/BrowerPhoto.aspx");
            // The refresh posts the category along with it, so the pending photo is listed without
            // a separate category postback.
            site.Post(keep, "lbtrefresh1");
            site.Post(keep, Posts.InRow(site, "grid_PostConfide", name, "lbtdelete", keep));
            Assert.Contains("alert('Xóa Thành Công')", site.Html);
            // The REF row itself must be gone, not only hidden from the grid.
            using (var db = Site.Db()) Assert.False(db.PHOTO_REFs.Any(r => r.id == id));
        }

        [Theory]
        [InlineData("Photo", 6)]
        [InlineData("Video", 8)]
        [InlineData("Confide", 12)]
        public void Admin_lists_what_a_staff_member_approved(string kind, int category)
        {
            var name = Posts.Uid("khach");
            Pending(kind, category, name);
            var site = Approve(kind, category.ToString(), name);
            // Staff 1 is the admin login that approved through Approve.
            var keep = Posts.F("ddlStaff", "1", "ddlCategory1", category.ToString(), "ddlLanguage", "1");
            site.Get("/Admin/Brower" + kind + "Admin.aspx");
            site.Post(keep, "ddlStaff");
            site.Post(keep, "ddlCategory1");
            // The approved post must be listed under that staff member for its category.
            Assert.NotNull(Posts.InRow(site, "grid_PostConfide", name, "lbtdetail", keep));
        }

        [Theory]
        [InlineData("Photo", 6)]
        [InlineData("Video", 8)]
        [InlineData("Confide", 12)]
        public void Two_sessions_each_approve_the_post_they_opened(string kind, int category)
        {
            string mine = Posts.Uid("khach"), other = Posts.Uid("khach");
            long mineId = Pending(kind, category, mine), otherId = Pending(kind, category, other);
            // Each call makes its own session. The second session opens a different post after the
            // first, and the first session's save must still approve only its own post.
            var site = Opened(kind, category.ToString(), mine);
            Opened(kind, category.ToString(), other);
            Save(site, kind, category.ToString(), mine);
            Assert.Equal(1, State(kind, mineId).Item1);
            // The other post stays at 2, still pending.
            Assert.Equal(2, State(kind, otherId).Item1);
        }

        [Theory]
        [InlineData("Photo", 6)]
        [InlineData("Video", 8)]
        [InlineData("Confide", 12)]
        public void Two_admin_sessions_each_delete_from_the_detail_the_post_they_opened(string kind, int category)
        {
            string mine = Posts.Uid("khach"), other = Posts.Uid("khach");
            long mineId = Pending(kind, category, mine), otherId = Pending(kind, category, other);
            Approve(kind, category.ToString(), mine);
            Approve(kind, category.ToString(), other);
            // On the Admin pages the posts are opened with staff 1 selected, since that login
            // approved both.
            var site = Opened(kind + "Admin", category.ToString(), mine, "1", "1");
            Opened(kind + "Admin", category.ToString(), other, "1", "1");
            var keep = Posts.F("ddlStaff", "1", "ddlCategory1", category.ToString(), "ddlLanguage", "1");
            // lbtdel3 deletes the post open in this session's detail view.
            site.Post(keep, "lbtdel3");
            Assert.Contains("alert('Xóa Thành Công')", site.Html);
            Assert.Null(Posts.InRow(site, "grid_PostConfide", mine, "lbtdetail", keep));
            // Only the first session's post loses its value rows; the other one keeps them.
            Assert.False(Exists(kind, mineId));
            Assert.True(Exists(kind, otherId));
        }

        [Fact]
        public void Approved_photo_link_shows_its_tag_as_text()
        {
            var name = Posts.Uid("khach");
            var id = Pending("Photo", 6, name);
            using (var db = Site.Db())
            {
                // A tag containing < must come back HTML-encoded in the approval page's link.
                db.PHOTO_VALUEs.Single(v => v.photoid == id).tag = name + "<3";
                db.SubmitChanges();
            }
            Assert.Contains("/" + id + "/" + name + "&lt;3</div>", Approve("Photo", "6", name).Html);
        }

        [Theory]
        [InlineData("Confide", null)]
        [InlineData("ConfideAdmin", "1")]
        public void Story_saved_in_English_refuses_a_picture_that_is_no_image_then_takes_one(string page, string staff)
        {
            var name = Posts.Uid("khach");
            var id = Pending("Confide", 13, name, 2);
            // The Admin page lists only approved posts, so there the story is approved first.
            if (staff != null) Approve("Confide", "13", name, "2");
            var site = Opened(page, "13", name, "2", staff);
            var form = Posts.Form("13", name + "X");
            form["ddlLanguage"] = "2";
            if (staff != null) form["ddlStaff"] = staff;
            var text = Posts.Uid("ghichu") + ".txt";
            // A one-byte .txt under fuUpload must be refused with the missing-image alert and must
            // not be stored under Images/News.
            site.Post(form, "lbtsave1", "", Tuple.Create("fuUpload", text, new byte[] { 0x61 }));
            Assert.Contains("alert('Bạn phải chọn ảnh !')", site.Html);
            Assert.False(File.Exists(Path.Combine(Site.WwwDir, "Images", "News", text)));
            // The same form with a real image then saves, and the new name reaches the database.
            site.Post(form, "lbtsave1", "", Posts.Image());
            Assert.Contains("alert('Sửa Thành Công !')", site.Html);
            using (var db = Site.Db()) Assert.Equal(name + "X", db.NEWS_VALUEs.Single(v => v.newid == id).name);
        }
    }
}
