/*
 * Admin page that lists, adds, edits, toggles and deletes types, each stored as one main-language
 * row (Languagecode 1) plus translation rows that share its Id. Page_Load redirects any session
 * role other than 1, caches the language list in the ASP.NET Cache and, on the first load only,
 * fills the language dropdown and the grid. The grid and the editors read the "Type" list in
 * MemoryCache.Default, which LoadData fills from TypeController; each change goes to the
 * controller first and is then mirrored into that cached list. The edit state (_insert, _id,
 * _insertNew, _lTranslations) lives in session so it survives postbacks between the grid, the
 * translation tab and Save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Runtime.Caching;
using www.Controllerss;
using www.Core.Contract.DataContract;
using Core.Contract.DataContract;
using Controllerss;

namespace www.Admin
{
    /// <summary>
    /// Manages types (TYPE_REF/TYPE_VALUE) the way Category does: no parent type, no keywords.
    /// </summary>
    public partial class Type : Page
    {
        // These fields are kept in the session, so their values stay between postbacks for each user, as in Category.
        bool _insert { get { return Convert.ToBoolean(Session["Type._insert"]); } set { Session["Type._insert"] = value; } }
        /// <summary>
        /// Id of the type being edited; 0 means none, and for a new type it stays 0 until Save
        /// takes the id returned by Add.
        /// </summary>
        int _id { get { return Convert.ToInt32(Session["Type._id"]); } set { Session["Type._id"] = value; } }
        /// <summary>
        /// Set by the edit command of the translation grid and cleared after each translation add,
        /// so only the add right after an edit may overwrite an existing language row.
        /// </summary>
        bool _insertNew { get { return Convert.ToBoolean(Session["Type._insertNew"]); } set { Session["Type._insertNew"] = value; } }
        // The translations (every language but the main one) of the type being edited or added.
        private List<RelaxTypeDataContract> _lTranslations { get { return (List<RelaxTypeDataContract>)Session["Type._lTranslations"]; } set { Session["Type._lTranslations"] = value; } }
        /// <summary>
        /// Process-wide memory cache holding the "Type" list; it is a separate store from the
        /// page's ASP.NET Cache used for "Language".
        /// </summary>
        readonly ObjectCache _cache = MemoryCache.Default;
        readonly LanguageController _languageController = new LanguageController();
        readonly TypeController _typeController = new TypeController();

        /// <summary>
        /// Runs on every request, postbacks included, so the role check and language caching happen
        /// before any button handler.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing role converts to 0 and is redirected like any role other than 1;
            // Response.Redirect ends the request, so nothing below runs for it.
            if (Convert.ToInt32(Session["role"]) != 1)
            {
                Message("Bạn không đủ quyền để thực hiện chức năng này.");
                Response.Redirect("Default.aspx");
            }

            // An empty language list is not cached, so the query repeats on each request until
            // languages exist. The entry has no absolute expiry and drops after 30 days without
            // being read.
            if (Cache["Language"] == null)
            {
                var lLanguageDataContracts = _languageController.GetLanguageDataContracts();
                if (lLanguageDataContracts.Any())
                {
                    Cache.Insert("Language", lLanguageDataContracts.ToList(), null, DateTime.MaxValue, TimeSpan.FromDays(30));
                }
            }

            // Dropdown and grid are filled only on the first request; postbacks keep what was
            // bound then.
            if (!IsPostBack)
            {
                var lLanguageDataContracts = (List<RelaxLanguageDataContract>)Cache["Language"];
                if (lLanguageDataContracts != null)
                {
                    // The main language (Id 1) is entered in the main fields; the list holds only Type 1 languages.
                    var lLanguageDataContract = lLanguageDataContracts.Where(l => l.Id != 1 && l.Type == 1);
                    Addlist(lLanguageDataContract);
                }
                LoadData();
            }
        }

        #region Button Event
        /// <summary>
        /// Opens the empty form in insert mode and drops any translations left over from an earlier
        /// edit.
        /// </summary>
        protected void lbtinsert_Click(object sender, EventArgs e)
        {
            pnviews.Visible = false;
            pncontrols.Visible = true;
            Donew();
            _insert = true;
            _id = 0;
            _lTranslations = null;
            grvNgonngu.DataSource = null;
            grvNgonngu.DataBind();
        }

        /// <summary>
        /// Each button handler below swallows any exception, so a failure leaves the page unchanged
        /// and shows no message.
        /// </summary>
        protected void lbtback_Click(object sender, EventArgs e)
        {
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
        #endregion

        #region GridView Event
        /// <summary>
        /// The new page index must be set before LoadData rebinds from the cached list.
        /// </summary>
        protected void grid_Type_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                grid_Type.PageIndex = e.NewPageIndex;
                LoadData();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// CommandArgument carries the type Id. If the cached list has expired or lacks the
        /// main-language row for that Id, the command does nothing.
        /// </summary>
        protected void grid_Type_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            try
            {
                _id = Convert.ToInt32(e.CommandArgument.ToString());
                var data = (List<RelaxTypeDataContract>)_cache["Type"];
                if (data == null) return;
                var value = data.FirstOrDefault(p => p.Id == _id && p.Languagecode == 1);
                if (value == null) return;
                if (e.CommandName == "cmd_edit")
                {
                    txtname.Value = value.Name;
                    txtdecription.Value = value.Decription;
                    txtord.Value = value.Ord.ToString();
                    chkactive.Checked = (value.Active == 1);
                    // Translations: the rows with the same Id and a language other than 1.
                    var valueTemp = data.Where(p => p.Id == _id && p.Languagecode != 1).ToList();
                    // Kept in session so that translation adds, edits and deletes work on this
                    // list until Save sends it.
                    _lTranslations = valueTemp;
                    var valueChangeLanguage = valueTemp.Select(c => new
                    {
                        c.Active,
                        c.Decription,
                        c.Id,
                        c.Languagecode,
                        c.Name,
                        c.Ord,
                        c.Tag
                    });
                    grvNgonngu.DataSource = valueChangeLanguage.ToList();
                    grvNgonngu.DataBind();
                    pncontrols.Visible = true;
                    pnviews.Visible = false;
                    // Clearing the insert flag makes Save take the update path for this _id.
                    _insert = false;
                }
                if (e.CommandName == "cmd_delete")
                {
                    // Language code 0: delete the type in every language, in the cache too.
                    _typeController.Delete(new List<long> { _id }, 0);
                    // The controller deletes first; the cached rows for this Id in all languages
                    // are then removed so the grid matches without a database reload.
                    data.RemoveAll(p => p.Id == _id);
                    // Set replaces the entry, which also restarts the 27-hour expiry from now.
                    _cache.Set("Type", data, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    LoadData();
                    Message("Xóa Thành Công");
                    _id = 0;
                    _lTranslations = null;
                }
                if (e.CommandName == "cmd_active")
                {
                    // value is the object inside the cached list, so flipping Active (1 becomes 0;
                    // 0 or any other value becomes 1) changes the cache at once; only the
                    // main-language row is sent to Update.
                    value.Active = value.Active == 1 ? 0 : 1;
                    if (_typeController.Update(new List<RelaxTypeDataContract> { value }))
                    {
                        _cache.Set("Type", data, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                        LoadData();
                        Message("Cập nhật Thành Công");
                        _id = 0;
                        _lTranslations = null;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        protected void grvNgonngu_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            try
            {
                var strId = e.CommandArgument.ToString();
                // CommandArgument here is the translation's language code, not the type Id.
                if (e.CommandName == "cmd_edit")
                {
                    EditLanguage(Convert.ToInt32(strId));
                    // The next add in the same language overwrites the row being edited.
                    _insertNew = true;
                }
                else if (e.CommandName == "cmd_delete")
                {
                    DeleteLanguage(Convert.ToInt32(strId));
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Function
        /// <summary>
        /// The first item, value "0", is the placeholder; each language becomes an item with its
        /// Name as text and its Id as value.
        /// </summary>
        private void Addlist(IEnumerable<RelaxLanguageDataContract> lLanguageDataContracts)
        {
            ddlLanguage.Items.Clear();
            ddlLanguage.Items.Add(new ListItem("---Chọn---", "0"));
            foreach (var cLLanguageDataContract in lLanguageDataContracts)
            {
                var item = new ListItem(cLLanguageDataContract.Name, cLLanguageDataContract.Id.ToString());
                ddlLanguage.Items.Add(item);
            }
        }

        /// <summary>
        /// Called with the cached type list and the current _id; lData is read only to seed
        /// _lTranslations the first time it is null in an editing session.
        /// </summary>
        private void InsertLanguageCode(IEnumerable<RelaxTypeDataContract> lData, int iD = 0)
        {
            if (!String.IsNullOrEmpty(ddlLanguage.Value))
            {
                if (_lTranslations == null)
                {
                    // Existing type: take its translations saved in the cache; new type: an empty list.
                    _lTranslations = iD > 0 && lData != null
                        ? lData.Where(p => p.Id == iD && p.Languagecode != 1).ToList()
                        : new List<RelaxTypeDataContract>();
                }
                int languageCode = Convert.ToInt32(ddlLanguage.Value);
                // One row per language; a duplicate add is refused unless that row's edit was just clicked.
                var searchValue = _lTranslations.Where(p => p.Languagecode == languageCode).ToList();
                if (searchValue.Any())
                {
                    if (_insertNew)
                    {
                        var firstvalue = searchValue.FirstOrDefault();
                        if (firstvalue != null)
                        {
                            // The matched row is edited in place in the session list; its Id and
                            // Ord stay as they were.
                            firstvalue.Languagecode = languageCode;
                            firstvalue.Name = txtName_Value.Value;
                            // Tag is the name with each space turned into a hyphen, e.g. "Funny
                            // cats" becomes "Funny-cats".
                            firstvalue.Tag = txtName_Value.Value.Replace(' ', '-');
                            firstvalue.Decription = txtDecription_Value.Value;
                        }
                    }
                    else
                    {
                        Message("Ngôn ngữ này đã tồn tại.");
                        return;
                    }
                }
                else
                {
                    // Id takes the current _id, which is 0 for a type not yet saved; Save later
                    // sets the real Id, Ord and Active on every row.
                    var lHtmlDataContract = new RelaxTypeDataContract
                    {
                        Id = _id,
                        Languagecode = languageCode,
                        Name = txtName_Value.Value,
                        Tag = txtName_Value.Value.Replace(' ', '-'),
                        Decription = txtDecription_Value.Value
                    };
                    _lTranslations.Add(lHtmlDataContract);
                }
                // The grid is bound straight to the session list, so the added or changed row
                // shows at once.
                grvNgonngu.DataSource = _lTranslations;
                grvNgonngu.DataBind();
            }
            else
            {
                Message("Bạn phải chọn ngôn ngữ.");
            }
        }

        /// <summary>
        /// Loads the translation with that language code into the translation inputs and selects
        /// its language; a code of 0 or less, or one not in the list, changes nothing.
        /// </summary>
        private void EditLanguage(int iLanguageCode)
        {
            if (iLanguageCode <= 0) return;
            var value = _lTranslations.FirstOrDefault(p => p.Languagecode == iLanguageCode);
            if (value == null) return;
            txtName_Value.Value = value.Name;
            txtDecription_Value.Value = value.Decription;
            ddlLanguage.Value = value.Languagecode.ToString();
        }

        private void DeleteLanguage(int iLanguageCode)
        {
            if (iLanguageCode <= 0) return;
            // Existing type (_id > 0): delete in the database too; new type: only drop it from the list until saved.
            if (_id > 0)
            {
                _typeController.Delete(new List<long> { _id }, iLanguageCode);
            }
            if (_lTranslations != null)
            {
                var value = _lTranslations.FirstOrDefault(p => p.Languagecode == iLanguageCode);
                // When no row has that code, value is null and Remove finds nothing to remove.
                _lTranslations.Remove(value);
            }
            grvNgonngu.DataSource = _lTranslations;
            grvNgonngu.DataBind();
        }

        /// <summary>
        /// Name, order and description are required. On update the main row plus translations go to
        /// Update and are merged into the cache; on insert they go to Add and are appended with the
        /// new Id. A non-numeric order makes Convert.ToInt32 throw, and the catch below shows the
        /// exception message.
        /// </summary>
        private void Save()
        {
            try
            {
                if (string.IsNullOrEmpty(txtname.Value) || string.IsNullOrEmpty(txtord.Value) || string.IsNullOrEmpty(txtdecription.Value))
                {
                    Message("Bạn phải nhập đầy đủ thông tin gợi ý trên");
                    return;
                }
                var data = (List<RelaxTypeDataContract>)_cache["Type"];
                var iActive = chkactive.Checked ? 1 : 0;
                // Update path: the type must still have its main row in the cache, otherwise Save
                // returns without saving and without a message.
                if (!_insert)
                {
                    var listValue = new List<RelaxTypeDataContract>();
                    if (data == null)
                        return;
                    var val = data.FirstOrDefault(p => p.Id == _id && p.Languagecode == 1);
                    if (val == null)
                        return;
                    var typeForMain = new RelaxTypeDataContract
                    {
                        Id = _id,
                        Active = iActive,
                        Ord = string.IsNullOrEmpty(txtord.Value) ? 0 : Convert.ToInt32(txtord.Value),
                        Name = txtname.Value,
                        Tag = txtname.Value.Replace(' ', '-'),
                        Decription = txtdecription.Value,
                        Languagecode = 1
                    };
                    // The main row must stay first, since listValue[0] is read below as the source
                    // of Id, Ord and Active for every language.
                    listValue.Add(typeForMain);
                    if (_lTranslations != null && _lTranslations.Count > 0)
                    {
                        listValue.AddRange(_lTranslations);
                    }

                    if (_typeController.Update(listValue))
                    {
                        // Rows already in the cache are updated field by field; translations added
                        // during this edit are appended with the main row's Id, Ord and Active.
                        foreach (var item in listValue)
                        {
                            var iLang = item.Languagecode;
                            var valExisted = data.FirstOrDefault(p => p.Id == item.Id && p.Languagecode == iLang);
                            if (valExisted != null)
                            {
                                valExisted.Name = item.Name;
                                valExisted.Tag = item.Tag;
                                // Ord and Active are shared by every language and taken from the main row.
                                valExisted.Ord = listValue[0].Ord;
                                valExisted.Decription = item.Decription;
                                valExisted.Active = listValue[0].Active;
                            }
                            else
                            {
                                item.Id = listValue[0].Id;
                                item.Ord = listValue[0].Ord;
                                item.Active = listValue[0].Active;
                                data.Add(item);
                            }
                        }
                        // After a successful update the edit state is reset and the list panel is
                        // shown again.
                        _cache.Set("Type", data, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                        Message("Sửa Thành Công !");
                        _id = 0;
                        _lTranslations = null;
                        pncontrols.Visible = false;
                        pnviews.Visible = true;
                    }
                }
                else
                {
                    // Insert path: the main row carries no Id yet; Add supplies it.
                    var listValue = new List<RelaxTypeDataContract>();
                    var typeForMain = new RelaxTypeDataContract
                    {
                        Active = iActive,
                        Name = txtname.Value,
                        Tag = txtname.Value.Replace(' ', '-'),
                        Decription = txtdecription.Value,
                        Ord = string.IsNullOrEmpty(txtord.Value) ? 0 : Convert.ToInt32(txtord.Value),
                        Languagecode = 1
                    };
                    listValue.Add(typeForMain);

                    if (_lTranslations != null && _lTranslations.Count > 0)
                    {
                        listValue.AddRange(_lTranslations);
                    }

                    // Add returns the new Id; assign it to the main row and every translation in the cache.
                    var iId = _typeController.Add(listValue);
                    foreach (var item in listValue)
                    {
                        item.Id = iId;
                        item.Ord = listValue[0].Ord;
                        item.Active = listValue[0].Active;
                    }

                    // A missing cached list is replaced by a new list holding these rows.
                    if (data == null)
                    {
                        data = new List<RelaxTypeDataContract>();
                    }
                    data.AddRange(listValue);
                    _cache.Set("Type", data, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    // After an add the page stays in insert mode with the main fields still
                    // filled; only the translations are cleared.
                    Message("Thêm Thành Công !");
                    _lTranslations = null;
                    grvNgonngu.DataSource = null;
                    grvNgonngu.DataBind();
                }
            }
            catch (Exception ex)
            {
                Message(ex.Message);
            }
        }

        /// <summary>
        /// Returns to the list and clears every session flag, so the next edit or insert starts
        /// from an empty state.
        /// </summary>
        private void Back()
        {
            pnviews.Visible = true;
            pncontrols.Visible = false;
            _insert = false;
            _id = 0;
            _lTranslations = null;
            _insertNew = false;
            LoadData();
        }

        /// <summary>
        /// Deletes the types whose checkbox is ticked on the grid page currently shown.
        /// </summary>
        private void Delete()
        {
            try
            {
                if (grid_Type.Rows.Count <= 0) return;
                int check = 0;
                var lIds = new List<long>();
                for (int i = 0; i < grid_Type.Rows.Count; i++)
                {
                    // Each row template must contain a CheckBox "chkselect" and a Label "lblid"
                    // holding the type Id.
                    var chkChon = ((CheckBox)grid_Type.Rows[i].FindControl("chkselect")).Checked;

                    if (chkChon)
                    {
                        var strId = ((Label)grid_Type.Rows[i].FindControl("lblid")).Text;
                        lIds.Add(Convert.ToInt32(strId));
                    }
                }
                // Language code 0: delete the type in every language.
                _typeController.Delete(lIds, 0);

                // check counts the ticked ids, and only while the cached list exists; with no
                // cached list it stays 0.
                var valueCache = (List<RelaxTypeDataContract>)_cache["Type"];
                if (valueCache != null)
                {
                    foreach (var id in lIds)
                    {
                        valueCache.RemoveAll(p => p.Id == id);
                        check++;
                    }
                }
                if (check != 0)
                    Message("Có " + check + "bản ghi được Xóa Thành Công");
                else
                    Message("Không có bản ghi nào được xóa !");
                LoadData();
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Fills the cache from the controller when the entry is missing, then binds the
        /// main-language rows to the grid.
        /// </summary>
        public void LoadData()
        {
            // Clearing DataSourceID lets DataSource be assigned below without mixing the two
            // binding modes.
            grid_Type.DataSourceID = null;
            if (_cache["Type"] == null)
            {
                var lTypeDataContracts = _typeController.GetTypeDataContracts();
                if (lTypeDataContracts.Any())
                {
                    // Cached for 27 hours from the first load; an empty list is not cached.
                    var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                    _cache.Set("Type", lTypeDataContracts.ToList(), policy);
                }
            }
            var lListValue = (List<RelaxTypeDataContract>)_cache["Type"];
            if (lListValue != null)
            {
                // The grid lists only the main-language row (code 1) of each type.
                var lValue = lListValue.Where(p => p.Languagecode == 1)
                    .Select(c => new
                    {
                        c.Active,
                        c.Decription,
                        c.Id,
                        c.Languagecode,
                        c.Name,
                        c.Ord,
                        c.Tag
                    });
                grid_Type.DataSource = lValue.ToList();
            }
            // If there is still no cached list, DataBind runs without a new data source.
            grid_Type.DataBind();
        }

        /// <summary>
        /// Clears both the main and the translation inputs but leaves the session edit state as it
        /// is.
        /// </summary>
        private void Donew()
        {
            chkactive.Checked = false;
            txtdecription.Value = "";
            txtname.Value = "";
            txtName_Value.Value = "";
            txtDecription_Value.Value = "";
            txtord.Value = "";
            txtname.Focus();
        }
        private void Message(string str)
        {
            // JavaScriptStringEncode escapes quotes, backslashes and control characters, so the
            // message stays inside the alert's single-quoted string literal.
            Response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(str) + "');</script>");
        }
        #endregion

        /// <summary>
        /// Adds or overwrites a translation from the translation inputs, then clears them;
        /// _insertNew is reset so the next add of an existing language is refused again.
        /// </summary>
        protected void btnThemValue_Click(object sender, EventArgs e)
        {
            try
            {
                var data = (List<RelaxTypeDataContract>)_cache["Type"];
                InsertLanguageCode(data, _id);
                txtName_Value.Value = txtDecription_Value.Value = string.Empty;
                _insertNew = false;
            }
            catch (Exception)
            {
            }
        }
    }
}
