/*
 * Shows an admin grid of stories from the shared "News" cache, filtered by the language, staff
 * member and category chosen in dropdowns, and lets the user open, edit or delete them. Page_Load
 * checks the session role, fills several caches on demand, and on the first request fills the
 * dropdowns and binds the grid. A row command stores the chosen story's id and language in the
 * session. Later postbacks (save, detail delete) read those two values to find the story again.
 * After each successful database change, the cached "News" list is edited in place and set again
 * with a fresh 27-hour expiry, then LoadData rebinds the grid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Caching;
using System.Web;
using System.Web.Caching;
using System.Web.UI.WebControls;
using Core.Contract.DataContract;
using www.Controllerss;
using www.Controllers;
using Controllerss;


namespace www.Admin
{
    public partial class BrowerConfideAdmin : System.Web.UI.Page
    {
        /// <summary>
        /// Kept in the session, not in a field, so it survives from the postback that opens a story
        /// to the postback that saves or deletes it. A missing key converts to 0, which
        /// DeleteLanguage treats as no language.
        /// </summary>
        private int iLanguageCode { get { return Convert.ToInt32(Session["BrowerConfideAdmin.iLanguageCode"]); } set { Session["BrowerConfideAdmin.iLanguageCode"] = value; } }
        private readonly Controllerss.LanguageController _languageController = new www.Controllerss.LanguageController();
        private readonly StaffController _staffController = new StaffController();
        private readonly LoginController _loginController = new LoginController();
        private readonly MenuMemberController _menuMemberController = new MenuMemberController();
        private readonly MenuController _menuController = new MenuController();
        private readonly CategoryController _categoryController = new CategoryController();
        private readonly StoryController _storyController = new StoryController();
        /// <summary>
        /// MemoryCache.Default is one store for the whole process, so every user and request shares
        /// these lists, and this page changes them in place.
        /// </summary>
        private readonly ObjectCache _cache = MemoryCache.Default;
        /// <summary>
        /// Id of the story opened in the detail panel, kept in the session like iLanguageCode. 0
        /// means nothing is selected, and DeleteLanguage refuses to delete in that case.
        /// </summary>
        private long _id { get { return Convert.ToInt64(Session["BrowerConfideAdmin._id"]); } set { Session["BrowerConfideAdmin._id"] = value; } }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only roles 1 and 2 may use the page. A missing role converts to 0 and is refused.
            // Response.Redirect with its default argument ends the response, so the rest of
            // Page_Load does not run for refused users.
            if (Convert.ToInt32(Session["role"]) != 1 && Convert.ToInt32(Session["role"]) != 2)
            {
                Message("Bạn không đủ quyền để thực hiện chức năng này.");
                Response.Redirect("Default.aspx");
            }
            #region ==== Language ====

            // Languages go into the ASP.NET Cache, which is a different store from _cache.
            // DateTime.MaxValue gives no absolute expiry, so the entry lives until it has gone
            // unused for 30 days.
            if (Cache["Language"] == null)
            {
                var lLanguageDataContracts = _languageController.GetLanguageDataContracts();
                // An empty result is not cached, so the database is queried again on every request
                // until languages exist.
                if (lLanguageDataContracts.Any())
                {
                    Cache.Insert("Language", lLanguageDataContracts.ToList(), null, DateTime.MaxValue, TimeSpan.FromDays(30));

                }
            }
            #endregion

            #region ==== Sys_Staff ====

            // Staff are needed by LoadStaff and by RowDataBound to show user names. They are
            // cached for 27 hours, and only when the list is not empty.
            if (_cache["Employee"] == null)
            {
                var lStaffDataContracts = _staffController.GetStaffDataContracts();

                if (lStaffDataContracts.Any())
                {
                    var policy = new CacheItemPolicy()
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                    };
                    _cache.Set("Employee", lStaffDataContracts.ToList(), policy);

                }
            }

            #endregion

            #region ==== Sys_Login - <ClientUser> ====

            // Same rule as the staff list: a 27-hour absolute expiry, and nothing is stored when
            // the list is empty.
            if (_cache["UserClient"] == null)
            {
                var lUserClients = _loginController.GetAllClientUser();

                if (lUserClients.Any())
                {
                    var policy = new CacheItemPolicy()
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                    };
                    _cache.Set("UserClient", lUserClients.ToList(), policy);
                }
            }

            #endregion


            // On postbacks, view state keeps the dropdown items and selections, and the event
            // handlers rebind the grid themselves.
            if (!IsPostBack)
            {
                var lLanguageDataContracts =
                    (List<www.Core.Contract.DataContract.RelaxLanguageDataContract>)Cache["Language"];
                if (lLanguageDataContracts != null)
                {
                    // Only languages with Type 1 appear in ddlLanguage.
                    var tLanguage = lLanguageDataContracts.Where(l => l.Type == 1);
                    Addlist(tLanguage);
                }
                LoadStaff();
                // All dropdowns still show their "0" placeholder here, so LoadData filters on
                // language 0, category 0 and the login matched to staff 0.
                LoadData();
            }
        }

        protected void ddlgroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebinds the grid with the current dropdown selections.
            LoadData();
        }
        protected void ddlStaff_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebuilds both category dropdowns. The grid is not rebound until another filter
            // change or a refresh.
            LoadCategory();
        }
        protected void lbtback_Click(object sender, EventArgs e)
        {

            // Like the other click handlers, any exception is swallowed and the page renders in
            // its current state.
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
                // The new page index must be set before rebinding, or the grid would show the old
                // page again.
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
                // The argument is "id_language". For example, "42_1" gives _id 42 and
                // iLanguageCode 1. An argument without an underscore is ignored. Non-numeric parts
                // throw, and the catch below ends the command without doing anything.
                var arg = e.CommandArgument.ToString().Split('_');
                if (arg.Length <= 1)
                {
                    return;
                }
                _id = Convert.ToInt32(arg[0]);
                iLanguageCode = Convert.ToInt32(arg[1]);

                // Only the cached list is searched. If "News" has expired and not been reloaded
                // yet, the command does nothing.
                var lStories = (List<RelaxStoryDataContract>)_cache["News"];
                if (lStories == null)
                {
                    return;
                }
                var lStory = lStories.FirstOrDefault(p => p.Id == _id && p.Languagecode == iLanguageCode);

                if (lStory == null)
                {
                    return;
                }
                // The stored Detail is HTML-encoded, so it is decoded before it goes into the
                // editor. Save encodes it again.
                if (e.CommandName == "cmd_Detail")
                {
                    txtname.Value = lStory.Name;
                    txtdecription.Value = lStory.Decription;
                    txtKeyword.Value = lStory.Keyword;
                    txtord.Value = lStory.Priority.ToString();
                    // Active is stored as 1 or 0, and 1 means the box is checked.
                    chkactive.Checked = lStory.Active == 1;
                    ddlCategory.Value = lStory.CategoryId.ToString();
                    txtDetail.Value = HttpUtility.HtmlDecode(lStory.Detail);
                    pncontrols.Visible = true;
                    pnviews.Visible = false;
                }

                else if (e.CommandName == "cmd_delete")
                {
                    // Deletes only the language version named in the argument, using the session
                    // _id set above.
                    if (!DeleteLanguage(iLanguageCode))
                    {
                        Message("Không có bản ghi nào được xóa !");
                        return;
                    }
                    // The image file is removed only after the database delete succeeds. The cache
                    // entry is then removed, and Set renews the 27-hour expiry.
                    Utilities.DeleteFile(Server.MapPath("~/" + lStory.Image));
                    lStories.Remove(lStory);
                    _cache.Set("News", lStories, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    LoadData();
                    Message("Xóa Thành Công");
                    // The selection is cleared so a later save or delete cannot act on the removed
                    // story.
                    _id = 0;
                }
            }
            catch
            {
                return;
            }
        }
        protected void grid_PostConfide_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Replaces the user id carried in each data row with that staff member's UserName from
            // the "Employee" cache. An empty id, a missing cache or an id with no staff match
            // leaves the label unchanged.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                var userId = ((Label)e.Row.FindControl("lblUserId")).Text;
                if (string.IsNullOrEmpty(userId)) return;

                var lblUserName = (Label)e.Row.FindControl("lblUserName");
                var lStaffs = (List<RelaxStaffDataContract>) _cache["Employee"];
                if (lStaffs == null) return;

                var lStaff = lStaffs.FirstOrDefault(p => p.Id == Convert.ToInt32(userId));
                if (lStaff != null)
                {
                    lblUserName.Text = lStaff.UserName;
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
        #region ==== Method ====
        /// <summary>
        /// Makes sure the menu-member, menu and category lists are cached before LoadCategory reads
        /// them. Unlike the first two, the category list is cached even when it is empty, so it is
        /// not read again for 27 hours.
        /// </summary>
        private void LoadStaffMenu()
        {
            #region ==== Sys_MenuMember ====

            if (_cache["StaffMenu"] == null)
            {
                var lStaffMenus = _menuMemberController.GetMenuMemberDataContracts();



                if (lStaffMenus.Any())
                {
                    var policy = new CacheItemPolicy()
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                    };
                    _cache.Set("StaffMenu", lStaffMenus.ToList(), policy);
                }
            }

            #endregion

            #region ==== Cat_ListMenu ====

            if (_cache["Menu"] == null)
            {
                var lMenus = _menuController.GetMenuDataContracts();

                if (lMenus.Any())
                {
                    var policy = new CacheItemPolicy()
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                    };
                    _cache.Set("Menu", lMenus.ToList(), policy);
                }
            }

            #endregion

            #region ==== Category ====

            if (_cache["Category"] == null)
            {
                var lCategories = _categoryController.GetCategoryDataContracts();

                var policy = new CacheItemPolicy()
                {
                    AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                };
                _cache.Set("Category", lCategories.ToList(), policy);


            }

            #endregion
        }
        /// <summary>
        /// Builds the category choices that the logged-in staff member (Session "StaffId") can
        /// reach. These are active language-1 categories that have an active language-1 menu, where
        /// that menu has an active member row for this staff id.
        /// </summary>
        private void LoadCategory()
        {
            LoadStaffMenu();
            var lStaffMenus =
                (List<RelaxMenuMemberDataContract>)_cache["StaffMenu"];
            var lMenus = (List<RelaxMenuDataContract>)_cache["Menu"];
            var lCategories = (List<RelaxCategoryDataContract>)_cache["Category"];
            if (lMenus == null) return;
            if (lStaffMenus == null) return;
            if (lCategories == null) return;
            // Distinct compares the anonymous rows by Id, Name and Type together. A category
            // reached through several menus therefore collapses to one row.
            var l = (from c in lCategories.Where(p => p.Languagecode == 1 && p.Active == 1)
                     join m in lMenus.Where(p => p.Languagecode == 1 && p.Active == 1) on c.Id equals m.CategoryId
                     join s in lStaffMenus.Where(p => p.MemberId == Convert.ToInt32(Session["StaffId"]) && p.Active == 1)
                         on m.Id equals s.MenuId
                     select new
                     {
                         c.Id,
                         c.Name,
                         c.Type
                     }).Distinct().ToList();
            // Rows with the same Id but a different Name or Type survive Distinct. This loop keeps
            // the first of them and moves it to the end. For example, (5,"A",0) and (5,"B",0) are
            // both removed and (5,"A",0) is appended. It iterates over the copy s2 because l is
            // changed inside the loop.
            var s2 = l.ToList();
            foreach (var item in s2)
            {
                var n = l.Where(p => p.Id == item.Id).ToList();
                if (n.Count > 1)
                {
                    var item1 = n.FirstOrDefault();
                    foreach (var t in n)
                    {
                        l.Remove(t);
                    }
                    l.Add(item1);
                }
            }

            // Both lists start with the "0" placeholder. Save rejects 0, and LoadData matches it
            // against CategoryId 0.
            ddlCategory1.Items.Clear();
            ddlCategory.Items.Clear();
            ddlCategory1.Items.Add(new ListItem("---Chọn---", "0"));
            ddlCategory.Items.Add(new ListItem("---Chọn---", "0"));
            // nếu tồn tại nhóm con
            var lChildCategoryDataContracts = l.Where(p => p.Type == 0).ToList();
            if (lChildCategoryDataContracts.Any())
            {
                foreach (var item in lChildCategoryDataContracts)
                {
                    ddlCategory1.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                    ddlCategory.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                    // nhóm chuyên mục
                    var lCat = lCategories.Where(p => p.Type == item.Id && p.Languagecode == 1).ToList();
                    if (lCat.Any())
                    {
                        foreach (var cat in lCat)
                        {
                            ddlCategory1.Items.Add(new ListItem("--" + cat.Name, cat.Id.ToString()));
                            ddlCategory.Items.Add(new ListItem("--" + cat.Name, cat.Id.ToString()));
                        }
                    }
                }
            }
            else
            {
                foreach (var item in l)
                {
                    ddlCategory1.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                    ddlCategory.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                }
            }
        }
        /// <summary>
        /// The item value is the staff Id. LoadData maps it to a login through StaffId.
        /// </summary>
        private void LoadStaff()
        {
            var lStaffDataContracts = (List<RelaxStaffDataContract>)_cache["Employee"];
            ddlStaff.Items.Clear();
            ddlStaff.Items.Add(new ListItem("---Chọn---", "0"));
            if (lStaffDataContracts != null)
                foreach (var item in lStaffDataContracts)
                {

                    ddlStaff.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                }
        }
        /// <summary>
        /// The item value is the language Id. LoadData and Delete read it as a story Languagecode.
        /// </summary>
        private void Addlist(IEnumerable<www.Core.Contract.DataContract.RelaxLanguageDataContract> lLanguageDataContracts)
        {

            ddlLanguage.Items.Clear();
            ddlLanguage.Items.Add(new ListItem("---Chọn---", "0"));
            foreach (var lan in lLanguageDataContracts)
            {
                var lst = new ListItem(lan.Name, lan.Id.ToString());
                ddlLanguage.Items.Add(lst);
            }
        }
        /// <summary>
        /// Updates the story opened by RowCommand, which is identified by the session _id and
        /// iLanguageCode, from the form fields.
        /// </summary>
        private void Save()
        {
            try
            {
                if (string.IsNullOrEmpty(txtname.Value) || string.IsNullOrEmpty(txtord.Value) ||
                    string.IsNullOrEmpty(ddlCategory.Value) ||
                    string.IsNullOrEmpty(txtdecription.Value) || string.IsNullOrEmpty(txtDetail.Value) ||
                    string.IsNullOrEmpty(txtKeyword.Value))
                {
                    Message("Bạn phải nhập đầy đủ thông tin gợi ý trên");
                    return;
                }
                // The "0" placeholder fails here. Non-numeric text throws, and the catch shows the
                // exception message.
                if (Convert.ToInt32(ddlCategory.Value) <= 0)
                {
                    Message("Bạn phải chọn Danh mục.");
                    return;
                }

                var lStories = (List<RelaxStoryDataContract>)_cache["News"];
                int iActive = chkactive.Checked ? 1 : 0;

                const string imgPath = "Images/News/";
                var fileimg = fuUpload.PostedFile;
                // A new file must be a picture; any other file is refused like a missing one.
                if (fileimg != null && (string.IsNullOrEmpty(fileimg.FileName) || Utilities.IsImageExtension(Path.GetExtension(fileimg.FileName))))
                {
                    var str = Path.GetFileName(fileimg.FileName);
                    var lStoryDataContracts = new List<RelaxStoryDataContract>();
                    // These returns end the save silently when the cache or the opened story is
                    // missing.
                    if (lStories == null) return;
                    var lDataCon = lStories.FirstOrDefault(p => p.Id == _id && p.Languagecode == iLanguageCode);
                    if (lDataCon == null) return;
                    string root = lDataCon.Image;
                    // When no file was sent, the existing image path is kept. Otherwise the path
                    // becomes the image folder plus the file name, for example "cat.png" gives
                    // "Images/News/cat.png".
                    string path = string.IsNullOrEmpty(str) ? lDataCon.Image : imgPath + str;
                    // The Tag is the name with apostrophes and periods dropped and spaces turned
                    // into hyphens, for example "Mr. Bean's day" becomes "Mr-Beans-day". The
                    // author, reviewer, date, report and view fields are copied from the cached
                    // record, so editing never changes them.
                    var s = new RelaxStoryDataContract()
                    {
                        Id = _id,
                        Active = iActive,
                        Priority = string.IsNullOrEmpty(txtord.Value) ? 0 : Convert.ToInt32(txtord.Value),
                        Keyword = txtKeyword.Value,
                        Name = txtname.Value,
                        Tag = txtname.Value.Replace("'", "").Replace(".", "").Replace(' ', '-'),
                        Decription = txtdecription.Value,
                        Languagecode = iLanguageCode,
                        Detail = HttpUtility.HtmlEncode(txtDetail.Value),
                        IsDefault = 0,
                        Image = path,
                        CategoryId = Convert.ToInt32(ddlCategory.Value),
                        Userid = lDataCon.Userid,
                        UserBrower = lDataCon.UserBrower,
                        Date = lDataCon.Date,
                        Report = lDataCon.Report,
                        View = lDataCon.View
                    };
                    lStoryDataContracts.Add(s);
                    // Files are touched only after the database update succeeds. The old image is
                    // deleted before the new one is written, which also works when both have the
                    // same file name.
                    if (_storyController.Update(lStoryDataContracts))
                    {
                        if (!string.IsNullOrEmpty(str))
                        {
                            Utilities.DeleteFile(Server.MapPath("~/" + root));
                            fileimg.SaveAs(Server.MapPath("~/" + path));
                        }
                        // The list holds the one edited story. Its fields are copied into the
                        // cached object so the grid matches the database without a reload. A story
                        // not found in the cache is appended instead.
                        foreach (var item in lStoryDataContracts)
                        {
                            var l =
                                lStories.FirstOrDefault(p => p.Id == item.Id && p.Languagecode == item.Languagecode);
                            if (l != null)
                            {
                                l.Name = item.Name;
                                l.Tag = item.Tag;
                                l.Priority = lStoryDataContracts[0].Priority;
                                l.Keyword = item.Keyword;
                                l.Decription = item.Decription;
                                l.Active = lStoryDataContracts[0].Active;
                                l.Image = lStoryDataContracts[0].Image;
                                l.Detail = item.Detail;
                                l.Userid = lStoryDataContracts[0].Userid;
                                l.IsDefault = lStoryDataContracts[0].IsDefault;
                                l.CategoryId = lStoryDataContracts[0].CategoryId;
                                l.View = lStoryDataContracts[0].View;
                                l.Report = item.Report;
                                l.UserBrower = lStoryDataContracts[0].UserBrower;
                            }
                            else
                            {
                                item.Priority = lStoryDataContracts[0].Priority;
                                item.Active = lStoryDataContracts[0].Active;
                                item.Image = lStoryDataContracts[0].Image;
                                item.UserBrower = lStoryDataContracts[0].UserBrower;
                                item.Userid = lStoryDataContracts[0].Userid;
                                item.View = lStoryDataContracts[0].View;
                                item.IsDefault = lStoryDataContracts[0].IsDefault;
                                item.CategoryId = lStoryDataContracts[0].CategoryId;
                                lStories.Add(item);
                            }
                        }
                        // Setting the same list again renews the 27-hour absolute expiry.
                        _cache.Set("News", lStories, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                        Message("Sửa Thành Công !");
                        // Closes the form, clears the selection and shows the refreshed grid.
                        _id = 0;
                        pncontrols.Visible = false;
                        pnviews.Visible = true;
                        LoadData();
                    }
                }
                else
                {
                    // Reached when an uploaded file's extension is not an image.
                    Message("Bạn phải chọn ảnh !");
                }
            }
            catch (Exception e)
            {
                Message(e.Message);
            }
        }
        /// <summary>
        /// Returns from the detail panel to the grid and clears the selected story.
        /// </summary>
        private void Back()
        {
            pnviews.Visible = true;
            pncontrols.Visible = false;
            _id = 0;
            LoadData();
        }

        /// <summary>
        /// Returns false without calling the controller when there is no language or no selected
        /// story. Otherwise it returns the controller's result.
        /// </summary>
        private bool DeleteLanguage(int iLanguagecode)
        {
            if (iLanguagecode <= 0)
                return false;
            if (_id > 0)
            {
                return _storyController.Delete(new List<long> { _id }, iLanguagecode);
            }
            return false;
        }
        /// <summary>
        /// Deletes every story whose row checkbox is ticked, for the language chosen in ddlLanguage
        /// rather than each row's own language. It then removes their image files and cache
        /// entries.
        /// </summary>
        private void Delete()
        {
            try
            {
                // With rows but none ticked, the controller is still called with an empty id list.
                if (grid_PostConfide.Rows.Count <= 0) return;
                var i = 0;
                var ids = new List<long>();
                for (var row = 0; row < grid_PostConfide.Rows.Count; row++)
                {
                    var isChecked = ((CheckBox)grid_PostConfide.Rows[row].FindControl("chkselect")).Checked;

                    if (!isChecked) continue;
                    var sId = ((Label)grid_PostConfide.Rows[row].FindControl("lblId")).Text;
                    ids.Add(Convert.ToInt32(sId));
                }

                if (_storyController.Delete(ids, Convert.ToInt32(ddlLanguage.SelectedValue)))
                {
                    var lStories = (List<RelaxStoryDataContract>)_cache["News"];
                    if (lStories.Any())
                    {
                        foreach (var id in ids)
                        {
                            var itemstory =
                                lStories.FirstOrDefault(
                                    p => p.Id == id && p.Languagecode == Convert.ToInt32(ddlLanguage.SelectedValue));
                            if (itemstory != null)
                            {
                                Utilities.DeleteFile(Server.MapPath("~/" + itemstory.Image));
                                lStories.Remove(itemstory);
                            }
                            // i counts every ticked id once the cache holds any story, whether or
                            // not a matching entry was found.
                            i = i + 1;
                        }
                    }
                    if (i != 0)
                    {
                        Message("Có " + i + "bản ghi được Xóa Thành Công");
                    }
                    else
                    {
                        Message("Không có bản ghi nào được xóa !");
                    }
                    // Re-setting the list renews the 27-hour expiry.
                    _cache.Set("News", lStories, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    LoadData();
                }
            }
            catch
            {
                //ignored
            }
        }
        #endregion
        /// <summary>
        /// Loads the stories into the cache if needed, then binds the grid to those matching the
        /// selected language, the login of the selected staff member, and the selected category.
        /// </summary>
        public void LoadData()
        {
            #region ==== Cms_Story ====
            // Clearing DataSourceID lets the grid bind to the DataSource assigned below.
            grid_PostConfide.DataSourceID = null;
            if (_cache["News"] == null)
            {
                var lStoryDataContracts = _storyController.GetStoryDataContract();

                if (lStoryDataContracts.Any())
                {
                    var policy = new CacheItemPolicy()
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                    };
                    _cache.Set("News", lStoryDataContracts.ToList(), policy);
                }
            }


            #endregion
            var userId = (long)0;
            // The "Staff" key is never set by this page. When it is absent, every call queries all
            // logins.
            var lUserClients = (List<RelaxLoginsDataContract>)_cache["Staff"] ?? _loginController.GetAllUser().ToList();

            if (lUserClients != null)
            {
                // The dropdown holds a staff Id, but stories store a login Id in UserBrower. If no
                // login matches, userId stays 0, and only stories with UserBrower 0 are shown.
                var lUserClient = lUserClients.FirstOrDefault(p => p.StaffId == Convert.ToInt32(ddlStaff.SelectedValue));

                if (lUserClient != null)
                {
                    userId = lUserClient.Id;
                }
            }
            var lStories = (List<RelaxStoryDataContract>)_cache["News"];

            if (lStories != null)
            {
                // An empty category selection is treated as "0". For example, language 1, staff 3
                // with login 17, and category 8 keep only rows with Languagecode 1, UserBrower 17
                // and CategoryId 8.
                var lstory = from c in lStories
                             where c.Languagecode == Convert.ToInt32(ddlLanguage.SelectedValue) && c.UserBrower == userId && c.CategoryId == Convert.ToInt32(string.IsNullOrEmpty(ddlCategory1.SelectedValue) ? "0" : ddlCategory1.SelectedValue)
                             select new
                             {
                                 c.Active,
                                 c.Decription,
                                 c.Id,
                                 c.Keyword,
                                 c.Languagecode,
                                 c.Name,
                                 c.Priority,
                                 c.Tag,
                                 c.Image,
                                 c.Date,
                                 c.UserBrower
                             };


                // Newest stories, by highest Id, come first.
                grid_PostConfide.DataSource = lstory.Distinct().OrderByDescending(o => o.Id).ToList();

            }
            grid_PostConfide.DataBind();
        }
        private void Message(string str)
        {
            // The text is written into the response inside an inline alert script, so it appears
            // when the browser loads the page.
            Response.Write("<script>alert('" + str + "');</script>");
        }

    }
}
