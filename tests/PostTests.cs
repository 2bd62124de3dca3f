/*
 * Drives the back-office posting pages of the running site over HTTP and checks the results in the
 * page HTML, in sitemap.xml and in the database. Posts holds the shared steps. F builds form
 * fields, and Add walks a page from choosing a category through adding translations to saving.
 * InRow finds a grid command by the text of its row, paging when needed and leaving the session on
 * the page where it found the row. Each test names its items with Uid so runs do not collide, then
 * posts the control names InRow returns. SitemapFixture puts sitemap.xml back after the class's
 * tests, because saving items writes links into it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>Keeps sitemap.xml as it was before the test class ran (the pages write links into it).</summary>
    public class SitemapFixture : IDisposable
    {
        /// <summary>
        /// Static so that tests can read the same file the fixture restores.
        /// </summary>
        public static readonly string PathName = Path.Combine(Site.WwwDir, "sitemap.xml");
        /// <summary>
        /// The field initializer runs when xUnit builds the fixture, before the class's first test,
        /// so this holds the file as it was at that point; a missing file makes construction throw.
        /// </summary>
        readonly string _before = File.ReadAllText(PathName);
        /// <summary>
        /// Writes the saved text back after the last test of the class, which drops any links the
        /// tests added.
        /// </summary>
        public void Dispose() { File.WriteAllText(PathName, _before); }
    }

    /// <summary>Shared steps for the posting pages: grid row, full form, adding a story.</summary>
    public static class Posts
    {
        /// <summary>
        /// Prefix plus the first 8 hex digits of a new GUID, for example "Anh" becomes
        /// "Anh3f9c0a12". The N format has no hyphens, and the random part keeps names from
        /// different tests and runs apart.
        /// </summary>
        public static string Uid(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>The Refresh button of the review page Brower{page}.aspx: the site reloads the cache's list ("News"/"Photo"/"Video") from the database.</summary>
        public static void Refresh(string page, string category)
        {
            // Uses its own signed-in session; nothing is returned and no result is checked.
            var site = new Site().Login();
            site.Get("/Admin/Brower" + page + ".aspx");
            // Language is fixed to 1 and sent with the chosen category when the refresh link is
            // clicked.
            site.Post(F("ddlCategory1", category, "ddlLanguage", "1"), "lbtrefresh1");
        }

        /// <summary>
        /// Turns alternating name and value arguments into form fields, so F("a","1","b","2") gives
        /// a=1 and b=2. A repeated name keeps its last value, no arguments give an empty
        /// dictionary, and an odd count throws IndexOutOfRangeException when it reads the missing
        /// value.
        /// </summary>
        public static Dictionary<string, string> F(params string[] kv)
        {
            var d = new Dictionary<string, string>();
            for (var i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
            return d;
        }

        /// <summary>Name of the control "control" in the grid row containing text (paging when needed), or null.</summary>
        public static string InRow(Site site, string grid, string text, string control, Dictionary<string, string> keep)
        {
            // Matches the generated name of a control in a grid row, such as
            // grid_PostConfide$ctl05$lbtedit. The \b keeps a control whose name only starts with
            // the wanted one from matching.
            var pattern = Regex.Escape(grid) + @"\$ctl\d+\$" + control + @"\b";
            // The page already loaded is searched first, then pages 2, 3 and so on.
            for (var page = 2; ; page++)
            {
                // Splitting the decoded HTML at each "<tr" gives one chunk per row, so the text
                // and the control must be in the same row.
                var target = WebUtility.HtmlDecode(site.Html).Split(new[] { "<tr" }, StringSplitOptions.None)
                    .Where(r => r.Contains(text) && Regex.IsMatch(r, pattern)).Select(r => Regex.Match(r, pattern).Value).FirstOrDefault();
                // The pager link is looked for in the raw HTML, where its apostrophe is encoded as
                // &#39;. When there is no link to the next page the search ends and returns null
                // if nothing was found.
                if (target != null || !site.Html.Contains("Page$" + page + "&#39;")) return target;
                // keep sends the filter fields again so the postback pages the same list; the
                // session stays on whichever page matched.
                site.Post(keep, grid, "Page$" + page);
            }
        }

        /// <summary>The grid's &lt;tr&gt; row containing text (null if there is none).</summary>
        public static string Row(string html, string text) =>
            Regex.Matches(html, "<tr>.*?</tr>", RegexOptions.Singleline).Cast<Match>().Select(m => m.Value).FirstOrDefault(r => r.Contains(text));

        /// <summary>Fields of the add/edit form, enough for all three pages (extra fields are ignored).</summary>
        public static Dictionary<string, string> Form(string category, string name) => F(
            "ddlCategory1", category, "ddlCategory", category, "txtname", name, "txtord", "3", "chkactive", "on",
            "txtUrl", "https://www.youtube.com/watch?v=" + name, "txtKeyword", "kw", "txtdecription", "mô tả", "txtDetail", "<p>nội dung " + name + "</p>");

        /// <summary>
        /// Each call gives a new file name, so uploads from different calls do not share a name.
        /// </summary>
        public static Tuple<string, string, byte[]> Image(string field = "fuUpload") =>
            Tuple.Create(field, Uid("img") + ".png", new byte[] { 0x89, 0x50, 0x4E, 0x47 });

        /// <summary>Opens the page, picks the category, clicks Add new, adds the translations, saves; the page stays on the saved form.</summary>
        public static Site Add(string page, string category, string name, params int[] languages) => Add(new Site().Login(), page, category, name, Image(), languages);

        /// <summary>As Add, on a signed-in site, uploading file.</summary>
        public static Site Add(Site site, string page, string category, string name, Tuple<string, string, byte[]> file, params int[] languages)
        {
            // The postbacks below need the page to be loaded first.
            site.Get(page);
            // Posting the category dropdown as the event target reloads the page for that category
            // before Add new is clicked.
            site.Post(F("ddlCategory1", category), "ddlCategory1");
            site.Post(F("ddlCategory1", category), "lbtinsert1");
            foreach (var language in languages)
            {
                // A translation is named after the item plus its language code, for example
                // "Bai1a2b3c4d 2"; tests later find rows by this text.
                var tr = name + " " + language;
                site.Post(F("ddlLanguage", language.ToString(), "txtName_Value", tr, "txtUrlValue", "https://www.youtube.com/watch?v=" + tr,
                    "txtKeywordValue", "kw", "txtDecription_Value", "desc", "txtDetailValue", "<p>" + tr + "</p>"), "btnThemValue");
                // Each translation must show up in the page's translation list before the next one
                // is posted.
                Assert.Contains(tr, site.Html);
            }
            // Saves the main record with the file attached; the empty string is the event
            // argument.
            site.Post(Form(category, name), "lbtsave1", "", file);
            // Only the add-success alert is accepted here; saving the same form a second time
            // reports an edit instead, which Saving_again_after_adding checks.
            Assert.Contains("alert('Thêm Thành Công !')", site.Html);
            // Returned while still on the saved form, which callers use to read the generated
            // links or to save again.
            return site;
        }

        /// <summary>Back to the category's list.</summary>
        public static void Back(Site site, string category) => site.Post(F("ddlCategory1", category), "lbtback1");
    }

    /// <summary>PostPhoto/PostVideo/PostConfide (staff posting), Post*Admin (admin review) and ExportLink.</summary>
    public class PostTests : IClassFixture<SitemapFixture>
    {
        /// <summary>
        /// Each page uses its own category; kind is the detail path that the generated links must
        /// contain.
        /// </summary>
        [Theory]
        [InlineData("/Admin/PostPhoto.aspx", "6", "/Home/PhotoDetail/")]
        [InlineData("/Admin/PostVideo.aspx", "8", "/Home/VideoDetail/")]
        [InlineData("/Admin/PostConfide.aspx", "11", "/Home/StoryDetail/")]
        public void Staff_adds_item_with_translation_sees_it_listed_and_its_links_in_sitemap(string page, string category, string kind)
        {
            var name = Posts.Uid("Bai");
            // Adds one translation in language 2 besides the main record.
            var site = Posts.Add(page, category, name, 2);
            // The saved form lists the generated links inside div elements; only http links that
            // contain the kind path are collected.
            var links = Regex.Matches(site.Html, "<div>(http://[^<]*" + Regex.Escape(kind) + "[^<]*)</div>").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            // The main record's link has vi-VN and ends with the name; the language-2 translation
            // "<name> 2" has an en-US link ending in "<name>-2".
            Assert.Contains(links, l => l.Contains("/vi-VN/") && l.EndsWith(name));
            Assert.Contains(links, l => l.Contains("/en-US/") && l.EndsWith(name + "-2"));
            var sitemap = File.ReadAllText(SitemapFixture.PathName);
            // The sitemap is read from disk right after saving, and every collected link must
            // already be in it as a loc entry.
            Assert.All(links, l => Assert.Contains("<loc>" + l + "</loc>", sitemap));

            Posts.Back(site, category);
            // All three pages call their grid grid_PostConfide; InRow pages through it until the
            // new row turns up.
            Assert.NotNull(Posts.InRow(site, "grid_PostConfide", name, "lbtedit", Posts.F("ddlCategory1", category)));
        }

        [Fact]
        public void Staff_edits_photo_in_editor_then_toggles_and_deletes_it()
        {
            var name = Posts.Uid("Anh");
            // These filter fields are sent with every grid postback so the list stays on the same
            // category.
            var keep = Posts.F("ddlCategory1", "6");
            var site = Posts.Add("/Admin/PostPhoto.aspx", "6", name);
            Posts.Back(site, "6");
            // Clicking the row's edit command opens the form, filled from the saved item.
            site.Post(keep, Posts.InRow(site, "grid_PostConfide", name, "lbtedit", keep));
            // Photo with editor content: the main tab opens the editor already holding that content.
            Assert.Matches("<textarea name=\"txtDetail\"[^>]*>\\s*&lt;p&gt;nội dung " + name, site.Html);
            Assert.Contains("value=\"" + name + "\"", site.Html);

            // Saves with a changed name and a new image; the X suffix tells the edited row apart.
            site.Post(Posts.Form("6", name + "X"), "lbtsave1", "", Posts.Image());
            Assert.Contains("alert('Sửa Thành Công !')", site.Html);
            // After the edit the session is back on the list, where the row's active command hides
            // the item.
            site.Post(keep, Posts.InRow(site, "grid_PostConfide", name + "X", "lbtactive", keep));
            Assert.Contains("alert('Cập nhật Thành Công')", site.Html);
            // Row reads the current page's HTML, so this relies on the session still being on the
            // row's page.
            Assert.Contains("Đang ẩn", Posts.Row(site.Html, name + "X"));

            site.Post(keep, Posts.InRow(site, "grid_PostConfide", name + "X", "lbtdelete", keep));
            Assert.Contains("alert('Xóa Thành Công')", site.Html);
            // InRow returns null only after it has paged through every page without finding the
            // row.
            Assert.Null(Posts.InRow(site, "grid_PostConfide", name + "X", "lbtedit", keep));
        }

        [Fact]
        public void Upload_is_stored_under_a_time_stamp_with_its_own_extension()
        {
            var name = Posts.Uid("Anh");
            // The upload is called p.png to show that the stored name is not taken from the
            // uploaded file's name.
            Posts.Add(new Site().Login(), "/Admin/PostPhoto.aspx", "6", name, Tuple.Create("fuUpload", "p.png", new byte[] { 0x89, 0x50, 0x4E, 0x47 }));
            // The path is read from the item's value row. It must be Images/ImgComic/1_ followed
            // by digits and underscores and keep the .png extension.
            using (var db = Site.Db())
                Assert.Matches(@"^Images/ImgComic/1_[0-9_]+\.png$", db.PHOTO_VALUEs.Single(v => v.name == name).image);
        }

        [Fact]
        public void Deleting_one_translation_keeps_the_other_languages()
        {
            var name = Posts.Uid("Anh");
            var keep = Posts.F("ddlCategory1", "7");
            // Main record in language 1 plus translations in languages 2 and 3.
            var site = Posts.Add("/Admin/PostPhoto.aspx", "7", name, 2, 3);
            Posts.Back(site, "7");
            site.Post(keep, Posts.InRow(site, "grid_PostConfide", name, "lbtedit", keep));
            // grvNgonngu lists the item's translations; only the delete command of the language-2
            // row is posted.
            site.Post(keep, Posts.InRow(site, "grvNgonngu", name + " 2", "lbtdelete", keep));
            Assert.DoesNotContain(name + " 2", site.Html);
            using (var db = Site.Db())
            {
                // Only the language-1 value row has the bare name, so Single finds exactly one row
                // and gives the item's id.
                var id = db.PHOTO_VALUEs.Where(v => v.name == name).Select(v => v.photoid).Single();
                // The remaining languages, sorted, are 1 and 3, so only the chosen translation was
                // removed.
                Assert.Equal(new long[] { 1, 3 }, db.PHOTO_VALUEs.Where(v => v.photoid == id).Select(v => v.languagecode).OrderBy(l => l).ToList());
                // The shared item row is still there after the translation is deleted.
                Assert.True(db.PHOTO_REFs.Any(r => r.id == id));
            }
        }

        [Fact]
        public void Staff_member_sees_only_the_categories_granted_to_them()
        {
            var admin = new Site().Login();
            var menu = Posts.Uid("MenuDoc");
            // Creates a new menu entry first so that there is something to grant.
            admin.Get("/Admin/Menu.aspx");
            admin.Post(Posts.F(), "lbtinsert1");
            // lbtSave5 saves the menu form; its link Home/<menu> is how the grant row is found
            // later.
            admin.Post(Posts.F("ddlCategory", "2", "ddlType", "2", "txtName", menu, "txtLink", "Home/" + menu, "ddlTarget", "_self",
                "txtKeyword", "kw", "txtDecription", "mô tả", "txtOrd", "90", "chkActive", "on"), "lbtSave5");
            Assert.Contains("alert('Thêm thành công !')", admin.Html);

            var staffName = Posts.Uid("NV ");
            var user = Posts.Uid("u");
            admin.Get("/Admin/Staff.aspx");
            admin.Post(Posts.F(), "lbtinsert1");
            // Creates a staff account with role 2 and a photo through the staff page.
            admin.Post(Posts.F("txtname", staffName, "txtbirthday", "1990-05-17", "ddlgender", "1", "txtidentification", "1", "txttel", "0901234567", "txtsalary", "1000", "chkactive", "on",
                "txtusername", user, "txtpassword", "pass123", "txtrepassword", "pass123", "ddlRole", "2"), "lbtsave1", "", Posts.Image("fustaff"));
            Assert.Contains("alert('Thêm Thành Công !')", admin.Html);
            // The finally block removes the staff member even when an assertion fails.
            try
            {
                admin.Get("/Admin/ManagerUser.aspx");
                // Opens the grant page from the new staff member's row.
                admin.Post(Posts.F(), Posts.InRow(admin, "grid_ManagerUser", staffName, "lbtgrandrole", Posts.F()));
                // Grants the new menu by clicking insert in the list of pages not yet granted.
                admin.Post(Posts.F(), Posts.InRow(admin, "grvnotmap", "Home/" + menu, "lbtinsert", Posts.F()));

                var staff = new Site().Login(user, "pass123");
                // Collects the option values of the category dropdown as the staff member sees it.
                var options = Regex.Matches(staff.Get("/Admin/PostConfide.aspx"), "<option value=\"(\\d+)\">").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
                // The staff member gets 2 and 11 but not 1 or 6, while an admin session on the
                // same page does offer 6.
                Assert.Contains("2", options);
                Assert.Contains("11", options);
                Assert.DoesNotContain("1", options);
                Assert.DoesNotContain("6", options);
                Assert.Contains("<option value=\"6\">", new Site().Login().Get("/Admin/PostConfide.aspx"));
            }
            finally
            {
                admin.Get("/Admin/Staff.aspx");
                // A null target means the row was not found, and then nothing is deleted.
                var target = Posts.InRow(admin, "grid_staff", staffName, "lbtdelete", Posts.F());
                if (target != null) admin.Post(Posts.F(), target);
            }
        }

        [Fact]
        public void Admin_reviews_a_staff_members_photo_toggles_then_deletes_it()
        {
            var name = Posts.Uid("Anh");
            var site = Posts.Add("/Admin/PostPhoto.aspx", "6", name);
            // Review page filters (staff 1, category 6, language 1), sent again with every
            // postback.
            var keep = Posts.F("ddlStaff", "1", "ddlCategory1", "6", "ddlLanguage", "1");
            site.Get("/Admin/PostPhotoAdmin.aspx");
            // The staff and language dropdowns are posted in turn so the grid lists that staff
            // member's items in language 1.
            site.Post(keep, "ddlStaff");
            site.Post(keep, "ddlLanguage");
            site.Post(keep, Posts.InRow(site, "grid_PostConfide", name, "lbtdetail", keep));
            // The detail panel shows the name after its label.
            Assert.Contains("Tên: " + name, site.Html);
            // Saving from the detail panel reports an edit and leaves the item hidden, as the
            // check on its row shows.
            site.Post(keep, "lbtsave1");
            Assert.Contains("alert('Sửa Thành Công !')", site.Html);
            Assert.Contains("Đang ẩn", Posts.Row(site.Html, name));

            site.Post(keep, Posts.InRow(site, "grid_PostConfide", name, "lbtdelete", keep));
            Assert.Contains("alert('Xóa Thành Công')", site.Html);
            Assert.Null(Posts.InRow(site, "grid_PostConfide", name, "lbtdetail", keep));
        }

        /// <summary>
        /// Counts value rows with exactly this name, in a table picked from the page path. Any path
        /// containing Photo uses PHOTO_VALUEs, Video uses VIDEO_VALUEs and anything else uses
        /// NEWS_VALUEs, so the bare string "Photo" also works.
        /// </summary>
        static int Values(string page, string name)
        {
            using (var db = Site.Db())
                return page.Contains("Photo") ? db.PHOTO_VALUEs.Count(v => v.name == name)
                    : page.Contains("Video") ? db.VIDEO_VALUEs.Count(v => v.name == name) : db.NEWS_VALUEs.Count(v => v.name == name);
        }

        [Theory]
        [InlineData("/Admin/PostPhoto.aspx", "6")]
        [InlineData("/Admin/PostVideo.aspx", "8")]
        [InlineData("/Admin/PostConfide.aspx", "11")]
        public void Saving_again_after_adding_updates_the_new_item_even_when_another_admin_starts_adding(string page, string category)
        {
            var name = Posts.Uid("Lai");
            // The session stays on the form that was just saved.
            var site = Posts.Add(page, category, name, 2);
            // A second admin starts adding on the same page before the first admin saves again.
            var other = new Site().Login();
            other.Get(page);
            other.Post(Posts.F("ddlCategory1", category), "lbtinsert1");

            // Saving the same form again must count as an edit of the new item.
            site.Post(Posts.Form(category, name), "lbtsave1", "", Posts.Image());
            Assert.Contains("alert('Sửa Thành Công !')", site.Html);
            // Exactly one row for the main name and one for the translation means the second save
            // did not add a copy.
            Assert.Equal(1, Values(page, name));
            Assert.Equal(1, Values(page, name + " 2"));
        }

        [Theory]
        [InlineData("/Admin/PostPhoto.aspx", "/Admin/PostPhotoAdmin.aspx", "6")]
        [InlineData("/Admin/PostVideo.aspx", "/Admin/PostVideoAdmin.aspx", "8")]
        [InlineData("/Admin/PostConfide.aspx", "/Admin/PostConfideAdmin.aspx", "11")]
        public void Admin_deletes_from_the_detail_panel_while_another_admin_goes_back(string page, string review, string category)
        {
            var name = Posts.Uid("Ct");
            var site = Posts.Add(page, category, name);
            var keep = Posts.F("ddlStaff", "1", "ddlCategory1", category, "ddlLanguage", "1");
            // Opens the review page and the item's detail panel with the filters set; used for
            // both sessions.
            Action<Site> detail = s =>
            {
                s.Get(review);
                s.Post(keep, "ddlStaff");
                s.Post(keep, "ddlLanguage");
                s.Post(keep, Posts.InRow(s, "grid_PostConfide", name, "lbtdetail", keep));
            };
            detail(site);
            var other = new Site().Login();
            // The second admin opens the same detail and then goes back to the list.
            detail(other);
            other.Post(keep, "lbtback1");

            // lbtdel3 is the delete command on the first admin's detail panel.
            site.Post(keep, "lbtdel3");
            Assert.Contains("alert('Xóa Thành Công')", site.Html);
            Assert.Null(Posts.InRow(site, "grid_PostConfide", name, "lbtdetail", keep));
            // No value rows are left for the name.
            Assert.Equal(0, Values(page, name));
        }

        [Fact]
        public void Admin_gives_two_stories_pictures_of_one_name_then_deletes_both_in_the_chosen_language()
        {
            // Three stories, as a page break of the 20-row grid can fall between two of them.
            var names = new[] { Posts.Uid("Tr"), Posts.Uid("Tr"), Posts.Uid("Tr") };
            var site = new Site().Login();
            // All three stories are added in one session.
            foreach (var name in names) Posts.Add(site, "/Admin/PostConfide.aspx", "11", name, Posts.Image());
            var keep = Posts.F("ddlStaff", "1", "ddlCategory1", "11", "ddlLanguage", "1");
            site.Get("/Admin/PostConfideAdmin.aspx");
            site.Post(keep, "ddlStaff");
            site.Post(keep, "ddlLanguage");
            foreach (var name in names)
            {
                site.Post(keep, Posts.InRow(site, "grid_PostConfide", name, "lbtdetail", keep));
                var form = Posts.Form("11", name);
                // The review filters are merged into the edit form so the save postback keeps the
                // same list.
                foreach (var k in keep) form[k.Key] = k.Value;
                // Every story gets an upload with the same file name.
                site.Post(form, "lbtsave1", "", Tuple.Create("fuUpload", "anh.png", new byte[] { 0x89, 0x50, 0x4E, 0x47 }));
                Assert.Contains("alert('Sửa Thành Công !')", site.Html);
            }
            using (var db = Site.Db())
            {
                // For each name, finds the value row's newid and then the image path of the item
                // row.
                var images = names.Select(n => db.NEWS_REFs.Single(r => r.id == db.NEWS_VALUEs.FirstOrDefault(v => v.name == n).newid).image).ToList();
                // Three different paths show that uploads with the same name were stored under
                // different names, and each file exists under the site folder.
                Assert.Equal(names.Length, images.Distinct().Count());
                Assert.All(images, i => Assert.True(File.Exists(Path.Combine(Site.WwwDir, i))));
            }

            // Back from the middle story's detail, then two rows of that page are checked and deleted in the
            // language chosen above the grid.
            site.Post(keep, Posts.InRow(site, "grid_PostConfide", names[1], "lbtdetail", keep));
            // Going back from the middle story lands on the page that lists it.
            site.Post(keep, "lbtback1");
            // If the first story is on that page it is taken with the middle one, otherwise the
            // middle and last are taken; for example, a page break after names[0] leaves names[1]
            // and names[2] together.
            var pair = site.Html.Contains(names[0]) ? names.Take(2).ToArray() : names.Skip(1).ToArray();
            // A copy of the filters, plus one checked box per chosen story.
            var form2 = new Dictionary<string, string>(keep);
            foreach (var name in pair) form2[Posts.InRow(site, "grid_PostConfide", name, "chkselect", keep)] = "on";
            // lbtdel1 deletes all checked rows in the language chosen above the grid.
            site.Post(form2, "lbtdel1");
            // The alert reports the count, 2.
            Assert.Contains("alert('Có 2bản ghi được Xóa Thành Công')", site.Html);
            Assert.All(pair, n => Assert.Null(Posts.InRow(site, "grid_PostConfide", n, "lbtdetail", keep)));
        }

        [Theory]
        [InlineData("/Admin/PostPhoto.aspx", "7")]
        [InlineData("/Admin/PostVideo.aspx", "8")]
        [InlineData("/Admin/PostConfide.aspx", "11")]
        public void Translation_changed_but_not_saved_keeps_its_saved_text(string page, string category)
        {
            var name = Posts.Uid("Bo");
            var keep = Posts.F("ddlCategory1", category);
            var site = Posts.Add(page, category, name, 2);
            Posts.Back(site, category);
            site.Post(keep, Posts.InRow(site, "grid_PostConfide", name, "lbtedit", keep));
            site.Post(keep, Posts.InRow(site, "grvNgonngu", name + " 2", "lbtedit", keep));
            // Changes the language-2 translation in the page's list without saving the item.
            site.Post(Posts.F("ddlLanguage", "2", "txtName_Value", name + " sua", "txtUrlValue", "https://www.youtube.com/watch?v=sua",
                "txtDecription_Value", "desc", "txtKeywordValue", "kw", "txtDetailValue", "<p>x</p>"), "btnThemValue");
            Assert.Contains(name + " sua", site.Html);

            // Leaves the form without saving.
            Posts.Back(site, category);
            site.Post(keep, Posts.InRow(site, "grid_PostConfide", name, "lbtedit", keep));
            // The reopened item still shows the saved translation name and not the change.
            Assert.Contains(name + " 2", site.Html);
            Assert.DoesNotContain(name + " sua", site.Html);
        }

        [Fact]
        public void Photo_files_other_than_pictures_are_refused()
        {
            var name = Posts.Uid("Tep");
            var site = new Site().Login();
            site.Get("/Admin/PostPhoto.aspx");
            site.Post(Posts.F("ddlCategory1", "6"), "lbtinsert1");
            var file = Posts.Uid("ghichu") + ".txt";
            // A text file on the translation's upload field is refused with the invalid-image
            // alert.
            site.Post(Posts.F("ddlLanguage", "2", "txtName_Value", name + " 2"), "btnThemValue", "", Tuple.Create("fuUploadValue", file, new byte[] { 0x41 }));
            Assert.Contains("alert('Ảnh không hợp lệ.')", site.Html);
            // The same file is refused on the main form's save as well.
            site.Post(Posts.Form("6", name), "lbtsave1", "", Tuple.Create("fuUpload", file, new byte[] { 0x41 }));
            Assert.Contains("alert('Ảnh không hợp lệ.')", site.Html);
            // Nothing is written under Images/ImgComic and no value row is created.
            Assert.False(File.Exists(Path.Combine(Site.WwwDir, "Images", "ImgComic", file)));
            Assert.Equal(0, Values("Photo", name));
        }

        [Fact]
        public void Export_lists_category_links_in_a_language_and_downloads_them()
        {
            var name = Posts.Uid("Anh");
            var site = Posts.Add("/Admin/PostPhoto.aspx", "7", name);
            var keep = Posts.F("ddlCategory1", "7", "ddlLanguage", "1");
            site.Get("/Admin/ExportLink.aspx");
            // Choosing the category fills the link grid.
            site.Post(keep, "ddlCategory1");
            // Pages forward until the new name appears or there is no next-page link, the same
            // check Posts.InRow uses.
            for (var page = 2; !site.Html.Contains(name) && site.Html.Contains("Page$" + page + "&#39;"); page++)
                site.Post(keep, "grid_PostConfide", "Page$" + page);
            Assert.Matches("<td>http://[^<]*/Home/PhotoDetail/vi-VN/\\d+/" + name + "</td>", site.Html);

            // lblPrint returns the list with no form element, still holding the link.
            site.Post(keep, "lblPrint");
            Assert.DoesNotContain("<form", site.Html);
            Assert.Matches("<td>http://[^<]*/Home/PhotoDetail/vi-VN/\\d+/" + name + "</td>", site.Html);
        }
    }
}
