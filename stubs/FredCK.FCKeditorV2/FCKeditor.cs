// Stand-in for FredCK.FCKeditorV2 (the FCKeditor.Net control, not served by NuGet here),
// written from what the back-office pages in src/www/Admin need: an FCKeditor control in
// markup whose Value the code-behind reads and writes.
// What it does: renders a plain <textarea name="{UniqueID}" id="{ClientID}"> holding the
// HTML-encoded Value (kept in ViewState) and reads the posted text back on postback, so the
// text round-trips. Width/Height, when given, size the textarea.
// What it does not do: no rich-text editor, no editor scripts (BasePath, ToolbarSet and any
// other editor attribute are accepted and ignored), no file browser, no server-side HTML
// cleanup. The posted value is raw HTML, so the page needs request validation off.
namespace FredCK.FCKeditorV2
{
    using System;
    using System.Collections.Specialized;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class FCKeditor : Control, IPostBackDataHandler, IAttributeAccessor
    {
        public string Value
        {
            get { return (string)ViewState["Value"] ?? string.Empty; }
            set { ViewState["Value"] = value; }
        }

        public string BasePath { get; set; }
        public string ToolbarSet { get; set; }
        public Unit Width { get; set; }
        public Unit Height { get; set; }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (Page != null)
                Page.RegisterRequiresPostBack(this);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Rows, "15");
            writer.AddAttribute(HtmlTextWriterAttribute.Cols, "80");
            if (!Width.IsEmpty)
                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
            if (!Height.IsEmpty)
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());
            writer.RenderBeginTag(HtmlTextWriterTag.Textarea);
            // A newline right after <textarea> is dropped by browsers; this keeps a leading newline in Value.
            writer.Write("\r\n");
            writer.Write(HttpUtility.HtmlEncode(Value));
            writer.RenderEndTag();
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (posted == null || posted == Value)
                return false;
            Value = posted;
            return true;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
        }

        string IAttributeAccessor.GetAttribute(string key) { return null; }
        void IAttributeAccessor.SetAttribute(string key, string value) { }
    }
}
