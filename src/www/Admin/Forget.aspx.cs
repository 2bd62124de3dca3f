/*
 * Handles the admin password-recovery form, checking a username and email pair and mailing a
 * one-time reset link. Every load fills the process-wide "Staff" cache with all users if that
 * entry is missing. On submit, Reset calls CheckExists, which validates the inputs against fresh
 * store data rather than the cache. On a match it stores a random code that maps to the username
 * for 24 hours and emails a link carrying both the user and the code. Feedback reaches the browser
 * as script alerts written straight into the response.
 */
namespace www.Admin
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Linq;
    using System.Runtime.Caching;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;

    using global::Controllerss;

    using Controllers;

    using global::Core.Contract.DataContract;

    public class Forget : Page
    {
        protected HtmlForm form1;

        protected HtmlInputText txtUsername;

        protected HtmlInputText txtEmail;

        protected HtmlInputSubmit btnlogin;

        /// <summary>
        /// MemoryCache.Default is shared by every page in the process, so the "Staff" and "Reset."
        /// entries set here can be seen by other pages and are lost when the application restarts.
        /// </summary>
        private readonly ObjectCache _cache = MemoryCache.Default;

        private readonly LoginController _loginController = new LoginController();

        private readonly Utility _utility = new Utility();

        /// <summary>
        /// The page_ load.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on postbacks too, but it only queries the store when the "Staff" entry is
            // absent.
            LoadData();
        }

        /// <summary>
        /// The reset.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        protected void Reset(object sender, EventArgs e)
        {
            try
            {
                var password = "";
                // CheckExists writes its own alert for empty or malformed input, so a false result
                // can also write the alert in the else branch.
                if (CheckExists(ref password))
                {
                    // The link carries a one-time code kept for 24 hours, not the stored password.
                    var code = Guid.NewGuid().ToString("N");
                    // The key is "Reset." plus the code, and the cached value is the username; the
                    // expiry is absolute, so the entry is gone 24 hours after the request whether
                    // or not it was read.
                    _cache.Set("Reset." + code, txtUsername.Value, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(24) });
                    // Format "N" yields 32 hex digits with no dashes, so UrlEncode leaves the code
                    // unchanged in the link.
                    var content = "Welcome '" + txtUsername.Value + "' <br /> <br /> You are using the password retrieval function on funsite.example <br /> <a href='http://funsite.example/Admin/ChangePassword.aspx?user=" + txtUsername.Value + "&code=" + HttpUtility.UrlEncode(code) + "' > Click here password reset</a> <br /> Or copy paste the link into your browser <br /> http://funsite.example/Admin/ChangePassword.aspx?user=" + txtUsername.Value + "&code=" + HttpUtility.UrlEncode(code);
                    var subject = "Re: Support required to retrieve your password";
                    // The mail goes to the typed address, which CheckExists has already required
                    // to equal the stored one; the account's mail password is read from the
                    // MailPassword app setting.
                    _utility.SendMail("noreply@funsite.example", ConfigurationManager.AppSettings["MailPassword"], txtEmail.Value, content, subject);
                    Message("Yêu cầu lấy lại mật khẩu đã được gửi vào mail bạn vui lòng check mail để lấy lại mật khẩu.");
                }
                else
                {
                    Message("Tên đăng nhập Hoặc Email không tồn tại.");
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The load data.
        /// </summary>
        protected void LoadData()
        {
            // The list is cached for 27 hours only when it is non-empty, so an empty store is
            // queried again on every load.
            if (_cache["Staff"] == null)
            {
                var lstlogin = _loginController.GetAllUser();
                if (lstlogin.Any())
                {
                    var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                    _cache.Set("Staff", lstlogin.ToList(), policy);
                }
            }
        }

        /// <summary>
        /// The check exists.
        /// </summary>
        /// <returns>
        /// The check exists.
        /// </returns>
        private bool CheckExists(ref string pass)
        {
            // Checks run in order (username present, email present, email well formed), and each
            // failure shows its own alert before the store is read.
            if (string.IsNullOrEmpty(txtUsername.Value))
            {
                Message("Bạn phải nhập vào tên đăng nhập.");
                return false;
            }

            if (string.IsNullOrEmpty(txtEmail.Value))
            {
                Message("Bạn phải nhập vào Email.");
                return false;
            }

            if (!_utility.IsValidEmail(txtEmail.Value))
            {
                Message("Email không đúng.");
                return false;
            }

            // Read from the store, not the 27-hour "Staff" cache, so a changed email counts at once.
            var data = _loginController.GetAllUser().ToList();
            if (data == null)
            {
                return false;
            }

            // The username must match exactly and the user must have Active equal to 1; an
            // inactive account is treated as not found.
            var item = data.FirstOrDefault(p => p.UserName == txtUsername.Value && p.Active == 1);
            if (item == null)
            {
                return false;
            }

            if (item.Email == txtEmail.Value)
            {
                pass = item.Password;
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// The message.
        /// </summary>
        /// <param name="msg">
        /// The msg.
        /// </param>
        private void Message(string msg)
        {
            // Response.Write during a postback event puts the script ahead of the page markup, so
            // the alert shows before the form renders.
            Response.Write("<script>alert('" + msg + "');</script>");
        }
    }
}
