// Stand-in for AjaxControlToolkit (not served by NuGet here), written from what the
// back-office pages in src/www/Admin need: TabContainer, TabPanel and CalendarExtender
// accepted in markup and declared as page fields.
// What it does: TabContainer renders a row of tab headers and the TabPanels under it as
// plain HTML; a tiny inline onclick switches the visible panel and a hidden field keeps
// the active tab across postbacks. TabPanel instantiates its ContentTemplate once
// (TemplateInstance.Single), so controls inside it are reachable as page fields.
// What it does not do: no toolkit scripts, themes, client API, ScriptManager integration,
// OnClientActiveTabChanged, HeaderTemplate or auto-postback; CalendarExtender renders
// nothing (no pop-up calendar), leaving the target text box as a plain text box.
namespace AjaxControlToolkit
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    [ParseChildren(typeof(TabPanel))]
    [PersistChildren(true)]
    public class TabContainer : WebControl, IPostBackDataHandler
    {
        public int ActiveTabIndex
        {
            get { object o = ViewState["ActiveTabIndex"]; return o == null ? 0 : (int)o; }
            set { ViewState["ActiveTabIndex"] = value; }
        }

        public IList<TabPanel> Tabs
        {
            get
            {
                List<TabPanel> tabs = new List<TabPanel>();
                foreach (Control c in Controls)
                    if (c is TabPanel) tabs.Add((TabPanel)c);
                return tabs;
            }
        }

        public TabPanel ActiveTab
        {
            get { IList<TabPanel> tabs = Tabs; int i = ActiveTabIndex; return i >= 0 && i < tabs.Count ? tabs[i] : null; }
            set { int i = Tabs.IndexOf(value); if (i >= 0) ActiveTabIndex = i; }
        }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            IList<TabPanel> tabs = Tabs;
            TabPanel active = ActiveTab != null && ActiveTab.Visible ? ActiveTab : null;
            List<TabPanel> shown = new List<TabPanel>();
            foreach (TabPanel tab in tabs)
            {
                if (!tab.Visible) continue;
                if (active == null) active = tab;
                shown.Add(tab);
            }
            string id = ClientID;
            writer.Write("<input type=\"hidden\" name=\"" + UniqueID + "\" id=\"" + id + "_ActiveTabIndex\" value=\"" + tabs.IndexOf(active) + "\" />");
            writer.Write("<div class=\"ajax__tab_header\" id=\"" + id + "_header\">");
            for (int k = 0; k < shown.Count; k++)
            {
                string onclick = "var h=document.getElementById('" + id + "_header').children,b=document.getElementById('" + id + "_body').children;"
                    + "for(var j=0;j<b.length;j++){b[j].style.display=j==" + k + "?'':'none';h[j].className=j==" + k + "?'ajax__tab_tab ajax__tab_active':'ajax__tab_tab';}"
                    + "document.getElementById('" + id + "_ActiveTabIndex').value=" + tabs.IndexOf(shown[k]) + ";return false;";
                writer.Write("<span class=\"ajax__tab_tab" + (shown[k] == active ? " ajax__tab_active" : "") + "\">");
                writer.Write("<a href=\"#\" onclick=\"" + HttpUtility.HtmlAttributeEncode(onclick) + "\">" + HttpUtility.HtmlEncode(shown[k].HeaderText) + "</a></span> ");
            }
            writer.Write("</div><div class=\"ajax__tab_body\" id=\"" + id + "_body\">");
            foreach (TabPanel tab in shown)
            {
                tab.Active = tab == active;
                tab.RenderControl(writer);
            }
            writer.Write("</div>");
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            int i;
            if (int.TryParse(postCollection[postDataKey], out i) && i >= 0)
                ActiveTabIndex = i;
            return false;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
        }
    }

    [ParseChildren(true)]
    [PersistChildren(false)]
    public class TabPanel : WebControl
    {
        internal bool Active = true;

        public string HeaderText
        {
            get { return (string)ViewState["HeaderText"] ?? string.Empty; }
            set { ViewState["HeaderText"] = value; }
        }

        [Browsable(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TemplateInstance(TemplateInstance.Single)]
        public ITemplate ContentTemplate { get; set; }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        protected override void OnInit(EventArgs e)
        {
            if (ContentTemplate != null)
                ContentTemplate.InstantiateIn(this);
            base.OnInit(e);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            if (string.IsNullOrEmpty(CssClass))
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "ajax__tab_panel");
            if (!Active)
                writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            base.AddAttributesToRender(writer);
        }
    }

    // Accepts any other attribute (PopupButtonID, FirstDayOfWeek, ...) and ignores it.
    public class CalendarExtender : Control, IAttributeAccessor
    {
        public string TargetControlID { get; set; }
        public string Format { get; set; }
        public string CssClass { get; set; }
        public string PopupButtonID { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
        }

        string IAttributeAccessor.GetAttribute(string key) { return null; }
        void IAttributeAccessor.SetAttribute(string key, string value) { }
    }
}
