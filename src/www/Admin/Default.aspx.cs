/*
 * Code-behind for the admin landing page; its load handler does nothing.
 */
namespace www.Admin
{
    using System;
    using System.Web.UI;

    public class Default : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
