/*
 * Lets a staff member list, create, edit, activate or deactivate, and delete videos, each with a
 * main row (language code 1) and optional rows for other languages. Shared lists live in the
 * process-wide MemoryCache under "Video", "Employee", "StaffMenu", "Menu" and "Category", plus
 * "Language" in the page Cache. Per-user edit state (current id, insert mode, pending
 * translations, overwrite flag) lives in Session because page fields are rebuilt on every
 * postback. A row command or the insert button fills the form, and InsertLanguageCode builds up
 * translations in session. Save then sends the main row and translations together to
 * VideoController and patches the cached "Video" list in place, so LoadData shows the change
 * without a reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Runtime.Caching;
using Core.Contract.DataContract;
using www.Controllerss;
using www.Core.Contract.DataContract;
using www.Controllers;
using System.Data;

namespace www.Admin
{
    public partial class PostVideo : System.Web.UI.Page
    {
        /// <summary>
        /// MemoryCache.Default is one instance per process, so these lists are shared by every user
        /// and request. The page edits them in place, and each Set restarts a 27-hour absolute
        /// expiry.
        /// </summary>
        private readonly ObjectCache _cache = MemoryCache.Default;
        private readonly LanguageController _languageController = new LanguageController();
        private readonly global::Controllerss.StaffController _staffController = new global::Controllerss.StaffController();
        private readonly global::Controllerss.MenuMemberController _menuMemberController = new global::Controllerss.MenuMemberController();
        private readonly global::Controllerss.MenuController _menuController = new global::Controllerss.MenuController();
        private readonly global::Controllerss.CategoryController _categoryController = new global::Controllerss.CategoryController();
        private readonly VideoController _videoController = new VideoController();
        private readonly XMLClass _xmlClass = new XMLClass();
        /// <summary>
        /// Pending translation rows (language code other than 1) for the video in the form. Null
        /// means not loaded yet, and InsertLanguageCode then seeds it from the cache. Save appends
        /// these rows after the main row.
        /// </summary>
        private List<RelaxVideoDataContract> _lTranslations { get { return (List<RelaxVideoDataContract>)Session["PostVideo._lTranslations"]; } set { Session["PostVideo._lTranslations"] = value; } }
        /// <summary>
        /// True in create mode. Convert.ToBoolean on a missing session entry gives false, so a
        /// fresh session starts in edit mode.
        /// </summary>
        private bool _insert { get { return Convert.ToBoolean(Session["PostVideo._insert"]); } set { Session["PostVideo._insert"] = value; } }
        /// <summary>
        /// Id of the video in the form, 0 when none. A missing session value converts to 0, and the
        /// positive checks in InsertLanguageCode and DeleteLanguage rely on that.
        /// </summary>
        private int _id { get { return Convert.ToInt32(Session["PostVideo._id"]); } set { Session["PostVideo._id"] = value; } }
        /// <summary>
        /// Set by the translation grid's edit command. With it set, the next add for an existing
        /// language overwrites that entry instead of being rejected. btnThemValue and Back clear
        /// it.
        /// </summary>
        private bool _insertNew { get { return Convert.ToBoolean(Session["PostVideo._insertNew"]); } set { Session["PostVideo._insertNew"] = value; } }
        /// <summary>
        /// Cache warming runs on every request. Dropdowns and the grid are filled only on the first
        /// request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Stored in the page Cache with no absolute expiry and a 30-day sliding window. An
            // empty result is not cached, so the query repeats on the next request.
            if (Cache["Language"] == null)
            {
                var query = _languageController.GetLanguageDataContracts();
                if (query.Any())
                {
                    Cache.Insert("Language", query.ToList(), null,
                        DateTime.MaxValue, TimeSpan.FromDays(30));
                }
            }
            #region Load Employee
            // Staff list used by RowDataBound to turn user ids into names. An empty result leaves
            // the key unset.
            if (_cache["Employee"] == null)
            {
                var query = _staffController.GetStaffDataContracts();
                if (query.Any())
                {
                    var policyItem = new CacheItemPolicy
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                    };
                    _cache.Set("Employee", query.ToList(), policyItem);
                }
            }
            #endregion
            
            // Dropdown items survive postbacks in view state. LoadCategory appends without
            // clearing, so running it again would duplicate entries.
            if (!IsPostBack)
            {
                var lLanguageDataContracts = (List<RelaxLanguageDataContract>)Cache["Language"];
                if (lLanguageDataContracts != null)
                {
                    // Language 1 is entered on the main tab, so only the other languages with Type
                    // 1 are offered for translations.
                    var q = lLanguageDataContracts.Where(l => l.Id != 1 && l.Type == 1);
                    Addlist(q);
                }
                // Must run before LoadData, which filters by ddlCategory1's selected value. With
                // no items that value is empty and is treated as category 0.
                LoadCategory();
                LoadData();
            }
        }
        protected void ddlgroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadData();
        }
        /// <summary>
        /// Switches to the form in create mode and drops any translations left from an earlier
        /// edit, so they are not attached to the new video.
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
        protected void lbtback_Click(object sender, EventArgs e)
        {
            // Like the other button handlers, any exception is discarded and the page simply
            // re-renders.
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
        protected void grid_PostConfide_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                // PageIndex must be set before LoadData calls DataBind, or the grid rebinds at the
                // old page.
                grid_PostConfide.PageIndex = e.NewPageIndex;

                LoadData();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// CommandArgument carries the video Id. Every command works on the cached row with
        /// language code 1. If the cache has expired or the row is gone, the handler returns
        /// without any message.
        /// </summary>
        protected void grid_PostConfide_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            try
            {
                // Stored in session before branching, so a later Save, translation add or
                // DeleteLanguage targets this video.
                _id = Convert.ToInt32(e.CommandArgument);
                var query = (List<RelaxVideoDataContract>)_cache["Video"];
                if (query == null)
                {
                    return;
                }
                var item = query.FirstOrDefault(p => p.Id == _id && p.Languagecode == 1);
                if (item == null)
                {
                    return;
                }
                if (e.CommandName == "cmd_edit")
                {
                    txtname.Value = item.Name;
                    // Rebuilds a watch URL from the stored code so Save's URL parsing can extract
                    // the same code again.
                    txtUrl.Value = "https://www.youtube.com/watch?v=" + item.Code;
                    txtord.Value = item.Priority.ToString();
                    chkactive.Checked = item.Active == 1;
                    ddlCategory.Value = item.CategoryId.ToString();
                    // Copies, so that edits not yet saved stay out of the cached list.
                    var lTranslations = query.Where(p => p.Id == _id && p.Languagecode != 1).Select(Controllers.Utilities.Copy).ToList();
                    _lTranslations = lTranslations;
                    // The anonymous projection limits which columns the translation grid sees.
                    var q = lTranslations.Select(c => new
                    {
                        c.Active,
                        c.Id,
                        c.Languagecode,
                        c.Name,
                        c.Priority,
                        c.Tag,
                        c.Code
                    });
                    grvNgonngu.DataSource = q.ToList();
                    grvNgonngu.DataBind();
                    pncontrols.Visible = true;
                    pnviews.Visible = false;
                    _insert = false;
                }
                else if (e.CommandName == "cmd_delete")
                {
                    // DeleteLanguage(1) asks VideoController to delete language code 1 for _id and
                    // rebinds the translation grid. The main row is then removed from the cached
                    // list and the cache re-stored.
                    DeleteLanguage(1);
                    query.Remove(item);
                    _cache.Set("Video", query, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    LoadData();
                    Message("Xóa Thành Công");
                    _id = 0;
                    _lTranslations = null; 
                }
                else if (e.CommandName == "cmd_active")
                {
                    // item is the cached object itself, so the toggle changes the shared list
                    // before the database update. 1 becomes 0, and any other value becomes 1.
                    item.Active = item.Active == 1 ? 0 : 1;
                    _videoController.Update(new List<RelaxVideoDataContract>{item});
                    // Re-storing the same list restarts its 27-hour expiry.
                    _cache.Set("Video", query, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    LoadData();
                    Message("Cập nhật Thành Công");
                    _id = 0;
                    _lTranslations = null; 
                }
                else if (e.CommandName == "cmd_Detail")
                {
                    // FormView binds to an enumerable, so the single row is wrapped in a list and
                    // projected.
                    frmDetail.DataSource = new List<RelaxVideoDataContract> {item}.Select(c => new
                    {
                        c.Active,
                        c.CategoryId,
                        c.CategoryName,
                        c.Code,c.Date,c.Id,c.IsDefault,c.Languagecode,c.Name,c.Priority,c.Report,c.Tag,c.UserBrower,c.UserName,c.Userid
                    }).ToList();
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
        protected void grvNgonngu_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            try
            {
                // In this grid the argument is the translation's language code, not a video id.
                var iLanguageCode = e.CommandArgument.ToString();

                if (e.CommandName == "cmd_edit")
                {
                    EditLanguage(Convert.ToInt32(iLanguageCode));
                    // After EditLanguage loads the entry into the inputs, this flag lets the next
                    // add overwrite it instead of failing as a duplicate.
                    _insertNew = true;
                }
                else if (e.CommandName == "cmd_delete")
                {
                    DeleteLanguage(Convert.ToInt32(iLanguageCode));
                }
            }
            catch(Exception)
            {
                
            }
        }
        /// <summary>
        /// Replaces the raw user id in each data row with the staff name from the cached "Employee"
        /// list, matched on LoginId. The label keeps its text when the cache is empty or nothing
        /// matches.
        /// </summary>
        protected void grid_PostConfide_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            #region Load Employee
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                string userId = ((Label)e.Row.FindControl("lblUserId")).Text;
                if (!string.IsNullOrEmpty(userId))
                {
                    var lblUserName = (Label)e.Row.FindControl("lblUserName");
                    var lEmployee = (List<RelaxStaffDataContract>)_cache["Employee"];
                    if (lEmployee != null)
                    {
                        var item = lEmployee.FirstOrDefault(p => p.LoginId == Convert.ToInt32(userId));
                        if (item != null)
                        {
                            lblUserName.Text = item.Name;
                        }
                    }
                }
            }
            #endregion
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
        protected void btnThemValue_Click(object sender, EventArgs e)
        {
            try
            {
                // May be null when the cache is empty. InsertLanguageCode then starts an empty
                // translation list for an existing id.
                var query = (List<RelaxVideoDataContract>)_cache["Video"];
                InsertLanguageCode(query, _id);
                // Runs after every call, so inputs are cleared and the overwrite flag resets
                // whether or not the entry was accepted.
                txtName_Value.Value = txtUrlValue.Value = string.Empty;
                _insertNew = false;
            }
            catch (Exception)
            {
            }
        }
        
        #region Function

        /// <summary>
        /// Loads menu memberships, menus and categories into the shared cache when absent. The
        /// first two skip empty results, but Category is cached even when empty.
        /// </summary>
        private void LoadStaffMenu()
        {
            if (_cache["StaffMenu"] == null)
            {
                var query = _menuMemberController.GetMenuMemberDataContracts();
                if (query.Any())
                {
                    var policyItem = new CacheItemPolicy
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                    };
                    _cache.Set("StaffMenu", query.ToList(), policyItem);
                }
            }
            if (_cache["Menu"] == null)
            {
                var query = _menuController.GetMenuDataContracts();
                if (query.Any())
                {
                    var policyItem = new CacheItemPolicy
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                    };
                    _cache.Set("Menu", query.ToList(), policyItem);
                }
            }
            if (_cache["Category"] == null)
            {
                var query = _categoryController.GetCategoryDataContracts();
                var policyItem = new CacheItemPolicy
                {
                    AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                };
                _cache.Set("Category", query.ToList(), policyItem);
            }
        }
        /// <summary>
        /// Fills both category dropdowns with categories the current staff member can reach. Active
        /// language-1 categories are joined to active language-1 menus on CategoryId, then to that
        /// member's active memberships on MenuId.
        /// </summary>
        private void LoadCategory()
        {
            LoadStaffMenu();
            var lMenuMember = (List<RelaxMenuMemberDataContract>)_cache["StaffMenu"];
            var lMenu = (List<RelaxMenuDataContract>)_cache["Menu"];
            var lCategory = (List<RelaxCategoryDataContract>)_cache["Category"];
            // If any cached list is missing, both dropdowns stay empty apart from nothing at all.
            if (lMenu == null) { return; }
            if (lMenuMember == null) { return; }
            if (lCategory == null) { return; }
            // A category reached through several menus or memberships appears once per path, so q
            // can hold repeated (Id, Name, Type) entries.
            var q = (from c in lCategory.Where(p => p.Languagecode == 1 && p.Active == 1) join m in lMenu.Where(p => p.Languagecode == 1 && p.Active == 1) on c.Id equals m.CategoryId select new { c, m }).Join(lMenuMember.Where(p => p.MemberId == Convert.ToInt32(Session["StaffId"]) && p.Active == 1), a => a.m.Id, s => s.MenuId, (a, s) => new { a.c.Id, a.c.Name, a.c.Type }).ToList();
            var t = q.ToList();
            // Iterates a snapshot because q changes inside the loop. For an id with several
            // entries, all are removed and the first is appended. For example, [A, A, B] becomes
            // [B, A], and the second A then counts once and is skipped.
            foreach (var item in t)
            {
                var t1 = q.Where(p => p.Id == item.Id).ToList();
                if (t1.Count > 1)
                {
                    var sa = t1.FirstOrDefault();
                    foreach (var item2 in t1)
                    {
                        q.Remove(item2);
                    }
                    q.Add(sa);
                }
            }

            // Placeholder with value "0". Save rejects categories at or below 0, and in LoadData
            // "0" matches only videos with CategoryId 0.
            ddlCategory1.Items.Add(new ListItem("---Chọn---", "0"));
            ddlCategory.Items.Add(new ListItem("---Chọn---", "0"));
            // Type 0 marks a top-level category. Its children are any language-1 categories whose
            // Type equals the parent's Id, shown with a "--" prefix. For example, parent Id 5
            // lists categories with Type 5. With no top-level entries, the accessible categories
            // are listed flat.
            var lstParent = q.Where(p => p.Type == 0).ToList();
            if (lstParent.Any())
            {
                foreach (var m in lstParent)
                {
                    ddlCategory1.Items.Add(new ListItem(m.Name, m.Id.ToString()));
                    ddlCategory.Items.Add(new ListItem(m.Name, m.Id.ToString()));
                    var q1 = lCategory.Where(p => p.Type == m.Id && p.Languagecode == 1).ToList();
                    if (q1.Any())
                    {
                        foreach (var c in q1)
                        {
                            ddlCategory1.Items.Add(new ListItem("--" + c.Name, c.Id.ToString()));
                            ddlCategory.Items.Add(new ListItem("--" + c.Name, c.Id.ToString()));
                        }
                    }
                }
            }
            else
            {
                foreach (var r in q)
                {
                    ddlCategory1.Items.Add(new ListItem(r.Name, r.Id.ToString()));
                    ddlCategory.Items.Add(new ListItem(r.Name, r.Id.ToString()));
                }
            }
        }

        
        private void Addlist(IEnumerable<RelaxLanguageDataContract> lLanguageDataContracts)
        {
            // Cleared first so a refill cannot duplicate options. The placeholder uses value "0".
            ddlLanguage.Items.Clear();
            ddlLanguage.Items.Add(new ListItem("---Chọn---", "0"));
            //Fill vào Dropdownlist danh sách Ngôn ngữ
            foreach (var vLanguageDataContract in lLanguageDataContracts)
            {
                var vContent = new ListItem(vLanguageDataContract.Name, vLanguageDataContract.Id.ToString());
                ddlLanguage.Items.Add(vContent);
            }
        }
        /// <summary>
        /// Validates the translation inputs, extracts the video code and adds or overwrites one
        /// entry per language in _lTranslations, then rebinds the translation grid. Nothing is
        /// written to the database here; Save sends the list.
        /// </summary>
        private void InsertLanguageCode(IEnumerable<RelaxVideoDataContract> lData, int iD = 0)
        {
            if (!string.IsNullOrEmpty(ddlLanguage.Value))
            {
                // Rejects only when both inputs are empty. An empty URL alone is then caught by
                // the host check below.
                if (string.IsNullOrEmpty(txtName_Value.Value) && string.IsNullOrEmpty(txtUrlValue.Value))
                {
                    Message("Bạn phải nhập đầy đủ các gợi ý trên");
                    return;
                }
                if (!txtUrlValue.Value.Contains("www.youtube.com"))
                {
                    Message("Bạn phải nhập url video của youtue");
                    return;
                }
                // Takes everything after "v=" when a '?' appears past index 0. For a URL ending
                // "watch?v=abc&t=5", this gives "abc&t=5", and the next cut at '&' leaves "abc".
                // Without '?', sCode is null and the input is rejected. If "v=" is absent, IndexOf
                // returns -1 and the substring starts at index 1.
                var sCode = txtUrlValue.Value.IndexOf('?') > 0 ? txtUrlValue.Value.Substring(txtUrlValue.Value.IndexOf("v=") + 2) : null;
                if (string.IsNullOrEmpty(sCode))
                {
                    Message("Bạn nhập sai địa chỉ url. địa chỉ có dạng:https://www.youtube.com/watch?v=Ztk_oZdsjpc hoặc https://www.youtube.com/watch?v=Ztk_oZdsjpc&spfreload=10 ");
                    return;
                }
                var sCode2 = sCode.IndexOf('&') > 0 ? sCode.Substring(0, sCode.IndexOf('&')) : sCode;
                // Existing video: on first use, the session list is seeded with copies of the
                // cached translations for this id, or with an empty list. New video: the list
                // simply starts empty.
                if (iD > 0)
                {
                    if (_lTranslations == null)
                    {
                        if (lData != null)
                        {
                            // Copies, so that edits not yet saved stay out of the cached list.
                            var query = lData.Where(p => p.Id == iD && p.Languagecode != 1).Select(Controllers.Utilities.Copy).ToList();
                            if (!query.Any())
                            {
                                query = new List<RelaxVideoDataContract>();
                            }
                            _lTranslations = query;
                        }
                        else
                        {
                            _lTranslations = new List<RelaxVideoDataContract>();
                        }
                    }
                    var iLanguageCode = Convert.ToInt32(ddlLanguage.Value);
                    var lLanguageContracts = _lTranslations.Where(p => p.Languagecode == iLanguageCode).ToList();
                    if (lLanguageContracts.Any())
                    {
                        // A second entry for the same language is accepted only as an overwrite
                        // after the grid's edit command. Otherwise it is refused with an alert.
                        if (_insertNew)
                        {
                            var languageFirst = lLanguageContracts.FirstOrDefault();
                            if (languageFirst != null)
                            {
                                languageFirst.Languagecode = iLanguageCode;
                                languageFirst.Name = txtName_Value.Value.Replace("'", ""); ;
                                // The slug is ConvertToUnSign's result with apostrophes and dots
                                // removed and spaces turned into hyphens. For example, if it
                                // returns "Bai hoc 1.", the tag is "Bai-hoc-1". Save uses it in
                                // the link path.
                                languageFirst.Tag = Utility.ConvertToUnSign(txtName_Value.Value).Replace("'", "").Replace(".", "").Replace(' ', '-');
                                languageFirst.Code = sCode2;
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
                        // Id ties the entry to the video being edited. Active, Priority,
                        // CategoryId and the other shared fields are copied from the main row by
                        // Save.
                        var newContract = new RelaxVideoDataContract
                        {
                            Id = _id,
                            Languagecode = iLanguageCode,
                            Name = txtName_Value.Value.Replace("'", ""),
                            Tag = Utility.ConvertToUnSign(txtName_Value.Value).Replace("'", "").Replace(".", "").Replace(' ', '-'),
                            Code = sCode2,
                            Report = 0
                        };
                        _lTranslations.Add(newContract);
                    }
                }
                else
                {
                    if (_lTranslations == null)
                    {
                        _lTranslations = new List<RelaxVideoDataContract>();
                    }
                    var iLanguageCode = Convert.ToInt32(ddlLanguage.Value);
                    var lLanguageContracts = _lTranslations.Where(p => p.Languagecode == iLanguageCode).ToList();
                    if (lLanguageContracts.Any())
                    {
                        if (_insertNew)
                        {
                            var languageFirst = lLanguageContracts.FirstOrDefault();
                            if (languageFirst != null)
                            {
                                languageFirst.Languagecode = iLanguageCode;
                                languageFirst.Name = txtName_Value.Value.Replace("'", ""); ;
                                languageFirst.Tag = Utility.ConvertToUnSign(txtName_Value.Value).Replace("'", "").Replace(".", "").Replace(' ', '-');
                                languageFirst.Code = sCode2;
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
                        // Id stays 0 here. Save assigns the id returned by VideoController.Add
                        // once the video exists.
                        var newContract = new RelaxVideoDataContract
                        {
                            Languagecode = iLanguageCode,
                            Name = txtName_Value.Value.Replace("'", ""),
                            Tag = Utility.ConvertToUnSign(txtName_Value.Value).Replace("'", "").Replace(".", "").Replace(' ', '-'),
                            Code = sCode2,
                            Report=0
                        };
                        _lTranslations.Add(newContract);
                    }
                }
                // Same projection for both branches, so the grid always gets one column set from
                // the session list.
                grvNgonngu.DataSource =
                    _lTranslations.Select(c => new
                    {
                        c.Active,
                        c.CategoryId,
                        c.CategoryName,
                        c.Code,
                        c.Date,
                        c.Id,
                        c.IsDefault,
                        c.Languagecode,
                        c.Name,
                        c.Priority,
                        c.Report,
                        c.Tag,
                        c.UserBrower,
                        c.UserName,
                        c.Userid,
                        c.View
                    }).ToList();
                grvNgonngu.DataBind();

            }
            else
            {
                Message("Bạn phải chọn ngôn ngữ.");
            }
        }
        /// <summary>
        /// Copies one session translation into the inputs and selects its language, so the next add
        /// targets the same entry. A code of 0 or below is ignored.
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
                txtUrlValue.Value = "https://www.youtube.com/watch?v=" + item.Code;
                ddlLanguage.Value = item.Languagecode.ToString();
            }
        }
        /// <summary>
        /// For a saved video, the row for that language is deleted in the database at once and then
        /// dropped from the session list. For an unsaved video, only the session list changes.
        /// Remove with a null item just returns false.
        /// </summary>
        private void DeleteLanguage(int iLanguageCode)
        {
            if (iLanguageCode <= 0)
            {
                return;
            }
            if (_id > 0)
            {
                _videoController.Delete(new List<long> { _id }, iLanguageCode);
                if (_lTranslations != null)
                {
                    var item = _lTranslations.FirstOrDefault(p => p.Languagecode == iLanguageCode);
                    _lTranslations.Remove(item);
                }
            }
            else if (_lTranslations != null)
            {
                var item = _lTranslations.FirstOrDefault(p => p.Languagecode == iLanguageCode);
                _lTranslations.Remove(item);
            }

            // Binds the full contracts rather than a projection, unlike the other binds of this
            // grid.
            grvNgonngu.DataSource = _lTranslations;
            grvNgonngu.DataBind();
        }
        /// <summary>
        /// Validates the main form and extracts the video code the same way as InsertLanguageCode.
        /// It then sends the main row (language code 1) and the session translations to
        /// VideoController in one Update or Add call. On success it syncs the cached list and shows
        /// one link per saved row.
        /// </summary>
        private void Save()
        {
            try
            {
                if (string.IsNullOrEmpty(txtname.Value)||string.IsNullOrEmpty(txtord.Value) || string.IsNullOrEmpty(ddlCategory.Value) || string.IsNullOrEmpty(txtUrl.Value))
                {
                    Message("Bạn phải nhập đầy đủ thông tin gợi ý trên");
                    return;
                }
               int y;
               
               // The check above already makes txtord non-empty, so this is effectively a numeric
               // test. For example, "abc" is rejected with an alert.
               if (!string.IsNullOrEmpty(txtord.Value) && !int.TryParse(txtord.Value, out y))
               {
                   Message("Thứ tự phải là số.");
                   return;
               }
                // A non-numeric value throws here. The catch at the end shows the exception text
                // as an alert.
                if (Convert.ToInt32(ddlCategory.Value) <= 0)
                {
                    Message("Bạn phải chọn Danh mục.");
                    return;
                }
                if (!txtUrl.Value.Contains("www.youtube.com"))
                {
                    Message("Bạn phải nhập url video của youtue.");
                    return;
                }
                var sCode = txtUrl.Value.IndexOf('?') > 0 ? txtUrl.Value.Substring(txtUrl.Value.IndexOf("v=") + 2) : null;
                if (string.IsNullOrEmpty(sCode))
                {
                    Message("Bạn nhập sai địa chỉ url. địa chỉ có dạng:https://www.youtube.com/watch?v=Ztk_oZdsjpc hoặc https://www.youtube.com/watch?v=Ztk_oZdsjpc&spfreload=10 ");
                    return;
                }
                var sCode2 = sCode.IndexOf('&') > 0 ? sCode.Substring(0, sCode.IndexOf('&')) : sCode;
                var lVideos = (List<RelaxVideoDataContract>)_cache["Video"];

                var iactive = chkactive.Checked ? 1 : 0;
                // The edit path needs the cached main row to carry over Date, Report, UserBrower
                // and View, which the form does not edit. If the cache has expired, it returns
                // without saving or showing a message.
                if (!_insert)
                {
                    var items = new List<RelaxVideoDataContract>();
                    if (lVideos == null) { return; }
                    var v = lVideos.FirstOrDefault(p => p.Id == _id && p.Languagecode == 1);
                    if (v == null) { return; }
                    var item = new RelaxVideoDataContract
                    {
                        Id = _id,
                        Active = iactive,
                        Priority = string.IsNullOrEmpty(txtord.Value) ? 0 : Convert.ToInt32(txtord.Value),
                        Name = txtname.Value.Replace("'", ""),
                        Tag = Utility.ConvertToUnSign(txtname.Value).Replace("'", "").Replace(".", "").Replace(' ','-'),
                        Code = sCode2,
                        Languagecode = 1,
                        IsDefault = 0,
                        CategoryId = Convert.ToInt32(ddlCategory.Value),
                        Userid = Convert.ToInt32(Session["StaffId"]),
                        Date = v.Date,
                        Report =v.Report,
                        UserBrower = v.UserBrower,
                        View = v.View
                    };
                    items.Add(item);
                    if (_lTranslations != null && _lTranslations.Count > 0)
                        items.AddRange(_lTranslations);
                    // On success, each saved row is merged into the cached list. An existing row
                    // is updated in place, with shared fields taken from items[0] and Name, Tag,
                    // Code and Report from the row itself. A new translation gets the shared
                    // fields and is appended.
                    if (_videoController.Update(items))
                    {
                        var url = string.Empty;
                        var loadSitemap = false;
                        foreach(var item2 in items)
                        {
                            // Reset per row, so a sitemap entry is written only for translations
                            // appended to the cache on this save.
                            loadSitemap = false;
                            var oldItem=lVideos.FirstOrDefault(p => p.Id == item2.Id && p.Languagecode == item2.Languagecode);
                            if (oldItem != null)
                            {
                                oldItem.Name = item2.Name;
                                oldItem.Tag = item2.Tag;
                                oldItem.Code = item2.Code;
                                oldItem.Priority = items[0].Priority;
                                oldItem.Active = items[0].Active;
                                oldItem.Userid = items[0].Userid;
                                oldItem.IsDefault = items[0].IsDefault;
                                oldItem.CategoryId = items[0].CategoryId;
                                oldItem.View = items[0].View;
                                oldItem.Date = items[0].Date;
                                oldItem.UserBrower = items[0].UserBrower;
                                oldItem.Report = item2.Report;
                            }
                            else
                            {
                                item2.Priority = items[0].Priority;
                                item2.Active = items[0].Active;
                                item2.Userid = items[0].Userid;
                                item2.IsDefault = items[0].IsDefault;
                                item2.CategoryId = items[0].CategoryId;
                                item2.View = items[0].View;
                                item2.Date = items[0].Date;
                                item2.UserBrower = items[0].UserBrower;
                                lVideos.Add(item2);
                                loadSitemap = true;
                            }
                            // Language code 1 maps to vi-VN, 2 to en-US, and any other code to
                            // zh-CN. The Id and the Tag slug follow in the path.
                            url = "http://video-site.example/Home/VideoDetail/" + (item2.Languagecode == 1 ? "vi-VN" : (item2.Languagecode == 2 ? "en-US" : "zh-CN")) + "/" + item2.Id + "/" + item2.Tag;
                            // HtmlEncode keeps the URL text from being parsed as markup when
                            // appended to InnerHtml.
                            lblMessageLink.InnerHtml = lblMessageLink.InnerHtml + "<div>" + HttpUtility.HtmlEncode(url) + "</div>";
                            //Tao file xml
                            if (loadSitemap)
                            {
                                _xmlClass.WriteUrl(url, DateTime.Now.ToShortDateString(), "hourly", "1");
                            }
                        }
                        _cache.Set("Video", lVideos, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                        Message("Sửa Thành Công !");
                        // Binding null clears the translation grid once its rows are saved.
                        grvNgonngu.DataSource = null;
                        grvNgonngu.DataBind();
                        LoadData();
                        _id = 0;
                        _lTranslations = null;
                        pncontrols.Visible = false;
                        pnviews.Visible = true;
                    }

                }
                else
                {
                    // Create path: Add returns the new video id, and a value above 0 means
                    // success.
                    var items = new List<RelaxVideoDataContract>();
                    var item = new RelaxVideoDataContract
                    {
                        Active = iactive,
                        Name = txtname.Value.Replace("'", ""),
                        Tag = Utility.ConvertToUnSign(txtname.Value).Replace("'", "").Replace(".", "").Replace(' ', '-'),
                        Code = sCode2,
                        Priority = string.IsNullOrEmpty(txtord.Value) ? 0 : Convert.ToInt32(txtord.Value),
                        Languagecode = 1,
                        IsDefault = 0,
                        View = 0,
                        Date = DateTime.Now,
                        CategoryId = Convert.ToInt32(ddlCategory.Value),
                        Userid = Convert.ToInt32(Session["StaffId"]), Report = 0,
                        UserBrower =0
                    };
                    items.Add(item);
                    if (_lTranslations != null && _lTranslations.Count > 0)
                        items.AddRange(_lTranslations);
                    var iId = _videoController.Add(items);
                    if (iId > 0)
                    {
                        var url = string.Empty;
                        foreach (var item2 in items)
                        {
                            // Translation entries carry only language, name, tag and code. Each
                            // one therefore takes the shared fields from the main row and the new
                            // id before it is linked and cached.
                            item2.Priority = items[0].Priority;
                            item2.Active = items[0].Active;
                            item2.Userid = items[0].Userid;
                            item2.IsDefault = items[0].IsDefault;
                            item2.CategoryId = items[0].CategoryId;
                            item2.Id = iId;
                            item2.View = items[0].View;
                            item2.Date = items[0].Date;
                            item2.UserBrower = items[0].UserBrower;
                            url = "http://video-site.example/Home/VideoDetail/" + (item2.Languagecode == 1 ? "vi-VN" : (item2.Languagecode == 2 ? "en-US" : "zh-CN")) + "/" + item2.Id + "/" + item2.Tag;
                            lblMessageLink.InnerHtml = lblMessageLink.InnerHtml + "<div>" + HttpUtility.HtmlEncode(url) + "</div>";
                            // Every row of a new video gets a sitemap entry, unlike the edit path.
                            _xmlClass.WriteUrl(url, DateTime.Now.ToShortDateString(), "hourly", "1");
                            pnLink.Visible = true;
                        }
                        // When the cache is empty, the list created here becomes the cached
                        // "Video" list. LoadData then uses it instead of querying the controller
                        // until it expires.
                        if(lVideos==null)
                        {
                            lVideos=new List<RelaxVideoDataContract>();
                        }
                        lVideos.AddRange(items);
                        _cache.Set("Video", lVideos, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                        grvNgonngu.DataSource = null;
                        grvNgonngu.DataBind();
                        Message("Thêm Thành Công !");
                        // The form now edits the video just added: saving again updates it.
                        _insert = false;
                        _id = Convert.ToInt32(iId);
                        _lTranslations = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Validation and controller errors both reach the user only as this alert.
                Message(ex.Message);
            }
        }
        /// <summary>
        /// Returns to the list and resets every session edit field, so the next form opening starts
        /// clean.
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
        /// <summary>
        /// Collects the Ids of checked rows and deletes their language-code-1 rows through the
        /// controller. After success it removes the matching main rows from the cached list and
        /// re-stores it.
        /// </summary>
        private void Delete()
        {
            try
            {
                if (grid_PostConfide.Rows.Count <= 0)
                {
                    return;
                }
                var num = 0;
                var lid = new List<long>();
                // Only rows on the current grid page exist, so selections on other pages are not
                // seen.
                for (var i = 0; i < grid_PostConfide.Rows.Count; i++)
                {
                    var ckb = ((CheckBox)grid_PostConfide.Rows[i].FindControl("chkselect")).Checked;
                    if (!ckb)
                        continue;
                    var lblId = ((Label)grid_PostConfide.Rows[i].FindControl("lblId")).Text;
                    lid.Add(Convert.ToInt32(lblId));
                }
                if (_videoController.Delete(lid,1))
                {
                    var lLanguageContract = (List<RelaxVideoDataContract>)_cache["Video"];
                    if (lLanguageContract.Any())
                    {
                        foreach (var id in lid)
                        {
                            var oldItems = lLanguageContract.FirstOrDefault(p => p.Id == id && p.Languagecode == 1);
                            if (oldItems != null)
                            {
                                lLanguageContract.Remove(oldItems);
                            }
                            // Counted for each selected id, whether or not a cached row was found.
                            num++;
                        }
                    }
                    if (num != 0)
                        Message("Có " + num + "bản ghi được Xóa Thành Công");
                    else
                    {
                        Message("Không có bản ghi nào được xóa !");
                    }
                    _cache.Set("Video", lLanguageContract, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    LoadData();
                }
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Loads "Video" into the cache when absent. It then binds the grid to language-code-1 rows
        /// owned by the current staff member in the category chosen in ddlCategory1.
        /// </summary>
        public void LoadData()
        {
            // A GridView cannot have both DataSourceID and DataSource set, so the ID is cleared
            // before assigning DataSource.
            grid_PostConfide.DataSourceID = null;
            if (_cache["Video"] == null)
            {
                var query = _videoController.GetVideoDataContracts();
                if (query.Any())
                {
                    var policyItem = new CacheItemPolicy
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                    };
                    _cache.Set("Video", query.ToList(), policyItem);
                }
            }
            var lVideos = (List<RelaxVideoDataContract>)_cache["Video"];
            if (lVideos != null)
            {
                // For example, with StaffId 7 and ddlCategory1 on "12", only rows with Userid 7,
                // CategoryId 12 and Languagecode 1 are kept.
                var q = lVideos.Where(p => p.Languagecode == 1 && p.Userid == Convert.ToInt32(Session["StaffId"]) && p.CategoryId == Convert.ToInt32(string.IsNullOrEmpty(ddlCategory1.SelectedValue) ? "0" : ddlCategory1.SelectedValue)).ToList();
                // Distinct on anonymous types compares all projected fields, so only rows
                // identical in every listed column collapse.
                var l = q.Select(c => new
                {
                    c.Active,
                    c.Id,
                    c.Languagecode,
                    c.Name,
                    c.Priority,
                    c.Tag,
                    c.Date,c.Userid,
                    c.Code
                }).ToList().Distinct();
                grid_PostConfide.DataSource = l.ToList();
            }
            // If no list is cached, the grid binds with no rows.
            grid_PostConfide.DataBind();
        }
        /// <summary>
        /// Clears the text inputs and the active box. It leaves the category, the language and the
        /// session edit state unchanged, so an edit in progress keeps its id.
        /// </summary>
        private void Donew()
        {
            chkactive.Checked = false;
            txtUrl.Value = "";
            txtname.Value = "";
            txtName_Value.Value = "";
            txtord.Value = "";
            txtUrlValue.Value = "";
            txtname.Focus();
        }
        private void Message(string str)
        {
            // JavaScriptStringEncode escapes quotes and backslashes so the text cannot end the
            // alert's string literal. Response.Write sends the script ahead of the page markup.
            Response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(str) + "');</script>");
        }
        #endregion
    }
}
