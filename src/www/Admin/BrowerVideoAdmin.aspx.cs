/*
 * Code-behind for an admin page, open only to session roles 1 and 2, for reviewing videos. The
 * user picks a language, a staff member and a category, then sees the matching videos in a grid.
 * From there a video can be opened in a detail form, marked Active = 1, or deleted. Reference
 * lists and the video list are read once from controllers and kept in the process-wide
 * MemoryCache.Default for 27 hours, while languages go in the ASP.NET Cache. Every change patches
 * the cached video list and re-stores it instead of re-querying. The row being viewed is
 * remembered in session as an id and language code pair, set by a grid row command and read by
 * Save and by the detail panel's delete. LoadData alone filters and rebinds the grid, so each
 * action ends by calling it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Web.Caching;
using System.Web.UI;
using System.Web.UI.WebControls;
using Controllerss;
using Core.Contract.DataContract;
using www.Controllerss;
using www.Core.Contract.DataContract;

namespace www.Admin
{
    public partial class BrowerVideoAdmin : Page
    {
        /// <summary>
        /// The selected grid row, kept in session so it survives the postbacks between choosing a
        /// row and saving or deleting it. An unset key reads as 0 because Convert.ToInt64 of null
        /// is 0, and DeleteLanguage refuses 0.
        /// </summary>
        private long _id { get { return Convert.ToInt64(Session["BrowerVideoAdmin._id"]); } set { Session["BrowerVideoAdmin._id"] = value; } }
        /// <summary>
        /// Language code of the selected row, stored beside _id. Every lookup in this page matches
        /// on both, so the pair is what identifies a cached video entry.
        /// </summary>
        private int iLanguageCode { get { return Convert.ToInt32(Session["BrowerVideoAdmin.iLanguageCode"]); } set { Session["BrowerVideoAdmin.iLanguageCode"] = value; } }
        /// <summary>
        /// Process-wide cache shared by every request and user. Lists read from it are changed here
        /// and then set again, which renews their 27-hour expiry.
        /// </summary>
        private readonly ObjectCache _cache = MemoryCache.Default;
        private readonly LanguageController _languageController = new LanguageController();
        private readonly StaffController _staffController = new StaffController();
        private readonly LoginController _loginController = new LoginController();
        private readonly MenuMemberController _menuMemberController = new MenuMemberController();
        private readonly MenuController _menuController = new MenuController();
        private readonly CategoryController _categoryController = new CategoryController();
        private readonly VideoController _videoController = new VideoController();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only roles 1 and 2 may use the page, and a missing role converts to 0 and is turned
            // away. Response.Redirect ends the request, so nothing below runs for other roles.
            if (Convert.ToInt32(Session["role"]) != 1 && Convert.ToInt32(Session["role"]) != 2)
            {
                Message("Bạn không đủ quyền để thực hiện chức năng này.");
                Response.Redirect("Default.aspx");
            }
            if (Cache["Language"] == null)
            {
                IQueryable<RelaxLanguageDataContract> xLanguageDataContracts = _languageController.GetLanguageDataContracts();
                if (xLanguageDataContracts.Any())
                {
                    // DateTime.MaxValue means no absolute expiry, so the list stays as long as it
                    // is read at least once every 30 days.
                    Cache.Insert("Language", xLanguageDataContracts.ToList(), null, DateTime.MaxValue,
                        TimeSpan.FromDays(30));
                }
            }
            
            if (_cache["Employee"] == null)
            {
                IQueryable<RelaxStaffDataContract> xStaffs = _staffController.GetStaffDataContracts();
                // Only a non-empty list is cached, so an empty result is queried again on the next
                // load.
                if (xStaffs.Any())
                {
                    CacheItemPolicy policy = new CacheItemPolicy()
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                    };
                    _cache.Set("Employee", xStaffs.ToList(), policy);
                }
            }
            if (_cache["UserClient"] == null)
            {
                IQueryable<RelaxLoginsDataContract> xLoginsDataContracts = _loginController.GetAllClientUser();
                if (xLoginsDataContracts.Any())
                {
                    CacheItemPolicy policy = new CacheItemPolicy()
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                    };
                    _cache.Set("UserClient", xLoginsDataContracts.ToList(), policy);
                }
            }
            
            // Dropdowns are filled only on the first request. On postbacks their items and
            // selections come back from view state, and LoadData reads them from there.
            if (!IsPostBack)
            {
                var xLanguage = (List<RelaxLanguageDataContract>)Cache["Language"];
                if (xLanguage != null)
                {
                    // Only languages of Type 1 are offered. Their Id becomes the item value that
                    // LoadData and Delete compare with Languagecode.
                    IEnumerable<RelaxLanguageDataContract> yLanguage = xLanguage.Where(l => l.Type == 1);
                    Addlist(yLanguage);
                }
                LoadStaff();
                // On first load ddlCategory1 is still empty and the other dropdowns sit on their 0
                // placeholder, so the grid starts filtered by those defaults.
                LoadData();

            }
        }

        protected void ddlgroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadData();
        }

        protected void ddlStaff_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing staff only rebuilds the category list; the grid keeps its rows until the
            // next LoadData.
            LoadCategory();
        }

        protected void lbtback_Click(object sender, EventArgs e)
        {
            // These handlers swallow every exception, so a failure leaves the page unchanged and
            // shows no message.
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

        protected void lbtdel2_Click(object sender, EventArgs e)
        {
            try
            {
                // The detail panel's delete takes the grid row's delete path, then shows the grid.
                grid_PostConfide_RowCommand(sender, new GridViewCommandEventArgs(sender, new CommandEventArgs("cmd_delete", _id + "_" + iLanguageCode)));
                Back();
            }
            catch (Exception)
            {
            }
        }

        protected void grid_PostConfide_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                // The new page index must be set before LoadData rebinds; otherwise the grid
                // redraws the old page.
                grid_PostConfide.PageIndex = e.NewPageIndex;
                LoadData();
            }
            catch (Exception)
            {
            }
        }

        protected void grid_PostConfide_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            try
            {
                // CommandArgument has the form id_languagecode. For example, "42_1" gives _id 42
                // and iLanguageCode 1, and an argument with no underscore is ignored.
                string[] param = e.CommandArgument.ToString().Split('_');
                if (param.Length <= 1) return;
                // Both values are stored in session before the lookup, so they stay set even if
                // the lookup below returns early.
                _id = Convert.ToInt32(param[0]);
                iLanguageCode = Convert.ToInt32(param[1]);
                var xVideo = (List<RelaxVideoDataContract>)_cache["Video"];
                if (xVideo == null) return;
                var yVideoDataContract = xVideo.FirstOrDefault(p => p.Id == _id && p.Languagecode == iLanguageCode);
                if (yVideoDataContract == null) return;
                if (e.CommandName == "cmd_Detail")
                {
                    // A one-item list is bound because FormView takes an enumerable source, and
                    // the projection limits which fields the form can show.
                    frmDetail.DataSource = (new List<RelaxVideoDataContract>() { yVideoDataContract })
                    .Select(c => new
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
                        c.Userid
                    }).ToList();
                    frmDetail.DataBind();
                    // The detail panel and the grid panel are toggled so only one shows; Back and
                    // Save switch them back.
                    pncontrols.Visible = true;
                    pnviews.Visible = false;
                }
                else if (e.CommandName == "cmd_delete")
                {
                    // DeleteLanguage deletes the _id just set above in this language. If it fails,
                    // the cached list is left untouched.
                    if (!DeleteLanguage(iLanguageCode))
                    {
                        Message("Không có bản ghi nào được xóa !");
                        return;
                    }
                    // The entry is removed from the cached list and the list is set again with a
                    // fresh 27-hour expiry, so LoadData drops the row without re-querying.
                    xVideo.Remove(yVideoDataContract);
                    _cache.Set("Video", xVideo, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    LoadData();
                    Message("Xóa Thành Công");
                    // Only _id is cleared here; iLanguageCode keeps the deleted row's code until
                    // Back or Save resets it.
                    _id = 0;
                }
            }
            catch (Exception)
            {
            }
        }

        protected void grid_PostConfide_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // lblUserId holds a staff Id, and the matching Employee entry's UserName fills
                // lblUserName. The label stays as bound when the cache is empty or no staff member
                // matches.
                string userId = ((Label)e.Row.FindControl("lblUserId")).Text;
                if (!string.IsNullOrEmpty(userId))
                {
                    var xStaffs = (List<RelaxStaffDataContract>)_cache["Employee"];
                    if (xStaffs != null)
                    {
                        RelaxStaffDataContract staff =
                            xStaffs.FirstOrDefault(p => p.Id == Convert.ToInt32(userId));
                        if (staff != null)
                        {
                            var lblUserName = (Label)e.Row.FindControl("lblUserName");
                            lblUserName.Text = staff.UserName;
                        }
                    }
                }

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

        private void LoadStaffMenu()
        {
            // Each list is loaded only when absent. StaffMenu and Menu are cached only if
            // non-empty, but Category is cached even when the query returns nothing.
            if (_cache["StaffMenu"] == null)
            {
                IQueryable<RelaxMenuMemberDataContract> xMenuMemberDataContracts = _menuMemberController.GetMenuMemberDataContracts();
                if (xMenuMemberDataContracts.Any())
                {
                    CacheItemPolicy policy = new CacheItemPolicy()
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                    };
                    _cache.Set("StaffMenu", xMenuMemberDataContracts.ToList(), policy);
                }
            }
            if (_cache["Menu"] == null)
            {
                IQueryable<RelaxMenuDataContract> xMenuDataContracts = _menuController.GetMenuDataContracts();
                if (xMenuDataContracts.Any())
                {
                    CacheItemPolicy policy = new CacheItemPolicy()
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                    };
                    _cache.Set("Menu", xMenuDataContracts.ToList(), policy);
                }
            }
            if (_cache["Category"] == null)
            {
                IQueryable<RelaxCategoryDataContract> xCategoryDataContracts = _categoryController.GetCategoryDataContracts();
                CacheItemPolicy policy = new CacheItemPolicy()
                {
                    AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                };
                _cache.Set("Category", xCategoryDataContracts.ToList(), policy);
            }
        }

        /// <summary>The login id of the staff member chosen in ddlStaff, or 0.</summary>
        private long ChosenStaffLoginId()
        {
            long userId = 0;
            // Uses the cached "Staff" list when present; otherwise it queries all users on every
            // call and does not cache the result.
            var xUser = (List<RelaxLoginsDataContract>)_cache["Staff"] ?? _loginController.GetAllUser().ToList();
            if (xUser != null)
            {
                // ddlStaff values are staff Ids, and the login whose StaffId matches supplies the
                // id. The 0 placeholder, or a staff member with no login, yields 0.
                var yRelaxLoginsDataContract = xUser.FirstOrDefault(p => p.StaffId == Convert.ToInt32(ddlStaff.SelectedValue));
                if (yRelaxLoginsDataContract != null)
                {
                    userId = yRelaxLoginsDataContract.Id;
                }
            }
            return userId;
        }

        private void LoadCategory()
        {
            LoadStaffMenu();
            var xStaffMenuDataContracts = (List<RelaxMenuMemberDataContract>)_cache["StaffMenu"];
            var xMenuDataContracts = (List<RelaxMenuDataContract>)_cache["Menu"];
            var xCategoryDataContracts = (List<RelaxCategoryDataContract>)_cache["Category"];
            // If any of the three lists is missing, ddlCategory1 is left as it was.
            if (xMenuDataContracts == null) return;
            if (xStaffMenuDataContracts == null) return;
            if (xCategoryDataContracts == null) return;
            // Grants are stored under the chosen staff member's login id, as the approved items are.
            var loginId = ChosenStaffLoginId();

            // Categories and menus must both be active and in language 1, and the second join
            // keeps only menus with an active grant to this login. A category reached through
            // several granted menus appears once per menu.
            var fCategory = (from c in xCategoryDataContracts
                             join m in xMenuDataContracts on c.Id equals m.CategoryId
                             where c.Languagecode == 1 && c.Active == 1 && m.Languagecode == 1 && m.Active == 1
                             select new { c, m }
                                 into a
                                 join s in xStaffMenuDataContracts on a.m.Id equals s.MenuId
                                 where s.MemberId == loginId && s.Active == 1
                                 select new { a.c.Id, a.c.Name, a.c.Type }).ToList();

            var ListCategory = fCategory.ToList();
            // Deduplicates by category Id while iterating a copy, so fCategory can change inside
            // the loop. For example, [A, B, A] at the first A removes both A entries and appends
            // one, giving [B, A]. Later visits to B and the second A then find a single entry
            // each, and the surviving entry ends up at the end of the list.
            foreach (var item in ListCategory)
            {
                var ListDownLower = fCategory.Where(p => p.Id == item.Id).ToList();
                if (ListDownLower.Count() > 1)
                {
                    var xData = ListDownLower.FirstOrDefault();
                    foreach (var s in ListDownLower)
                    {
                        fCategory.Remove(s);
                    }
                    fCategory.Add(xData);
                }
            }

            ddlCategory1.Items.Clear();
            ddlCategory1.Items.Add(new ListItem("---Chọn---", "0"));
            // Type 0 marks a top-level category, while a child's Type holds its parent's Id.
            var xCategoryHight = fCategory.Where(p => p.Type == 0).ToList();
            if (xCategoryHight.Any())
            {
                foreach (var item in xCategoryHight)
                {
                    ddlCategory1.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                    // Children come from the full language-1 category list with no grant or Active
                    // check, and are listed under their parent indented with "--".
                    var xFilterChildCatgory =
                        xCategoryDataContracts.Where(p => p.Type == item.Id && p.Languagecode == 1).ToList();
                    if (xFilterChildCatgory.Any())
                    {
                        foreach (var item1 in xFilterChildCatgory)
                        {
                            ddlCategory1.Items.Add(new ListItem("--" + item1.Name, item1.Id.ToString()));
                        }
                    }
                }
            }
            else
            {
                // When no granted category is top-level, the granted categories are listed flat.
                foreach (var item in fCategory)
                {
                    ddlCategory1.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                }
            }
        }

        private void LoadStaff()
        {
            // Item values are staff Ids, which ChosenStaffLoginId later maps to a login id.
            var xStaff = (List<RelaxStaffDataContract>)_cache["Employee"];

            ddlStaff.Items.Clear();
            ddlStaff.Items.Add(new ListItem("---Chọn---", "0"));
            if (xStaff != null)
            {
                foreach (var item in xStaff)
                {
                    ddlStaff.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                }
            }

        }

        private void Addlist(IEnumerable<RelaxLanguageDataContract> lLanguageDataContracts)
        {
            // Cleared first so that a repeated call does not duplicate items.
            ddlLanguage.Items.Clear();
            ddlLanguage.Items.Add(new ListItem("---Chọn---", "0"));
            foreach (var item in lLanguageDataContracts)
            {
                var listitem = new ListItem(item.Name, item.Id.ToString());
                ddlLanguage.Items.Add(listitem);
            }
        }

        private void Save()
        {
            try
            {
                var xVideo = (List<RelaxVideoDataContract>)_cache["Video"];
                var xVideos = new List<RelaxVideoDataContract>();
                if (xVideo == null) return;
                // Finds the row chosen through the grid's detail command by its session pair, and
                // returns silently if no cached entry matches.
                var yVideo = xVideo.FirstOrDefault(p => p.Id == _id && p.Languagecode == iLanguageCode);
                if (yVideo == null) return;
                yVideo.Active = 1;
                xVideos.Add(yVideo);
                // Active is set on the entry inside the cached list, and Update receives only that
                // single entry.
                if (_videoController.Update(xVideos))
                {
                    // Setting the list again renews its 27-hour expiry; the list already holds the
                    // change.
                    _cache.Set("Video", xVideo, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    Message("Duyệt Thành Công !");
                    _id = 0;
                    iLanguageCode = 0;
                    pncontrols.Visible = false;
                    pnviews.Visible = true;
                    LoadData();
                }
            }
            catch (Exception e)
            {
                // Errors here are shown as an alert, unlike in the event handlers, which swallow
                // them.
                Message(e.Message);
            }
        }

        private void Back()
        {
            pnviews.Visible = true;
            pncontrols.Visible = false;
            // Clearing the session pair means the detail delete has no row, since DeleteLanguage
            // refuses _id 0, until another row is chosen.
            _id = 0;
            iLanguageCode = 0;
            LoadData();
        }

        private bool DeleteLanguage(int iLanguagecode)
        {
            // Returns false without calling the controller when the language code is not positive
            // or no row is selected; RowCommand then shows the no-records alert.
            if (iLanguagecode <= 0) return false;
            if (_id > 0)
            {
                return _videoController.Delete(new List<long>() { _id }, iLanguagecode);
            }
            return false;
        }
        
        private void Delete()
        {
            try
            {
                if (grid_PostConfide.Rows.Count > 0)
                {
                    int count = 0;
                    var xListLong = new List<long>();
                    for (int i = 0; i < grid_PostConfide.Rows.Count; i++)
                    {
                        // Ids are read from the lblId label of each row whose chkselect is
                        // checked, and GridView.Rows holds only the current page.
                        bool chkSelected = ((CheckBox)grid_PostConfide.Rows[i].FindControl("chkselect")).Checked;
                        if (chkSelected)
                        {
                            string id = ((Label)grid_PostConfide.Rows[i].FindControl("lblId")).Text;
                            xListLong.Add(Convert.ToInt32(id));
                        }
                    }
                    // All checked ids are deleted in the language currently chosen in ddlLanguage,
                    // which is also the language filter the grid was showing.
                    if (_videoController.Delete(xListLong,Convert.ToInt32(ddlLanguage.SelectedValue)))
                    {
                        var xList = (List<RelaxVideoDataContract>)_cache["Video"];
                        if (xList.Any())
                        {
                            // count grows once per checked id whether or not a cached entry was
                            // found. With three ids checked and two cached matches, the alert
                            // reports 3.
                            foreach (long id in xListLong)
                            {
                                var data = xList.FirstOrDefault(p => p.Id == id && p.Languagecode == Convert.ToInt32(ddlLanguage.SelectedValue));
                                if (data != null)
                                {
                                    xList.Remove(data);
                                }
                                count++;
                            }
                        }
                        if (count != 0)
                        {
                            Message("Có " + count + "bản ghi được Xóa Thành Công");
                        }
                        else
                        {
                            Message("Không có bản ghi nào được xóa !");
                        }
                        // The list is set again even when nothing was removed, which renews its
                        // expiry.
                        _cache.Set("Video", xList, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                        LoadData();
                    }
                }
            }
            catch
            {
                
            }
        }
       
        
        public void LoadData()
        {
            // Clearing DataSourceID lets DataSource be assigned without clashing with a declared
            // data source control.
            grid_PostConfide.DataSourceID = null;
            // The video list is queried only when absent from the cache, and it is stored only if
            // non-empty.
            if (_cache["Video"] == null)
            {
                IQueryable<RelaxVideoDataContract> xVideoDataContracts = _videoController.GetVideoDataContracts();
                if (xVideoDataContracts.Any())
                {
                    CacheItemPolicy policy = new CacheItemPolicy()
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                    };
                    _cache.Set("Video", xVideoDataContracts.ToList(), policy);
                }
            }
            long userId = ChosenStaffLoginId();
            var xData = (List<RelaxVideoDataContract>)_cache["Video"];
            if (xData != null)
            {
                // Keeps videos in the chosen language, whose UserBrower equals the chosen staff
                // member's login id, and in the chosen category, with an empty category selection
                // treated as 0. Distinct works because anonymous types compare by all their
                // properties, so rows identical in every projected field collapse to one.
                grid_PostConfide.DataSource = xData
                    .Where(p => p.Languagecode == Convert.ToInt32(ddlLanguage.SelectedValue) && p.UserBrower == userId && p.CategoryId == Convert.ToInt32(string.IsNullOrEmpty(ddlCategory1.SelectedValue) == true ? "0" : ddlCategory1.SelectedValue))
                    .Select(c => new
                    {
                        c.Active,
                        c.Id,
                        c.Languagecode,
                        c.Name,
                        c.Priority,
                        c.Tag,
                        c.Date,
                        c.UserBrower,
                        c.Code
                    })
                    .Distinct()
                    .ToList();

            }
            grid_PostConfide.DataBind();
        }
       
        private void Message(string str)
        {
            // JavaScriptStringEncode escapes quotes and control characters so the text stays
            // inside the alert's string literal. The script is written straight into the response,
            // ahead of the rendered page.
            Response.Write("<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(str) + "');</script>");
        }
    }
}
