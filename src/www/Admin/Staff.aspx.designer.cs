namespace www.Admin
{
    public partial class Staff
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pnview;
        protected global::System.Web.UI.WebControls.LinkButton lbtinsert1;
        protected global::System.Web.UI.WebControls.LinkButton lbtdel1;
        protected global::System.Web.UI.WebControls.LinkButton lbtrefresh1;
        protected global::System.Web.UI.WebControls.GridView grid_staff;
        protected global::System.Web.UI.WebControls.LinkButton lbtinsert2;
        protected global::System.Web.UI.WebControls.LinkButton lbtdel2;
        protected global::System.Web.UI.WebControls.LinkButton lbtrefress2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pncontrol;
        protected global::System.Web.UI.WebControls.LinkButton lbtsave1;
        protected global::System.Web.UI.WebControls.LinkButton lbtdonew1;
        protected global::System.Web.UI.WebControls.LinkButton lbtback1;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtname;
        protected global::System.Web.UI.WebControls.TextBox txtbirthday;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;
        protected global::System.Web.UI.WebControls.DropDownList ddlgender;
        protected global::System.Web.UI.HtmlControls.HtmlInputFile fustaff;
        protected global::System.Web.UI.HtmlControls.HtmlImage img_upload;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtidentification;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txttel;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtdegree;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtministry;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtsalaryratio;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtsalary;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtallowance;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txthometown;
        protected global::System.Web.UI.WebControls.TextBox txtdatebegin;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender2;
        protected global::System.Web.UI.WebControls.TextBox txtdateend;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender3;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtemail;
        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox chkactive;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtusername;
        protected global::System.Web.UI.HtmlControls.HtmlInputPassword txtpassword;
        protected global::System.Web.UI.HtmlControls.HtmlInputPassword txtrepassword;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlRole;
        protected global::System.Web.UI.WebControls.LinkButton lbtsave2;
        protected global::System.Web.UI.WebControls.LinkButton lbtdonew2;
        protected global::System.Web.UI.WebControls.LinkButton lbtback2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pndetaistaff;
        protected global::System.Web.UI.WebControls.LinkButton lbtback3;
        protected global::System.Web.UI.WebControls.FormView frvstaff;
        protected global::System.Web.UI.WebControls.LinkButton lbtback4;
    }
}
