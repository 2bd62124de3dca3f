/*
 * Manages stories for the signed-in staff member: each story has a default-language row and
 * optional translation rows that share its Id. All stories are kept in the process-wide "News"
 * list in MemoryCache, which every user's requests read and change, and the grid shows this user's
 * default-language rows for the chosen category. Row commands open a story for editing, delete it,
 * toggle it or show its details. The language tab builds the session-held translation list, and
 * Save sends the default row and that list to StoryController (Add or Update), then updates the
 * cached list and records each story's URL. The session keys hold the edit mode, the story id and
 * the translations across postbacks, and LoadCategory must fill ddlCategory1 before LoadData
 * filters on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using www.Core.Contract.DataContract;
using www.Core.Contract;
using Core.Contract.DataContract;
using System.IO;
using Controllerss;
namespace www.Admin
{
    public partial class PostConfide : Page
    {
        #region Property
        /// <summary>
        /// MemoryCache.Default is one store for the whole application, so the "Employee",
        /// "StaffMenu", "Menu", "Category" and "News" lists are shared by every user and request.
        /// The "Language" list goes into Page.Cache instead, which is a separate store.
        /// </summary>
        private readonly ObjectCache _cache = MemoryCache.Default;
        /// <summary>
        /// A new instance of each controller is created for every page instance, which means for
        /// every request.
        /// </summary>
        private readonly Controllerss.LanguageController _languageController = new Controllerss.LanguageController();
        private readonly StaffController _staffController = new StaffController();
        private readonly Controllerss.StoryController _storyController = new Controllerss.StoryController();
        private readonly MenuMemberController _menuMemberController = new MenuMemberController();
        private readonly MenuController _menuController = new MenuController();
        private readonly CategoryController _categoryController = new CategoryController();
        private readonly Controllers.XMLClass _xmlClass = new Controllers.XMLClass();
        /// <summary>
        /// Holds the translation rows (every language except code 1) of the story being edited. It
        /// lives in Session so it survives postbacks. Null means the list has not been built yet,
        /// and InsertLanguageCode builds it lazily in that case.
        /// </summary>
        private List<RelaxStoryDataContract> _lTranslations { get { return (List<RelaxStoryDataContract>)Session["PostConfide._lTranslations"]; } set { Session["PostConfide._lTranslations"] = value; } }
        /// <summary>
        /// True after the insert button is pressed, and Save then adds a story instead of updating
        /// one. Convert.ToBoolean returns false for a missing session value, so a fresh session
        /// reads as update mode.
        /// </summary>
        private bool _insert { get { return Convert.ToBoolean(Session["PostConfide._insert"]); } set { Session["PostConfide._insert"] = value; } }
        /// <summary>
        /// The Id of the story being edited. Convert.ToInt32 returns 0 for a missing session value,
        /// and 0 means no saved story is selected, which DeleteLanguage and InsertLanguageCode test
        /// for.
        /// </summary>
        private int _id { get { return Convert.ToInt32(Session["PostConfide._id"]); } set { Session["PostConfide._id"] = value; } }
        /// <summary>
        /// Set by a translation row's edit command. While it is true, InsertLanguageCode overwrites
        /// the existing entry for the chosen language instead of refusing it as a duplicate.
        /// </summary>
        private bool _insertNew { get { return Convert.ToBoolean(Session["PostConfide._insertNew"]); } set { Session["PostConfide._insertNew"] = value; } }
        #endregion

        #region Page_load

        /// <summary>
        /// The reference lists are put in the caches on every request, but the dropdowns and grid
        /// are bound only on the first GET.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            #region Cache

            #region Language

            // The entry uses no absolute expiration (DateTime.MaxValue) and a 30-day sliding
            // window. An empty result is not cached, so the query runs again on the next request.
            if (Cache["Language"] == null)
            {
                var lLanguage = _languageController.GetLanguageDataContracts();
                if (lLanguage.Any())
                {
                    Cache.Insert("Language", lLanguage.ToList(), null, DateTime.MaxValue, TimeSpan.FromDays(30));
                }
            }

            #endregion

            #region Staff

            // The staff list is cached for 27 hours; grid_PostConfide_RowDataBound uses it to turn
            // user ids into names.
            if (_cache["Employee"] == null)
            {
                var lEmployee = _staffController.GetStaffDataContracts();
                if (lEmployee.Any())
                {
                    var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                    _cache.Set("Employee", lEmployee.ToList(), policy);
                }
            }

            #endregion
            #endregion

            #region Is PostBack
            // On a postback the dropdowns keep their items through view state. LoadCategory and
            // the category lists append items, so running them again would add every entry twice.
            if (!IsPostBack)
            {
                #region Language

                var lLanguageDataContracts = (List<RelaxLanguageDataContract>)Cache["Language"];
                if (lLanguageDataContracts != null)
                {
                    // Id 1 is left out because the default language is edited in the main tab;
                    // only entries with Type 1 are offered.
                    var lList = lLanguageDataContracts.Where(l => l.Id != 1 && l.Type == 1);
                    Addlist(lList);
                }

                #endregion

                // LoadCategory must run first because LoadData filters on ddlCategory1. At this
                // point its selected value is the "0" placeholder, so the first grid holds only
                // rows whose CategoryId is 0.
                LoadCategory();
                LoadData();

            }


            #endregion
        }

        #endregion

        #region DdlList change index
        /// <summary>
        /// Rebinds the grid so it shows the newly selected category.
        /// </summary>
        protected void ddlgroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadData();

        }

        #endregion

        #region Them moi

        /// <summary>
        /// Switches to the form panel with empty fields and starts insert mode with no Id and no
        /// translations. This makes the next Save call Add.
        /// </summary>
        protected void lbtinsert_Click(object sender, EventArgs e)
        {
            pnviews.Visible = false;
            pncontrols.Visible = true;
            Donew();
            _insert = true;
            _id = 0;
            _lTranslations = null;
        }

        #endregion

        #region Quay lai

        /// <summary>
        /// Back clears all session edit state and returns to the list.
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

        #endregion

        #region lam moi

        /// <summary>
        /// LoadData reads the cached list and goes to the database only when that list is missing,
        /// so a refresh does not pick up changes made outside this cache.
        /// </summary>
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

        #endregion

        #region Xoa

        /// <summary>
        /// Deletes every story whose checkbox is ticked on the grid page now shown.
        /// </summary>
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

        #endregion

        #region grid_story_PageIndexChanging

        /// <summary>
        /// PageIndex must be set before the rebind so that DataBind renders the new page.
        /// </summary>
        protected void grid_PostConfide_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                grid_PostConfide.PageIndex = e.NewPageIndex;
                LoadData();
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region grid_story_RowCommand

        /// <summary>
        /// The CommandArgument is the story Id, and every command works on its default-language row
        /// (Languagecode 1) in the cached list. _id is stored before the lookup, so it is set even
        /// when the method returns early because the cache is empty or the row is missing.
        /// </summary>
        protected void grid_PostConfide_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            try
            {
                _id = Convert.ToInt32(e.CommandArgument);
                var l = (List<RelaxStoryDataContract>)_cache["News"];
                if (l == null)
                {

                    return;
                }
                var newsDataContract =
                    l.FirstOrDefault(
                        p => p.Id == _id && p.Languagecode == 1);
                if (newsDataContract == null)
                {

                    return;
                }
                // Fills the main form from the default row, then loads that story's other language
                // rows into the translation grid and switches to update mode.
                if (e.CommandName == "cmd_edit")
                {
                    txtname.Value = newsDataContract.Name;
                    txtdecription.Value = newsDataContract.Decription;
                    txtKeyword.Value = newsDataContract.Keyword;
                    txtord.Value = newsDataContract.Priority.ToString();
                    chkactive.Checked = newsDataContract.Active == 1;
                    ddlCategory.Value = newsDataContract.CategoryId.ToString();
                    // Detail is stored HTML-encoded (see Save), so it is decoded before it goes
                    // into the editor.
                    txtDetail.Value = HttpUtility.HtmlDecode(newsDataContract.Detail);
                    // Copies, so that edits not yet saved stay out of the cached list.
                    var lTranslations = l.Where(p => p.Id == _id && p.Languagecode != 1).Select(Controllers.Utilities.Copy).ToList();
                    _lTranslations = lTranslations;
                    // The grid is bound to a projection of the copies that holds only the columns
                    // it shows.
                    var lData = lTranslations.Select(c => new { c.Active, c.Decription, c.Id, c.Keyword, c.Languagecode, c.Name, c.Priority, c.Tag });
                    grvNgonngu.DataSource = lData.ToList();
                    grvNgonngu.DataBind();
                    pncontrols.Visible = true;
                    pnviews.Visible = false;
                    // Update mode: the next Save calls StoryController.Update for this _id.
                    _insert = false;
                }

                else if (e.CommandName == "cmd_delete")
                {
                    //Xóa tất ngôn ngữ bài viết này.

                    DeleteLanguage(1);

                    //Xóa ảnh trong thư mục
                    Controllers.Utilities.DeleteFile(Server.MapPath(@"~/" + newsDataContract.Image));

                    // Only the default-language entry is removed from the cached list. LoadData
                    // lists only such entries, so the story drops out of the grid.
                    l.Remove(newsDataContract);
                    // Writing the list back also restarts its 27-hour absolute expiration.
                    _cache.Set("News", l, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    //Thiet lap lai grid
                    LoadData();
                    Message("Xóa Thành Công");
                    _id = 0;
                    _lTranslations = null;
                }
                else if (e.CommandName == "cmd_active")
                {
                    // Flips Active between 1 and 0; any value other than 1 becomes 1. The cached
                    // object itself is changed, so the new value is already in the list written
                    // back below.
                    newsDataContract.Active = newsDataContract.Active == 1 ? 0 : 1;
                    // Update takes a list, so the single row is wrapped in a one-item list.
                    if (_storyController.Update(new[] { newsDataContract }.ToList()))
                    {
                        _cache.Set("News", l, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                        //Thiet lap lai grid
                        LoadData();
                        Message("Cập nhật Thành Công");
                        _id = 0;
                        _lTranslations = null;
                    }
                }
                else if (e.CommandName == "cmd_Detail")
                {
                    // A FormView binds to a collection, so the single row is wrapped in an array
                    // and projected to the fields the detail view shows.
                    frmDetail.DataSource = new[] { newsDataContract }.Select(c => new { c.Active, c.CategoryId, c.CategoryName, c.Date, c.Decription, c.Detail, c.Id, c.Image, c.IsDefault, c.Keyword, c.Languagecode, c.Name, c.Priority, c.Report, c.Tag, c.UserBrower, c.UserName, c.Userid, c.View }).ToList();
                    frmDetail.DataBind();
                    pnDetail.Visible = true;
                    pnviews.Visible = false;
                    pncontrols.Visible = false;
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region grvNgonngu_RowCommand

        /// <summary>
        /// In the translation grid the CommandArgument is a language code, not a story Id;
        /// EditLanguage and DeleteLanguage look entries up by that code.
        /// </summary>
        protected void grvNgonngu_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            try
            {
                var sID = e.CommandArgument.ToString();
                if (e.CommandName == "cmd_edit")
                {
                    EditLanguage(Convert.ToInt32(sID));
                    // Sets the flag after the fields are loaded, so the next add overwrites this
                    // language's entry instead of reporting a duplicate.
                    _insertNew = true;
                }
                else if (e.CommandName == "cmd_delete")
                {
                    DeleteLanguage(Convert.ToInt32(sID));
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region grid_story_RowDataBound

        /// <summary>
        /// Fills each data row's user-name label by matching the row's user id against LoginId in
        /// the cached staff list. Header and footer rows, empty ids and a missing cache leave the
        /// label unchanged.
        /// </summary>
        protected void grid_PostConfide_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.DataRow)
                return;
            var sUserId = ((Label)e.Row.FindControl("lblUserId")).Text;
            if (string.IsNullOrEmpty(sUserId))
                return;
            var lbluser = (Label)e.Row.FindControl("lblUserName");
            var l = (List<RelaxStaffDataContract>)_cache["Employee"];
            if (l == null)
            {
                return;
            }
            var item =
                l.FirstOrDefault(
                    p => p.LoginId == Convert.ToInt32(sUserId));
            if (item != null)
            {
                lbluser.Text = item.Name;
            }
        }

        #endregion

        #region Luu nhanh

        /// <summary>
        /// Save catches its own exceptions and shows their message, so this outer catch is reached
        /// only if showing that message fails.
        /// </summary>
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

        #endregion

        #region Pheo moi

        /// <summary>
        /// Clears the input fields only; insert/update mode, _id and the translation list stay as
        /// they are.
        /// </summary>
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

        #region btnThemValue

        /// <summary>
        /// Adds or overwrites one translation for the current _id, seeding from the cached list
        /// when editing a saved story. Then it clears the translation inputs and resets _insertNew,
        /// so the next add counts as a new language.
        /// </summary>
        protected void btnThemValue_Click(object sender, EventArgs e)
        {
            try
            {
                var l = (List<RelaxStoryDataContract>)_cache["News"];
                InsertLanguageCode(l, _id);
                txtName_Value.Value = txtDecription_Value.Value = txtKeywordValue.Value = txtDetailValue.Value = string.Empty;
                _insertNew = false;
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Load

        /// <summary>
        /// Puts the staff-menu, menu and category lists in the cache for 27 hours when they are
        /// missing. The category list is cached even when it is empty, while the other two are not.
        /// </summary>
        private void LoadStaffMenu()
        {
            #region StaffMenu

            if (_cache["StaffMenu"] == null)
            {
                var lMenuMember = _menuMemberController.GetMenuMemberDataContracts();
                if (lMenuMember.Any())
                {
                    var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                    _cache.Set("StaffMenu", lMenuMember.ToList(), policy);
                }
            }

            #region Menu


            if (_cache["Menu"] == null)
            {
                var lMenu = _menuController.GetMenuDataContracts();
                if (lMenu.Any())
                {
                    var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                    _cache.Set("Menu", lMenu.ToList(), policy);
                }
            }

            #endregion


            #region Category


            if (_cache["Category"] == null)
            {
                var lCategory = _categoryController.GetCategoryDataContracts();
                var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                _cache.Set("Category", lCategory.ToList(), policy);
            }

            #endregion
            #endregion
        }

        /// <summary>
        /// Builds both category dropdowns from the categories whose menus are active and assigned
        /// to the staff member in Session["StaffId"]. If any of the three cached lists is missing,
        /// the dropdowns get no items at all, not even the placeholder.
        /// </summary>
        private void LoadCategory()
        {
            LoadStaffMenu();
            var lstaffmenu = (List<RelaxMenuMemberDataContract>)_cache["StaffMenu"];
            var lmenu = (List<RelaxMenuDataContract>)_cache["Menu"];
            var lcate = (List<RelaxCategoryDataContract>)_cache["Category"];
            if (lmenu == null)
                return;
            if (lstaffmenu == null)
                return;
            if (lcate == null)
                return;
            // Chains two joins: category to menu by CategoryId, then menu to staff menu by MenuId,
            // keeping only default-language, active rows. A category reached through several
            // assigned menus appears once per menu; for example, category 5 with menus 7 and 8
            // both assigned gives two entries with Id 5.
            var lFilter = lcate
                    .Where(p => p.Languagecode == 1 && p.Active == 1)
                    .Join(lmenu
                        .Where(p => p.Languagecode == 1 && p.Active == 1),
                        c => c.Id, m => m.CategoryId, (c, m) => new { c, m })
                        .Join(lstaffmenu.Where(p => p.MemberId == Convert.ToInt32(Session["StaffId"])&&p.Active==1),
                            a => a.m.Id, s => s.MenuId, (a, s) => new { Id = a.c.Id, Name = a.c.Name, Type = a.c.Type })
                    .ToList();
            // The loop runs over a separate copy because it removes items from lFilter. For an Id
            // found more than once, it removes every copy and appends the first, so one copy is
            // left at the end of the list. Example: [5, 6, 5] becomes [6, 5] when the first 5 is
            // processed; later visits find a single 5 and change nothing.
            var lCategory = lFilter.ToList();
            foreach (var item in lCategory)
            {
                var l = lFilter.Where(p => p.Id == item.Id).ToList();
                if (l.Count > 1)
                {
                    var x = l.FirstOrDefault();
                    foreach (var item1 in l)
                    {
                        lFilter.Remove(item1);
                    }
                    lFilter.Add(x);
                }
            }
            // Both lists start with a "0" placeholder; Save rejects 0 as no category chosen.
            ddlCategory1.Items.Add(new ListItem("---Chọn---", "0"));
            ddlCategory.Items.Add(new ListItem("---Chọn---", "0"));
            // Type 0 entries are shown as top level, each followed by the "--" children whose Type
            // equals its Id. The children come from the full cached list, so only their language
            // is checked, not Active or staff assignment. If there are no Type 0 entries, the
            // filtered list is shown flat.
            var lcate1 = lFilter.Where(p => p.Type == 0);
            if (lcate1.Any())
            {
                foreach (var iL in lcate1)
                {
                    ddlCategory1.Items.Add(new ListItem(iL.Name, iL.Id.ToString()));
                    ddlCategory.Items.Add(new ListItem(iL.Name, iL.Id.ToString()));
                    var l = lcate.Where(p => p.Type == iL.Id && p.Languagecode == 1).ToList();
                    if (l.Any())
                    {
                        foreach (var it in l)
                        {
                            ddlCategory1.Items.Add(new ListItem("--" + it.Name, it.Id.ToString()));
                            ddlCategory.Items.Add(new ListItem("--" + it.Name, it.Id.ToString()));
                        }
                    }
                }
            }
            else
            {
                foreach (var iL in lFilter)
                {
                    ddlCategory1.Items.Add(new ListItem(iL.Name, iL.Id.ToString()));
                    ddlCategory.Items.Add(new ListItem(iL.Name, iL.Id.ToString()));
                }
            }
        }

        /// <summary>
        /// Clears the list first, so repeated calls do not add duplicates, then adds the "0"
        /// placeholder and one item per language, with the language Id as the value.
        /// </summary>
        private void Addlist(IEnumerable<RelaxLanguageDataContract> lLanguageDataContracts)
        {
            ddlLanguage.Items.Clear();
            ddlLanguage.Items.Add(new ListItem("---Chọn---", "0"));
            foreach (RelaxLanguageDataContract cmdlist in lLanguageDataContracts)
            {
                var item = new ListItem(cmdlist.Name, cmdlist.Id.ToString());
                ddlLanguage.Items.Add(item);
            }
        }

        #endregion

        #region Gắn giá trị lên GridView

        /// <summary>
        /// Both branches add or overwrite one entry keyed by the selected language code. When iD
        /// &gt; 0 (a saved story), the list is seeded from copies of the cached rows and a new
        /// entry takes Id = _id. When iD is 0, the list starts empty, entries carry no Id, and Save
        /// assigns the Id after Add.
        /// </summary>
        private void InsertLanguageCode(IEnumerable<RelaxStoryDataContract> lData, int iD = 0)
        {
            if (!string.IsNullOrEmpty(ddlLanguage.Value))
            {
                #region neu update

                if (iD > 0)
                {

                    // The edit command may already have filled the list; it is built here only
                    // when it is still null.
                    if (_lTranslations == null)
                    {
                        if (lData != null)
                        {
                            // Copies, so that edits not yet saved stay out of the cached list.
                            var l = lData.Where(p => p.Id == iD && p.Languagecode != 1).Select(Controllers.Utilities.Copy).ToList();
                            if (!l.Any())
                            {
                                l = new List<RelaxStoryDataContract>();
                            }
                            _lTranslations = l;
                        }
                        else
                        {
                            _lTranslations = new List<RelaxStoryDataContract>();
                        }
                    }

                    int languageCode = Convert.ToInt32(ddlLanguage.Value);
                    // Looks for an entry that already uses the chosen language code.
                    var l2 = _lTranslations.Where(p => p.Languagecode == languageCode).ToList();
                    if (l2.Any())
                    {
                        // Overwriting is allowed only after a translation row's edit command;
                        // otherwise the add is refused with a duplicate message and the grid is
                        // not rebound.
                        if (_insertNew)
                        {
                            var item = l2.FirstOrDefault();
                            if (item != null)
                            {
                                item.Languagecode = languageCode;
                                item.Name = txtName_Value.Value.Replace(@"'", "");
                                // The Tag is built from the name: apostrophes and dots are removed
                                // and spaces become hyphens, so "Hello. It's me" becomes
                                // "Hello-Its-me". Unlike the main tag built in Save, this one does
                                // not go through ConvertToUnSign.
                                item.Tag = txtName_Value.Value.Replace(@"'", "").Replace(@".", "").Replace(' ', '-');
                                item.Decription = txtDecription_Value.Value;
                                item.Keyword = txtKeywordValue.Value;
                                // Stored HTML-encoded; EditLanguage and the edit command decode it
                                // before it goes back into an editor.
                                item.Detail = HttpUtility.HtmlEncode(txtDetailValue.Value);
                            }
                        }
                        else
                        {
                            Message(@"Ngôn ngữ này đã tồn tại.");
                            return;
                        }
                    }
                    else
                    {
                        // Only the text fields are set here; Save copies Active, Priority, Image,
                        // CategoryId and the counters from the default row before the cache is
                        // updated.
                        var newsDataContract = new RelaxStoryDataContract
                        {
                            Id = _id,
                            Languagecode = languageCode,
                            Name = txtName_Value.Value.Replace(@"'", ""),
                            Tag = txtName_Value.Value.Replace(@"'", "").Replace(@".", "").Replace(' ', '-'),
                            Decription = txtDecription_Value.Value,
                            Keyword = txtKeywordValue.Value,
                            Detail = HttpUtility.HtmlEncode(txtDetailValue.Value)
                        };
                        _lTranslations.Add(newsDataContract);
                    }

                }
                else
                {
                    if (_lTranslations == null)
                    {
                        _lTranslations = new List<RelaxStoryDataContract>();
                    }
                    int languageCode = Convert.ToInt32(ddlLanguage.Value);
                    var l = _lTranslations.Where(p => p.Languagecode == languageCode).ToList();
                    if (l.Any())
                    {
                        if (_insertNew)
                        {
                            var item = l.FirstOrDefault();
                            if (item != null)
                            {
                                item.Languagecode = languageCode;
                                item.Name = txtName_Value.Value.Replace(@"'", "");
                                item.Tag = txtName_Value.Value.Replace(@"'", "").Replace(@".", "").Replace(' ', '-');
                                item.Decription = txtDecription_Value.Value;
                                item.Keyword = txtKeywordValue.Value;
                                item.Detail = HttpUtility.HtmlEncode(txtDetailValue.Value);
                            }
                        }
                        else
                        {
                            Message(@"Ngôn ngữ này đã tồn tại.");
                            return;
                        }
                    }
                    else
                    {
                        var newsDataContract = new RelaxStoryDataContract
                        {
                            Languagecode = languageCode,
                            Name = txtName_Value.Value.Replace(@"'", ""),
                            Tag = txtName_Value.Value.Replace(@"'", "").Replace(@".", "").Replace(' ', '-'),
                            Decription = txtDecription_Value.Value,
                            Keyword = txtKeywordValue.Value,
                            Detail = HttpUtility.HtmlEncode(txtDetailValue.Value)

                        };
                        _lTranslations.Add(newsDataContract);
                    }
                }

                #endregion

                // Rebinds the translation grid to a projection of the updated session list.
                grvNgonngu.DataSource = _lTranslations.Select(c => new { c.Active, c.Decription, c.Id, c.Keyword, c.Languagecode, c.Name, c.Priority, c.Tag }).ToList();
                grvNgonngu.DataBind();
            }
            else
            {
                Message(@"Bạn phải chọn ngôn ngữ.");
            }
        }

        #endregion

        #region EditLanguage

        /// <summary>
        /// Loads one translation into the inputs and selects its language in ddlLanguage, so the
        /// following add goes to the same entry. Codes of 0 or less are ignored.
        /// </summary>
        private void EditLanguage(int iLanguageCode)
        {
            if (iLanguageCode <= 0)
            {
                return;
            }
            var item = _lTranslations.FirstOrDefault(p => p.Languagecode == iLanguageCode);
            if (item != null)
            {
                txtName_Value.Value = item.Name;
                txtDecription_Value.Value = item.Decription;
                txtKeywordValue.Value = item.Keyword;
                ddlLanguage.Value = item.Languagecode.ToString();
                txtDetailValue.Value = HttpUtility.HtmlDecode(item.Detail);
            }
        }

        #endregion


        #region DeleteLanguage

        /// <summary>
        /// For a saved story (_id &gt; 0), this deletes that language's row through StoryController
        /// and then drops it from the session list. For an unsaved story, only the session list
        /// changes. In both cases the entry's image file is deleted, and the grid is rebound to the
        /// list itself rather than to a projection.
        /// </summary>
        private void DeleteLanguage(int iLanguageCode)
        {
            if (iLanguageCode <= 0)
            {
                return;
            }
            if (_id > 0)
            {
                _storyController.Delete(new List<long> { _id }, iLanguageCode);
                if (_lTranslations != null)
                {
                    var item = _lTranslations.FirstOrDefault(p => p.Languagecode == iLanguageCode);
                    if (item != null)
                    {
                        //Xóa ảnh trong thư mục
                        Controllers.Utilities.DeleteFile(Server.MapPath(@"~/" + item.Image));
                        _lTranslations.Remove(item);
                    }
                }

            }
            else
            {
                if (_lTranslations != null)
                {
                    var item = _lTranslations.FirstOrDefault(p => p.Languagecode == iLanguageCode);
                    if (item != null)
                    {
                        //Xóa ảnh trong thư mục
                        Controllers.Utilities.DeleteFile(Server.MapPath(@"~/" + item.Image));
                        _lTranslations.Remove(item);
                    }
                }
            }
            grvNgonngu.DataSource = _lTranslations;
            grvNgonngu.DataBind();
        }

        #endregion

        #region Luu

        /// <summary>
        /// Checks the form, works out the image path, then updates or inserts the default row
        /// together with the translations. After the store succeeds, it replaces the image file,
        /// updates the cached "News" list and records each story's URL. Any exception is turned
        /// into an alert with its message.
        /// </summary>
        private void Save()
        {
            try
            {
                // All six fields must be filled. txtord must also parse as an integer; otherwise
                // Convert.ToInt32 throws and the catch shows the exception message.
                if (string.IsNullOrEmpty(txtname.Value)
                || string.IsNullOrEmpty(txtord.Value)
                || string.IsNullOrEmpty(ddlCategory.Value)
                || string.IsNullOrEmpty(txtdecription.Value)
                || string.IsNullOrEmpty(txtDetail.Value)
                || string.IsNullOrEmpty(txtKeyword.Value)
                )
                {
                    Message(@"Bạn phải nhập đầy đủ thông tin gợi ý trên");
                    return;
                }
                // Value 0 is the dropdown placeholder.
                if (Convert.ToInt32(ddlCategory.Value) <= 0)
                {
                    Message(@"Bạn phải chọn Danh mục.");
                    return;
                }
                var l = (List<RelaxStoryDataContract>)_cache["News"];
                var iActive = chkactive.Checked ? 1 : 0;
                // The path is relative to the site root; Server.MapPath(@"~/" + path) turns it
                // into a disk path.
                var sLink = @"Images/News/";
                var file = fuUpload.PostedFile;
                // A null PostedFile leads to the "choose an image" message. A posted file with an
                // empty FileName means no new image: the update path keeps the old image and the
                // insert path rejects the save.
                if (file != null)
                {
                    var fileName = string.Empty;
                    if (!string.IsNullOrEmpty(file.FileName))
                    {
                        // Checks the extension by asking MimeMapping about a dummy name "f" +
                        // extension. For example ".png" maps to "image/png" and passes, while
                        // ".txt" maps to "text/plain" and is rejected.
                        string extension = Path.GetExtension(Path.GetFileName(file.FileName));
                        if (string.IsNullOrEmpty(extension)
                            || !MimeMapping.GetMimeMapping("f" + extension).StartsWith("image/", StringComparison.OrdinalIgnoreCase))
                        {
                            Message(@"Ảnh không hợp lệ.");
                            return;
                        }
                        // The new name joins the staff id, year, month, day, hour, minute, second
                        // and tick count with underscores; the tick count keeps names distinct
                        // within the same second.
                        string newTen = Convert.ToString(Session["StaffId"]) + "_" + DateTime.Now.Year + "_" + DateTime.Now.Month + "_" + DateTime.Now.Day + "_" + DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second + "_" + DateTime.Now.Ticks;
                        fileName = newTen + extension;
                    }

                    // Update path: rebuilds the default row from the form and keeps its counters
                    // and date from the cached row.
                    if (!_insert)
                    {
                        var lAdvertiseDataContracs = new List<RelaxStoryDataContract>();
                        if (l == null)
                        {
                            return;
                        }
                        // The cached default row supplies Date, View, Report, UserBrower and the
                        // current image path. Without it the save stops with no message.
                        var item = l.FirstOrDefault(p => p.Id == _id && p.Languagecode == 1);
                        if (item == null)
                        {
                            return;
                        }
                        // The old path is kept so that the old file can be deleted once the update
                        // succeeds.
                        string sImageCurrent = item.Image;
                        if (string.IsNullOrEmpty(fileName))
                        {
                            sLink = item.Image;
                        }
                        else
                        {
                            sLink = sLink + fileName;
                        }
                        //tieng viet
                        var newsDataContract = new RelaxStoryDataContract
                        {
                            Id = _id,
                            Active = iActive,
                            Priority = string.IsNullOrEmpty(txtord.Value) ? 0 : Convert.ToInt32(txtord.Value),
                            Keyword = txtKeyword.Value,
                            Name = txtname.Value.Replace(@"'", ""),
                            Tag = Controllers.Utility.ConvertToUnSign(txtname.Value).Replace(@"'", "").Replace(@".", "").Replace(' ', '-'),
                            Decription = txtdecription.Value,
                            Languagecode = 1,
                            Detail = HttpUtility.HtmlEncode(txtDetail.Value),
                            IsDefault = 0,
                            Image = sLink,
                            CategoryId = Convert.ToInt32(ddlCategory.Value),
                            Userid = Convert.ToInt32(Session["StaffId"]),
                            Date = item.Date,
                            View = item.View,
                            Report = item.Report,
                            UserBrower = item.UserBrower
                        };
                        lAdvertiseDataContracs.Add(newsDataContract);

                        // Translations go after the default row, so index 0 is always the default
                        // row; the loops below take the shared fields from index 0.
                        if (_lTranslations != null && _lTranslations.Count > 0)
                        {
                            lAdvertiseDataContracs.AddRange(_lTranslations);
                        }
                        // Files change only after Update succeeds: the old image is deleted and
                        // the upload is saved under the new path.
                        if (_storyController.Update(lAdvertiseDataContracs))
                        {
                            if (!string.IsNullOrEmpty(fileName))
                            {
                                Controllers.Utilities.DeleteFile(Server.MapPath(@"~/" + sImageCurrent));
                                file.SaveAs(Server.MapPath(@"~/" + sLink));
                            }
                            var sUrl = string.Empty;
                            bool flag = false;
                            // Syncs the cache: a row already cached for this Id and language is
                            // updated in place, while a new translation gets the shared fields
                            // from the default row and is added. flag marks new rows, and only
                            // their URLs go to _xmlClass.WriteUrl.
                            foreach (var dc in lAdvertiseDataContracs)
                            {
                                #region Item neu co
                                flag = false;
                                var itemCheck = l.FirstOrDefault(p => p.Id == dc.Id && p.Languagecode == dc.Languagecode);
                                if (itemCheck != null)
                                {
                                    itemCheck.Name = dc.Name;
                                    itemCheck.Tag = dc.Tag;
                                    itemCheck.Priority = lAdvertiseDataContracs[0].Priority;
                                    itemCheck.Keyword = dc.Keyword;
                                    itemCheck.Decription = dc.Decription;
                                    itemCheck.Active = lAdvertiseDataContracs[0].Active;
                                    itemCheck.Image = lAdvertiseDataContracs[0].Image;
                                    itemCheck.Detail = dc.Detail;
                                    itemCheck.Userid = lAdvertiseDataContracs[0].Userid;
                                    itemCheck.IsDefault = lAdvertiseDataContracs[0].IsDefault;
                                    itemCheck.CategoryId = lAdvertiseDataContracs[0].CategoryId;
                                    itemCheck.Date = lAdvertiseDataContracs[0].Date;
                                    itemCheck.View = lAdvertiseDataContracs[0].View;
                                    itemCheck.UserBrower = lAdvertiseDataContracs[0].UserBrower;
                                    itemCheck.Report = lAdvertiseDataContracs[0].Report;
                                }
                                else
                                {
                                    dc.Priority = lAdvertiseDataContracs[0].Priority;
                                    dc.Active = lAdvertiseDataContracs[0].Active;
                                    dc.Image = lAdvertiseDataContracs[0].Image;
                                    dc.Userid = lAdvertiseDataContracs[0].Userid;
                                    dc.IsDefault = lAdvertiseDataContracs[0].IsDefault;
                                    dc.CategoryId = lAdvertiseDataContracs[0].CategoryId;
                                    dc.Date = lAdvertiseDataContracs[0].Date;
                                    dc.View = lAdvertiseDataContracs[0].View;
                                    dc.UserBrower = lAdvertiseDataContracs[0].UserBrower;
                                    dc.Report = lAdvertiseDataContracs[0].Report;
                                    l.Add(dc);
                                    flag = true;
                                }
                                #region dc

                                // The URL route depends on which group of category ids the default
                                // row's category falls in. Language code 1 maps to "vi-VN", 2 to
                                // "en-US" and any other code to "zh-CN". If the category is in
                                // none of the groups, sUrl keeps its earlier value, which is empty
                                // for the first row.
                                if (lAdvertiseDataContracs[0].CategoryId == 9 || lAdvertiseDataContracs[0].CategoryId == 10)
                                {
                                    sUrl = "http://www.site.example/Home/NewsDetail/" + (dc.Languagecode == 1 ? "vi-VN" : dc.Languagecode == 2 ? "en-US" : "zh-CN") + "/" + dc.CategoryId + "/" + dc.Id + "/" + dc.Tag;
                                }

                                if (lAdvertiseDataContracs[0].CategoryId == 11 || lAdvertiseDataContracs[0].CategoryId == 12 || lAdvertiseDataContracs[0].CategoryId == 13 || lAdvertiseDataContracs[0].CategoryId == 14 || lAdvertiseDataContracs[0].CategoryId == 15)
                                {
                                    sUrl = "http://www.site.example/Home/StoryDetail/" + (dc.Languagecode == 1 ? "vi-VN" : dc.Languagecode == 2 ? "en-US" : "zh-CN") + "/" + dc.CategoryId + "/" + dc.Id + "/" + dc.Tag;
                                }

                                if (lAdvertiseDataContracs[0].CategoryId == 16 || lAdvertiseDataContracs[0].CategoryId == 17 || lAdvertiseDataContracs[0].CategoryId == 18 || lAdvertiseDataContracs[0].CategoryId == 19)
                                {
                                    sUrl = "http://www.site.example/Home/AngleSaidDetail/" + (dc.Languagecode == 1 ? "vi-VN" : dc.Languagecode == 2 ? "en-US" : "zh-CN") + "/" + dc.CategoryId + "/" + dc.Id + "/" + dc.Tag;
                                }
                                #endregion
                                // Each row's URL is appended to the link panel as its own div.
                                lblMessageLink.InnerHtml += "<div>" + sUrl + "</div>";
                            
                                if (flag)
                                {
                                    _xmlClass.WriteUrl(sUrl, DateTime.Now.ToShortDateString(), "hourly", "1");
                                }
                                #endregion
                            }

                            // Writes the list back and restarts its 27-hour expiration.
                            _cache.Set("News", l, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                            Message(@"Sửa Thành Công !");
                            grvNgonngu.DataSource = null;
                            grvNgonngu.DataBind();
                            LoadData();
                            // Clears the edit state and returns to the list panel, so the next
                            // Save needs a new selection.
                            _id = 0;
                            _lTranslations = null;
                            pncontrols.Visible = false;
                            pnviews.Visible = true;
                        }
                    }
                    else
                    {
                        // A new story must have an image.
                        if (string.IsNullOrEmpty(fileName))
                        {
                            Message(@"Ảnh không được bỏ trống.");
                            return;
                        }
                        sLink = sLink + fileName;
                        // A new default row starts with View, Report and UserBrower at 0 and Date
                        // set to now. Its Id comes from Add.
                        var lAdvertiseDataContracs = new List<RelaxStoryDataContract>();
                        //tieng viet
                        var newsDataContract = new RelaxStoryDataContract
                        {
                            Active = iActive,
                            Name = txtname.Value.Replace(@"'", ""),
                            Tag = Controllers.Utility.ConvertToUnSign(txtname.Value).Replace(@"'", "").Replace(@".", "").Replace(' ', '-'),
                            Decription = txtdecription.Value,
                            Priority = string.IsNullOrEmpty(txtord.Value) ? 0 : Convert.ToInt32(txtord.Value),
                            Keyword = txtKeyword.Value,
                            Languagecode = 1,
                            Detail = HttpUtility.HtmlEncode(txtDetail.Value),
                            IsDefault = 0,
                            View = 0,
                            Image = sLink,
                            Date = DateTime.Now,
                            CategoryId = Convert.ToInt32(ddlCategory.Value),
                            Userid = Convert.ToInt32(Session["StaffId"]),
                            Report = 0,
                            UserBrower = 0,

                        };
                        lAdvertiseDataContracs.Add(newsDataContract);
                        if (_lTranslations != null && _lTranslations.Count > 0)
                        {
                            lAdvertiseDataContracs.AddRange(_lTranslations);
                        }
                        // Add returns the new story Id, and a value above 0 means success. Every
                        // row in the batch then takes that Id; for example, if Add returns 42,
                        // each language's URL contains "/42/" followed by its own tag.
                        long id = _storyController.Add(lAdvertiseDataContracs);
                        if (id > 0)
                        {
                            string sUrl = string.Empty;
                            foreach (var dc in lAdvertiseDataContracs)
                            {
                                dc.Priority = lAdvertiseDataContracs[0].Priority;
                                dc.Active = lAdvertiseDataContracs[0].Active;
                                dc.Image = lAdvertiseDataContracs[0].Image;
                                dc.Userid = lAdvertiseDataContracs[0].Userid;
                                dc.IsDefault = lAdvertiseDataContracs[0].IsDefault;
                                dc.CategoryId = lAdvertiseDataContracs[0].CategoryId;
                                dc.Id = id;
                                dc.View = lAdvertiseDataContracs[0].View;
                                dc.Date = lAdvertiseDataContracs[0].Date;
                                dc.UserBrower = lAdvertiseDataContracs[0].UserBrower;
                                dc.Report = lAdvertiseDataContracs[0].Report;
                                if (lAdvertiseDataContracs[0].CategoryId == 9 || lAdvertiseDataContracs[0].CategoryId == 10)
                                {
                                    sUrl = "http://www.site.example/Home/NewsDetail/" + (dc.Languagecode == 1 ? "vi-VN" : dc.Languagecode == 2 ? "en-US" : "zh-CN") + "/" + dc.CategoryId + "/" + dc.Id + "/" + dc.Tag;
                                }

                                if (lAdvertiseDataContracs[0].CategoryId == 11 || lAdvertiseDataContracs[0].CategoryId == 12 || lAdvertiseDataContracs[0].CategoryId == 13 || lAdvertiseDataContracs[0].CategoryId == 14 || lAdvertiseDataContracs[0].CategoryId == 15)
                                {
                                    sUrl = "http://www.site.example/Home/StoryDetail/" + (dc.Languagecode == 1 ? "vi-VN" : dc.Languagecode == 2 ? "en-US" : "zh-CN") + "/" + dc.CategoryId + "/" + dc.Id + "/" + dc.Tag;
                                }

                                if (lAdvertiseDataContracs[0].CategoryId == 16 || lAdvertiseDataContracs[0].CategoryId == 17 || lAdvertiseDataContracs[0].CategoryId == 18 || lAdvertiseDataContracs[0].CategoryId == 19)
                                {
                                    sUrl = "http://www.site.example/Home/AngleSaidDetail/" + (dc.Languagecode == 1 ? "vi-VN" : dc.Languagecode == 2 ? "en-US" : "zh-CN") + "/" + dc.CategoryId + "/" + dc.Id + "/" + dc.Tag;
                                }
                                lblMessageLink.InnerHtml += "<div>" + sUrl + "</div>";                               
                                // On insert, every row's URL is passed to WriteUrl, because all of
                                // them are new.
                                _xmlClass.WriteUrl(sUrl, DateTime.Now.ToShortDateString(), "hourly", "1");
                                pnLink.Visible = true;
                            }

                            // The cached list may be missing when no stories were loaded, so a new
                            // list is created before the rows are added.
                            if (l == null)
                            {
                                l = new List<RelaxStoryDataContract>();
                            }
                            l.AddRange(lAdvertiseDataContracs);
                            _cache.Set("News", l, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                            // The upload is written to disk only after the insert succeeds.
                            file.SaveAs(Server.MapPath(@"~/" + sLink));

                            grvNgonngu.DataSource = null;
                            grvNgonngu.DataBind();
                            Message(@"Thêm Thành Công !");
                            // The form now edits the story just added: saving again updates it.
                            _insert = false;
                            // The form stays open on the new story, so the Id is stored and the
                            // translation list is reset; the next edit rebuilds it from the cache.
                            _id = Convert.ToInt32(id);
                            _lTranslations = null;
                        }
                    }
                }
                else
                {
                    // Reached when no file input was posted at all.
                    Message(@"Bạn phải chọn ảnh !");
                }
            }
            catch (Exception ex)
            {
                // Shows the exception text in the alert, including the integer-parse failures from
                // txtord and ddlCategory.
                Message(ex.Message);
            }
        }

        #endregion

        #region Quay lại

        /// <summary>
        /// Returns to the list and clears every session field, so no edit state carries over into
        /// the next insert or edit.
        /// </summary>
        private void Back()
        {
            pnviews.Visible = true;
            pncontrols.Visible = false;
            pnDetail.Visible = false;
            _insert = false;
            _id = 0;
            _lTranslations = null;
            _insertNew = false;
            LoadData();
        }

        #endregion

        #region Xoa

        /// <summary>
        /// Collects the checked Ids from the rows of the current grid page only, deletes their
        /// language-1 rows through StoryController, then removes them from the cache and deletes
        /// their image files.
        /// </summary>
        private void Delete()
        {
            try
            {
                // An empty grid has nothing to delete.
                if (grid_PostConfide.Rows.Count <= 0)
                {
                    return;
                }
                int iCount = 0;
                var lID = new List<long>();
                for (int i = 0; i < grid_PostConfide.Rows.Count; i++)
                {
                    bool sCheck = ((CheckBox)grid_PostConfide.Rows[i].FindControl("chkselect")).Checked;
                    if (sCheck)
                    {
                        string sID = ((Label)grid_PostConfide.Rows[i].FindControl("lblId")).Text;
                        lID.Add(Convert.ToInt32(sID));
                    }
                }
                if (_storyController.Delete(lID, 1))
                {
                    var l = (List<RelaxStoryDataContract>)_cache["News"];
                    if (l.Any())
                    {
                        foreach (var id in lID)
                        {
                            var item = l.FirstOrDefault(p => p.Id == id && p.Languagecode == 1);
                            if (item != null)
                            {
                                //Xóa ảnh trong thư mục
                                Controllers.Utilities.DeleteFile(Server.MapPath(@"~/" + item.Image));
                                l.Remove(item);
                            }
                            // The count goes up for every checked Id once the cache is non-empty,
                            // including Ids not found in the cache; three ticked rows always
                            // report 3.
                            iCount++;
                        }
                    }
                    if (iCount != 0)
                    {
                        Message(@"Có " + iCount + @"bản ghi được Xóa Thành Công");
                    }
                    else
                    {
                        Message(@"Không có bản ghi nào được xóa !");
                    }
                    // Writes the list back, restarting its 27-hour expiration, and then rebinds
                    // the grid.
                    _cache.Set("News", l, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    LoadData();
                }

            }
            catch
            {
            }
        }

        #endregion

        #region LoadData
        /// <summary>
        /// Loads stories into the cache when they are missing and not empty. It then shows the
        /// default-language rows written by the current staff member in the category chosen in
        /// ddlCategory1, where an empty selection counts as 0.
        /// </summary>
        public void LoadData()
        {
            // A GridView cannot have both DataSourceID and DataSource set, so the ID is cleared
            // before DataSource is assigned.
            grid_PostConfide.DataSourceID = null;
            #region GetStory News                

            if (_cache["News"] == null)
            {
                var lStory = _storyController.GetStoryDataContract();
                if (lStory.Any())
                {
                    var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                    _cache.Set("News", lStory.ToList(), policy);
                }
            }

            #endregion

            var l = (List<RelaxStoryDataContract>)_cache["News"];
            if (l != null)
            {
                // Distinct on the anonymous projection compares all projected property values, so
                // rows that are the same in every shown column appear once.
                var lStory =
                    l.Where(
                        p =>
                            p.Languagecode == 1 && p.Userid == Convert.ToInt32(Session["StaffId"]) &&
                            p.CategoryId == Convert.ToInt32(string.IsNullOrEmpty(ddlCategory1.SelectedValue) ? "0" : ddlCategory1.SelectedValue)).Select(
                                c => new { c.Active, c.Decription, c.Id, c.Keyword, c.Languagecode, c.Name, c.Priority, c.Tag, c.Image, c.Date, c.Userid }).Distinct();
                grid_PostConfide.DataSource = lStory.ToList();               
            }
            // When the cached list is missing, DataSource is not set on this request, so the grid
            // binds with no rows.
            grid_PostConfide.DataBind();

        }
        #endregion

        #region DoNew

        /// <summary>
        /// Clears the main and translation text inputs and unticks Active; the dropdown selections
        /// and session state stay as they are.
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
            txtDetail.Value = "";
            txtDetailValue.Value = null;
            txtname.Focus();
        }

        #endregion

        #region Message

        /// <summary>
        /// Writes an alert script straight into the response. Because it runs during event
        /// handling, the script comes before the page markup in the output.
        /// </summary>
        private void Message(string str)
        {
            Response.Write("<script>alert('" + str + "');</script>");
        }

        #endregion
    }


}
