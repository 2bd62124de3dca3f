namespace www.Admin
{
    public partial class Category
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pnviews;
        protected global::System.Web.UI.WebControls.DropDownList ddlType1;
        protected global::System.Web.UI.WebControls.LinkButton lbtinsert1;
        protected global::System.Web.UI.WebControls.LinkButton lbtdel1;
        protected global::System.Web.UI.WebControls.LinkButton lbtrefresh1;
        protected global::System.Web.UI.WebControls.GridView grid_Category;
        protected global::System.Web.UI.WebControls.LinkButton lbtinsert2;
        protected global::System.Web.UI.WebControls.LinkButton lbtdel2;
        protected global::System.Web.UI.WebControls.LinkButton lbtrefress2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pncontrols;
        protected global::System.Web.UI.WebControls.LinkButton lbtsave1;
        protected global::System.Web.UI.WebControls.LinkButton lbtdonew1;
        protected global::System.Web.UI.WebControls.LinkButton lbtback1;
        protected global::AjaxControlToolkit.TabContainer TabContainer2;
        protected global::AjaxControlToolkit.TabPanel TabBusiness;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlType;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtname;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtKeyword;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea txtdecription;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtord;
        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox chkactive;
        protected global::AjaxControlToolkit.TabPanel TabLanguage;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlLanguage;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtName_Value;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtKeywordValue;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea txtDecription_Value;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btnThemValue;
        protected global::System.Web.UI.WebControls.GridView grvNgonngu;
        protected global::System.Web.UI.WebControls.LinkButton lbtsave2;
        protected global::System.Web.UI.WebControls.LinkButton lbtdonew2;
        protected global::System.Web.UI.WebControls.LinkButton lbtback2;
    }
}
