/*
 * Signs the administrator out by clearing the four session keys set at login, then redirects to
 * the login page.
 */
using System;
using System.Web.UI.HtmlControls;
using Core.Contract.DataContract;

namespace www.Admin
{
    public class Logout : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Session["AdminSuccess"] = false;
            Session["AdminUser"] = null;
            Session["StaffId"] = null;
            Session["role"] = null;
            Response.Redirect("LoginAdmin.aspx");
        }
    }
}
