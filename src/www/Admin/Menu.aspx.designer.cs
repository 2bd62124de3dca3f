namespace www.Admin
{
    public partial class Menu
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pnwrapView;

        protected global::System.Web.UI.WebControls.DropDownList ddlTypeMenu;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pnview;

        protected global::System.Web.UI.WebControls.LinkButton lbtinsert1;

        protected global::System.Web.UI.WebControls.LinkButton lbtord1;

        protected global::System.Web.UI.WebControls.LinkButton lbtrefresh1;

        protected global::System.Web.UI.WebControls.GridView grid_menu;

        protected global::System.Web.UI.WebControls.LinkButton lbtInsert2;

        protected global::System.Web.UI.WebControls.LinkButton lbtord2;

        protected global::System.Web.UI.WebControls.LinkButton lbtrefress2;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pnposition;

        protected global::System.Web.UI.WebControls.LinkButton lbtsave3;

        protected global::System.Web.UI.WebControls.LinkButton lbtback3;

        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlmenu;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtord2;

        protected global::System.Web.UI.WebControls.LinkButton lbtsave4;

        protected global::System.Web.UI.WebControls.LinkButton lbtback4;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pnControl;

        protected global::System.Web.UI.WebControls.LinkButton lbtSave5;

        protected global::System.Web.UI.WebControls.LinkButton lbtdonew1;

        protected global::System.Web.UI.WebControls.LinkButton lbtback5;

        protected global::AjaxControlToolkit.TabContainer TabContainer1;

        protected global::AjaxControlToolkit.TabPanel tabmmenuinfo;

        protected global::System.Web.UI.WebControls.DropDownList ddlCategory;

        protected global::System.Web.UI.WebControls.DropDownList ddlType;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtName;

        protected global::System.Web.UI.WebControls.DropDownList ddlParent;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtLink;

        protected global::System.Web.UI.WebControls.DropDownList ddlTarget;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtKeyword;

        protected global::System.Web.UI.HtmlControls.HtmlTextArea txtDecription;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtOrd;

        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox chkActive;

        protected global::AjaxControlToolkit.TabPanel tabLanguageOther;

        protected global::System.Web.UI.UpdatePanel UpdatePanel1;

        protected global::System.Web.UI.WebControls.DropDownList ddlLanguage;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtNameValue;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtKeywordValue;

        protected global::System.Web.UI.HtmlControls.HtmlTextArea txtDecriptionValue;

        protected global::System.Web.UI.HtmlControls.HtmlInputButton btnThem;

        protected global::System.Web.UI.WebControls.GridView grvNgonngu;

        protected global::System.Web.UI.WebControls.LinkButton lbtSave6;

        protected global::System.Web.UI.WebControls.LinkButton lbtdonew2;

        protected global::System.Web.UI.WebControls.LinkButton lbtback6;
    }
}
