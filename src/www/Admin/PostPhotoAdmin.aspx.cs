/*
 * Runs an admin page that lists photo posts from a process-wide cache, filtered by the staff
 * member, language and category chosen in three drop-downs, and lets staff toggle a photo's active
 * flag or delete photos along with their image files. Page_Load checks the session role, fills the
 * language, employee and login caches, and on the first request fills the drop-downs before
 * binding the grid. That order matters because LoadCategory reads the staff selection and LoadData
 * reads all three selections. Grid row commands store the picked photo's id and language in
 * session, then either show the detail form or delete the photo. Changes are sent to
 * PhotoController and also made in the cached "Photo" list, which LoadData filters for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Caching;
using System.Runtime.Caching;

namespace www.Admin
{
    public partial class PostPhotoAdmin : System.Web.UI.Page
    {
        #region Init
        /// <summary>
        /// MemoryCache.Default is one cache for the whole process. The Employee, Staff, StaffMenu,
        /// Menu, Category and Photo lists set through it are shared by every user of the page and
        /// last 27 hours from when each was set.
        /// </summary>
        private readonly ObjectCache _cache = MemoryCache.Default;
        /// <summary>
        /// Each page instance builds its own controllers. They are used only to refill the caches
        /// and to update or delete photos.
        /// </summary>
        private readonly Controllerss.LanguageController _languageController = new Controllerss.LanguageController();
        private readonly global::Controllerss.StaffController _staffController = new global::Controllerss.StaffController();
        private readonly global::Controllerss.LoginController _loginController = new global::Controllerss.LoginController();
        private readonly global::Controllerss.MenuMemberController _menuMemberController = new global::Controllerss.MenuMemberController();
        private readonly global::Controllerss.MenuController _menuController = new global::Controllerss.MenuController();
        private readonly global::Controllerss.CategoryController _categoryController = new global::Controllerss.CategoryController();
        private readonly Controllerss.PhotoController _photoController = new Controllerss.PhotoController();
        /// <summary>
        /// Kept in the user's session, so the value survives postbacks and belongs to that user
        /// alone. It holds the photo id picked from the grid until Save, Back or a delete resets it to 0.
        /// </summary>
        private long _id { get { return Convert.ToInt64(Session["PostPhotoAdmin._id"]); } set { Session["PostPhotoAdmin._id"] = value; } }
        /// <summary>
        /// Kept in the session in the same way as _id. It holds the language of the picked photo, and 0 means
        /// none is picked.
        /// </summary>
        private int iLanguageCode { get { return Convert.ToInt32(Session["PostPhotoAdmin.iLanguageCode"]); } set { Session["PostPhotoAdmin.iLanguageCode"] = value; } }
        #endregion
        #region Event
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only roles 1 and 2 may stay; a missing role reads as 0 through Convert.ToInt32 and
            // is sent away. Response.Redirect with one argument ends the response, so the rest of
            // Page_Load does not run for other roles.
            if (Convert.ToInt32(Session["role"]) != 1 && Convert.ToInt32(Session["role"]) != 2)
            {
                Message("Bạn không đủ quyền để thực hiện chức năng này.");
                Response.Redirect("Default.aspx");
            }
            // Languages go into the ASP.NET application cache with no absolute expiry and a 30-day
            // sliding window, and only when the controller returned any. An empty result leaves
            // the key unset, so the next request tries again.
            if (Cache["Language"] == null)
            {
                var dataContracts = _languageController.GetLanguageDataContracts();

                if (dataContracts.Any())
                {
                    Cache.Insert("Language", dataContracts.ToList(), null, DateTime.MaxValue, TimeSpan.FromDays(30));
                }
            }

            // Employee holds staff records for the staff drop-down. Staff holds login records,
            // which map a StaffId to the login Id that photos carry in Userid.
            if (_cache["Employee"] == null)
            {
                var dataContracts = _staffController.GetStaffDataContracts();
                if (dataContracts.Any())
                {
                    var policy = new System.Runtime.Caching.CacheItemPolicy();
                    policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);
                    _cache.Set("Employee", dataContracts.ToList(), policy);
                }
            }
            if (_cache["Staff"] == null)
            {
                var dataContracts = _loginController.GetAllUser();
                if (dataContracts.Any())
                {
                    var policy = new System.Runtime.Caching.CacheItemPolicy();
                    policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);
                    _cache.Set("Staff", dataContracts.ToList(), policy);
                }
            }


            // Drop-downs are filled and bound only on the first request, so postbacks do not reset
            // the user's selections here.
            if (!IsPostBack)
            {

                var lLanguageDataContracts = (List<www.Core.Contract.DataContract.RelaxLanguageDataContract>)Cache["Language"];
                if (lLanguageDataContracts != null)
                {
                    // Only languages with Type 1 are offered. If the language cache is still
                    // empty, Addlist is not called at all.
                    var relaxLanguageDataContracts = lLanguageDataContracts.Where(l => l.Type == 1);
                    Addlist(relaxLanguageDataContracts);
                }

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
            // A new staff member changes which categories are permitted, so the category list is
            // rebuilt. The grid is not rebound until another event calls LoadData.
            LoadCategory();
        }
        protected void lbtback_Click(object sender, EventArgs e)
        {
            // Exceptions in these handlers are caught and dropped, so a failure leaves the page as
            // it was and shows no message.
            try
            {
                Back();
            }
            catch (Exception) { }
        }
        protected void lbtrefresh_Click(object sender, EventArgs e)
        {
            try
            {
                LoadData();
            }
            catch (Exception) { }
        }
        protected void lbtdel_Click(object sender, EventArgs e)
        {
            try
            {
                Delete();
            }
            catch (Exception) { }
        }
        protected void lbtdel2_Click(object sender, EventArgs e)
        {
            try
            {
                // The detail panel's delete takes the grid row's delete path, then shows the grid.
                grid_PostConfide_RowCommand(sender, new GridViewCommandEventArgs(sender, new CommandEventArgs("cmd_delete", _id + "_" + iLanguageCode)));
                // Back clears the session selection and returns to the grid. The row command
                // resets only _id, so without this call iLanguageCode would stay set.
                Back();
            }
            catch (Exception) { }
        }
        protected void grid_PostConfide_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                // The grid is bound to a plain list rather than a data source control, so the new
                // page index shows only after LoadData binds again.
                grid_PostConfide.PageIndex = e.NewPageIndex;
                LoadData();
            }
            catch (Exception) { }
        }
        protected void grid_PostConfide_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            try
            {
                // Arguments have the form id_language; for example, "15_2" gives _id 15 and
                // iLanguageCode 2. An argument with no underscore stops here, and any parts after
                // the second are ignored.
                string[] commandArgs = e.CommandArgument.ToString().Split('_');
                if (commandArgs.Length <= 1)
                    return;
                // Both values are stored in session before the photo is looked up, so they stay
                // set even when no cached photo matches.
                _id = Convert.ToInt32(commandArgs[0]);
                iLanguageCode = Convert.ToInt32(commandArgs[1]);

                var photos = (List<www.Core.Contract.DataContract.RelaxPhotoDataContract>)_cache["Photo"];
                if (photos == null)
                    return;

                // A photo is keyed by id and language together, so the same id can appear once per
                // language.
                var item = photos.FirstOrDefault(p => p.Id == _id && p.Languagecode == iLanguageCode);
                if (item == null)
                    return;

                if (e.CommandName == "cmd_Detail")
                {
                    // The form view takes a list, so the one photo is wrapped in a single-item
                    // list and projected to an anonymous type. Showing pncontrols and hiding
                    // pnviews then swaps the grid for the detail panel.
                    frmDetail.DataSource = new List<www.Core.Contract.DataContract.RelaxPhotoDataContract>
                    {
                        item
                    }.Select(c => new
                    {
                        c.Active,
                        c.CategoryId,
                        c.CategoryName,
                        c.Date,
                        c.Detail,
                        c.Id,
                        c.Image,
                        c.IsDefault,
                        c.Languagecode,
                        c.Name,
                        c.Priority,
                        c.Report,
                        c.Tag,
                        c.Type,
                        c.UserBrower,
                        c.UserName,
                        c.Userid
                    }).ToList();
                    frmDetail.DataBind();
                    pncontrols.Visible = true;
                    pnviews.Visible = false;

                }
                if (e.CommandName == "cmd_delete")
                {
                    // DeleteLanguage reads the _id that was set from this row's argument
                    // above.
                    DeleteLanguage(iLanguageCode);
                    // The image path is joined to "~/" and mapped to a disk path before the file
                    // is removed.
                    www.Controllers.Utilities.DeleteFile(Server.MapPath("~/" + item.Image));
                    // Removing the item from the cached list and setting the list again keeps the
                    // grid in step without reloading every photo from the controller. It also
                    // restarts the 27-hour expiry.
                    photos.Remove(item);
                    _cache.Set("Photo", photos, new System.Runtime.Caching.CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    LoadData();
                    Message("Xóa Thành Công");
                    _id = 0;
                }
            }
            catch (Exception) { }
        }
        protected void lbtsave_Click(object sender, EventArgs e)
        {
            try
            {
                Save();
            }
            catch (Exception) { }
        }
        #endregion

        #region Load
        /// <summary>
        /// Menu-member and menu lists are cached only when non-empty, but Category is stored even
        /// when empty. An empty category result is therefore not fetched again until its entry
        /// expires.
        /// </summary>
        private void LoadStaffMenu()
        {
            if (_cache["StaffMenu"] == null)
            {
                var menuMemberDataContracts = _menuMemberController.GetMenuMemberDataContracts();
                if (menuMemberDataContracts.Any())
                {
                    var policy = new System.Runtime.Caching.CacheItemPolicy();
                    policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);
                    _cache.Set("StaffMenu", menuMemberDataContracts.ToList(), policy);
                }
            }

            if (_cache["Menu"] == null)
            {
                var menuDataContracts = _menuController.GetMenuDataContracts();
                if (menuDataContracts.Any())
                {
                    var policy = new System.Runtime.Caching.CacheItemPolicy();
                    policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);
                    _cache.Set("Menu", menuDataContracts.ToList(), policy);
                }
            }
            if (_cache["Category"] == null)
            {
                var categoryDataContracts = _categoryController.GetCategoryDataContracts();
                var policy = new System.Runtime.Caching.CacheItemPolicy();
                policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);
                _cache.Set("Category", categoryDataContracts.ToList(), policy);
            }
        }
        private void LoadCategory()
        {
            LoadStaffMenu();

            // If any of the first three lists is missing, the method returns before the drop-down
            // is cleared, so the previous items stay.
            var staffMenu = (List<global::Core.Contract.DataContract.RelaxMenuMemberDataContract>)_cache["StaffMenu"];
            var lMenu = (List<global::Core.Contract.DataContract.RelaxMenuDataContract>)_cache["Menu"];
            var lCategory = (List<global::Core.Contract.DataContract.RelaxCategoryDataContract>)_cache["Category"];
            var staff = (List<global::Core.Contract.DataContract.RelaxLoginsDataContract>)_cache["Staff"];
            if (lMenu == null)
                return;
            if (staffMenu == null)
                return;
            if (lCategory == null)
                return;
            // The staff drop-down holds staff ids, and the login whose StaffId matches supplies
            // the user id that menu memberships use. A selection that matches no login leaves the
            // category list unchanged.
            var staffDetail = staff.FirstOrDefault(p => p.StaffId == Convert.ToInt32(ddlStaff.SelectedValue));
            if (staffDetail == null)
                return;
            var userId = staffDetail.Id;

            // Keeps active language-1 categories that have an active language-1 menu entry with an
            // active membership for this user. A category reached through several menus or
            // memberships comes out several times.
            var menu = (from c in lCategory
                        .Where(p => p.Languagecode == 1 && p.Active == 1)
                        join m in lMenu.Where(p => p.Languagecode == 1 && p.Active == 1)
                        on c.Id equals m.CategoryId
                        select new { c, m }
                           into a
                        join s in staffMenu.Where(p => p.MemberId == userId && p.Active == 1)
                        on a.m.Id equals s.MenuId
                        select new { a.c.Id, a.c.Name, a.c.Type }).ToList();


            var lMenu2 = menu.ToList();

            // Collapses repeated ids. For ids [3, 5, 3], the pass at 3 removes both copies and
            // appends one, giving [5, 3], and later passes find single entries. Remove matches by
            // value because anonymous types compare all their fields.
            foreach (var item in lMenu2)
            {
                var lItem = menu.Where(p => p.Id == item.Id).ToList();
                if (lItem.Count > 1)
                {

                    var m = lItem.FirstOrDefault();
                    foreach (var duplicate in lItem)
                    {
                        menu.Remove(duplicate);
                    }
                    menu.Add(m);

                }

            }


            ddlCategory1.Items.Clear();
            ddlCategory1.Items.Add(new ListItem("---Chọn---", "0"));

            // Type 0 marks a top-level category. Other categories use Type to hold their parent's
            // id, which is how the children below are found.
            var lcat = menu.Where(p => p.Type == 0).ToList();

            if (lcat.Any())
            {
                foreach (var item in lcat)
                {
                    ddlCategory1.Items.Add(new ListItem(item.Name, item.Id.ToString()));

                    // Children come from the full language-1 category list, not only the permitted
                    // ones, and are indented with "--".
                    var lChild = lCategory.Where(p => p.Type == item.Id && p.Languagecode == 1).ToList();
                    if (lChild.Any())
                    {
                        foreach (var child in lChild)
                        {
                            ddlCategory1.Items.Add(new ListItem("--" + child.Name, child.Id.ToString()));
                        }
                    }
                }
            }
            else
            {
                // When there are no top-level entries, the permitted categories are listed flat
                // with no children.
                foreach (var item in menu)
                {
                    ddlCategory1.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                }

            }


        }
        private void LoadStaff()
        {
            // The item values are staff ids, which LoadCategory and LoadData turn into login ids
            // through the Staff cache.
            var lStaff = (List<global::Core.Contract.DataContract.RelaxStaffDataContract>)_cache["Employee"];
            ddlStaff.Items.Clear();
            ddlStaff.Items.Add(new ListItem("---Chọn---", "0"));
            if (lStaff != null)
            {
                foreach (var staff in lStaff)
                {
                    ddlStaff.Items.Add(new ListItem(staff.Name, staff.Id.ToString()));
                }
            }
        }
        /// <summary>
        /// Rebuilds the language list with a ---Chọn--- entry valued 0, followed by one entry per
        /// language valued by its Id.
        /// </summary>
        private void Addlist(IEnumerable<www.Core.Contract.DataContract.RelaxLanguageDataContract> lLanguageDataContracts)
        {
            ddlLanguage.Items.Clear();
            ddlLanguage.Items.Add(new ListItem("---Chọn---", "0"));

            foreach (var item in lLanguageDataContracts)
            {
                var itm = new ListItem(item.Name, item.Id.ToString());
                ddlLanguage.Items.Add(itm);
            }

        }
        #endregion

        #region Method

        /// <summary>
        /// Save does not edit any other field. It flips Active on the selected photo, with 1
        /// becoming 0 and any other value becoming 1, and sends that one photo to Update.
        /// </summary>
        private void Save()
        {
            try
            {
                var photoDataContracts = (List<www.Core.Contract.DataContract.RelaxPhotoDataContract>)_cache["Photo"];
                var lPhoto = new List<www.Core.Contract.DataContract.RelaxPhotoDataContract>();
                if (photoDataContracts == null)
                    return;
                var item = photoDataContracts.FirstOrDefault(p => p.Id == _id && p.Languagecode == iLanguageCode);
                if (item == null)
                    return;
                // The item is the object held in the list read from the cache, so the flip changes
                // that list directly. The Set below only stores it again with a fresh expiry.
                item.Active = item.Active == 1 ? 0 : 1;

                lPhoto.Add(item);
                var update = _photoController.Update(lPhoto);
                if (update)
                {
                    _cache.Set("Photo", photoDataContracts, new System.Runtime.Caching.CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    Message("Sửa Thành Công !");
                    _id = 0;
                    iLanguageCode = 0;
                    pncontrols.Visible = false;
                    pnviews.Visible = true;
                    LoadData();
                    return;
                }

            }
            catch (Exception ex)
            {
                // Errors here are shown as an alert instead of reaching the empty catch in
                // lbtsave_Click.
                Message(ex.Message);
            }
        }
        /// <summary>
        /// Resets the selection and shows the grid again. LoadData keeps filtering by the current
        /// drop-down values.
        /// </summary>
        private void Back()
        {
            pnviews.Visible = true;
            pncontrols.Visible = false;
            _id = 0;
            iLanguageCode = 0;
            LoadData();
        }
        /// <summary>
        /// Deletes the photo in _id for one language, so callers must set _id first. Nothing is
        /// sent when either the language or _id is not positive.
        /// </summary>
        private void DeleteLanguage(int iLanguagecode)
        {
            if (iLanguagecode <= 0)
                return;
            if (_id > 0)
                _photoController.Delete(new List<long> { _id }, iLanguagecode);

        }
        private void Delete()
        {
            try
            {
                if (grid_PostConfide.Rows.Count <= 0)
                {
                    return;
                }
                var deleted = 0;
                var lid = new List<long>();
                // Collects the Id label of every checked row on the current grid page. The
                // language comes from ddlLanguage, not from each row.
                for (int i = 0; i < grid_PostConfide.Rows.Count; i++)
                {
                    var check = ((CheckBox)grid_PostConfide.Rows[i].FindControl("chkselect")).Checked;
                    if (check)
                    {
                        var id = ((Label)grid_PostConfide.Rows[i].FindControl("lblId")).Text;
                        lid.Add(Convert.ToInt32(id));
                    }
                }
                // The cache and image files are changed only when the controller reports success.
                if (_photoController.Delete(lid, Convert.ToInt32(ddlLanguage.SelectedValue)))
                {
                    var lPhotos = (List<www.Core.Contract.DataContract.RelaxPhotoDataContract>)_cache["Photo"];
                    if (lPhotos.Any())
                    {
                        foreach (var id in lid)
                        {
                            var photo =
                                lPhotos.FirstOrDefault(
                                    p => p.Id == id && p.Languagecode == Convert.ToInt32(ddlLanguage.SelectedValue));
                            if (photo != null)
                            {
                                www.Controllers.Utilities.DeleteFile(Server.MapPath("~/" + photo.Image));
                                lPhotos.Remove(photo);
                            }
                            // The count rises for each checked id whether or not a cached photo
                            // matched it. With an empty cached list it stays 0.
                            deleted += 1;

                        }
                    }
                    if (deleted != 0)
                    {
                        Message("Có " + deleted + "bản ghi được Xóa Thành Công");
                    }
                    else
                    {
                        Message("Không có bản ghi nào được xóa !");
                    }
                    _cache.Set("Photo", lPhotos, new System.Runtime.Caching.CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    LoadData();
                }

            }
            catch
            {
            }

        }
        /// <summary>
        /// Refills the Photo cache if it is absent and non-empty from the controller. It then binds
        /// the grid to the photos of the login mapped from the selected staff, in the selected
        /// language and category.
        /// </summary>
        public void LoadData()
        {
            // Clearing DataSourceID lets DataSource be set, since a GridView refuses to have both
            // at once.
            grid_PostConfide.DataSourceID = null;
            if (_cache["Photo"] == null)
            {
                var dataContracts = _photoController.GetPhotoDataContracts();
                if (dataContracts.Any())
                {
                    var policy = new System.Runtime.Caching.CacheItemPolicy();
                    policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27);
                    _cache.Set("Photo", dataContracts.ToList(), policy);
                }
            }
            // userId stays 0 when no login matches the selected staff, so the grid then shows only
            // photos whose Userid is 0.
            var userId = (long)0;
            var staff = (List<global::Core.Contract.DataContract.RelaxLoginsDataContract>)_cache["Staff"];
            if (staff != null)
            {
                var staffDetail = staff.FirstOrDefault(p => p.StaffId == Convert.ToInt32(ddlStaff.SelectedValue));
                if (staffDetail != null)
                    userId = staffDetail.Id;
            }


            var photos = (List<www.Core.Contract.DataContract.RelaxPhotoDataContract>)_cache["Photo"];
            if (photos != null)
            {
                // An empty category value is read as 0. Distinct drops rows whose projected fields
                // are all equal.
                grid_PostConfide.DataSource = photos.Where(
                    p => p.Userid == userId && p.Languagecode == Convert.ToInt32(ddlLanguage.SelectedValue) && p.CategoryId == Convert.ToInt32(string.IsNullOrEmpty(ddlCategory1.SelectedValue) ? "0" : ddlCategory1.SelectedValue))
                    .Select(c => new
                    {
                        c.Active,
                        c.Id,
                        c.Languagecode,
                        c.Name,
                        c.Priority,
                        c.Tag,
                        c.Image,
                        c.Date,
                        c.Userid

                    }).Distinct().ToList();
            }
            grid_PostConfide.DataBind();

        }
        private void Message(string str)
        {
            // JavaScriptStringEncode escapes quotes and line breaks so the text stays inside the
            // single-quoted alert. The script is written straight into the response, ahead of the
            // rendered page markup.
            Response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(str) + "');</script>");
        }
        #endregion
    }
}
