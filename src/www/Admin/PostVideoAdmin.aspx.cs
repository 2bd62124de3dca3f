/*
 * Runs an admin page that lists videos for a chosen staff member, language and category, and lets
 * the admin view one, flip its active flag, or delete it. Page_Load checks the session role, fills
 * the shared caches, and on the first request fills the three dropdowns before binding the grid.
 * Lists come from controllers once and are then read from MemoryCache.Default or the ASP.NET
 * Cache. After each successful controller update or delete, the cached "Video" list is edited to
 * match and stored again with a fresh 27-hour absolute expiry. The row picked from the grid is
 * kept in Session through _id and iLanguageCode, so later save, delete and back postbacks know
 * which video to act on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using System.Runtime.Caching;
using Core.Contract.DataContract;
using Controllerss;
using www.Core.Contract.DataContract;
using www.Controllerss;
namespace www.Admin
{
    public partial class PostVideoAdmin : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only role values 1 and 2 get through. A missing Session value converts to 0 and is
            // turned away. Message writes an alert script into the response before Redirect is
            // called.
            if (Convert.ToInt32(Session["role"]) != 1 && Convert.ToInt32(Session["role"]) != 2)
            {
                Message("Bạn không đủ quyền để thực hiện chức năng này.");
                Response.Redirect("Default.aspx");
            }
            if (Cache["Language"] == null)
            {
                var rLanguageDataContracts = _languageController.GetLanguageDataContracts();
                if (rLanguageDataContracts.Any())
                {

                    // DateTime.MaxValue equals Cache.NoAbsoluteExpiration, so only the 30-day
                    // sliding window applies. An empty language list is never cached, so the query
                    // runs again on every request until it returns rows.
                    Cache.Insert("Language", rLanguageDataContracts.ToList(), null, DateTime.MaxValue, TimeSpan.FromDays(30.0));

                }
            }
            // "Employee" holds staff records used to fill ddlStaff. "Staff" holds login records,
            // whose StaffId links a staff entry to the login Id that videos store as Userid.
            if (_cache["Employee"] == null)
            {
                var staffDataContracts = _staffController.GetStaffDataContracts();
                if (staffDataContracts.Any())
                {
                    var cip = new CacheItemPolicy
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27),
                    };
                    _cache.Set("Employee", staffDataContracts.ToList(), cip);
                }
            }
            if (_cache["Staff"] == null)
            {
                var loginsDataContracts = _loginController.GetAllUser();
                if (loginsDataContracts.Any())
                {
                    var cip = new CacheItemPolicy
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27),
                    };
                    _cache.Set("Staff", loginsDataContracts.ToList(), cip);
                }
            }
            if (!IsPostBack)
            {
                var l = (List<RelaxLanguageDataContract>)Cache["Language"];
                if (l != null)
                {
                    // Only languages with Type 1 are offered. Their Id becomes the dropdown value
                    // that LoadData compares with each video's Languagecode.
                    var li = l.Where(p => p.Type == 1);
                    Addlist(li);
                }
                // The order matters here. LoadCategory reads ddlStaff.SelectedValue, and LoadData
                // reads all three dropdowns.
                LoadStaff();
                LoadCategory();
                LoadData();
            }

        }
        protected void ddlgroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadData();
        }
        protected void ddlStaff_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing staff rebuilds the category list but does not rebind the grid. The grid
            // keeps its rows until another postback calls LoadData.
            LoadCategory();
        }
        #region Nghiêp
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
                // The command argument has the form id_languageCode. For example, "15_2" gives _id
                // 15 and iLanguageCode 2. An argument without an underscore returns before
                // anything is changed.
                var args = e.CommandArgument.ToString().Split(new[] { '_' });
                if (args.Length <= 1)
                    return;
                // These are written to Session before the lookup, so they stay set even when the
                // video is not found in the cache.
                _id = Convert.ToInt32(args[0]);
                iLanguageCode = Convert.ToInt32(args[1]);
                var listVideos = (List<RelaxVideoDataContract>)_cache["Video"];
                if (listVideos == null)
                    return;
                var item = listVideos.FirstOrDefault(p => p.Id == _id && p.Languagecode == iLanguageCode);
                if (item == null)
                    return;
                if (e.CommandName == "cmd_Detail")
                {
                    // The single video is projected to an anonymous object with only the listed
                    // fields, and that is what the FormView binds to.
                    frmDetail.DataSource = new List<RelaxVideoDataContract> { item }.Select(c => new { c.Active, c.CategoryId, c.CategoryName, c.Code, c.Date, c.Id, c.IsDefault, c.Languagecode, c.Name, c.Priority, c.Report, c.Tag, c.UserBrower, c.UserName, c.Userid }).ToList();
                    frmDetail.DataBind();
                    pncontrols.Visible = true;
                    pnviews.Visible = false;
                }
                else if (e.CommandName == "cmd_delete")
                {
                    // The cached item is removed and the cache reset whatever the controller
                    // delete does. iLanguageCode is left as it was; only _id is cleared.
                    DeleteLanguage(iLanguageCode);
                    listVideos.Remove(item);
                    _cache.Set("Video", listVideos, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    LoadData();
                    Message("Xóa Thành Công");
                    _id = 0;
                }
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
        private void LoadStaffMenu()
        {
            // The "StaffMenu" and "Menu" lists are cached only when they are non-empty. "Category"
            // is stored even when it is empty.
            if (_cache["StaffMenu"] == null)
            {
                var menuMemberDataContracts = _menuMemberController.GetMenuMemberDataContracts();
                if (menuMemberDataContracts.Any())
                {
                    var cip = new CacheItemPolicy
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27),
                    };
                    _cache.Set("StaffMenu", menuMemberDataContracts.ToList(), cip);
                }
            }
            if (_cache["Menu"] == null)
            {
                var menuDataContracts = _menuController.GetMenuDataContracts();
                if (menuDataContracts.Any())
                {
                    var cip = new CacheItemPolicy
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27),
                    };
                    _cache.Set("Menu", menuDataContracts.ToList(), cip);
                }
            }
            if (_cache["Category"] == null)
            {
                var categoryDataContracts = _categoryController.GetCategoryDataContracts();
                var cip = new CacheItemPolicy
                {
                    AbsoluteExpiration = DateTimeOffset.Now.AddHours(27),
                };
                _cache.Set("Category", categoryDataContracts.ToList(), cip);
            }
        }
        /// <summary>
        /// Builds ddlCategory1 from the categories that the selected staff member's login can reach
        /// through active menus. If any of the menu, staff-menu or category caches is missing, it
        /// returns early and the dropdown keeps its earlier items.
        /// </summary>
        private void LoadCategory()
        {
            LoadStaffMenu();

            var staffMenu = (List<RelaxMenuMemberDataContract>)_cache["StaffMenu"];
            var menu = (List<RelaxMenuDataContract>)_cache["Menu"];
            var category = (List<RelaxCategoryDataContract>)_cache["Category"];
            var rLoginsDataContracts = (List<RelaxLoginsDataContract>)_cache["Staff"];
            if (menu == null)
                return;
            if (staffMenu == null)
                return;
            if (category == null)
                return;
            var login = rLoginsDataContracts.FirstOrDefault(p => p.StaffId == Convert.ToInt32(ddlStaff.SelectedValue));
            if (login == null)
                return;
            // Category joins menu on CategoryId, and menu joins staff menu on MenuId, all limited
            // to language code 1 and active rows. A category reached through several menus appears
            // once for each menu.
            var categories = (from c in category
                     join m in menu on c.Id equals m.CategoryId
                     where c.Active == 1 && c.Languagecode == 1 && m.Active == 1 && m.Languagecode == 1
                     join s in staffMenu on m.Id equals s.MenuId
                     where s.MemberId == login.Id && s.Active == 1
                     select new { c.Id, c.Name, c.Type }).ToList();
            var result = categories.ToList();
            // The loop walks the copy in result because categories is changed inside it. For
            // example, [A,B,A]: at A, both copies are removed and one is added back, giving [B,A].
            // The third entry then finds only one A. A duplicated category therefore moves to the
            // end of the list.
            foreach (var item in result)
            {
                var a = categories.Where(p => p.Id == item.Id).ToList();
                if (a.Count > 1)
                {
                    var data = a.FirstOrDefault();
                    foreach (var it in a)
                    {
                        categories.Remove(it);
                    }
                    categories.Add(data);
                }
            }
            ddlCategory1.Items.Clear();
            ddlCategory1.Items.Add(new ListItem("---Chọn---", "0"));
            // Type 0 marks a top-level category. Its children are the categories whose Type equals
            // the parent's Id. They are taken from the full cached list, not from the permitted
            // set, and shown with a "--" prefix. When there is no top-level category, the
            // permitted categories are listed flat.
            var l = (from c in categories where c.Type==0 select c).ToList();
            if (l.Any())
            {
                foreach (var item in l)
                {
                    ddlCategory1.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                    var categorys = category.Where(p => p.Type == item.Id && p.Languagecode == 1).ToList();
                    if (categorys.Any())
                    {
                        foreach (var its in categorys)
                        {
                            ddlCategory1.Items.Add(new ListItem("--" + its.Name, its.Id.ToString()));
                        }                        
                    }
                }
            }
            else
            {
                foreach (var item in categories)
                {
                    ddlCategory1.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                }
            } 
        }
        private void LoadStaff()
        {
            var rStaffDataContracts = (List<RelaxStaffDataContract>)_cache["Employee"];
            ddlStaff.Items.Clear();
            ddlStaff.Items.Add(new ListItem("---Chọn---", "0"));
            if (rStaffDataContracts != null)
                foreach (var rStaffDataContract in rStaffDataContracts)
                {
                    // The staff Id is the item value. LoadCategory and LoadData compare it with a
                    // login's StaffId.
                    ddlStaff.Items.Add(new ListItem(rStaffDataContract.Name, rStaffDataContract.Id.ToString()));
                }
        }
        private void Addlist(IEnumerable<RelaxLanguageDataContract> lLanguageDataContracts)
        {
            ddlLanguage.Items.Clear();
            ddlLanguage.Items.Add(new ListItem("---Chọn---", "0"));
            foreach (var item in lLanguageDataContracts)
            {
                // The language Id is the item value, matched against a video's Languagecode when
                // filtering.
                var x = new ListItem(item.Name, item.Id.ToString());
                ddlLanguage.Items.Add(x);
            }
        }

        private void Save()
        {
            try
            {
                var videos = (List<RelaxVideoDataContract>)_cache["Video"];
                var lData = new List<RelaxVideoDataContract>();
                if (videos == null)
                    return;
                // Acts on the video stored in Session by the last grid command. With no selection,
                // _id is 0 and nothing is found.
                var video = videos.FirstOrDefault(p => p.Id == _id && p.Languagecode == iLanguageCode);
                if (video == null)
                    return;

                // Flips the active flag: 1 becomes 0, and every other value becomes 1. For
                // example, 0 becomes 1 and 2 becomes 1. The cached object itself is changed.
                video.Active = video.Active == 1 ? 0 : 1;
                lData.Add(video);
                if (_videoController.Update(lData))
                {
                    _cache.Set("Video", videos, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    Message("Sửa Thành Công !");
                    // The selection and the detail panel are cleared only when Update succeeds. On
                    // failure the admin stays on the detail view.
                    _id = 0;
                    iLanguageCode = 0;
                    LoadData();
                    pncontrols.Visible = false;
                    pnviews.Visible = true;
                }
            }
            catch (Exception ex)
            {
                Message(ex.Message);
            }
        }
        
        private void Back()
        {
            pnviews.Visible = true;
            pncontrols.Visible = false;
            _id = 0;
            iLanguageCode = 0;
            LoadData();
        }

        private void DeleteLanguage(int iLanguageCode)
        {
            // The parameter hides the session-backed property of the same name. A code of 0 or
            // less, or no selected _id, means the controller is never called.
            if (iLanguageCode <= 0)
                return;
            if (_id > 0)
            {
                _videoController.Delete(new List<long>
                {
                    _id
                },iLanguageCode);
            }
        }

        /// <summary>
        /// Deletes every checked row on the grid's current page. It uses the language chosen in
        /// ddlLanguage, not the one stored in Session.
        /// </summary>
        private void Delete()
        {
            #region viet
            try
            {
                if (grid_PostConfide.Rows.Count <= 0)
                    return;
                var delCount = 0;
                var idList = new List<long>();
                for (var i = 0; i < grid_PostConfide.Rows.Count; i++)
                {
                    // "chkselect" and "lblId" must exist in the grid's row template, or the cast
                    // and the .Text access throw. That exception is swallowed by the catch.
                    bool check = ((CheckBox)grid_PostConfide.Rows[i].FindControl("chkselect")).Checked;
                    if (check)
                    {
                        string id = ((Label)grid_PostConfide.Rows[i].FindControl("lblId")).Text;
                        idList.Add(Convert.ToInt32(id));
                    }
                }
                var languageCode = Convert.ToInt32(ddlLanguage.SelectedValue);
                if (_videoController.Delete(idList, languageCode))
                {
                    var videos = (List<RelaxVideoDataContract>)_cache["Video"];
                    if (videos.Any())
                        foreach (var id in idList)
                        {
                            var data = videos.FirstOrDefault(p => p.Id == id&&p.Languagecode==languageCode);
                            if (data != null)
                            {
                                videos.Remove(data);
                            }
                            // The count goes up for every requested id, whether or not a matching
                            // video was found in the cache.
                            delCount += 1;
                        }
                    if (delCount != 0)
                        Message("Có " + delCount + "bản ghi được Xóa Thành Công");
                    else
                        Message("Không có bản ghi nào được xóa !");
                    _cache.Set("Video", videos, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    LoadData();
                }
            }
            catch
            {
            }
            #endregion
        }
        public void LoadData()
        {
            // DataSourceID is cleared so that an in-memory list can be assigned to DataSource
            // without a conflict.
            grid_PostConfide.DataSourceID = null;
            if (_cache["Video"] == null)
            {
                var rVideoDataContracts = _videoController.GetVideoDataContracts();
                if (rVideoDataContracts.Any())
                {
                    var cip = new CacheItemPolicy
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27),
                    };
                    _cache.Set("Video", rVideoDataContracts.ToList(), cip);
                }
            }
           
            // If no login matches the selected staff, userId stays 0, and only videos whose Userid
            // is 0 pass the filter.
            var userId = 0l;
            var rLoginsDataContracts = (List<RelaxLoginsDataContract>)_cache["Staff"];
            if (rLoginsDataContracts != null)
            {
                var x = rLoginsDataContracts.FirstOrDefault(p=>p.StaffId==Convert.ToInt32(ddlStaff.SelectedValue));
                if (x != null)
                {
                    userId = x.Id;
                }
            }
            var listVideos = (List<RelaxVideoDataContract>)_cache["Video"];
            if (listVideos != null)
            {
                // A video must match the user, the language and the category. An empty category
                // selection counts as "0". Distinct drops rows that are identical in every
                // projected field.
                var o = listVideos.Where(p => p.Userid == userId && p.Languagecode == Convert.ToInt32(ddlLanguage.SelectedValue) && p.CategoryId == Convert.ToInt32(string.IsNullOrEmpty(ddlCategory1.SelectedValue) ? "0" : ddlCategory1.SelectedValue)).Select(c => new {c.Active, c.Id, c.Languagecode, c.Name, c.Priority, c.Tag, c.Date, c.Userid, c.Code}).Distinct();
                grid_PostConfide.DataSource = o.ToList();
            }
            // When there is no cached video list, DataBind runs without a source being assigned in
            // this request.
            grid_PostConfide.DataBind();
        }
        private void Message(string str)
        {
            // JavaScriptStringEncode escapes quotes and control characters, so the message stays
            // inside the alert's string literal.
            Response.Write("<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(str) + "');</script>");
        }
        /// <summary>
        /// MemoryCache.Default is shared by every request and session in the process. One admin's
        /// edits to the cached lists are seen by all others until the entries expire.
        /// </summary>
        private readonly ObjectCache _cache = MemoryCache.Default;
        private readonly LanguageController _languageController = new LanguageController();
        private readonly StaffController _staffController = new StaffController();
        private readonly LoginController _loginController = new LoginController();
        private readonly MenuMemberController _menuMemberController = new MenuMemberController();
        private readonly MenuController _menuController = new MenuController();
        private readonly CategoryController _categoryController = new CategoryController();
        private readonly VideoController _videoController = new VideoController();
        /// <summary>
        /// The value is stored in Session under a page-prefixed key. A missing entry converts to 0,
        /// which the methods above treat as no row selected.
        /// </summary>
        private long _id { get { return Convert.ToInt64(Session["PostVideoAdmin._id"]); } set { Session["PostVideoAdmin._id"] = value; } }
        private int iLanguageCode { get { return Convert.ToInt32(Session["PostVideoAdmin.iLanguageCode"]); } set { Session["PostVideoAdmin.iLanguageCode"] = value; } }
        #endregion
    }
}
