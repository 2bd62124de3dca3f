/*
 * This admin page lists, creates, edits, activates and deletes categories, each stored as a main
 * row (Languagecode 1) plus translation rows that share its Id. Page_Load admits only session role
 * 1, caches the language list in the page Cache and the category rows in MemoryCache.Default under
 * "Category". The grid shows main-language rows filtered by ddlType1. Edit state lives in session:
 * the row commands and the translation tab fill _id and _lTranslations, and Save sends the main
 * row plus those translations to the controller's Add or Update. After a successful write, the
 * cached list is updated in place rather than reloaded.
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
    public partial class Category : Page
    {
        /// <summary>
        /// These fields are kept in the session, so their values stay in place across postbacks
        /// for each user, not for each page instance.
        /// </summary>
        bool _insert { get { return Convert.ToBoolean(Session["Category._insert"]); } set { Session["Category._insert"] = value; } }
        /// <summary>
        /// A missing session entry reads as 0 through Convert.ToInt32(null), and 0 means no saved
        /// category is selected; DeleteLanguage checks _id &gt; 0 to decide whether the controller
        /// is called.
        /// </summary>
        int _id { get { return Convert.ToInt32(Session["Category._id"]); } set { Session["Category._id"] = value; } }
        /// <summary>
        /// Set to true only by a translation row's edit command. While true, InsertLanguageCode
        /// overwrites an existing entry for the chosen language instead of rejecting it as a
        /// duplicate; btnThemValue_Click and Back set it back to false.
        /// </summary>
        bool _insertNew { get { return Convert.ToBoolean(Session["Category._insertNew"]); } set { Session["Category._insertNew"] = value; } }
        /// <summary>
        /// Null means no translation list has been started for the category in the form;
        /// InsertLanguageCode creates or seeds the list on first use.
        /// </summary>
        private List<RelaxCategoryDataContract> _lTranslations { get { return (List<RelaxCategoryDataContract>)Session["Category._lTranslations"]; } set { Session["Category._lTranslations"] = value; } }
        /// <summary>
        /// MemoryCache.Default is one cache per process, so the "Category" list is shared by every
        /// user and request; the handlers below change that list in place.
        /// </summary>
        readonly ObjectCache _cache = MemoryCache.Default;
        readonly LanguageController _languageController = new LanguageController();
        readonly CategoryController _categoryController = new CategoryController();

        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing role reads as 0 and is refused like any role other than 1.
            if (Convert.ToInt32(Session["role"]) != 1)
            {
                Message("Bạn không đủ quyền để thực hiện chức năng này.");
                // Response.Redirect with a single argument ends the response, so the rest of
                // Page_Load does not run for a refused user.
                Response.Redirect("Default.aspx");
            }

            // Cache.Insert with DateTime.MaxValue and a 30-day sliding expiration keeps the
            // languages until they go unused for 30 days. An empty result is not cached, so the
            // controller is asked again on the next load.
            if (Cache["Language"] == null)
            {
                var lLanguageDataContracts = _languageController.GetLanguageDataContracts();
                if (lLanguageDataContracts.Any())
                {
                    Cache.Insert("Language", lLanguageDataContracts.ToList(), null, DateTime.MaxValue, TimeSpan.FromDays(30));
                }
            }

            if (!IsPostBack)
            {
                var lLanguageDataContracts = (List<RelaxLanguageDataContract>)Cache["Language"];
                if (lLanguageDataContracts != null)
                {
                    // Language Id 1 is left out because the main row already holds it; each
                    // option's value is a language Id, which becomes the Languagecode of a
                    // translation row.
                    var lLanguageDataContract = lLanguageDataContracts.Where(l => l.Id != 1 && l.Type == 1);
                    Addlist(lLanguageDataContract);
                }
                // LoadCategoryType must run first: it fills the "Category" cache if needed and
                // resets ddlType1 to "0", which LoadData reads as its filter, so the first view
                // lists rows whose Type is 0.
                LoadCategoryType();
                LoadData();
            }
        }

        #region Button Event
        /// <summary>
        /// Switches to the form in insert mode with an empty translation list, so Save takes its
        /// Add path.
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

        protected void lbtback_Click(object sender, EventArgs e)
        {
            // Each button handler wraps its call in an empty catch, so an exception is dropped and
            // the page renders with whatever state was reached.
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
        protected void grid_Category_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                // The grid pages over the cached list, so the new index only takes effect when
                // LoadData rebinds.
                grid_Category.PageIndex = e.NewPageIndex;
                LoadData();
            }
            catch (Exception)
            {

            }
        }

        protected void ddlType_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadData();
        }

        protected void grid_Category_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            try
            {
                // CommandArgument carries the category Id. It is stored in _id before the command
                // is known, because the edit, delete and active branches all read it.
                _id = Convert.ToInt32(e.CommandArgument.ToString());
                var data = (List<RelaxCategoryDataContract>)_cache["Category"];
                if (data == null) return;
                // Only the main-language row is looked up. If the cache has expired or the row is
                // gone, nothing happens.
                var value = data.FirstOrDefault(p => p.Id == _id && p.Languagecode == 1);
                if (value == null) return;
                if (e.CommandName == "cmd_edit")
                {
                    txtname.Value = value.Name;
                    txtdecription.Value = value.Decription;
                    txtKeyword.Value = value.Keyword;
                    txtord.Value = value.Ord.ToString();
                    chkactive.Checked = (value.Active == 1);
                    ddlType.Value = value.Type.ToString();
                    // Translations are all the rows with the same Id and a language code other
                    // than 1. The grid binds an anonymous projection of them, while
                    // _lTranslations keeps the actual cached objects, so later edits change
                    // cache entries directly.
                    var valueTemp = data.Where(p => p.Id == _id && p.Languagecode != 1).ToList();
                    _lTranslations = valueTemp;
                    var valueChangeLanguage = valueTemp.Select(c => new
                    {
                        c.Active,
                        c.Decription,
                        c.Id,
                        c.Keyword,
                        c.Languagecode,
                        c.Name,
                        c.Ord,
                        c.Tag
                    });
                    grvNgonngu.DataSource = valueChangeLanguage.ToList();
                    grvNgonngu.DataBind();
                    pncontrols.Visible = true;
                    pnviews.Visible = false;
                    // Clearing _insert makes the next Save take the Update path for this _id.
                    _insert = false;
                }
                if (e.CommandName == "cmd_delete")
                {
                    // The controller delete takes the main language (1), the row the grid shows and
                    // the line after it removes from the cache.
                    DeleteLanguage(1);
                    // The same object instance is removed from the shared list, and Set stores it
                    // again with a new 27-hour expiry. Translation rows for this Id stay in the
                    // cache.
                    data.Remove(value);
                    _cache.Set("Category", data, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    LoadData();
                    Message("Xóa Thành Công");
                    _id = 0;
                    _lTranslations = null;
                }
                if (e.CommandName == "cmd_active")
                {
                    // Flips 1 to 0 and any other value to 1, so 0 becomes 1 and 2 also becomes 1.
                    // The cached object itself is changed, so the list is stored again after a
                    // successful update.
                    value.Active = value.Active == 1 ? 0 : 1;
                    if (_categoryController.Update(new List<RelaxCategoryDataContract> { value }))
                    {
                        _cache.Set("Category", data, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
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
                if (e.CommandName == "cmd_edit")
                {
                    // CommandArgument here is a language code, not a category Id. Setting
                    // _insertNew lets the next add button press overwrite that language's entry.
                    EditLanguage(Convert.ToInt32(strId));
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
        private void LoadCategoryType()
        {
            // Both dropdowns are rebuilt from scratch with a "0" placeholder, so repeated calls do
            // not duplicate options.
            ddlType1.Items.Clear();
            ddlType1.Items.Add(new ListItem("---Chọn---", "0"));
            ddlType.Items.Clear();
            ddlType.Items.Add(new ListItem("---Chọn---", "0"));
            // The cache is filled only with a non-empty result, so an empty store leaves lValue
            // null and the dropdowns show only the placeholder.
            if (_cache["Category"] == null)
            {
                var lCategoryDataContracts = _categoryController.GetCategoryDataContracts();
                if (lCategoryDataContracts.Any())
                {
                    var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                    _cache.Set("Category", lCategoryDataContracts.ToList(), policy);
                }
            }
            var lValue = (List<RelaxCategoryDataContract>)_cache["Category"];
            if (lValue != null)
            {
                // Only main-language rows with Type 0 or less become options, and their Id is the
                // option value. A category saved with one of these selected therefore has that
                // row's Id as its Type, which is what LoadData filters on.
                foreach (var item in lValue.Where(p => p.Languagecode == 1 && p.Type <= 0))
                {
                    ddlType1.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                    ddlType.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                }
            }
        }

        /// <summary>
        /// Rebuilds the translation language dropdown with a "0" placeholder followed by one option
        /// per language, valued by language Id.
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
        /// Adds or updates the _lTranslations entry for the language chosen in ddlLanguage, using
        /// the translation text boxes, then rebinds grvNgonngu. The iD &gt; 0 and iD = 0 branches
        /// differ only in how a null list is started.
        /// </summary>
        private void InsertLanguageCode(IEnumerable<RelaxCategoryDataContract> lData, int iD = 0)
        {
            if (!String.IsNullOrEmpty(ddlLanguage.Value))
            {
                if (iD > 0)
                {
                    if (_lTranslations == null)
                    {
                        if (lData != null)
                        {
                            // Seeds the list from cached rows with this Id whose language differs
                            // from Session["LanguageCode"].
                            var listValue = lData.Where(p => p.Id == iD && p.Languagecode != Convert.ToInt32(Session["LanguageCode"])).ToList();
                            if (!listValue.Any())
                            {
                                listValue = new List<RelaxCategoryDataContract>();
                            }
                            _lTranslations = listValue;
                        }
                        else
                        {
                            _lTranslations = new List<RelaxCategoryDataContract>();
                        }
                    }
                    int languageCode = Convert.ToInt32(ddlLanguage.Value);
                    // At most one entry per language is expected, so any match counts as the
                    // existing translation.
                    var searchValue = _lTranslations.Where(p => p.Languagecode == languageCode).ToList();
                    if (searchValue.Any())
                    {
                        // Overwriting is allowed only right after that language was loaded through
                        // the translation grid's edit command; otherwise the duplicate is reported
                        // and the list and grid stay unchanged.
                        if (_insertNew)
                        {
                            var firstvalue = searchValue.FirstOrDefault();
                            if (firstvalue != null)
                            {
                                firstvalue.Languagecode = languageCode;
                                firstvalue.Name = txtName_Value.Value;
                                firstvalue.Tag = txtName_Value.Value.Replace(' ', '-');
                                firstvalue.Decription = txtDecription_Value.Value;
                                firstvalue.Keyword = txtKeywordValue.Value;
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
                        // The new entry takes _id, which is 0 in insert mode; Save's Add path
                        // later gives every row the returned Id. The Tag replaces only space
                        // characters, so "Home Decor" becomes "Home-Decor".
                        var lHtmlDataContract = new RelaxCategoryDataContract
                        {
                            Id = _id,
                            Languagecode = languageCode,
                            Name = txtName_Value.Value,
                            Tag = txtName_Value.Value.Replace(' ', '-'),
                            Decription = txtDecription_Value.Value,
                            Keyword = txtKeywordValue.Value
                        };
                        _lTranslations.Add(lHtmlDataContract);
                    }
                }
                else
                {
                    // In insert mode there are no stored translations to seed from, so a null list
                    // simply starts empty.
                    if (_lTranslations == null)
                    {
                        _lTranslations = new List<RelaxCategoryDataContract>();
                    }
                    int languageCode = Convert.ToInt32(ddlLanguage.Value);
                    var searchValue = _lTranslations.Where(p => p.Languagecode == languageCode).ToList();
                    if (searchValue.Any())
                    {
                        if (_insertNew)
                        {
                            var firstvalue = searchValue.FirstOrDefault();
                            if (firstvalue != null)
                            {
                                firstvalue.Languagecode = languageCode;
                                firstvalue.Name = txtName_Value.Value;
                                firstvalue.Tag = txtName_Value.Value.Replace(' ', '-');
                                firstvalue.Decription = txtDecription_Value.Value;
                                firstvalue.Keyword = txtKeywordValue.Value;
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
                        var lHtmlDataContract = new RelaxCategoryDataContract
                        {
                            Id = _id,
                            Languagecode = languageCode,
                            Name = txtName_Value.Value,
                            Tag = txtName_Value.Value.Replace(' ', '-'),
                            Decription = txtDecription_Value.Value,
                            Keyword = txtKeywordValue.Value
                        };
                        _lTranslations.Add(lHtmlDataContract);
                    }
                }
                // Binds the full objects in the list; the row edit command binds an anonymous
                // projection of them instead.
                grvNgonngu.DataSource = _lTranslations;
                grvNgonngu.DataBind();
            }
            else
            {
                Message("Bạn phải chọn ngôn ngữ.");
            }
        }

        /// <summary>
        /// Copies one translation back into the translation text boxes and selects its language. It
        /// does nothing for a non-positive code or when no entry has that code.
        /// </summary>
        private void EditLanguage(int iLanguageCode)
        {
            if (iLanguageCode <= 0) return;
            var value = _lTranslations.FirstOrDefault(p => p.Languagecode == iLanguageCode);
            if (value == null) return;
            txtName_Value.Value = value.Name;
            txtDecription_Value.Value = value.Decription;
            txtKeywordValue.Value = value.Keyword;
            ddlLanguage.Value = value.Languagecode.ToString();
        }

        /// <summary>
        /// For a saved category (_id &gt; 0), that language's stored row is deleted through the
        /// controller before the local entry is removed; for an unsaved one, only the local list
        /// changes. If no entry matches, Remove(null) returns false and the list is unchanged.
        /// </summary>
        private void DeleteLanguage(int iLanguageCode)
        {
            if (iLanguageCode <= 0) return;
            if (_id > 0)
            {
                _categoryController.Delete(new List<long> { _id }, iLanguageCode);
                if (_lTranslations != null)
                {
                    var value = _lTranslations.FirstOrDefault(p => p.Languagecode == iLanguageCode);
                    _lTranslations.Remove(value);
                }
            }
            else if (_lTranslations != null)
            {
                var value = _lTranslations.FirstOrDefault(p => p.Languagecode == iLanguageCode);
                _lTranslations.Remove(value);
            }
            grvNgonngu.DataSource = _lTranslations;
            grvNgonngu.DataBind();
        }

        private void Save()
        {
            try
            {
                // Name, order and description are required; the keyword may be empty.
                if (string.IsNullOrEmpty(txtname.Value) || string.IsNullOrEmpty(txtord.Value) || string.IsNullOrEmpty(txtdecription.Value))
                {
                    Message("Bạn phải nhập đầy đủ thông tin gợi ý trên");
                    return;
                }
                var data = (List<RelaxCategoryDataContract>)_cache["Category"];
                var iActive = chkactive.Checked ? 1 : 0;
                // Edit path: the main row is rebuilt from the form and sent together with every
                // translation in one Update call, and the cache is changed only if Update returns
                // true.
                if (!_insert)
                {
                    var listValue = new List<RelaxCategoryDataContract>();
                    if (data == null)
                        return;
                    var val = data.FirstOrDefault(p => p.Id == _id && p.Languagecode == 1);
                    if (val == null)
                        return;
                    var categoryForMain = new RelaxCategoryDataContract
                    {
                        Id = _id,
                        Active = iActive,
                        Ord = string.IsNullOrEmpty(txtord.Value) ? 0 : Convert.ToInt32(txtord.Value),
                        Keyword = txtKeyword.Value,
                        Name = txtname.Value,
                        Tag = txtname.Value.Replace(' ', '-'),
                        Decription = txtdecription.Value,
                        Languagecode = 1
                    };
                    // Type is set only for a positive selection, so choosing the placeholder
                    // leaves the new object's default Type.
                    if (!string.IsNullOrEmpty(ddlType.Value) && Convert.ToInt32(ddlType.Value) > 0)
                    {
                        categoryForMain.Type = Convert.ToInt32(ddlType.Value);
                    }
                    listValue.Add(categoryForMain);
                    // Only the edit path reaches this point, and it relies on _lTranslations
                    // being non-null; it is set when the row's edit command loads the translation
                    // rows for this category.
                    if (_lTranslations.Count > 0)
                    {
                        listValue.AddRange(_lTranslations);
                    }

                    if (_categoryController.Update(listValue))
                    {
                        // Ord and Active always come from the main row, listValue[0], so
                        // translation rows carry the same values. Each existing cached row gets
                        // the text fields of its own language.
                        foreach (var item in listValue)
                        {
                            var iLang = item.Languagecode;
                            var valExisted = data.FirstOrDefault(p => p.Id == item.Id && p.Languagecode == iLang);
                            if (valExisted != null)
                            {
                                valExisted.Name = item.Name;
                                valExisted.Tag = item.Tag;
                                valExisted.Ord = listValue[0].Ord;
                                valExisted.Keyword = item.Keyword;
                                valExisted.Decription = item.Decription;
                                valExisted.Active = listValue[0].Active;
                                // Type is written to the main cached row val, not to valExisted,
                                // so cached translation rows keep their old Type.
                                val.Type = listValue[0].Type;
                            }
                            else
                            {
                                // A row missing from the cache, such as a translation added during
                                // this edit, takes the main row's Id, Ord, Active and Type and is
                                // appended to the shared list.
                                item.Id = listValue[0].Id;
                                item.Ord = listValue[0].Ord;
                                item.Active = listValue[0].Active;
                                item.Type = listValue[0].Type;
                                data.Add(item);
                            }
                        }
                        _cache.Set("Category", data, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                        Message("Sửa Thành Công !");
                        _id = 0;
                        _lTranslations = null;
                        pncontrols.Visible = false;
                        pnviews.Visible = true;
                        // Reloads the dropdowns so a renamed or retyped top-level category appears
                        // there. The list grid is not rebound here.
                        LoadCategoryType();
                    }
                }
                else
                {
                    // Insert path: the main row starts without an Id, and the controller's Add
                    // returns the Id used for the whole group.
                    var listValue = new List<RelaxCategoryDataContract>();
                    var categoryForMain = new RelaxCategoryDataContract
                    {
                        Active = iActive,
                        Name = txtname.Value,
                        Tag = txtname.Value.Replace(' ', '-'),
                        Decription = txtdecription.Value,
                        Ord = string.IsNullOrEmpty(txtord.Value) ? 0 : Convert.ToInt32(txtord.Value),
                        Keyword = txtKeyword.Value,
                        Languagecode = 1
                    };
                    if (!string.IsNullOrEmpty(ddlType.Value) && Convert.ToInt32(ddlType.Value) > 0)
                    {
                        categoryForMain.Type = Convert.ToInt32(ddlType.Value);
                    }
                    listValue.Add(categoryForMain);

                    if (_lTranslations != null && _lTranslations.Count > 0)
                    {
                        listValue.AddRange(_lTranslations);
                    }

                    // Every row in the group, including translations created with Id 0, receives
                    // the returned Id and the main row's Ord, Active and Type. For example, a
                    // return of 42 gives the main row and each translation Id 42.
                    var iId = _categoryController.Add(listValue);
                    foreach (var item in listValue)
                    {
                        item.Id = iId;
                        item.Ord = listValue[0].Ord;
                        item.Active = listValue[0].Active;
                        item.Type = listValue[0].Type;
                    }

                    // The cache can be empty when nothing was loaded or the entry expired, so a
                    // new list is started to hold the added rows.
                    if (data == null)
                    {
                        data = new List<RelaxCategoryDataContract>();
                    }
                    data.AddRange(listValue);
                    _cache.Set("Category", data, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    Message("Thêm Thành Công !");
                    _lTranslations = null;
                    grvNgonngu.DataSource = null;
                    grvNgonngu.DataBind();
                    // _insert stays true and the form stays visible, so another Save without
                    // pressing insert again adds a further category.
                    LoadCategoryType();
                }
            }
            catch (Exception ex)
            {
                // The exception text is shown to the user through Message.
                Message(ex.Message);
            }
        }

        private void Back()
        {
            pnviews.Visible = true;
            pncontrols.Visible = false;
            // Back resets all the edit state, so the next grid command starts with no
            // leftover Id or translation list.
            _insert = false;
            _id = 0;
            _lTranslations = null;
            _insertNew = false;
            LoadData();
        }

        private void Delete()
        {
            try
            {
                // grid_Category.Rows holds only the rows of the current grid page, so only checked
                // rows on that page are collected.
                if (grid_Category.Rows.Count <= 0) return;
                int count = 0;
                var lIds = new List<long>();
                for (int i = 0; i < grid_Category.Rows.Count; i++)
                {
                    // The row template must contain controls with the ids "chkselect" and "lblid";
                    // the label's text is parsed as the category Id.
                    var chkChon = ((CheckBox)grid_Category.Rows[i].FindControl("chkselect")).Checked;

                    if (chkChon)
                    {
                        var strId = ((Label)grid_Category.Rows[i].FindControl("lblid")).Text;
                        lIds.Add(Convert.ToInt32(strId));
                    }
                }
                // The controller receives the whole Id list with language code 1, even when no row
                // was checked.
                _categoryController.Delete(lIds, 1);

                var valueCache = (List<RelaxCategoryDataContract>)_cache["Category"];
                // The shared cached list is changed in place and is not stored again, so its
                // existing expiry stays.
                if (valueCache.Any())
                {
                    foreach (var id in lIds)
                    {
                        // Only the main-language row, the one deleted above, is removed, so any
                        // other language rows for that Id stay. count is the number of rows removed.
                        var value = valueCache.FirstOrDefault(p => p.Id == id && p.Languagecode == 1);
                        if (value != null)
                        {
                            valueCache.Remove(value);
                            count++;
                        }
                    }
                }
                if (count != 0)
                    Message("Có " + count + "bản ghi được Xóa Thành Công");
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
        /// Rebinds grid_Category from the cached list. It never calls the controller, so the grid
        /// only reflects what the cache holds.
        /// </summary>
        public void LoadData()
        {
            // DataSourceID is cleared so that assigning DataSource does not conflict with a
            // declared data source control.
            grid_Category.DataSourceID = null;
            var lListValue = (List<RelaxCategoryDataContract>)_cache["Category"];
            if (lListValue != null)
            {
                // Keeps main-language rows whose Type equals the ddlType1 value. Selecting an
                // option valued 5 lists categories whose Type is 5, and the "0" placeholder lists
                // rows with Type 0.
                var lValue = lListValue.Where(p => p.Languagecode == 1 && p.Type == Convert.ToInt32(ddlType1.SelectedValue))
                    .Select(c => new
                    {
                        c.Active,
                        c.Decription,
                        c.Id,
                        c.Keyword,
                        c.Languagecode,
                        c.Name,
                        c.Ord,
                        c.Tag,
                        c.Type
                    });
                grid_Category.DataSource = lValue.ToList();
            }
            // With no cached list, DataSource is not set, so the grid binds to nothing and shows
            // no rows.
            grid_Category.DataBind();
        }

        /// <summary>
        /// Clears only the text fields and the active box; the dropdowns, translation grid and
        /// session edit state are left as they are.
        /// </summary>
        private void Donew()
        {
            chkactive.Checked = false;
            txtdecription.Value = "";
            txtname.Value = "";
            txtName_Value.Value = "";
            txtDecription_Value.Value = "";
            txtord.Value = "";
            txtKeyword.Value = "";
            txtKeywordValue.Value = "";
            txtname.Focus();
        }
        private void Message(string str)
        {
            // JavaScriptStringEncode escapes quotes and backslashes so the text fits inside the
            // single-quoted alert string. The script is written straight to the response ahead of
            // the page markup.
            Response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(str) + "');</script>");
        }
        #endregion

        /// <summary>
        /// Adds or updates a translation for the category in the form, passing the cached rows and
        /// _id so that, in edit mode, an empty list can be seeded from the cache.
        /// </summary>
        protected void btnThemValue_Click(object sender, EventArgs e)
        {
            try
            {
                var data = (List<RelaxCategoryDataContract>)_cache["Category"];
                InsertLanguageCode(data, _id);
                // The text boxes are cleared and _insertNew is reset after every call, including
                // when a duplicate language was rejected.
                txtName_Value.Value = txtDecription_Value.Value = txtKeywordValue.Value = string.Empty;
                _insertNew = false;
            }
            catch (Exception)
            {
            }
        }
    }
}
