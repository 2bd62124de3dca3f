/*
 * Exercises the back-office sign-in, sign-out, password change and password reset pages through
 * Site, reading its Path and Html after each Get, Post or Login. Tests that change the admin
 * password restore it in finally blocks, so later tests can still sign in with the default. The
 * reset test reads the mail log written by the running site to find the mailed link.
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
    /// <summary>
    /// Sign in, sign out, change password and recover password through the running back office.
    /// </summary>
    public class AdminLoginTests
    {
        /// <summary>
        /// MAIL_LOG overrides the log location. Otherwise the file is looked for relative to the
        /// site folder.
        /// </summary>
        static readonly string MailLog = Environment.GetEnvironmentVariable("MAIL_LOG")
            ?? Path.Combine(Site.WwwDir, "../../run/mail.log");

        /// <summary>
        /// Loads the page first so the post goes to its form, and the button field tells the page
        /// which submit ran.
        /// </summary>
        static void ChangePass(Site site, string oldPass, string newPass, string rePass)
        {
            site.Get("/Admin/ChangePass.aspx");
            site.Post(new Dictionary<string, string> { { "txtPassOld", oldPass }, { "txtPassword", newPass }, { "txtRePassword", rePass }, { "btnlogin", "Đổi mật khẩu" } });
        }

        [Fact]
        public void Admin_signs_in_and_sees_shell_with_granted_menus()
        {
            var site = new Site().Login();
            Assert.EndsWith("/Admin/Default.aspx", site.Path);
            Assert.Contains("Xin chào, admin", site.Html);
            // A granted menu link in the shell shows that the admin's menus were rendered.
            Assert.Contains("../Admin/Category.aspx", site.Html);
        }

        [Fact]
        public void Sign_in_refused_for_wrong_password_or_unknown_user()
        {
            var site = new Site().Login("admin", "wrong-password");
            Assert.EndsWith("/Admin/LoginAdmin.aspx", site.Path);
            Assert.Contains("alert('Tên đăng nhập hoặc mật khẩu không chính xác.')", site.Html);
            site.Login("no-such-user", "admin123");
            Assert.Contains("alert('Tài khoản không tồn tại.')", site.Html);
        }

        [Fact]
        public void Sign_out_returns_to_sign_in_with_no_rights_left()
        {
            var site = new Site().Login();
            site.Get("/Admin/Category.aspx");
            Assert.EndsWith("/Admin/Category.aspx", site.Path);
            site.Get("/Admin/Logout.aspx");
            Assert.EndsWith("/Admin/LoginAdmin.aspx", site.Path);
            site.Get("/Admin/Category.aspx");
            // After sign-out, a page that checks roles redirects to Default instead of showing
            // itself.
            Assert.EndsWith("/Admin/Default.aspx", site.Path);
        }

        [Theory]
        [InlineData("/Admin/Category.aspx", "lbtinsert1")]
        [InlineData("/Admin/Type.aspx", "lbtinsert1")]
        [InlineData("/Admin/Menu.aspx", "grid_menu")]
        [InlineData("/Admin/Advertise.aspx", "grid_advertise")]
        [InlineData("/Admin/Contact.aspx", "grid_contact")]
        public void Page_with_a_role_check_sends_a_visitor_without_role_to_Default(string page, string control)
        {
            var site = new Site();
            site.Get(page);
            Assert.EndsWith("/Admin/Default.aspx", site.Path);
            // The page's own control must be missing, showing its content was not rendered for a
            // visitor without a role.
            Assert.DoesNotContain(control, site.Html);
        }

        [Fact]
        public void Change_password_checks_old_retyped_and_length_then_saves()
        {
            var site = new Site().Login();
            // Each refusal leaves the stored password unchanged, so the next attempt still uses
            // the old one.
            ChangePass(site, "not-the-old", "newpass1", "newpass1");
            Assert.Contains("alert('mật khẩu hiện tại không đúng.')", site.Html);
            ChangePass(site, "admin123", "newpass1", "newpass2");
            Assert.Contains("alert('Bạn nhập mật khẩu không chính xác.')", site.Html);
            ChangePass(site, "admin123", "short", "short");
            Assert.Contains("alert('Bạn phải nhập mật khẩu tối thiểu 6 ký tự.')", site.Html);
            // The change is undone in finally, so a failing assertion still leaves the admin able
            // to sign in with the default.
            try
            {
                ChangePass(site, "admin123", "newpass1", "newpass1");
                Assert.EndsWith("/Admin/Default.aspx", site.Path);
                Assert.EndsWith("/Admin/Default.aspx", new Site().Login("admin", "newpass1").Path);
            }
            finally
            {
                ChangePass(new Site().Login("admin", "newpass1"), "newpass1", "admin123", "admin123");
            }
            // Confirms that the default password works again after the restore.
            Assert.EndsWith("/Admin/Default.aspx", new Site().Login().Path);
        }

        [Fact]
        public void Reset_mails_a_one_time_code_not_the_stored_password_and_sets_a_new_password_typed_twice_alike()
        {
            var site = new Site();
            site.Get("/Admin/Forget.aspx");
            site.Post(new Dictionary<string, string> { { "txtUsername", "admin" }, { "txtEmail", "other@relax.vn" }, { "btnlogin", "Gửi yêu cầu" } });
            Assert.Contains("alert('Tên đăng nhập Hoặc Email không tồn tại.')", site.Html);

            // Remembers the log length, so only mail written after this point is searched.
            var before = File.Exists(MailLog) ? File.ReadAllText(MailLog).Length : 0;
            site.Post(new Dictionary<string, string> { { "txtUsername", "admin" }, { "txtEmail", "admin@relax.vn" }, { "btnlogin", "Gửi yêu cầu" } });
            Assert.Contains("alert('Yêu cầu lấy lại mật khẩu đã được gửi", site.Html);
            string mail = "";
            // Polls up to 20 times at 200 ms, about 4 seconds, because the mail may be written
            // after the response returns.
            for (var i = 0; i < 20 && !mail.Contains("ChangePassword.aspx"); i++)
            {
                System.Threading.Thread.Sleep(200);
                mail = File.ReadAllText(MailLog).Substring(before);
            }
            Assert.Contains("To: admin@relax.vn", mail);
            // The code runs up to the first quote, space or double quote after code=.
            var link = Regex.Match(mail, @"/Admin/ChangePassword\.aspx\?user=admin&code=[^' ""]+").Value;
            using (var db = Site.Db())
                Assert.NotEqual(db.RelaxLogins.First(l => l.username == "admin").password, WebUtility.UrlDecode(link.Substring(link.IndexOf("code=") + 5)));
            try
            {
                site.Get(link);
                // Mismatched passwords are refused before anything is saved.
                site.Post(new Dictionary<string, string> { { "txtpassword", "resetpass1" }, { "txtRePassword", "resetpass2" }, { "btnlogin", "Đổi mật khẩu" } });
                Assert.Contains("alert('Mật khẩu không trùng nhau.')", site.Html);
                site.Post(new Dictionary<string, string> { { "txtpassword", "resetpass1" }, { "txtRePassword", "resetpass1" }, { "btnlogin", "Đổi mật khẩu" } });
                // A matching pair saves the password and sends the visitor to sign-in.
                Assert.EndsWith("/Admin/LoginAdmin.aspx", site.Path);
                Assert.EndsWith("/Admin/Default.aspx", new Site().Login("admin", "resetpass1").Path);
            }
            finally
            {
                // Restores the default password using the one just set, even when an assertion
                // above failed.
                ChangePass(new Site().Login("admin", "resetpass1"), "resetpass1", "admin123", "admin123");
            }
        }
    }
}
