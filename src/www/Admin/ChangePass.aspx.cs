/*
 * Lets a logged-in staff member change their own password. Every request makes sure the staff list
 * sits in the shared MemoryCache. Changed then checks the three fields and looks for the cached
 * record whose user name equals the session's "AdminUser" and whose decrypted password equals the
 * old one. It encrypts the new password into that record and saves it through LoginController.
 * Because the record belongs to the cached list, the cache already holds the new password once the
 * save succeeds, and the page moves on to Default.aspx.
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
    public partial class ChangePass : Page
    {
        /// <summary>
        /// MemoryCache.Default is process-wide, so the "Staff" entry is the same one ChangePassword
        /// reads and writes.
        /// </summary>
        private readonly ObjectCache _cache = MemoryCache.Default;
        private readonly LoginController _loginController = new LoginController();
        private readonly Utility _utility = new Utility();

        protected void Page_Load(object sender, EventArgs e)
        {
            LoadData();
        }

        protected void Changed(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(txtPassOld.Value))
                {
                    Message("Bạn phải nhập vào mật khẩu hiện tại.");
                    return;
                }

                if (string.IsNullOrEmpty(txtPassword.Value))
                {
                    Message("Bạn phải nhập vào  mật khẩu mới cần thay đổi.");
                    return;
                }

                if (string.IsNullOrEmpty(txtRePassword.Value))
                {
                    Message("Bạn phải nhập lại mật khẩu mới cần thay đổi.");
                    return;
                }

                // The entry is missing when LoadData found no users or it has expired; the handler
                // then returns with no message.
                var userLogin = (List<RelaxLoginsDataContract>)_cache["Staff"];
                if (userLogin == null)
                {
                    return;
                }

                // Stored passwords are decrypted with the same key that is later used to encrypt
                // the new one, so the two calls must keep using one key.
                var checkLogin = userLogin.FirstOrDefault(p => p.UserName == Convert.ToString(Session["AdminUser"]) && _utility.Decrypt("ENCRYPTION_KEY_PLACEHOLDER", p.Password) == txtPassOld.Value);
                if (checkLogin == null)
                {
                    Message("mật khẩu hiện tại không đúng.");
                    return;
                }

                if (txtPassword.Value != txtRePassword.Value)
                {
                    Message("Bạn nhập mật khẩu không chính xác.");
                    return;
                }

                // Six characters is the minimum, so "abc12" (5) is rejected and "abc123" passes.
                if (txtPassword.Value.Length < 6)
                {
                    Message("Bạn phải nhập mật khẩu tối thiểu 6 ký tự.");
                    return;
                }

                checkLogin.Password = _utility.Encrypt("ENCRYPTION_KEY_PLACEHOLDER", txtPassword.Value);
                if (_loginController.UpdateLogin(checkLogin))
                {
                    // The list was changed in place, so this reassigns the same object; unlike
                    // LoadData, no CacheItemPolicy is passed here.
                    _cache["Staff"] = userLogin;
                    Response.Redirect("Default.aspx");
                }
            }
            catch (Exception)
            {
            }
        }

        protected void LoadData()
        {
            // Runs on every load, postbacks included, but only reaches the database when the entry
            // is absent; an empty result is not cached, so the next request queries again.
            if (_cache["Staff"] == null)
            {
                var userLogin = _loginController.GetAllUser();
                if (userLogin.Any())
                {
                    var policy = new CacheItemPolicy
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                    };
                    // ToList stores a List, which is the type Changed casts the entry to.
                    _cache.Set("Staff", userLogin.ToList(), policy);
                }
            }
        }

        private void Message(string msg)
        {
            Response.Write("<script>alert('" + msg + "');</script>");
        }
    }
}
