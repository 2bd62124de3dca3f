namespace www.Admin
{
    public partial class Contact
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::AjaxControlToolkit.TabContainer TabContainer1;
        protected global::AjaxControlToolkit.TabPanel TabPanel1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pnview;
        protected global::System.Web.UI.WebControls.LinkButton lbtdel1;
        protected global::System.Web.UI.WebControls.LinkButton lbtrefresh1;
        protected global::System.Web.UI.WebControls.GridView grid_contact;
        protected global::System.Web.UI.WebControls.LinkButton lbtdel2;
        protected global::System.Web.UI.WebControls.LinkButton lbtrefress2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pndetail;
        protected global::System.Web.UI.WebControls.LinkButton lbtback1;
        protected global::System.Web.UI.WebControls.FormView frvcontact;
        protected global::System.Web.UI.WebControls.LinkButton lbtback2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pnfeedback;
        protected global::System.Web.UI.WebControls.LinkButton lbtsend1;
        protected global::System.Web.UI.WebControls.LinkButton lbthuy1;
        protected global::System.Web.UI.WebControls.LinkButton lbtback3;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtmailto;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtmailfrom;
        protected global::System.Web.UI.HtmlControls.HtmlInputPassword txtpassword;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtname;
        protected global::FredCK.FCKeditorV2.FCKeditor txtdetail1;
        protected global::System.Web.UI.WebControls.LinkButton lbtsend2;
        protected global::System.Web.UI.WebControls.LinkButton lbthuy2;
        protected global::System.Web.UI.WebControls.LinkButton lbtback4;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pnMessage;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblMessage;
        protected global::AjaxControlToolkit.TabPanel TabPanel2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pnviewinfo;
        protected global::System.Web.UI.WebControls.LinkButton lbtinsertinfo1;
        protected global::System.Web.UI.WebControls.LinkButton lbtdeleteinfo1;
        protected global::System.Web.UI.WebControls.LinkButton lbtrefressinfo1;
        protected global::System.Web.UI.WebControls.GridView grid_info;
        protected global::System.Web.UI.WebControls.LinkButton lbtinsertinfo2;
        protected global::System.Web.UI.WebControls.LinkButton lbtdeleteinfo2;
        protected global::System.Web.UI.WebControls.LinkButton lbtrefressinfo2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pncontrolinfo;
        protected global::System.Web.UI.WebControls.LinkButton lbtsaveinfo1;
        protected global::System.Web.UI.WebControls.LinkButton lbtdonewinfo1;
        protected global::System.Web.UI.WebControls.LinkButton lbtbackinfo1;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txttitleinfo;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtcompanyinfo;
        protected global::FredCK.FCKeditorV2.FCKeditor txtdetailContact;
        protected global::System.Web.UI.WebControls.TextBox txtdateinfo;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;
        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox chkactiveinfo;
        protected global::System.Web.UI.WebControls.LinkButton lbtsaveinfo2;
        protected global::System.Web.UI.WebControls.LinkButton lbtdonewinfo2;
        protected global::System.Web.UI.WebControls.LinkButton lbtbackinfo2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pndetaiinfo;
        protected global::System.Web.UI.WebControls.LinkButton lbtbackinfo3;
        protected global::System.Web.UI.WebControls.FormView frv_detailinfo;
        protected global::System.Web.UI.WebControls.LinkButton lbtbackinfo4;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pnMesageInfo;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblMessageInfo;
    }
}
