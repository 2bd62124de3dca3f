namespace www.Admin
{
    public partial class ChangePass
    {
        protected global::System.Web.UI.HtmlControls.HtmlInputPassword txtPassOld;

        protected global::System.Web.UI.HtmlControls.HtmlInputPassword txtPassword;

        protected global::System.Web.UI.HtmlControls.HtmlInputPassword txtRePassword;

        protected global::System.Web.UI.HtmlControls.HtmlInputSubmit btnlogin;
    }
}
