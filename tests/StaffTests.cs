/*
 * Tests staff records, their logins and per-page permission grants on the running site through the
 * back-office pages. Most tests run inside WithNewStaff, which adds a staff member with a login,
 * passes the admin session, the name and the login to the test, and deletes the staff member
 * afterwards. Lookups use LastPage together with this file's InRow, which searches only the HTML
 * it is given and does not page. Grant goes from the permission list to GrandRole.aspx and adds
 * pages from the grid of pages not yet granted. The last test calls StaffController and StaffBO
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Controllerss;
using Core.Contract.DataContract;
using Data.BO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Staff (Staff.aspx), the permission list (ManagerUser.aspx) and menu permission grants (GrandRole.aspx) on the running site.
    /// </summary>
    public class StaffTests : IClassFixture<SitemapFixture>
    {
        /// <summary>
        /// Password for every staff login created here; used again to sign in.
        /// </summary>
        const string Password = "pass123";

        static string NewName()
        {
            // "NV " plus 8 hex digits of a new GUID keeps names unique.
            return "NV " + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>Adds a staff member with an account (role 2) and a photo (multipart form); returns the login name.</summary>
        static string AddStaff(Site admin, string name)
        {
            // The login name is "u" plus 8 hex digits.
            var user = "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
            admin.Get("/Admin/Staff.aspx");
            // Add new opens the empty form before the fields are posted.
            admin.Post(new Dictionary<string, string>(), "lbtinsert1");
            admin.Post(new Dictionary<string, string>
            {
                { "txtname", name }, { "txtbirthday", "1990-05-17" }, { "ddlgender", "1" }, { "txtidentification", "123456" },
                { "txttel", "0901234567" }, { "txtsalary", "1234.5" }, { "chkactive", "on" },
                { "txtusername", user }, { "txtpassword", Password }, { "txtrepassword", Password }, { "ddlRole", "2" }
            }, "lbtsave1", "", Tuple.Create("fustaff", user + ".png", new byte[] { 0x89, 0x50, 0x4E, 0x47 }));
            Assert.Contains("alert('Thêm Thành Công !')", admin.Html);
            return user;
        }

        /// <summary>Opens the grid page on its last page (a new staff member is last in the list).</summary>
        static string LastPage(Site admin, string path, string grid)
        {
            admin.Get(path);
            // Post returns the page HTML; Page$Last moves the grid to its last page.
            return admin.Post(new Dictionary<string, string>(), grid, "Page$Last");
        }

        /// <summary>Name (UniqueID) of the control "control" in the grid row containing text, or null.</summary>
        static string InRow(string html, string grid, string text, string control)
        {
            // Same pattern as Posts.InRow, without paging: grid$ctlNN$control in the row that
            // contains the text.
            var pattern = Regex.Escape(grid) + @"\$ctl\d+\$" + control + @"\b";
            return WebUtility.HtmlDecode(html).Split(new[] { "<tr" }, StringSplitOptions.None)
                .Where(r => r.Contains(text) && Regex.IsMatch(r, pattern))
                .Select(r => Regex.Match(r, pattern).Value).FirstOrDefault();
        }

        /// <summary>Opens GrandRole.aspx for the staff member from ManagerUser.aspx and grants them the given back-office pages.</summary>
        static void Grant(Site admin, string name, params string[] pages)
        {
            // Clicking the row's grant command leaves the admin on GrandRole.aspx.
            admin.Post(new Dictionary<string, string>(), InRow(LastPage(admin, "/Admin/ManagerUser.aspx", "grid_ManagerUser"), "grid_ManagerUser", name, "lbtgrandrole"));
            // Each insert is looked up in the current HTML, which stays on GrandRole.aspx after
            // every post; rows are matched by the link text Admin/<page>.
            foreach (var page in pages)
                admin.Post(new Dictionary<string, string>(), InRow(admin.Html, "grvnotmap", "Admin/" + page, "lbtinsert"));
        }

        /// <summary>Adds a staff member with a login, runs test(admin, name, login name), then deletes the staff member.</summary>
        static void WithNewStaff(Action<Site, string, string> test)
        {
            var admin = new Site().Login();
            var name = NewName();
            var user = AddStaff(admin, name);
            try
            {
                test(admin, name, user);
            }
            finally
            {
                // Runs whether the test passed or threw.
                DeleteStaff(admin, name);
            }
        }

        static void DeleteStaff(Site admin, string name)
        {
            var target = InRow(LastPage(admin, "/Admin/Staff.aspx", "grid_staff"), "grid_staff", name, "lbtdelete");
            // Nothing is posted when the row is not on the last page.
            if (target != null) admin.Post(new Dictionary<string, string>(), target);
        }

        [Fact]
        public void Added_staff_is_listed_and_its_login_signs_in_but_is_refused_admin_pages()
        {
            WithNewStaff((admin, name, user) =>
            {
                // The new member is on the last page of both grids.
                Assert.NotNull(InRow(LastPage(admin, "/Admin/Staff.aspx", "grid_staff"), "grid_staff", name, "lbtedit"));
                Assert.NotNull(InRow(LastPage(admin, "/Admin/ManagerUser.aspx", "grid_ManagerUser"), "grid_ManagerUser", name, "lbtgrandrole"));

                var staff = new Site().Login(user, Password);
                // Signing in lands on Default.aspx and greets the user by login name.
                Assert.EndsWith("/Admin/Default.aspx", staff.Path);
                Assert.Contains("Xin chào, " + user, staff.Html);
                // Each admin-only page sends the staff session back to Default.aspx.
                foreach (var page in new[] { "/Admin/Staff.aspx", "/Admin/ManagerUser.aspx", "/Admin/GrandRole.aspx" })
                {
                    staff.Get(page);
                    Assert.EndsWith("/Admin/Default.aspx", staff.Path);
                }
            });
        }

        [Fact]
        public void Edit_saved_while_another_admin_adds_updates_the_staff_refuses_a_file_that_is_no_image_and_reset_takes_the_new_email()
        {
            WithNewStaff((admin, name, user) =>
            {
                // Opens the member's edit form.
                admin.Post(new Dictionary<string, string>(), InRow(LastPage(admin, "/Admin/Staff.aspx", "grid_staff"), "grid_staff", name, "lbtedit"));
                // A second admin starts adding before the edit is saved.
                var other = new Site().Login();
                other.Get("/Admin/Staff.aspx");
                other.Post(new Dictionary<string, string>(), "lbtinsert1");
                var email = user + "@example.com";
                // The edit form sets a new email and has no login fields.
                var form = new Dictionary<string, string>
                {
                    { "txtname", name }, { "txtbirthday", "1990-05-17" }, { "ddlgender", "1" }, { "txtidentification", "123456" },
                    { "txttel", "0901234567" }, { "txtemail", email }, { "chkactive", "on" }
                };
                // A .txt upload is refused with an alert and is not written to Images/Staff.
                admin.Post(form, "lbtsave1", "", Tuple.Create("fustaff", user + ".txt", new byte[] { 0x61 }));
                Assert.Contains("alert('Bạn phải chọn ảnh !')", admin.Html);
                Assert.False(System.IO.File.Exists(System.IO.Path.Combine(Site.WwwDir, "Images/Staff/" + user + ".txt")));
                // A .png with the same form saves the edit.
                admin.Post(form, "lbtsave1", "", Tuple.Create("fustaff", user + ".png", new byte[] { 0x89, 0x50, 0x4E, 0x47 }));
                Assert.Contains("alert('Sửa Thành Công !')", admin.Html);

                var forget = new Site();
                forget.Get("/Admin/Forget.aspx");
                // The reset request with the login and the new email is accepted, which shows that
                // the edit stored the email.
                forget.Post(new Dictionary<string, string> { { "txtUsername", user }, { "txtEmail", email }, { "btnlogin", "Gửi yêu cầu" } });
                Assert.Contains("alert('Yêu cầu lấy lại mật khẩu đã được gửi", forget.Html);
            });
        }

        [Fact]
        public void Deleting_selected_staff_removes_the_row_and_the_login()
        {
            var admin = new Site().Login();
            var name = NewName();
            var user = AddStaff(admin, name);
            // Name of the row's select checkbox, posted as "on".
            var check = InRow(LastPage(admin, "/Admin/Staff.aspx", "grid_staff"), "grid_staff", name, "chkselect");
            admin.Post(new Dictionary<string, string> { { check, "on" } }, "lbtdel1");
            Assert.Contains("bản ghi được Xóa Thành Công", admin.Html);
            Assert.Null(InRow(LastPage(admin, "/Admin/Staff.aspx", "grid_staff"), "grid_staff", name, "lbtedit"));
            // Signing in with the deleted login shows the account-missing alert.
            Assert.Contains("alert('Tài khoản không tồn tại.')", new Site().Login(user, Password).Html);
        }

        [Fact]
        public void GrandRole_from_ManagerUser_grants_toggles_and_revokes_a_menu_of_the_staff_sidebar()
        {
            // The export page's link as it appears in the staff sidebar.
            const string link = "../Admin/ExportLink.aspx";
            WithNewStaff((admin, name, user) =>
            {
                // With no pages given, Grant only opens GrandRole.aspx for the member.
                Grant(admin, name);
                Assert.Matches(@"/Admin/GrandRole\.aspx\?id=\d+$", admin.Path);
                // The staff session is opened before the grant; later Get calls show each change
                // without signing in again.
                var staff = new Site().Login(user, Password);
                Assert.DoesNotContain(link, staff.Html);

                // Insert moves the row from the not-granted grid to the granted grid.
                admin.Post(new Dictionary<string, string>(), InRow(admin.Html, "grvnotmap", "Admin/ExportLink.aspx", "lbtinsert"));
                Assert.Null(InRow(admin.Html, "grvnotmap", "Admin/ExportLink.aspx", "lbtinsert"));
                Assert.Contains(link, staff.Get("/Admin/Default.aspx"));

                // The granted row is found by its display text; its active command hides the link,
                // and a second toggle shows it again.
                admin.Post(new Dictionary<string, string>(), InRow(admin.Html, "grvExists", "Xuất link", "lbtactive"));
                Assert.DoesNotContain(link, staff.Get("/Admin/Default.aspx"));
                admin.Post(new Dictionary<string, string>(), InRow(admin.Html, "grvExists", "Xuất link", "lbtactive"));
                Assert.Contains(link, staff.Get("/Admin/Default.aspx"));

                // Delete revokes the grant and puts the page back in the not-granted grid.
                admin.Post(new Dictionary<string, string>(), InRow(admin.Html, "grvExists", "Xuất link", "lbtdelete"));
                Assert.DoesNotContain(link, staff.Get("/Admin/Default.aspx"));
                Assert.Null(InRow(admin.Html, "grvExists", "Xuất link", "lbtdelete"));
                Assert.NotNull(InRow(admin.Html, "grvnotmap", "Admin/ExportLink.aspx", "lbtinsert"));
            });
        }

        [Fact]
        public void New_staff_granted_posting_and_approval_pages_gets_the_categories_under_them()
        {
            WithNewStaff((admin, name, user) =>
            {
                Grant(admin, name, "PostPhoto.aspx", "BrowerConfide.aspx");
                var staff = new Site().Login(user, Password);
                // Each page offers the category that belongs to the granted page.
                Assert.Contains("<option value=\"6\">", staff.Get("/Admin/PostPhoto.aspx"));
                Assert.Contains("<option value=\"11\">", staff.Get("/Admin/BrowerConfide.aspx"));
            });
        }

        [Fact]
        public void Photo_of_staff_added_since_start_shows_its_poster()
        {
            WithNewStaff((admin, name, user) =>
            {
                Grant(admin, name, "PostPhoto.aspx");
                var photo = Posts.Uid("Anh");
                // The staff member adds a photo through the shared posting steps.
                var staff = Posts.Add(new Site().Login(user, Password), "/Admin/PostPhoto.aspx", "6", photo, Posts.Image());
                Posts.Back(staff, "6");
                Assert.NotNull(Posts.InRow(staff, "grid_PostConfide", photo, "lbtedit", Posts.F("ddlCategory1", "6")));
                // The list row shows the staff member's name as the poster.
                Assert.Contains(name, Posts.Row(staff.Html, photo));
            });
        }

        [Theory]
        [InlineData("BrowerPhotoAdmin.aspx", "BrowerPhoto.aspx")]
        [InlineData("BrowerVideoAdmin.aspx", "BrowerVideo.aspx")]
        public void Approved_lists_offer_the_categories_granted_to_the_chosen_staff_member(string page, string granted)
        {
            WithNewStaff((admin, name, user) =>
            {
                Grant(admin, name, granted);
                // Reads the staff id from the staff dropdown option whose text is the new name.
                var staffId = Regex.Match(admin.Get("/Admin/" + page), "<option value=\"(\\d+)\">" + Regex.Escape(name) + "</option>").Groups[1].Value;
                // Choosing that staff member reloads the category list.
                admin.Post(new Dictionary<string, string> { { "ddlStaff", staffId } }, "ddlStaff");
                Assert.Contains("<option value=\"6\">", admin.Html);
            });
        }

        [Fact]
        public void Salary_ratio_and_allowance_keep_their_decimals_when_read_back()
        {
            var controller = new StaffController();
            // Adds the staff member straight through the controller.
            var id = controller.Add(new RelaxStaffDataContract
            {
                Name = NewName(), Image = "", Tel = "", Birthday = new DateTime(1990, 5, 17), DateBegin = DateTime.Today, DateEnd = DateTime.Today,
                Salary = 1234.56, SalaryRatio = 2.25, Allowance = 10.75, Active = 1
            });
            try
            {
                // Reads it back through StaffBO by id.
                var back = new StaffBO().GetStaffDataContract().ToList().Single(s => s.Id == id);
                // Uses exact double equality, so the stored values must come back unchanged.
                Assert.Equal(new[] { 1234.56, 2.25, 10.75 }, new[] { back.Salary, back.SalaryRatio, back.Allowance });
            }
            finally
            {
                // Deletes the staff member in finally, even when the check fails.
                controller.Delete(new List<long> { id });
            }
        }
    }
}
