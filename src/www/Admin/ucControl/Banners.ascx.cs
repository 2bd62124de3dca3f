/*
 * Admin banner user control; its Page_Load does nothing.
 */
using System;
using System.Web.UI;

namespace www.Admin.ucControl
{
    public partial class Banners : UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
