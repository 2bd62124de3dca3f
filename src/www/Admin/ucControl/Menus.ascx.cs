/*
 * Admin header user control; LoadMenu builds the top navigation list as an HTML string.
 */
using System;
using System.Web;
using System.Web.UI;

namespace www.Admin.ucControl
{
    public partial class Menus : UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        protected string LoadMenu()
        {
            string text = "<ul class=\"nav\">";
            text += " <li><a href='../Admin/Default.aspx' > Trang chủ </a></li>";
            // HtmlEncode keeps the admin user name from the session from being read as markup.
            text += "<li><a href='#'> Xin chào, " + HttpUtility.HtmlEncode(Session["AdminUser"]) + "</a></li>";
            text += " <li><a href='../Admin/ChangePass.aspx' > Đổi mật khẩu </a></li>";
            text += " <li><a href='../Admin/Logout.aspx' > Đăng xuất </a></li>";
            text += "</ul>";
            return text;
        }
    }
}
