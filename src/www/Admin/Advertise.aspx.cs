/*
 * Runs an admin page for managing advertisements. Users with role 1 or 2 browse ads in a paged
 * grid filtered by group and language, and switch to an editor panel to add or edit one; they can
 * also delete ads or toggle them from the grid. All reads go through a process-wide MemoryCache
 * list under the key "Advertise", which LoadData fills from the controller with a one-hour
 * absolute expiry. Each write calls the controller first, then patches that same list and re-sets
 * it in the cache, so the grid shows the change without a reload. The add/edit mode and the
 * current Id are kept in session so they survive postbacks, and image files under Images/Advertise
 * are saved or deleted alongside the records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Runtime.Caching;
using www.Controllers;
using www.Core.Contract.DataContract;
using www.Controllerss;
using RelaxAdvertiseDataContract = Core.Contract.DataContract.RelaxAdvertiseDataContract;

namespace www.Admin
{
    public partial class Advertise : Page
    {
        private readonly global::Controllerss.AdvertiseController _advertiseControllers = new global::Controllerss.AdvertiseController();
        private readonly Controllerss.LanguageController _languageController = new Controllerss.LanguageController();
        /// <summary>
        /// MemoryCache.Default is one instance for the whole process, so the "Advertise" list held
        /// here is shared by every user and request. It is separate from the page's Cache property
        /// used for "Language".
        /// </summary>
        private readonly ObjectCache _cache = MemoryCache.Default;
        /// <summary>
        /// Kept in session rather than in a field because the page object is rebuilt on every
        /// postback. An unset key reads as false, since Convert.ToBoolean(null) returns false.
        /// </summary>
        private bool _insert { get { return Convert.ToBoolean(Session["Advertise._insert"]); } set { Session["Advertise._insert"] = value; } }
        /// <summary>
        /// Holds the Id of the row being edited, deleted or toggled between postbacks. An unset key
        /// reads as 0 through Convert.ToInt32(null); 0 means no row is selected.
        /// </summary>
        private int _id { get { return Convert.ToInt32(Session["Advertise._id"]); } set { Session["Advertise._id"] = value; } }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only role values 1 and 2 may use the page. A missing role converts to 0 and is
            // turned away too, through the redirect that ends the request.
            if (Convert.ToInt32(Session["role"]) != 1 && Convert.ToInt32(Session["role"]) != 2)
            {
                Message("Bạn không đủ quyền để thực hiện chức năng này.");
                Response.Redirect("Default.aspx");
            }
            // The language list is cached for 30 days of sliding expiry with no absolute limit
            // (DateTime.MaxValue). It is only inserted when the controller returns at least one
            // language, so an empty result is fetched again on the next request.
            if (Cache["Language"] == null)
            {
                var lLanguageDataContracts = _languageController.GetLanguageDataContracts();
                if (lLanguageDataContracts.Any())
                    Cache.Insert("Language", lLanguageDataContracts.ToList(), null,
                        DateTime.MaxValue,
                        TimeSpan.FromDays(30));
            }

            // Dropdowns are filled only on the first GET; on postbacks they keep their items and
            // selections through view state.
            if (IsPostBack)
                return;
            // Each entry is a "value,label" pair. The number is the advertisement Type, which
            // LoadData compares with ddlgroups and which Save stores from ddltype_advertise, so
            // both lists must share these values.
            var group = new[] { "1,Banner", "2,Sidebar top", "3,Sidebar bottom", "4,Footer" };
            Utilities.Dropdownlists.Addlist(ddlgroups, group, "vi-VN");
            Utilities.Dropdownlists.Addlist(ddltype_advertise, group, "vi-VN");
            var target = new[] { "_self,_self", "_blank,_blank", "_parent,_parent", "_search,_search", "_top,_top" };
            Utilities.Dropdownlists.Addlist(ddltype_link, target, "vi-VN");
            var lLanguageDataContracts1 = (List<RelaxLanguageDataContract>)Cache["Language"];
            if (lLanguageDataContracts1 != null)
            {
                // Only languages whose Type is 1 are offered in the language dropdowns.
                var lLanguages = lLanguageDataContracts1.Where(l => l.Type == 1);
                Addlist(lLanguages);
            }
        }

        protected void ddlgroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadData();
        }
        protected void ddlLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadData();
        }
        protected void lbtinsert_Click(object sender, EventArgs e)
        {
            // Swaps the grid panel for the editor and sets session state to insert mode with Id 0,
            // so the next Save goes down the Add branch.
            pnviews.Visible = false;
            pncontrols.Visible = true;
            Donew();
            _insert = true;
            _id = 0;
        }
        protected void lbtback_Click(object sender, EventArgs e)
        {
            // Any exception from Back is caught and dropped without a message.
            try
            {
                Back();
            }
            catch (Exception)
            {

            }
        }
        protected void lbtrefresh_Click(object sender, EventArgs e)
        {
            try
            {
                LoadData();
            }
            catch (Exception)
            {

            }
        }
        protected void lbtdel_Click(object sender, EventArgs e)
        {
            try
            {
                Delete();
            }
            catch (Exception)
            {

            }
        }
        protected void grid_advertise_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                // The new page index must be set before LoadData rebinds, because the GridView
                // pages over whatever list is bound next.
                grid_advertise.PageIndex = e.NewPageIndex;
                LoadData();
            }
            catch (Exception)
            {

            }
        }
        protected void ddlgroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadData();
        }
        protected void grid_advertise_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            try
            {
                // The row's CommandArgument carries the advertisement Id. It is stored in session
                // first because the delete branch reads it back through DeleteLanguage.
                _id = Convert.ToInt32(e.CommandArgument.ToString());
                // LoadData fills the cache if it has expired; if the controller returned null the
                // cache stays empty and the handler returns on the next check.
                if (_cache["Advertise"] == null) LoadData();
                var lAdvertiseDataContracts = (List<RelaxAdvertiseDataContract>)_cache["Advertise"];
                if (lAdvertiseDataContracts == null) return;
                //Láy thông tin Model về
                var lAdvertiseDataContract = lAdvertiseDataContracts.FirstOrDefault(p => p.Id == _id && p.Languagecode == Convert.ToInt32(ddlLanguage1.SelectedValue));
                if (lAdvertiseDataContract == null) return;
                if (e.CommandName == "cmd_edit")
                {
                    //View infomation
                    txtname.Value = lAdvertiseDataContract.Name;
                    fuadvertise.ResolveUrl(lAdvertiseDataContract.Image);
                    txtlink.Value = lAdvertiseDataContract.Link;
                    txtdecription.Value = lAdvertiseDataContract.Decription;
                    // Type and Target are written back as the string values the dropdowns were
                    // filled with, which selects the matching entries.
                    ddltype_advertise.Value = lAdvertiseDataContract.Type.ToString();
                    ddltype_link.Value = lAdvertiseDataContract.Target;
                    txtord.Value = lAdvertiseDataContract.Ord.ToString();
                    // Dates are shown in the current culture's short format, which Save later
                    // parses back with Convert.ToDateTime under the same culture.
                    txtDateBegin.Text = lAdvertiseDataContract.FromDate.ToShortDateString();
                    txtDateEnd.Text = lAdvertiseDataContract.ToDate.ToShortDateString();
                    // Price is shown with thousands separators, e.g. 1250000 becomes "1,250,000";
                    // Save strips the commas again before parsing.
                    txtprice.Value = string.Format("{0:#,##0}", lAdvertiseDataContract.Price);
                    chkactive.Checked = lAdvertiseDataContract.Active == 1;
                    ddlLanguage.Value = lAdvertiseDataContract.Languagecode.ToString();
                    pncontrols.Visible = true;
                    pnviews.Visible = false;
                    // Switches session to edit mode so Save takes the Update branch for the stored
                    // _id.
                    _insert = false;
                }
                else if (e.CommandName == "cmd_delete")
                {
                    //Xóa dứt khoát
                    if (!DeleteLanguage(Convert.ToInt32(ddlLanguage1.SelectedValue)))
                    {
                        // Reached when the filter language is the "0" placeholder, _id is not
                        // positive, or the controller reports nothing deleted.
                        Message("Không có bản ghi nào được xóa !");
                        return;
                    }

                    // The image file is removed only after the controller delete succeeds, and the
                    // cached entry is removed in place before the list is re-set with a fresh
                    // one-hour expiry.
                    Utilities.DeleteFile(Server.MapPath("~/" + lAdvertiseDataContract.Image));
                    lAdvertiseDataContracts.Remove(lAdvertiseDataContract);
                    _cache.Set("Advertise", lAdvertiseDataContracts, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(1) });
                    LoadData();
                    Message("Xóa Thành Công");
                    _id = 0;
                }
                else if (e.CommandName == "cmd_active")
                {
                    // Flips Active between 1 and 0 on the cached object itself, so the cached list
                    // already holds the new value when it is re-set below.
                    lAdvertiseDataContract.Active = lAdvertiseDataContract.Active == 1 ? 0 : 1;
                    _advertiseControllers.Update(new List<RelaxAdvertiseDataContract> { lAdvertiseDataContract });
                    _cache.Set("Advertise", lAdvertiseDataContracts, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(1) });
                    LoadData();
                    Message("Cập nhật Thành Công");
                    _id = 0;
                }
            }
            catch (Exception ex)
            {
                Message(ex.Message);
            }
        }
        protected void lbtsave_Click(object sender, EventArgs e)
        {
            try
            {
                Save();
            }
            catch (Exception)
            {

            }
        }
        protected void lbtdonew_Click(object sender, EventArgs e)
        {
            try
            {
                Donew();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Both language dropdowns get the same items, each headed by a "--Chọn--" placeholder with
        /// value 0. Save, DeleteLanguage and the grid filter all treat 0 as no language chosen.
        /// </summary>
        private void Addlist(IEnumerable<RelaxLanguageDataContract> lLanguageDataContracts)
        {
            ddlLanguage1.Items.Clear();
            ddlLanguage1.Items.Add(new ListItem("--Chọn--", "0"));
            ddlLanguage.Items.Clear();
            ddlLanguage.Items.Add(new ListItem("--Chọn--", "0"));
            foreach (var l in lLanguageDataContracts)
            {
                ddlLanguage.Items.Add(new ListItem(l.Name, l.Id.ToString()));
                ddlLanguage1.Items.Add(new ListItem(l.Name, l.Id.ToString()));
            }
        }

        /// <summary>
        /// Deletes the record in session _id for one language. It returns false without calling the
        /// controller when the language is the placeholder 0 or below, or when no row Id is stored;
        /// otherwise it returns the controller's result.
        /// </summary>
        private bool DeleteLanguage(int iLanguageCode)
        {
            if (iLanguageCode <= 0) return false;
            if (_id > 0)
            {
                return _advertiseControllers.Delete(new List<long> { _id }, iLanguageCode);
            }
            return false;
        }
        
        private void Save()
        {
            try
            {
                if (string.IsNullOrEmpty(txtlink.Value) || string.IsNullOrEmpty(txtname.Value)
                    || string.IsNullOrEmpty(txtord.Value)
                    || string.IsNullOrEmpty(txtdecription.Value)
                    || string.IsNullOrEmpty(ddltype_advertise.Value)
                    || Convert.ToInt32(ddlLanguage.Value) <= 0)
                {
                    Message("Bạn phải nhập đầy đủ thông tin gợi ý trên");
                    return;
                }
                // Ensures the cached list is loaded; it can still be null if the controller
                // returned nothing, which the edit branch treats as nothing to update.
                if (_cache["Advertise"] == null) LoadData();
                List<RelaxAdvertiseDataContract> lAdvertiseDataContracts = (List<RelaxAdvertiseDataContract>)_cache["Advertise"];

                // Relative image path stored in the record and resolved under the site root, e.g.
                // "a.png" becomes "Images/Advertise/a.png" and is written to
                // Server.MapPath("~/Images/Advertise/a.png").
                string path = "Images/Advertise/";
                int active = chkactive.Checked == true ? 1 : 0;
                HttpPostedFile myfile = fuadvertise.PostedFile;
                if (myfile != null)
                {
                    String filename = Path.GetFileName(myfile.FileName);
                    // An empty filename means no new image was chosen and passes this check; only
                    // a chosen file with a non-image extension is rejected.
                    if (!string.IsNullOrEmpty(filename) && !Utilities.IsImageExtension(Path.GetExtension(filename)))
                    {
                        Message("Bạn phải chọn ảnh !");
                        return;
                    }
                    if (!_insert)
                    {
                        List<RelaxAdvertiseDataContract> lList = new List<RelaxAdvertiseDataContract>();
                        if (lAdvertiseDataContracts == null) return;
                        // The edited record is found by the session Id and the editor's language,
                        // not the grid filter language.
                        var advertise = lAdvertiseDataContracts.FirstOrDefault(p => p.Id == _id && p.Languagecode == Convert.ToInt32(ddlLanguage.Value));
                        if (advertise == null) return;
                        var oldpath = advertise.Image;
                        // Without a new upload the record keeps its existing image path; with one,
                        // the path points at the new file name.
                        if (string.IsNullOrEmpty(filename))
                            path = advertise.Image;
                        else
                            path += filename;
                        // Strips the thousands separators the edit form shows by splitting on
                        // commas and joining the pieces, e.g. "1,250,000" gives "1250000", parsed
                        // as 1250000.
                        var txtprices = txtprice.Value.Split(',');
                        var totalPrice = txtprices.Aggregate("", (current, s) => current + s);
                        RelaxAdvertiseDataContract model = new RelaxAdvertiseDataContract()
                        {
                            Id = _id,
                            Active = active,
                            Link = txtlink.Value,
                            Ord = String.IsNullOrEmpty(txtord.Value) ? 0 : Convert.ToInt32(txtord.Value),
                            Target = ddltype_link.Value,
                            Type = Convert.ToInt32(ddltype_advertise.Value),
                            Image = path,
                            Name = txtname.Value,
                            Decription = txtdecription.Value,
                            Languagecode = Convert.ToInt32(ddlLanguage.Value),
                            FromDate = Convert.ToDateTime(txtDateBegin.Text),
                            ToDate = Convert.ToDateTime(txtDateEnd.Text),
                            Price = Convert.ToDouble(totalPrice ?? "0")
                        };
                        lList.Add(model);
                        //check ton tai
                        var result = _advertiseControllers.Update(lList);
                        // Files change only after the controller accepts the update: the old image
                        // is deleted first and then the new one saved. When old and new names
                        // match, the freshly saved file is the one that remains.
                        if (result)
                        {
                            if (!string.IsNullOrEmpty(filename))
                            {
                                Utilities.DeleteFile(Server.MapPath("~/" + oldpath));
                                myfile.SaveAs(Server.MapPath("~/" + path));
                            }
                            // Copies the saved values onto the cached object matched by Id and
                            // language, so the shared list reflects the edit without refetching.
                            // Languagecode is the match key and is left unchanged; Ord and Type
                            // come from lList[0], the single item in this list.
                            foreach (var item in lList)
                            {
                                var cachedAdvertise = lAdvertiseDataContracts.FirstOrDefault(p => p.Id == item.Id && p.Languagecode == item.Languagecode);
                                if (cachedAdvertise == null) continue;
                                cachedAdvertise.Name = item.Name;
                                cachedAdvertise.Image = item.Image;
                                cachedAdvertise.Link = item.Link;
                                cachedAdvertise.Ord = lList[0].Ord;
                                cachedAdvertise.Target = item.Target;
                                cachedAdvertise.Type = lList[0].Type;
                                cachedAdvertise.Decription = item.Decription;
                                cachedAdvertise.Active = item.Active;
                                cachedAdvertise.Price = item.Price;
                                cachedAdvertise.FromDate = item.FromDate;
                                cachedAdvertise.ToDate = item.ToDate;
                                cachedAdvertise.Active = item.Active;
                            }
                            //Change cache
                            _cache.Set("Advertise", lAdvertiseDataContracts, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(1) });
                            Message("Sửa Thành Công !");
                            _id = 0;
                            pncontrols.Visible = false;
                            pnviews.Visible = true;
                        }
                    }
                    else
                    {
                        // A new record must have an image, while an edit may keep its old one.
                        if (string.IsNullOrEmpty(filename))
                        {
                            Message("Ảnh không được bỏ trống.");
                            return;
                        }
                        var txtprices = txtprice.Value.Split(',');
                        var totalPrice = txtprices.Aggregate("", (current, s) => current + s);
                        path += filename;
                        List<RelaxAdvertiseDataContract> lList = new List<RelaxAdvertiseDataContract>();
                        RelaxAdvertiseDataContract model = new RelaxAdvertiseDataContract()
                        {
                            Id = _id,
                            Active = active,
                            Link = txtlink.Value,
                            Ord = String.IsNullOrEmpty(txtord.Value) ? 0 : Convert.ToInt32(txtord.Value),
                            Target = ddltype_link.Value,
                            Type = Convert.ToInt32(ddltype_advertise.Value),
                            Image = path,
                            Name = txtname.Value,
                            Decription = txtdecription.Value,
                            Languagecode = Convert.ToInt32(ddlLanguage.Value),
                            FromDate = Convert.ToDateTime(txtDateBegin.Text),
                            ToDate = Convert.ToDateTime(txtDateEnd.Text),
                            Price = Convert.ToDouble(totalPrice)
                        };
                        lList.Add(model);
                        // The value returned by Add becomes the Id of the new item, so the cached
                        // copy carries the same Id as the stored record.
                        var result = _advertiseControllers.Add(lList);
                        foreach (var item in lList)
                        {
                            item.Id = result;
                        }
                        // Creates the cached list if none was loaded, so the first record can
                        // still be cached.
                        if (lAdvertiseDataContracts == null) lAdvertiseDataContracts = new List<RelaxAdvertiseDataContract>();
                        lAdvertiseDataContracts.AddRange(lList);
                        _cache.Set("Advertise", lAdvertiseDataContracts, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(1) });
                        // After an insert the editor stays open with _insert still true, so saving
                        // again adds another record rather than editing this one.
                        myfile.SaveAs(Server.MapPath("~/" + path));
                        Message("Thêm Thành Công !");
                    }
                }
                else
                {
                    // Reached only when the upload control reports no posted file.
                    Message("Bạn phải chọn ảnh !");
                }
            }
            catch (Exception ex)
            {
                Message(ex.Message);
            }
        }
        /// <summary>
        /// Returns from the editor to the grid and clears the session mode and Id, so a later Save
        /// cannot act on a stale row.
        /// </summary>
        private void Back()
        {
            pnviews.Visible = true;
            pncontrols.Visible = false;
            _insert = false;
            _id = 0;
            LoadData();
        }
        private void Delete()
        {
            try
            {
                // Collects the Ids of every checked row on the current grid page from the hidden
                // lblid label. All of them are deleted in one controller call for the grid's
                // filter language.
                if (grid_advertise.Rows.Count <= 0) return;
                int count = 0;
                List<long> lDeleteIds = new List<long>();
                for (int i = 0; i < grid_advertise.Rows.Count; i++)
                {

                    bool select = ((CheckBox)grid_advertise.Rows[i].FindControl("chkselect")).Checked;
                    if (select == true)
                    {
                        //id
                        string id = ((Label)grid_advertise.Rows[i].FindControl("lblid")).Text;
                        lDeleteIds.Add(Convert.ToInt32(id));
                    }
                }
                _advertiseControllers.Delete(lDeleteIds, Convert.ToInt32(ddlLanguage1.SelectedValue));
                // The cached list is changed in place, and since MemoryCache hands back the same
                // list object, the removal shows up without re-setting the entry. The count
                // reports how many rows left the cache, not how many the controller deleted.
                List<RelaxAdvertiseDataContract> lAdvertiseDataContracts = (List<RelaxAdvertiseDataContract>)_cache["Advertise"];
                if (lAdvertiseDataContracts != null && lAdvertiseDataContracts.Any())
                {
                    foreach (var id in lDeleteIds)
                    {
                        var p = lAdvertiseDataContracts.FirstOrDefault(p1 => p1.Id == id && p1.Languagecode == Convert.ToInt32(ddlLanguage1.SelectedValue));
                        if (p == null) continue;
                        lAdvertiseDataContracts.Remove(p);
                        count++;
                    }
                }
                if (count != 0)
                {
                    // The message shows the number of rows removed from the cached list.
                    Message("Có " + count + "bản ghi được Xóa Thành Công");
                }
                else
                {
                    Message("Không có bản ghi nào được xóa !");
                }
                //Load lại grid
                LoadData();
            }
            catch (Exception ex)
            {
                Message(ex.Message);
            }
        }
        //Load data to gridview
        public void LoadData()
        {
            // On a cache miss the controller's full list is stored for one hour and the rows shown
            // come from that fetched list. On a hit the cached list is filtered directly; both
            // paths apply the same filter.
            if (_cache["Advertise"] == null)
            {
                var lAdvertiseDataContracts = _advertiseControllers.GetAdvertiseDataContracts();
                // When the controller returns null, nothing is cached and the grid keeps its
                // earlier binding.
                if (lAdvertiseDataContracts == null) return;
                var policy = new CacheItemPolicy();
                policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(1);
                _cache.Set("Advertise", lAdvertiseDataContracts.ToList(), policy);
                // Keeps rows whose Type equals the selected group and whose language equals the
                // grid filter. Projecting to an anonymous type lets Distinct compare rows by
                // value, so records with identical fields appear once.
                var result =
                    lAdvertiseDataContracts.Where(
                        p => p.Type == Convert.ToInt32(ddlgroups.SelectedValue) && p.Languagecode == Convert.ToInt32(ddlLanguage1.SelectedValue))
                        .Select(
                            a =>
                            new { a.Active, a.Decription, a.Id, a.Image, a.Languagecode, a.Link, a.Name, a.Ord, a.Target, a.Type, a.FromDate, a.ToDate, a.Price })
                        .Distinct()
                        .ToList();
                grid_advertise.DataSource = result;
            }
            else
            {
                var lAdvertiseDataContracts = (List<RelaxAdvertiseDataContract>)_cache["Advertise"];
                var result =
                    lAdvertiseDataContracts.Where(
                        p => p.Type == Convert.ToInt32(ddlgroups.SelectedValue) && p.Languagecode == Convert.ToInt32(ddlLanguage1.SelectedValue))
                        .Select(
                            a =>
                            new { a.Active, a.Decription, a.Id, a.Image, a.Languagecode, a.Link, a.Name, a.Ord, a.Target, a.Type, a.FromDate, a.ToDate, a.Price })
                        .Distinct()
                        .ToList();
                grid_advertise.DataSource = result;
            }
            grid_advertise.DataBind();
        }
        private void Donew()
        {
            // Clears only the checkbox and text fields; the dropdowns, image, dates and price keep
            // their values.
            chkactive.Checked = false;
            txtdecription.Value = "";
            txtname.Value = "";
            txtlink.Value = "";
            txtord.Value = "";
            txtname.Focus();
        }
        private void Message(string str)
        {
            // JavaScriptStringEncode escapes quotes, backslashes and control characters so the
            // text stays inside the single-quoted alert argument. Because Response.Write runs
            // during the event, the script appears ahead of the page markup.
            Response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(str) + "');</script>");
        }
    }

}
