/*
 * Code-behind for an admin page that lists, adds, edits, reorders and translates site menus,
 * letting in only sessions whose role is 1 or 2. Menus and categories are read from the database
 * once and kept in the process-wide MemoryCache for 27 hours; languages go in the ASP.NET page
 * Cache. Every save writes through the controllers first and then patches the cached list in
 * place, so other requests see the change without a reload. Per-user editing state is kept in
 * Session: the id being edited, insert-or-update mode, and the draft rows for the other languages.
 * Those drafts are only written to the database when the main form is saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Caching;
using System.Runtime.Caching;
using www.Controllerss;
using www.Core.Contract.DataContract;
using System.Transactions;
using System.Collections;
using Core.Contract.DataContract;
using Controllerss;
using IsolationLevel = System.Transactions.IsolationLevel;

namespace www.Admin
{
    public partial class Menu : Page
    {
        #region Declare

        /// <summary>
        /// One controller instance per page instance, so each request gets new ones.
        /// </summary>
        private readonly LanguageController _languageController = new LanguageController();
        private readonly MenuController _menuController = new MenuController();
        private readonly CategoryController _categoryController = new CategoryController();
        /// <summary>
        /// MemoryCache.Default is shared by every request and user in the process, so the "Menu"
        /// and "Category" lists read from and changed through it are the same objects for everyone.
        /// </summary>
        private readonly ObjectCache _cache = MemoryCache.Default;

        #endregion Declare

        #region private

        /// <summary>
        /// Draft rows for every language code other than 1 of the menu in the form, kept in Session
        /// so they survive postbacks until SaveMenu sends them with the main row; null means no
        /// draft has been started.
        /// </summary>
        private List<RelaxMenuDataContract> _lmMenuDataContracts { get { return (List<RelaxMenuDataContract>)Session["Menu._lmMenuDataContracts"]; } set { Session["Menu._lmMenuDataContracts"] = value; } }
        /// <summary>
        /// Id of the menu loaded in the form; Convert.ToInt64 turns a missing session entry into 0,
        /// which InsertLanguageCode and DeleteLanguage read as "not saved yet".
        /// </summary>
        private long _id { get { return Convert.ToInt64(Session["Menu._id"]); } set { Session["Menu._id"] = value; } }
        /// <summary>
        /// When true, SaveMenu adds a new menu; when false, it updates the menu whose id is in _id.
        /// A missing entry reads as false.
        /// </summary>
        private bool _insertNew { get { return Convert.ToBoolean(Session["Menu._insertNew"]); } set { Session["Menu._insertNew"] = value; } }
        /// <summary>
        /// When true, InsertLanguageCode overwrites the draft row for the chosen language instead
        /// of rejecting it as a duplicate. Clicking edit in the language grid sets it, and adding a
        /// row clears it.
        /// </summary>
        private bool insertNew { get { return Convert.ToBoolean(Session["Menu.insertNew"]); } set { Session["Menu.insertNew"] = value; } }

        #endregion

        #region event

        /// <summary>
        /// Runs the role check and fills the language cache on every request, but builds the
        /// dropdowns and the grid only on the first GET, so posted selections are not reset.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
             // Convert.ToInt32 of a missing role gives 0, so anonymous sessions fail this check
             // too.
             if (Convert.ToInt32(Session["role"]) != 1 && Convert.ToInt32(Session["role"]) != 2)
            {
                Message("Bạn không đủ quyền để thực hiện chức năng này.");
                Response.Redirect("Default.aspx");
            }
            #region Load Language

            // Uses the page Cache, not _cache, so languages are only reloaded once the entry has
            // gone unused for the 30-day sliding window.
            if (Cache["Language"] == null)
            {
                var lLanguages = _languageController.GetLanguageDataContracts();
                if (lLanguages.Any())
                {
                    // DateTime.MaxValue as the absolute time leaves only the sliding expiration in
                    // force; an empty language list is not cached, so it is queried again on the
                    // next request.
                    Cache.Insert("Language", lLanguages.ToList(), null,
                                 DateTime.MaxValue, TimeSpan.FromDays(30));
                }
            }

            #endregion Load Language

            // The cast yields null when nothing was cached, and then the language dropdown is left
            // unfilled.
            if (!IsPostBack)
            {
                #region Add Language

                var lLanguageDataContracts = (List<RelaxLanguageDataContract>)(Cache["Language"]);

                if (lLanguageDataContracts != null)
                {
                    // Only languages of Type 1 other than Id 1 are offered, because language code
                    // 1 is the row edited in the main form.
                    var d = lLanguageDataContracts.Where(l => l.Id != 1 && l.Type == 1);
                    Addlist(d);

                    #endregion Add Language

                }

                // Category must be cached before LoadData binds the grid, because
                // grid_menu_RowDataBound reads the "Category" cache for each row.
                LoadCategory();
                LoadData();
                // Read after LoadData, which fills the "Menu" cache when it is empty, so the
                // parent list sees the loaded menus.
                var lMenuDataContracts = (List<RelaxMenuDataContract>)_cache["Menu"];
                AddListMenu(lMenuDataContracts);
            }
        }

        /// <summary>
        /// Switches from the list view to an empty form in insert mode. The session state is reset
        /// after Donew, so the translation draft and id of any menu edited earlier are discarded.
        /// </summary>
        protected void lbtInsert_Click(object sender, EventArgs e)
        {
            try
            {
                pnwrapView.Visible = pnview.Visible = pnposition.Visible = false;
                pnControl.Visible = true;
                // _insertNew makes SaveMenu add a row; insertNew is cleared so the first
                // translation added counts as new.
                _insertNew = true;
                insertNew = false;
                Donew();
                // An id of 0 makes InsertLanguageCode build draft rows without an Id, and SaveMenu
                // fills in the Id after the insert.
                _id = 0;
                _lmMenuDataContracts = null;
                grvNgonngu.DataSource = null;
                grvNgonngu.DataBind();
            }
            catch (Exception)
            {
            }
        }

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

        protected void lbtOrder_Click(object sender, EventArgs e)
        {
            try
            {
                Order();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Unlike most handlers here, the two save handlers show the exception message as an alert
        /// instead of dropping it.
        /// </summary>
        protected void lbtSave_Click(object sender, EventArgs e)
        {
            try
            {
                Save();
            }
            catch (Exception ex)
            {
                Message(ex.Message);
            }
        }

        protected void lbtSaveMenu_Click(object sender, EventArgs e)
        {
            try
            {
                SaveMenu();
            }
            catch (Exception ex)
            {
                Message(ex.Message);
            }
        }

        /// <summary>
        /// LoadData rebinds from the cached list, so paging needs no database call once the cache
        /// is filled.
        /// </summary>
        protected void grid_menu_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                grid_menu.PageIndex = e.NewPageIndex;
                LoadData();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handles the per-row commands of the menu grid. Any exception, such as a bad command
        /// argument, is caught and ignored.
        /// </summary>
        protected void grid_menu_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            try
            {
                switch (e.CommandName)
                {
                    // Changes the active flag only on the language-code-1 row; rows for other
                    // languages keep their stored value in the cache.
                    case "cmd_active":
                        var lMenuDataContracts = (List<RelaxMenuDataContract>)_cache["Menu"];
                        if (lMenuDataContracts == null) return;

                        // CommandArgument holds the menu Id as text, and it is compared after
                        // conversion to int.
                        var relaxMenuDataContract = lMenuDataContracts.FirstOrDefault(p => p.Id == Convert.ToInt32(e.CommandArgument) && p.Languagecode == 1);
                        if (relaxMenuDataContract == null) return;

                        // Turns 1 into 0 and any other value into 1.
                        relaxMenuDataContract.Active = relaxMenuDataContract.Active == 1 ? 0 : 1;
                        if (_menuController.Update(new List<RelaxMenuDataContract> { relaxMenuDataContract }))
                        {
                            // Setting the same list again restarts the 27-hour expiry; the row was
                            // already changed in place.
                            _cache.Set("Menu", lMenuDataContracts, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                            Message("Cập nhật Thành Công");
                        }
                        break;

                    // Loads the language-code-1 row into the main form and the other languages
                    // into the translation grid, then shows the edit panel in update mode.
                    case "cmd_edit":
                        _insertNew = false;
                        // Stored before the lookup so the lambda below compares against the
                        // session value.
                        _id = Convert.ToInt32(e.CommandArgument);
                        var lData = (List<RelaxMenuDataContract>)_cache["Menu"];
                        if (lData == null) return;

                        var m = lData.FirstOrDefault(p => p.Id == _id && p.Languagecode == 1);
                        if (m == null) return;

                        txtDecription.Value = m.Decription;
                        txtKeyword.Value = m.Keyword;
                        txtLink.Value = m.Link;
                        txtName.Value = m.Name;
                        txtOrd.Value = m.Ord.ToString();
                        ddlCategory.SelectedValue = m.CategoryId.ToString();
                        ddlType.SelectedValue = m.Type.ToString();
                        // Must come after ddlType is set, because the parent list is filtered by
                        // the selected type, and before ddlParent.SelectedValue, because it clears
                        // and refills the items.
                        AddListMenu(lData);
                        ddlParent.SelectedValue = m.Parent;
                         // Type 2 menus take no parent, which also makes SaveMenu skip the parent
                         // check and leave Parent empty.
                         ddlParent.Enabled = !(m.Type == 2);
                        ddlTarget.SelectedValue = m.Target;
                        chkActive.Checked = m.Active == 1;

                        // Copies, so that edits not yet saved stay out of the cached list.
                        var lsMenu = lData.Where(p => p.Id == _id && p.Languagecode != 1).Select(Controllers.Utilities.Copy).ToList();
                        // Starts the translation draft from the stored rows, so editing a menu
                        // keeps its existing languages unless they are deleted.
                        _lmMenuDataContracts = lsMenu;
                        grvNgonngu.DataSource = _lmMenuDataContracts;
                        grvNgonngu.DataBind();

                        pnControl.Visible = true;
                        pnposition.Visible = false;
                        pnview.Visible = false;
                        pnwrapView.Visible = false;

                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Changing the type filter rebinds the grid and refills the reorder dropdown, which lists
        /// language-code-1 menus of every type.
        /// </summary>
        protected void ddlTypeMenu_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                LoadData();
                var lMenuDataContracts = (List<RelaxMenuDataContract>)_cache["Menu"];
                // AddList fills ddlmenu, the reorder choice, not ddlParent.
                AddList(lMenuDataContracts);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Both branches rebuild the parent list for the new type; only the Enabled state differs.
        /// A disabled parent list skips the parent check in SaveMenu and stores no Parent.
        /// </summary>
        protected void ddlType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var lMenuDataContracts = (List<RelaxMenuDataContract>)_cache["Menu"];

                // Type 2 is the only value that disables choosing a parent.
                if (Convert.ToInt32(ddlType.SelectedValue) == 2)
                {
                   ddlParent.Enabled = false;
                    AddListMenu(lMenuDataContracts);   
                }
                else
                {
                    ddlParent.Enabled = true;
                     AddListMenu(lMenuDataContracts);   
                }
               
            }
            catch (Exception)
            {
            }
        }

        protected void lbtDonew_Click(object sender, EventArgs e)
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
        /// Adds or overwrites one translation in the session draft; nothing reaches the database
        /// until SaveMenu runs.
        /// </summary>
        protected void btnThemValue_Click(object sender, EventArgs e)
        {
            try
            {
                var lData = (List<RelaxMenuDataContract>)_cache["Menu"];

                // Passing _id picks the branch: above 0, the draft is seeded from the cached rows
                // of that menu; 0 means a menu not yet inserted.
                InsertLanguageCode(lData, _id);

                txtNameValue.Value = txtDecriptionValue.Value = txtKeywordValue.Value = string.Empty;
                // Back to add mode, so adding the same language again without clicking edit shows
                // the duplicate alert.
                insertNew = false;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Acts only when the draft holds a row whose language code matches the command argument.
        /// If the draft is null, the lookup throws and the empty catch ignores it.
        /// </summary>
        protected void grvNgonngu_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            try
            {
                // The grid's CommandArgument carries the language code, not the menu Id.
                var data = _lmMenuDataContracts.FirstOrDefault(p => p.Languagecode == Convert.ToInt32(e.CommandArgument));
                if (data == null) return;

                if (e.CommandName == "cmd_edit")
                {
                    // Load the row into the inputs, then set insertNew so the next add click
                    // overwrites that language instead of rejecting it.
                    EditLanguage(Convert.ToInt32(e.CommandArgument));
                    insertNew = true;
                }
                else if (e.CommandName == "cmd_delete")
                {
                    // Xoa
                    DeleteLanguage(Convert.ToInt32(e.CommandArgument));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Replaces the parent id and category id of each data row with their names, looked up in
        /// the caches.
        /// </summary>
        protected void grid_menu_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            try
            {
                if (e.Row.RowType == DataControlRowType.DataRow)
                {
                    var mnuId = ((Label)e.Row.FindControl("lblParent")).Text;
                    var catId = ((Label)e.Row.FindControl("lblCategoryId")).Text;

                    // An empty or zero parent id means a top-level menu, so no name is shown.
                    if (!string.IsNullOrEmpty(mnuId) && Convert.ToInt32(mnuId) > 0)
                    {
                        var lData = (List<RelaxMenuDataContract>)_cache["Menu"];
                        // Matches the first cached row with that Id, in any language code.
                        var menu = lData.FirstOrDefault(p => p.Id == Convert.ToInt32(mnuId));
                        if (menu != null)
                        {
                            var lblMnuName = (Label)e.Row.FindControl("lblParentDisplay");
                            lblMnuName.Text = menu.Name;
                        }
                    }

                    // A category of 0 is the "no category" choice from the dropdown.
                    if (!string.IsNullOrEmpty(catId) && Convert.ToInt32(catId) > 0)
                    {
                        var categoryDataContracts = (List<RelaxCategoryDataContract>)_cache["Category"];
                        if (categoryDataContracts != null)
                        {
                            var cat = categoryDataContracts.FirstOrDefault(p => p.Id == Convert.ToInt32(catId));
                            if (cat != null)
                            {
                                var lblCatName = (Label)e.Row.FindControl("lblCategoryName");
                                lblCatName.Text = cat.Name;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        #endregion event

        #region function private

        /// <summary>
        /// Fills ddlCategory as a two-level tree of active language-code-1 categories. Roots have
        /// Type 0 or below, and a child's Type holds its root's Id. For example, root Id 4 "News"
        /// and a child with Type 4 "Sport" list as "News", then "--Sport". Categories under a child
        /// are not listed.
        /// </summary>
        private void LoadCategory()
        {
            // An empty category query is not cached, so it is repeated on each call.
            if (_cache["Category"] == null)
            {
                var query = _categoryController.GetCategoryDataContracts();
                if (query.Any())
                {
                    var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                    _cache.Set("Category", query.ToList(), policy);
                }
            }
            // Cleared first so a repeated call does not duplicate items; value "0" is the
            // placeholder that SaveMenu rejects for type 1.
            ddlCategory.Items.Clear();
            
            ddlCategory.Items.Add(new ListItem("---Chọn---", "0"));
            var lCategoryDataContracts = (List<RelaxCategoryDataContract>)(_cache["Category"]);

            if (lCategoryDataContracts != null)
            {
                // Both levels are taken from this one filtered list, so inactive roots hide their
                // children too.
                var l0 =
                                lCategoryDataContracts.Where(p => p.Languagecode == 1 && p.Active == 1).ToList();
                                foreach (var item in l0.Where(p => p.Type <= 0))
                                {
                                    ddlCategory.Items.Add(new ListItem(item.Name, item.Id.ToString()));

                                    // Children are listed right under their root, before the next
                                    // root.
                                    var l1 =
                                        l0.Where(p => p.Type == item.Id).ToList();
                                    if (l1.Any())
                                    {
                                        foreach (var l in l1)
                                        {
                                            ddlCategory.Items.Add(new ListItem("--" + l.Name, l.Id.ToString()));
                                        }
                                    }
                                }
            }
        }

        /// <summary>
        /// Sets the order number of the menu chosen in the reorder panel, saves that row, and keeps
        /// the change in the cache.
        /// </summary>
        private void Save()
        {
            // The placeholder value "0" passes this check, finds no menu below and ends without a
            // message.
            if (String.IsNullOrEmpty(ddlmenu.Value))
            {
                Message("bạn phải chọn menu cần sắp xếp.");
                return;
            };

            if (string.IsNullOrEmpty(txtord2.Value))
            {
                Message("Nhập vào thứ tự của menu bạn muốn sắp xếp lại.");
                return;
            }
            int line;
            if (!int.TryParse(txtord2.Value, out line)) { Message("bạn phải nhập vào là số nguyên."); return; }
            var lMenuDataContracts =
                (List<RelaxMenuDataContract>)_cache["Menu"];
            // Matches the first cached row with that Id, whatever its language code, and changes
            // Ord on that row only. If the cache is empty, the exception is shown by
            // lbtSave_Click.
            var menudata = lMenuDataContracts.FirstOrDefault(p => p.Id == Convert.ToInt32(String.IsNullOrEmpty(ddlmenu.Value) ? "0" : ddlmenu.Value));
            if (menudata != null)
            {
                menudata.Ord = line;
                if (_menuController.Update(new List<RelaxMenuDataContract> { menudata }))
                {
                    // The row was changed in place before the update, and Set restarts the 27-hour
                    // expiry.
                    _cache.Set("Menu", lMenuDataContracts, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    Message("Sắp xếp thành công.");
                }
            }
        }

        /// <summary>
        /// Checks the main form, then either inserts the menu together with its translation drafts
        /// and switches the form to edit it, or updates the menu and its translations and returns
        /// to the list. Either way the cached "Menu" list is patched to match, not reloaded.
        /// </summary>
        private void SaveMenu()
        {
            
            
            // Every text field in the main form is required, including description and keyword.
            if (string.IsNullOrEmpty(txtName.Value) || string.IsNullOrEmpty(txtLink.Value) ||
                string.IsNullOrEmpty(txtKeyword.Value) ||
                string.IsNullOrEmpty(txtDecription.Value) || string.IsNullOrEmpty(txtOrd.Value))
            {
                Message("bạn phải nhập đầy đủ các gợi ý trên.");
                return;
            }
            // Type 1 menus must point at a category; for other types, category 0 is accepted.
            if (Convert.ToInt32(ddlType.SelectedValue) == 1 && Convert.ToInt32(ddlCategory.SelectedValue) <= 0)
            {
                Message("bạn phải chưa chọn danh mục.");
                return;
            }

            int i;
            if (!int.TryParse(txtOrd.Value, out i))
            {
                Message("Thứ tự nhập vào phải là số.");
                return;
            }

            // The parent is required only while the dropdown is enabled, so type 2 menus pass.
            if (ddlParent.Enabled && Convert.ToInt32(ddlParent.SelectedValue) <= 0)
            {
                Message("bạn phải chọn menu cha.");
                return;
            }
            var lData = (List<RelaxMenuDataContract>)_cache["Menu"];
            // Read once here and patched in both branches below; it may be null when nothing has
            // been cached.
            if (_insertNew)
            {
                var lMenuDataContracts = new List<RelaxMenuDataContract>();
                // Tag is the name with spaces replaced by hyphens, for example "About us" becomes
                // "About-us".
                var m = new RelaxMenuDataContract()
                            {
                                Name = txtName.Value,
                                Tag = txtName.Value.Replace(' ', '-'),
                                Keyword = txtKeyword.Value,
                                Decription = txtDecription.Value,
                                Ord = i,
                                Active = chkActive.Checked ? 1 : 0,
                                Target = ddlTarget.SelectedValue,
                                Link = txtLink.Value,
                                CategoryId = Convert.ToInt32(ddlCategory.SelectedValue),
                                Languagecode = 1,
                                Type = Convert.ToInt32(ddlType.SelectedValue)
                            };
                // Parent stays null unless a real parent is chosen, which AddListMenu relies on to
                // find top-level menus.
                if (!string.IsNullOrEmpty(ddlParent.SelectedValue) && Convert.ToInt32(ddlParent.SelectedValue) > 0 && ddlParent.Enabled)
                {
                    m.Parent = ddlParent.SelectedValue;
                }
                lMenuDataContracts.Add(m);

                // The language-code-1 row comes first in the list, and the loops below copy the
                // shared fields from index 0.
                if (_lmMenuDataContracts != null)
                    lMenuDataContracts.AddRange(_lmMenuDataContracts);

                // One call inserts all rows and returns a single id, which every language row of
                // this menu shares.
                var id = _menuController.Add(lMenuDataContracts);

                // The translation rows only carry their text, so Id and the shared fields are
                // copied from the first row before they are cached. For example, if the main row
                // has Ord 3 and Parent "5", each translation also gets Ord 3, Parent "5" and the
                // new id.
                foreach (var relaxMenuDataContract in lMenuDataContracts)
                {
                    relaxMenuDataContract.Id = id;
                    relaxMenuDataContract.Link = lMenuDataContracts[0].Link;
                    relaxMenuDataContract.Ord = lMenuDataContracts[0].Ord;
                    relaxMenuDataContract.Parent = lMenuDataContracts[0].Parent;
                    relaxMenuDataContract.Target = lMenuDataContracts[0].Target;
                    relaxMenuDataContract.CategoryId = lMenuDataContracts[0].CategoryId;
                    relaxMenuDataContract.Active = lMenuDataContracts[0].Active;
                    relaxMenuDataContract.Type = lMenuDataContracts[0].Type;
                }

                // Creates the list if the cache expired, so the new rows are still cached.
                if (lData == null) lData = new List<RelaxMenuDataContract>();
                lData.AddRange(lMenuDataContracts);

                _cache.Set("Menu", lData, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });

                Message("Thêm thành công !");

                // The form now edits the menu just added: saving again updates it.
                _insertNew = false;
                // _id and _insertNew now point at the new menu, so a second save updates it and
                // new translations get its id.
                _id = id;
                _lmMenuDataContracts = null;
                grvNgonngu.DataSource = null;
                grvNgonngu.DataBind();
            }
            else
            {
                // Update path: the language-code-1 row plus the draft translations, all under the
                // id in _id.
                var lMenuDetailDataContracts = new List<RelaxMenuDataContract>();

                var m = new RelaxMenuDataContract()
                            {
                                Id = _id,
                                Name = txtName.Value,
                                Tag = txtName.Value.Replace(' ', '-'),
                                Keyword = txtKeyword.Value,
                                Decription = txtDecription.Value,
                                Ord = i,
                                Active = chkActive.Checked ? 1 : 0,
                                Target = ddlTarget.SelectedValue,
                                Link = txtLink.Value,
                                CategoryId = Convert.ToInt32(ddlCategory.SelectedValue),
                                Languagecode = 1,
                                Type = Convert.ToInt32(ddlType.SelectedValue)
                            };

                if (!string.IsNullOrEmpty(ddlParent.SelectedValue) && Convert.ToInt32(ddlParent.SelectedValue) > 0 && ddlParent.Enabled)
                {
                    m.Parent = ddlParent.SelectedValue;
                }

                lMenuDetailDataContracts.Add(m);

                // Drafts added for a new language have no cached row yet; the loop below adds them
                // to the cache.
                if (_lmMenuDataContracts != null)
                    lMenuDetailDataContracts.AddRange(_lmMenuDataContracts);

                // The cache is patched only when the controller reports success; otherwise the
                // form stays open.
                if (_menuController.Update(lMenuDetailDataContracts))
                {
                    foreach (var item in lMenuDetailDataContracts)
                    {
                        // A cached row matches on Id and language code; the shared fields come
                        // from index 0 and the text fields from each row.
                        var relaxMenuDataContract = lData.FirstOrDefault(p => p.Id == item.Id && p.Languagecode == item.Languagecode);
                        if (relaxMenuDataContract != null)
                        {
                            relaxMenuDataContract.Keyword = item.Keyword;
                            relaxMenuDataContract.Decription = item.Decription;
                            relaxMenuDataContract.Link = lMenuDetailDataContracts[0].Link;
                            relaxMenuDataContract.Name = item.Name;
                            relaxMenuDataContract.Ord = lMenuDetailDataContracts[0].Ord;
                            relaxMenuDataContract.Parent = lMenuDetailDataContracts[0].Parent;
                            relaxMenuDataContract.Tag = item.Tag;
                            relaxMenuDataContract.Target = lMenuDetailDataContracts[0].Target;
                            relaxMenuDataContract.CategoryId = lMenuDetailDataContracts[0].CategoryId;
                            relaxMenuDataContract.Active = lMenuDetailDataContracts[0].Active;
                            relaxMenuDataContract.Type = lMenuDetailDataContracts[0].Type;
                        }
                        else
                        {
                            // A translation new to the cache gets the shared fields of the main
                            // row before it is added.
                            item.Id = lMenuDetailDataContracts[0].Id;
                            item.Link = lMenuDetailDataContracts[0].Link;
                            item.Ord = lMenuDetailDataContracts[0].Ord;
                            item.Parent = lMenuDetailDataContracts[0].Parent;
                            item.Target = lMenuDetailDataContracts[0].Target;
                            item.CategoryId = lMenuDetailDataContracts[0].CategoryId;
                            item.Active = lMenuDetailDataContracts[0].Active;
                            item.Type = lMenuDetailDataContracts[0].Type;
                            lData.Add(item);
                        }
                    }
                    Message("Sửa thành công !");
                    _cache.Set("Menu", lData, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });

                    // Rebinds the grid from the patched cache, then clears the draft and returns
                    // to the list view.
                    LoadData();

                    _lmMenuDataContracts = null;
                    grvNgonngu.DataSource = null;
                    grvNgonngu.DataBind();
                    pnControl.Visible = false;
                    pnposition.Visible = false;
                    pnwrapView.Visible = true;
                    pnview.Visible = true;
                }
            }
        }
        /// <summary>
        /// Adds or overwrites the draft row for the language chosen in ddlLanguage, then rebinds
        /// the translation grid. With iD above 0, the draft is first seeded from copies of the
        /// cached rows of that menu; with 0, it starts empty and its rows carry no Id.
        /// </summary>
        private void InsertLanguageCode(IEnumerable<RelaxMenuDataContract> lData, long iD = 0)
        {
            if (!String.IsNullOrEmpty(ddlLanguage.SelectedValue))
            {
                if (iD > 0)
                {
                    // Seeds only once per edit; later calls reuse the session draft, so unsaved
                    // additions are kept.
                    if (_lmMenuDataContracts == null)
                    {
                        if (lData != null)
                        {
                            // Copies, so that edits not yet saved stay out of the cached list.
                            var l = lData.Where(p => p.Id == iD && p.Languagecode != 1).Select(Controllers.Utilities.Copy).ToList();
                            if (!l.Any()) l = new List<RelaxMenuDataContract>();
                            _lmMenuDataContracts = l;
                        }
                        else
                        {
                            _lmMenuDataContracts = new List<RelaxMenuDataContract>();
                        }
                    }

                    // Only one draft row per language code is allowed. A second add for the same
                    // code overwrites the row when insertNew is set and otherwise stops with an
                    // alert.
                    var languageCode = Convert.ToInt32(ddlLanguage.SelectedValue);
                    var lMenuDataContracts =
                             _lmMenuDataContracts.Where(p => p.Languagecode == languageCode).ToList();
                    if (lMenuDataContracts.Any())
                    {
                        if (insertNew)
                        {
                            var relaxMenuDataContract = lMenuDataContracts.FirstOrDefault();
                            if (relaxMenuDataContract != null)
                            {
                                relaxMenuDataContract.Languagecode = languageCode;
                                relaxMenuDataContract.Name = txtNameValue.Value;
                                relaxMenuDataContract.Tag = txtNameValue.Value.Replace(' ', '-');
                                relaxMenuDataContract.Decription = txtDecriptionValue.Value;
                                relaxMenuDataContract.Keyword = txtKeywordValue.Value;
                            }
                        }
                        else
                        {
                            // The return skips the rebind, so the grid keeps showing the draft as
                            // it was.
                            Message("Ngôn ngữ này đã tồn tại.");
                            return;
                        }
                    }
                    else
                    {
                        // The new row takes the menu's Id; SaveMenu copies the shared fields from
                        // the main row when it saves.
                        var l = new RelaxMenuDataContract()
                                    {
                                        Id = _id,
                                        Languagecode = languageCode,
                                        Name = txtNameValue.Value,
                                        Tag = txtNameValue.Value.Replace(' ', '-'),
                                        Decription = txtDecriptionValue.Value,
                                        Keyword = txtKeywordValue.Value
                                    };

                        _lmMenuDataContracts.Add(l);
                    }
                }
                else
                {
                    // Same duplicate rules as above, for a menu not yet saved; its rows get their
                    // Id when SaveMenu inserts the menu.
                    if (_lmMenuDataContracts == null)
                    {
                        _lmMenuDataContracts = new List<RelaxMenuDataContract>();
                    }

                    var languageCode = Convert.ToInt32(ddlLanguage.SelectedValue);
                    var lMenuDataContracts =
                        _lmMenuDataContracts.Where(p => p.Languagecode == languageCode).ToList();
                    if (lMenuDataContracts.Any())
                    {
                        if (insertNew)
                        {
                            var relaxMenuDataContract = lMenuDataContracts.FirstOrDefault();
                            if (relaxMenuDataContract != null)
                            {
                                relaxMenuDataContract.Languagecode = languageCode;
                                relaxMenuDataContract.Name = txtNameValue.Value;
                                relaxMenuDataContract.Tag = txtNameValue.Value.Replace(' ', '-');
                                relaxMenuDataContract.Decription = txtDecriptionValue.Value;
                                relaxMenuDataContract.Keyword = txtKeywordValue.Value;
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
                        // No Id here: the loop after the insert in SaveMenu sets it.
                        var l = new RelaxMenuDataContract()
                                    {
                                        Languagecode = languageCode,
                                        Name = txtNameValue.Value,
                                        Tag = txtNameValue.Value.Replace(' ', '-'),
                                        Decription = txtDecriptionValue.Value,
                                        Keyword = txtKeywordValue.Value

                                    };

                        _lmMenuDataContracts.Add(l);
                    }
                }

                // Rebinding from the session list shows every draft, both seeded and new.
                grvNgonngu.DataSource = _lmMenuDataContracts;
                grvNgonngu.DataBind();
            }
            else
            {
                Message("Bạn phải chọn ngôn ngữ.");
            }
        }

        /// <summary>
        /// Copies one draft translation into the inputs of the second tab and selects its language,
        /// so the next add click writes back into the same row.
        /// </summary>
        private void EditLanguage(int iLanguageCode)
        {
            if (iLanguageCode <= 0) return;

            var l = _lmMenuDataContracts.FirstOrDefault(p => p.Languagecode == iLanguageCode);
            if (l != null)
            {
                txtNameValue.Value = l.Name;
                txtDecriptionValue.Value = l.Decription;
                txtKeywordValue.Value = l.Keyword;
                ddlLanguage.SelectedValue = l.Languagecode.ToString();
            }
        }

        /// <summary>
        /// Removes one language from the menu in the form. For a saved menu, the database row is
        /// deleted at once, not at the next save; for an unsaved menu, only the draft row is
        /// removed.
        /// </summary>
        private void DeleteLanguage(int iLanguageCode)
        {
            if (iLanguageCode <= 0) return;

            // The delete is passed the menu id and the language code, so only that language's row
            // of the menu is targeted.
            if (_id > 0)
            {
                // delete trong csdl
                _menuController.Delete(new List<long> { _id }, iLanguageCode);
                // delete trong list
                if (_lmMenuDataContracts != null)
                {
                    var item = _lmMenuDataContracts.FirstOrDefault(p => p.Languagecode == iLanguageCode);
                    _lmMenuDataContracts.Remove(item);
                }
            }
            else
            {
                // delete trong list
                if (_lmMenuDataContracts != null)
                {
                    var item = _lmMenuDataContracts.FirstOrDefault(p => p.Languagecode == iLanguageCode);
                    _lmMenuDataContracts.Remove(item);
                }
            }
            grvNgonngu.DataSource = _lmMenuDataContracts;
            grvNgonngu.DataBind();
        }
        /// <summary>
        /// Refills the language choice of the translation tab, with the placeholder value "0"
        /// first.
        /// </summary>
        private void Addlist(IEnumerable<RelaxLanguageDataContract> lLanguageDataContracts)
        {
            ddlLanguage.Items.Clear();
            ddlLanguage.Items.Add(new ListItem("---Chọn---", "0"));

            foreach (var item in lLanguageDataContracts)
            {
                var list = new ListItem(item.Name, item.Id.ToString());
                ddlLanguage.Items.Add(list);
            }
        }

        /// <summary>
        /// Refills the reorder dropdown with every language-code-1 menu, keyed by Id.
        /// </summary>
        private void AddList(IEnumerable<RelaxMenuDataContract> lMenuDataContracts)
        {
            ddlmenu.Items.Clear();
            ddlmenu.Items.Add(new ListItem("---Chọn---", "0"));
            if (lMenuDataContracts != null)
            {
                var m = lMenuDataContracts.Where(p => p.Languagecode == 1);
                foreach (var item in m)
                {
                    ddlmenu.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                }
            }
        }

        /// <summary>
        /// Rebuilds the parent choice as an indented tree of language-code-1 menus of the type in
        /// ddlType. Top-level menus have a null Parent, and deeper levels are added by AddMenu and
        /// AddMenu1.
        /// </summary>
        private void AddListMenu(IEnumerable<RelaxMenuDataContract> lMenuDataContracts)
        {
            ddlParent.Items.Clear();
            ddlParent.Items.Add(new ListItem("---Chọn---", "0"));

            if (lMenuDataContracts != null)
            {
                // Parents come only from the same type, so changing ddlType changes which menus
                // can be chosen.
                var l = lMenuDataContracts.Where(p => p.Languagecode == 1 && p.Type == Convert.ToInt32(ddlType.SelectedValue)).ToList();
                // Parent holds the parent's Id as a string, so the lookups below compare against
                // Convert.ToString(Id).
                foreach (var item in l.Where(p => p.Parent == null))
                {
                    ddlParent.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                    AddMenu(l, item.Id, 1);
                }
            }
        }

        /// <summary>
        /// Adds the children of the menu Id, each with i leading dashes, and calls AddMenu1 for the
        /// deeper levels.
        /// </summary>
        private void AddMenu(IEnumerable<RelaxMenuDataContract> lData, long Id, int i)
        {
            if (lData == null) return;
            var l = lData.Where(p => p.Parent == Convert.ToString(Id));
            foreach (var item in l)
            {
                // PadLeft to the name's length plus i adds exactly i dashes: "Home" with i = 2
                // becomes "--Home".
                ddlParent.Items.Add(new ListItem(item.Name.PadLeft(item.Name.Length + i, '-'), item.Id.ToString()));

                var l1 = lData.Where(p => p.Parent == Convert.ToString(item.Id));
                if (l1.Any())
                {
                    i++;
                    AddMenu1(lData, item.Id, i);
                }
            }
        }

        /// <summary>
        /// Same walk as AddMenu, calling itself for each child that has children of its own.
        /// </summary>
        private void AddMenu1(IEnumerable<RelaxMenuDataContract> lData, long id, int i)
        {
            if (lData == null) return;
            var l = lData.Where(p => p.Parent == Convert.ToString(id));
            foreach (var item in l)
            {
                ddlParent.Items.Add(new ListItem(item.Name.PadLeft(item.Name.Length + i, '-'), item.Id.ToString()));

                var l1 = lData.Where(p => p.Parent == Convert.ToString(item.Id));
                if (l1.Any())
                {
                    i++;
                    AddMenu1(lData, item.Id, i);
                }
            }
        }

        /// <summary>
        /// Swaps the list panel for the reorder panel; the wrapper panel stays visible.
        /// </summary>
        private void Order()
        {
            pnview.Visible = false;
            pnposition.Visible = true;
        }

        /// <summary>
        /// Returns to the list view and resets the session editing state, so the next form opened
        /// starts clean.
        /// </summary>
        private void Back()
        {
            pnview.Visible = true;
            pnposition.Visible = false;
            pnwrapView.Visible = true;
            pnControl.Visible = false;
            _insertNew = false;
            insertNew = false;
            _lmMenuDataContracts = null;
            _id = 0;
            LoadData();
        }

        /// <summary>
        /// Binds grid_menu to the language-code-1 menus of the type chosen in ddlTypeMenu, reading
        /// the database only when the "Menu" cache is empty. If that query returns nothing, nothing
        /// is cached and the grid is not rebound.
        /// </summary>
        private void LoadData()
        {
            // DataSourceID is cleared because a grid cannot take both DataSourceID and DataSource.
            grid_menu.DataSourceID = null;

            // On a cache miss the grid binds from the fresh query; on a hit it binds from the
            // cached list.
            if (_cache["Menu"] == null)
            {
                var query = _menuController.GetMenuDataContracts();
                if (query.Any())
                {
                    var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                    _cache.Set("Menu", query.ToList(), policy);

                    // Anonymous types compare by value, so Distinct merges rows whose fields are
                    // all equal.
                    grid_menu.DataSource = (from m in query.Where(p => p.Languagecode == 1 && p.Type == Convert.ToInt32(ddlTypeMenu.SelectedValue))
                                            select new
                                            {
                                                Active = m.Active,
                                                Decription = m.Decription,
                                                Id = m.Id,
                                                Keyword = m.Keyword,
                                                Languagecode = m.Languagecode,
                                                Link = m.Link,
                                                Name = m.Name,
                                                Ord = m.Ord,
                                                Parent = m.Parent,
                                                Tag = m.Tag,
                                                Target = m.Target,
                                                CategoryId = m.CategoryId,
                                                Type = m.Type
                                            }).Distinct().ToList();
                    grid_menu.DataBind();
                    return;
                }
            }
            else
            {
                var arr = (List<RelaxMenuDataContract>)_cache["Menu"];
                // Same projection as above, over the cached list, which holds any changes made
                // since it was loaded.
                var d = (from m in arr.Where(p => p.Languagecode == 1 && p.Type == Convert.ToInt32(ddlTypeMenu.SelectedValue))
                         select new
                         {
                             Active = m.Active,
                             Decription = m.Decription,
                             Id = m.Id,
                             Keyword = m.Keyword,
                             Languagecode = m.Languagecode,
                             Link = m.Link,
                             Name = m.Name,
                             Ord = m.Ord,
                             Parent = m.Parent,
                             Tag = m.Tag,
                             Target = m.Target,
                             CategoryId = m.CategoryId,
                             Type = m.Type
                         }).Distinct();

                grid_menu.DataSource = d.ToList();
                grid_menu.DataBind();
            }
        }
        /// <summary>
        /// Shows an alert by writing a script tag into the response. JavaScriptStringEncode escapes
        /// quotes and control characters so the text stays inside the single-quoted literal.
        /// </summary>
        private void Message(string str)
        {
            Response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(str) + "');</script>");
        }

        /// <summary>
        /// Empties both tabs of the form and resets the dropdowns, but leaves the session state
        /// alone; lbtInsert_Click resets that afterwards.
        /// </summary>
        private void Donew()
        {
            txtName.Value = txtLink.Value = txtDecription.Value = txtDecriptionValue.Value = txtKeyword.Value =
                                                                                             txtKeywordValue.Value =
                                                                                             txtNameValue.Value =
                                                                                             txtOrd.Value = string.Empty;
            ddlLanguage.SelectedIndex = 0;
            ddlCategory.SelectedIndex = 0;
            // Rebuilt for the current ddlType value, so the parent list matches the type left
            // selected.
            AddListMenu((List<RelaxMenuDataContract>)_cache["Menu"]);
            grvNgonngu.DataSource = null;
            grvNgonngu.DataBind();
        }
        #endregion function private
    }
}
