/*
 * An admin page that lists photos, selected by language, staff member and category, and lets a
 * user view, activate or delete them. Page_Load turns away sessions whose role is not 1 or 2, then
 * warms shared caches: languages in the ASP.NET Cache, and staff, client logins, menus, categories
 * and photos in MemoryCache.Default. The grid reads the cached "Photo" list. Its row commands
 * store the selected photo id and language code in the session, then show the detail panel or
 * delete that photo. Save and the delete paths change the database through PhotoController first,
 * then edit the same cached list in place and store it again with a fresh 27-hour expiry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Runtime.Caching;
using www.Controllers;
using www.Controllerss;
using www.Core.Contract.DataContract;
using www.Core.Contract.Model;
using Controllerss;
using Core.Contract.DataContract;

namespace www.Admin
{
    public partial class BrowerPhotoAdmin : Page
    {
        /// <summary>
        /// MemoryCache.Default is one cache for the whole process, so the "Employee", "Photo" and
        /// other entries below are shared by every user and page in the application.
        /// </summary>
        private readonly ObjectCache _cache = MemoryCache.Default;
        /// <summary>
        /// Kept in the session like _id, so each user's selection survives their postbacks. It is
        /// paired with _id to identify one photo row, since a photo id repeats once per language.
        /// </summary>
        private int iLanguageCode { get { return Convert.ToInt32(Session["BrowerPhotoAdmin.iLanguageCode"]); } set { Session["BrowerPhotoAdmin.iLanguageCode"] = value; } }
        /// <summary>
        /// A new page instance is created for each request, so each request also gets a new
        /// controller of each kind.
        /// </summary>
        LanguageController _languageController = new LanguageController();
        StaffController _staffController = new StaffController();
        LoginController _loginController = new LoginController();
        MenuMemberController _menuMemberController = new MenuMemberController();
        MenuController _menuController = new MenuController();
        CategoryController _categoryController = new CategoryController();
        PhotoController _photoController = new PhotoController();
        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing role is read as 0 by Convert.ToInt32(null), so a session with no "role"
            // value is redirected as well.
            if (Convert.ToInt32(Session["role"])!= 1 && Convert.ToInt32(Session["role"]) != 2)
            {
                Message("Bạn không đủ quyền để thực hiện chức năng này.");
                // The one-argument Response.Redirect ends the response, so the cache warming and
                // loading below never run for other roles.
                Response.Redirect("Default.aspx");
            }
            // This entry lives in the page's ASP.NET Cache, not in _cache. DateTime.MaxValue is
            // the "no absolute expiry" value, so the list expires only after 30 days without being
            // read.
            if (Cache["Language"] == null)
            {
                IQueryable<RelaxLanguageDataContract> iLanguageDataContract = _languageController.GetLanguageDataContracts();
                // When the query returns no rows, nothing is cached. The query then runs again on
                // every load, and the language list stays empty.
                if (iLanguageDataContract.Any())
                {
                    Cache.Insert("Language", iLanguageDataContract.ToList(), null, DateTime.MaxValue, TimeSpan.FromDays(30));
                }
            }

            if (_cache["Employee"] == null)
            {
                IQueryable<RelaxStaffDataContract> iStaffDataContract = _staffController.GetStaffDataContracts();
                if (iStaffDataContract.Any())
                {
                    // Here the expiry is absolute, 27 hours after the entry is set, however often
                    // it is read. The other _cache entries in this page use the same policy.
                    var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                    _cache.Set("Employee", iStaffDataContract.ToList(), policy);
                }
            }
            if (_cache["UserClient"] == null)
            {
                IQueryable<RelaxLoginsDataContract> loginModel = _loginController.GetAllClientUser();
                if (loginModel.Any())
                {
                    var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                    _cache.Set("UserClient", loginModel.ToList(), policy);
                }
            }
            // The dropdowns are filled only on the first request. Postbacks rely on the controls
            // keeping their items and selections.
            if (!IsPostBack)
            {
                List<RelaxLanguageDataContract> itemCache = (List<RelaxLanguageDataContract>)Cache["Language"];
                if (itemCache != null)
                {
                    // Only languages whose Type is the Image language type are offered in
                    // ddlLanguage.
                    var languages = itemCache.Where(l => l.Type == (int)LanguageTypeContract.Image);
                    Addlist(languages);
                }
                LoadStaff();
                // On the first load ddlStaff and ddlLanguage are at "0" and ddlCategory1 has no
                // items yet. LoadData therefore filters with language 0, category 0 and whatever
                // login has StaffId 0.
                LoadData();
            }
        }
        protected void ddlgroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadData();
        }

        protected void ddlStaff_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the staff member only rebuilds the category list, because categories depend
            // on that member's menu grants. The grid keeps its rows until LoadData runs from
            // another event.
            LoadCategory();
        }

        protected void lbtback_Click(object sender, EventArgs e)
        {
            try
            {
                Back();
            }
            catch (Exception ex)
            {
            }
        }

        protected void lbtrefresh_Click(object sender, EventArgs e)
        {
            try
            {
                LoadData();
            }
            catch (Exception ex)
            {
            }
        }

        protected void lbtdel_Click(object sender, EventArgs e)
        {
            try
            {
                Delete();
            }
            catch (Exception ex)
            {
            }
        }

        protected void lbtdel2_Click(object sender, EventArgs e)
        {
            try
            {
                // The detail panel's delete takes the grid row's delete path, then shows the grid.
                grid_PostConfide_RowCommand(sender, new GridViewCommandEventArgs(sender, new CommandEventArgs("cmd_delete", _id + "_" + iLanguageCode)));
                // Back runs whether or not the delete succeeded, so the selection is cleared and
                // the grid panel is shown in every case.
                Back();
            }
            catch (Exception ex)
            {
            }
        }

        protected void grid_PostConfide_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                // The new page index must be set before rebinding, because LoadData binds the
                // whole filtered list and the grid shows the page that PageIndex selects.
                grid_PostConfide.PageIndex = e.NewPageIndex;
                LoadData();
            }
            catch (Exception ex)
            {
            }
        }

        protected void grid_PostConfide_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            try
            {
                // The command argument has the form "id_languagecode". For example, "42_1" selects
                // photo 42 in language code 1.
                String[] param = e.CommandArgument.ToString().Split('_');
                // An argument without an underscore leaves the current selection untouched. A part
                // that is not numeric makes Convert throw, and the catch below drops the
                // exception.
                if (param.Length <= 1) return;
                // The selection is written to the session before the lookup, so it stays set even
                // when no matching photo is cached.
                _id = Convert.ToInt32(param[0]);
                iLanguageCode = Convert.ToInt32(param[1]);
                List<RelaxPhotoDataContract> itemCache = (List<RelaxPhotoDataContract>)_cache["Photo"];
                // If the "Photo" entry has expired, the command does nothing. The next LoadData
                // call fills the cache again.
                if (itemCache == null) return;
                var photo = itemCache.FirstOrDefault(p => p.Id == _id && p.Languagecode == iLanguageCode);
                if (photo == null) return;
                if (e.CommandName == "cmd_Detail")
                {
                    // The single photo is projected into a one-item list so that the FormView can
                    // bind to its fields by name.
                    frmDetail.DataSource = new List<RelaxPhotoDataContract>() { photo }.Select(c => new { c.Active, c.CategoryId, c.CategoryName, c.Date, c.Detail, c.Id, c.Image, c.IsDefault, c.Languagecode, c.Name, c.Priority, c.Report, c.Tag, c.Type, c.UserBrower, c.UserName, c.Userid }).ToList();
                    frmDetail.DataBind();
                    // pncontrols holds the detail view and its save, delete and back links, and
                    // pnviews holds the grid. Exactly one of the two is shown.
                    pncontrols.Visible = true;
                    pnviews.Visible = false;
                }
                else if (e.CommandName == "cmd_delete")
                {
                    // The database row goes first. The image file and the cached entry are removed
                    // only if that call reports success.
                    if (!DeleteLanguage(iLanguageCode))
                    {
                        Message("Không có bản ghi nào được xóa !");
                        return;
                    }
                    // The stored Image path is taken as relative to the application root. For
                    // example, "Upload/a.jpg" maps to the physical path of "~/Upload/a.jpg".
                    Utilities.DeleteFile(Server.MapPath("~/" + photo.Image));
                    // This removes the photo from the list object held in the shared cache, so
                    // every session sees the change at once. The Set below only stores the same
                    // list again with a new 27-hour expiry.
                    itemCache.Remove(photo);
                    _cache.Set("Photo", itemCache, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    LoadData();
                    Message("Xóa Thành Công");
                    // Only the id is cleared. iLanguageCode keeps its value until Back or Save
                    // resets it.
                    _id = 0;
                }

            }
            catch (Exception ex)
            {
            }
        }

        protected void grid_PostConfide_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The name column is filled in while each row binds. The text of lblUserId is
                // looked up in the cached staff list by Id, so it must parse as an int.
                var userId = ((Label)e.Row.FindControl("lblUserId")).Text;
                if (!String.IsNullOrEmpty(userId))
                {
                    var lblUserName = (Label)e.Row.FindControl("lblUserName");
                    List<RelaxStaffDataContract> itemCache = (List<RelaxStaffDataContract>)_cache["Employee"];
                    if (itemCache != null)
                    {
                        // Convert runs once for each staff item compared. If no staff member
                        // matches, or the cache is empty, lblUserName keeps its bound text.
                        var staff = itemCache.FirstOrDefault(p => p.Id == Convert.ToInt32(userId));
                        if (staff != null)
                        {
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
            catch (Exception ex)
            {
            }
        }

        private void LoadStaffMenu()
        {
            // Fills the three lookups that LoadCategory joins, each only when its cache entry is
            // missing.
            if (_cache["StaffMenu"] == null)
            {
                IQueryable<RelaxMenuMemberDataContract> iMenuMemberDataContract = _menuMemberController.GetMenuMemberDataContracts();
                if (iMenuMemberDataContract.Any())
                {
                    var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                    _cache.Set("StaffMenu", iMenuMemberDataContract.ToList(), policy);
                }
            }
            if (_cache["Menu"] == null)
            {
                IQueryable<RelaxMenuDataContract> iMenuDataContract = _menuController.GetMenuDataContracts();
                if (iMenuDataContract.Any())
                {
                    var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                    _cache.Set("Menu", iMenuDataContract.ToList(), policy);
                }
            }

            // Unlike the other entries, categories are cached even when the query returns nothing.
            // An empty list then stops further queries until it expires after 27 hours.
            if (_cache["Category"] == null)
            {
                IQueryable<RelaxCategoryDataContract> iCategoryDataContract = _categoryController.GetCategoryDataContracts();
                var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                _cache.Set("Category", iCategoryDataContract.ToList(), policy);
            }
        }

        /// <summary>The login id of the staff member chosen in ddlStaff, or 0.</summary>
        private Int64 ChosenStaffLoginId()
        {
            // Maps the staff id chosen in ddlStaff to a login id. The first login whose StaffId
            // matches wins, so staff 7 with login 105 gives 105, and no match gives 0.
            Int64 userId = 0;
            // When there is no "Staff" cache entry, all users are fetched from the login
            // controller on every call, and the result is not cached.
            List<RelaxLoginsDataContract> logins = (List<RelaxLoginsDataContract>)_cache["Staff"] ?? _loginController.GetAllUser().ToList();
            if (logins != null)
            {
                var login = logins.FirstOrDefault(p => p.StaffId == Convert.ToInt32(ddlStaff.SelectedValue));

                if (login != null)
                {
                    userId = login.Id;
                }
            }
            return userId;
        }

        private void LoadCategory()
        {
            LoadStaffMenu();
            var lsMenuStaff = (List<RelaxMenuMemberDataContract>)_cache["StaffMenu"];
            var lsMenu = (List<RelaxMenuDataContract>)_cache["Menu"];
            var lsCategory = (List<RelaxCategoryDataContract>)_cache["Category"];

            // If any of the three lookups is missing, the category list is left as it was.
            if (lsMenu == null) return;
            if (lsMenuStaff == null) return;
            if (lsCategory == null) return;
            // Grants are stored under the chosen staff member's login id, as the approved items are.
            var loginId = ChosenStaffLoginId();
            // Keeps active language-1 categories that have an active language-1 menu (matched on
            // CategoryId) which is granted, through an active menu-member row, to the chosen
            // login. The result has one row for each granted menu, so a category reached through
            // two menus appears twice.
            var iCategories = lsCategory.Where(p => p.Languagecode == 1 && p.Active == 1)
                    .Join(lsMenu.Where(p => p.Languagecode == 1 && p.Active == 1), c => c.Id, m => m.CategoryId, //Category - menu
                        (c, m) => new { c, m })
                    .Join(lsMenuStaff.Where(p => p.MemberId == loginId && p.Active == 1), //result 1
                    result1 => result1.m.Id, s => s.MenuId,
                    (result1, s) => new
                    {
                        Id = result1.c.Id,
                        Name = result1.c.Name,
                        Type = result1.c.Type
                    })
                    .ToList();
            // Iterates over a copy because iCategories is changed inside the loop. Each repeated
            // category is removed and one copy is put back at the end. For example, [A, B, A]
            // becomes [B, A] when the first A is visited.
            var listRemove = iCategories.ToList();
            foreach (var item in listRemove)
            {
                var category = iCategories.Where(p => p.Id == item.Id).ToList();
                if (category.Count > 1)
                {
                    var addCategory = category.FirstOrDefault();
                    foreach (var t in category)
                    {
                        iCategories.Remove(t);
                    }
                    iCategories.Add(addCategory);
                }
            }

            // "0" is the placeholder value. LoadData reads it as category 0.
            ddlCategory1.Items.Clear();
            ddlCategory1.Items.Add(new ListItem("---Chọn---", "0"));
            // When some granted categories have Type equal to MenuType.Category, only those are
            // listed, each followed by "--" children. Otherwise every granted category is listed
            // flat.
            var level2 = iCategories.Where(p => p.Type == (int)MenuType.Category).ToList();
            if (level2.Any())
            {
                foreach (var item in level2)
                {
                    ddlCategory1.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                    // Children are the language-1 categories whose Type equals the parent's Id.
                    // They are not filtered by Active or by grant.
                    var temp = lsCategory.Where(p => p.Type == item.Id && p.Languagecode == 1).ToList();

                    if (temp.Any())
                    {
                        foreach (var l in temp)
                        {
                            ddlCategory1.Items.Add(new ListItem("--" + l.Name, l.Id.ToString()));
                        }
                    }
                }
            }
            else
            {
                foreach (var item in iCategories)
                {
                    ddlCategory1.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                }
            }
        }
        /// <summary>
        /// Load Staff
        /// </summary>
        private void LoadStaff()
        {
            // Item values are staff Ids, which ChosenStaffLoginId later maps to a login id. With
            // no staff cached, only the placeholder is shown.
            var staffs = (List<RelaxStaffDataContract>)_cache["Employee"];
            ddlStaff.Items.Clear();
            ddlStaff.Items.Add(new ListItem("---Chọn---", "0"));
            if (staffs != null)
            {
                foreach (var staff in staffs)
                {
                    ddlStaff.Items.Add(new ListItem(staff.Name, staff.Id.ToString()));
                }
            }
        }
        private void Addlist(IEnumerable<RelaxLanguageDataContract> lLanguageDataContracts)
        {
            ddlLanguage.Items.Clear();
            ddlLanguage.Items.Add(new ListItem("---Chọn---", "0"));
            foreach (var item in lLanguageDataContracts)
            {
                // Item values are language Ids. LoadData and Delete compare them directly with
                // each photo's Languagecode.
                var c = new ListItem(item.Name, item.Id.ToString());
                ddlLanguage.Items.Add(c);
            }
        }

        private void Save()
        {
            try
            {
                List<RelaxPhotoDataContract> photoDataContracts = (List<RelaxPhotoDataContract>)_cache["Photo"];
                List<RelaxPhotoDataContract> lsPhotoDataContract = new List<RelaxPhotoDataContract>();
                // Save does nothing when the photo cache has expired or no photo is selected.
                if (photoDataContracts == null) return;
                var itemPhotoDataContract = photoDataContracts.FirstOrDefault(p => p.Id == _id && p.Languagecode == iLanguageCode);
                if (itemPhotoDataContract == null) return;
                // Active is set on the cached object itself, and that object alone is sent to
                // Update.
                itemPhotoDataContract.Active = 1;
                lsPhotoDataContract.Add(itemPhotoDataContract);
                if (_photoController.Update(lsPhotoDataContract))
                {
                    // Stores the same list again to renew its 27-hour expiry. The edited object is
                    // already inside it.
                    _cache.Set("Photo", photoDataContracts, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    Message("Sửa Thành Công !");
                    _id = 0;
                    iLanguageCode = 0;
                    pncontrols.Visible = false;
                    pnviews.Visible = true;
                    LoadData();
                }
            }
            catch (Exception e)
            {
                Message(e.Message);
            }
        }
        private void Back()
        {
            pnviews.Visible = true;
            pncontrols.Visible = false;
            // Clears both halves of the session selection, so Save and DeleteLanguage find nothing
            // until a row is chosen again.
            _id = 0;
            iLanguageCode = 0;
            LoadData();
        }

        private bool DeleteLanguage(int iLanguagecode)
        {
            // Needs a positive language code and a selected photo id. Only that one id is deleted,
            // and only in that language.
            if (iLanguagecode <= 0) return false;
            if (_id > 0)
            {
                return _photoController.Delete(new List<long>() { _id }, iLanguagecode);
            }
            return false;
        }
        /// <summary>
        /// Xóa
        /// </summary>
        private void Delete()
        {
            try
            {
                if (grid_PostConfide.Rows.Count <= 0) return;
                int dem = 0;
                List<long> ids = new List<long>();
                for (int i = 0; i < grid_PostConfide.Rows.Count; i++)
                {
                    // Ids come from the lblId label of every checked row on the current grid page.
                    // They must parse as int.
                    bool checkxoa = ((CheckBox)grid_PostConfide.Rows[i].FindControl("chkselect")).Checked;
                    if (checkxoa)
                    {
                        String id = ((Label)grid_PostConfide.Rows[i].FindControl("lblId")).Text;
                        ids.Add(Convert.ToInt32(id));
                    }
                }
                // The whole batch is deleted for the language chosen in ddlLanguage, not for each
                // row's own language.
                if (_photoController.Delete(ids, Convert.ToInt32(ddlLanguage.SelectedValue)))
                {
                    List<RelaxPhotoDataContract> photoDataContracts = (List<RelaxPhotoDataContract>)_cache["Photo"];
                    if (photoDataContracts.Any())
                    {
                        foreach (var id in ids)
                        {
                            var itemPhoto = photoDataContracts.FirstOrDefault(p => p.Id == id && p.Languagecode == Convert.ToInt32(ddlLanguage.SelectedValue));
                            if (itemPhoto != null)
                            {
                                Utilities.DeleteFile(Server.MapPath("~/" + itemPhoto.Image));
                                photoDataContracts.Remove(itemPhoto);
                            }
                            // The count goes up for every checked id once the database call
                            // succeeds, whether or not it was found in the cache. With 3 checked
                            // ids and 1 missing from the cache, the message still reports 3.
                            dem = dem + 1;
                        }
                    }
                    if (dem != 0) Message("Có " + dem + "bản ghi được Xóa Thành Công");
                    else Message("Không có bản ghi nào được xóa !");
                    _cache.Set("Photo", photoDataContracts, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    LoadData();
                }
            }
            catch
            {
            }
        }

        public void LoadData()
        {
            // The DataSourceID is cleared so that the DataSource assigned below is the one that
            // binds.
            grid_PostConfide.DataSourceID = null;
            if (_cache["Photo"] == null)
            {
                IQueryable<RelaxPhotoDataContract> iPhotoDataContract = _photoController.GetPhotoDataContracts();
                if (iPhotoDataContract.Any())
                {
                    var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                    _cache.Set("Photo", iPhotoDataContract.ToList(), policy);
                }
            }
            // Photos are matched on UserBrower, which is the chosen staff member's login id, not
            // the staff id.
            Int64 userId = ChosenStaffLoginId();

            List<RelaxPhotoDataContract> itemCache = (List<RelaxPhotoDataContract>)_cache["Photo"];
            if (itemCache != null)
            {
                // For example, language "1", staff mapped to login 105 and category "12" keep the
                // photos with Languagecode 1, UserBrower 105 and CategoryId 12. An empty category
                // selection counts as 0. Distinct drops rows that are equal in all nine projected
                // fields.
                var photos = itemCache.Where(p => p.Languagecode == Convert.ToInt32(ddlLanguage.SelectedValue) && p.UserBrower == userId && p.CategoryId == Convert.ToInt32(string.IsNullOrEmpty(ddlCategory1.SelectedValue) ? "0" : ddlCategory1.SelectedValue))
                    .Select(c => new { c.Active, c.Id, c.Languagecode, c.Name, c.Priority, c.Tag, c.Image, c.Date, c.UserBrower }).Distinct();
                grid_PostConfide.DataSource = photos.ToList();
            }
            // When no photos are cached, the grid binds without a new data source being set here.
            grid_PostConfide.DataBind();
        }
        private void Message(string str)
        {
            // The script is written straight into the response. JavaScriptStringEncode escapes
            // quotes and line breaks, so the text stays inside the alert's string literal.
            Response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(str) + "');</script>");
        }
        /// <summary>
        /// Kept in the session, so each user of this page has their own.
        /// The selected photo id is set by a row command and read back on later postbacks by Save
        /// and DeleteLanguage; 0 means nothing is selected.
        /// </summary>
        private Int64 _id { get { return Convert.ToInt64(Session["BrowerPhotoAdmin._id"]); } set { Session["BrowerPhotoAdmin._id"] = value; } }


    }
}
