/*
 * Signs an administrator in against the login list cached under "Staff" in MemoryCache.Default.
 * Page_Load makes sure that list is cached and Logon runs CheckExists; on success the session keys
 * read by the other admin pages are set, and the browser is redirected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Web.UI.HtmlControls;
using Controllerss;
using Core.Contract.DataContract;

namespace www.Admin
{
    public class LoginAdmin : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected HtmlInputText txtUsername;
        protected HtmlInputPassword txtPassword;
        protected HtmlInputSubmit btnlogin;
        private readonly ObjectCache _cache = MemoryCache.Default;
        private readonly LoginController _loginController = new LoginController();
        private readonly Controllers.Utility _utility = new Controllers.Utility();

        protected void Page_Load(object sender, EventArgs e)
        {
            LoadData();
        }

        /// <summary>
        /// When CheckExists fails after writing its own message, this adds a second alert with the
        /// generic text.
        /// </summary>
        protected void Logon(object sender, EventArgs e)
        {
            try
            {
                if (CheckExists())
                    Response.Redirect("Default.aspx");
                else
                    Message("Tên đăng nhập hoặc mật khẩu không chính xác.");
            }
            catch (Exception)
            {
            }
        }

        protected void LoadData()
        {
            if (_cache["Staff"] == null)
            {
                var data = _loginController.GetAllUser();
                if (data.Any()) _cache.Set("Staff", data.ToList(), new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
            }
        }
        private bool CheckExists()
        {
            if (string.IsNullOrEmpty(txtUsername.Value))
            {
                Message("Bạn phải nhập vào tên đăng nhập.");
                return false;
            }
            if (string.IsNullOrEmpty(txtPassword.Value))
            {
                Message("Bạn phải nhập vào tên mật khẩu.");
                return false;
            }
            List<RelaxLoginsDataContract> lstLogin = (List<RelaxLoginsDataContract>)_cache["Staff"];
            // If no logins were cached, the attempt fails without a specific message.
            if (lstLogin == null) return false;
            // The user name must match exactly, including case, and the account must have Active
            // equal to 1.
            RelaxLoginsDataContract item = lstLogin.FirstOrDefault(p => p.UserName == txtUsername.Value && p.Active==1);
            if (item == null)
            {
                Message("Tài khoản không tồn tại.");
                return false;
            }
            // The stored password is decrypted and compared as plain text with the input.
            string password = _utility.Decrypt("ENCRYPTION_KEY_PLACEHOLDER", item.Password);
            if (password == txtPassword.Value)
            {
                // GrandRole and ManagerUser check these four keys and Logout clears them; role 1
                // grants access to the admin pages.
                Session["AdminSuccess"] = true;
                Session["AdminUser"] = item.UserName;
                Session["StaffId"] = item.Id;
                Session["role"] = item.Role;
                return true;
            }
            else
                return false;
        }
        private void Message(string msg)
        {
            Response.Write("<script>alert('" + msg + "');</script>");
        }
    }
}
