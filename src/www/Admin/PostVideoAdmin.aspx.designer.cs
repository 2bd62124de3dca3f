namespace www.Admin
{
    public partial class PostVideoAdmin
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pnviews;

        protected global::System.Web.UI.WebControls.DropDownList ddlStaff;

        protected global::System.Web.UI.WebControls.DropDownList ddlCategory1;

        protected global::System.Web.UI.WebControls.DropDownList ddlLanguage;

        protected global::System.Web.UI.WebControls.LinkButton lbtdel1;

        protected global::System.Web.UI.WebControls.LinkButton lbtrefresh1;

        protected global::System.Web.UI.WebControls.GridView grid_PostConfide;

        protected global::System.Web.UI.WebControls.LinkButton lbtdel2;

        protected global::System.Web.UI.WebControls.LinkButton lbtrefress2;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pncontrols;

        protected global::System.Web.UI.WebControls.LinkButton lbtsave1;

        protected global::System.Web.UI.WebControls.LinkButton lbtdel3;

        protected global::System.Web.UI.WebControls.LinkButton lbtback1;

        protected global::System.Web.UI.WebControls.FormView frmDetail;

        protected global::System.Web.UI.WebControls.LinkButton lbtsave2;

        protected global::System.Web.UI.WebControls.LinkButton lbtdel4;

        protected global::System.Web.UI.WebControls.LinkButton lbtback2;
    }
}
