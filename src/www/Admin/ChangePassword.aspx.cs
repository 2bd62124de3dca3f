/*
 * Completes a password reset from a link that carries "user" and "code" in the query string.
 * Changed accepts the request only when the cached staff list contains that user and the cache
 * entry "Reset." plus the code holds the same user name. It then checks the two new-password
 * fields, encrypts the password and saves it through LoginController. On success it stores the
 * staff list again with a fresh 27-hour expiry and deletes the reset entry. Any rejection shows an
 * alert and, for a bad link, sends the user to LoginAdmin.aspx.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Web.UI;
using Controllerss;
using Core.Contract.DataContract;
using www.Controllers;

namespace www.Admin
{
    /// <summary>
    /// ChangePassWord
    /// </summary>
    public partial class ChangePassword : Page
    {
        /// <summary>
        /// Shared process-wide, so ChangePass and this page see the same "Staff" and "Reset."
        /// entries.
        /// </summary>
        private readonly ObjectCache _cache = MemoryCache.Default;
        private readonly LoginController _loginController = new LoginController();
        private readonly Utility _utility = new Utility();

        /// <summary>
        /// Init
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            LoadData();
        }

        /// <summary>
        /// Set mật khẩu mới
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Changed(object sender, EventArgs e)
        {
            try
            {
                var username = Request.QueryString["user"];
                var pass = Request.QueryString["code"];

                // Response.Redirect with one argument ends the response, so a link missing either
                // value never reaches the lookup below.
                if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(pass))
                {
                    Message("đường dẫn yêu cầu lấy lại mật khẩu không hợp lệ.");
                    Response.Redirect("LoginAdmin.aspx");
                }

                var userLogin = (List<RelaxLoginsDataContract>)_cache["Staff"];
                if (userLogin == null)
                {
                    Response.Redirect("LoginAdmin.aspx");
                }

                if (userLogin != null)
                {
                    // The code is the one-time reset code that Forget keeps in the cache for this user.
                    var checkLogin = userLogin.FirstOrDefault(p => p.UserName == username && username == (string)_cache["Reset." + pass]);
                    // A missing or expired reset entry casts to null and never equals a non-empty
                    // user name, so a stale or invented code ends in the else branch.
                    if (checkLogin != null)
                    {
                        if (string.IsNullOrEmpty(txtpassword.Value) || string.IsNullOrEmpty(txtRePassword.Value))
                        {
                            Message("Mật khẩu không được để trống.");
                            return;
                        }

                        // Six characters is the minimum: "12345" fails and "123456" passes.
                        if (txtpassword.Value.Length < 6)
                        {
                            Message("Mật khẩu không được nhỏ hơn 6 ký tự.");
                            return;
                        }

                        if (txtpassword.Value != txtRePassword.Value)
                        {
                            Message("Mật khẩu không trùng nhau.");
                            return;
                        }
                        
                        // Same key as ChangePass, which decrypts stored passwords with it to check
                        // the current one.
                        checkLogin.Password = _utility.Encrypt("ENCRYPTION_KEY_PLACEHOLDER", txtpassword.Value);
                        if (_loginController.UpdateLogin(checkLogin))
                        {
                            // Setting with an explicit policy restarts the 27-hour lifetime from
                            // now.
                            _cache.Set("Staff", userLogin, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                            // The code is removed only after a successful save, so it becomes
                            // single-use, while a failed UpdateLogin leaves it valid for another
                            // try.
                            _cache.Remove("Reset." + pass);
                            Message("Thay đổi mật khẩu thành công.");
                            Response.Redirect("LoginAdmin.aspx");
                        }
                    }
                    else
                    {
                        Message("đường dẫn yêu cầu lấy lại mật khẩu không hợp lệ.");
                        Response.Redirect("LoginAdmin.aspx");
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Load dữ liệu lần đầu cho toàn bộ 
        /// </summary>
        protected void LoadData()
        {
            // As in ChangePass, the database is read only when the entry is absent, and an empty
            // user list is never cached.
            if (_cache["Staff"] == null)
            {
                var userLogin = _loginController.GetAllUser();
                if (userLogin.Any())
                {
                    var policy = new CacheItemPolicy
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                    };
                    _cache.Set("Staff", userLogin.ToList(), policy);
                }
            }
        }

        /// <summary>
        /// Hiển thị thông tin
        /// </summary>
        /// <param name="msg"></param>
        private void Message(string msg)
        {
            // The text is placed inside a single-quoted JavaScript string and shown with alert
            // before any redirect.
            Response.Write("<script>alert('" + msg + "');</script>");
        }
    }
}
