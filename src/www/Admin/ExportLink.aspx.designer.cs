namespace www.Admin
{
    public partial class ExportLink
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pnviews;

        protected global::System.Web.UI.WebControls.DropDownList ddlCategory1;

        protected global::System.Web.UI.WebControls.DropDownList ddlLanguage;

        protected global::System.Web.UI.WebControls.LinkButton lblPrint;

        protected global::System.Web.UI.WebControls.GridView grid_PostConfide;

        protected global::System.Web.UI.WebControls.LinkButton lblPrint1;
    }
}
