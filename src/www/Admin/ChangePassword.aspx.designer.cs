namespace www.Admin
{
    public partial class ChangePassword
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputPassword txtpassword;

        protected global::System.Web.UI.HtmlControls.HtmlInputPassword txtRePassword;

        protected global::System.Web.UI.HtmlControls.HtmlInputSubmit btnlogin;
    }
}
