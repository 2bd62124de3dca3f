namespace www.Admin
{
    public partial class BrowerConfide
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pnviews;

        protected global::System.Web.UI.WebControls.DropDownList ddlCategory1;

        protected global::System.Web.UI.WebControls.DropDownList ddlLanguage;

        protected global::System.Web.UI.WebControls.LinkButton lbtdel1;

        protected global::System.Web.UI.WebControls.LinkButton lbtrefresh1;

        protected global::System.Web.UI.WebControls.GridView grid_PostConfide;

        protected global::System.Web.UI.WebControls.LinkButton lbtdel2;

        protected global::System.Web.UI.WebControls.LinkButton lbtrefress2;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pncontrols;

        protected global::System.Web.UI.WebControls.LinkButton lbtsave1;

        protected global::System.Web.UI.WebControls.LinkButton lbtback1;

        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlCategory;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtname;

        protected global::System.Web.UI.HtmlControls.HtmlInputFile fuUpload;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtKeyword;

        protected global::System.Web.UI.HtmlControls.HtmlTextArea txtdecription;

        protected global::FredCK.FCKeditorV2.FCKeditor txtDetail;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtord;

        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox chkactive;

        protected global::System.Web.UI.WebControls.LinkButton lbtsave2;

        protected global::System.Web.UI.WebControls.LinkButton lbtback2;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pnLink;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblMessageLink;
    }
}
