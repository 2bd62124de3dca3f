/*
 * Implements an admin page for reviewing, editing and deleting stories, filtered by a chosen staff
 * member, language and category. Page_Load checks the session role, then fills shared caches with
 * languages (ASP.NET Cache) and staff, logins, menus, categories and stories
 * (MemoryCache.Default). LoadData rebuilds the grid from the cached "News" list. Grid row commands
 * put the selected story's id and language code into session-backed properties, which later Save
 * and delete calls read. Every edit or delete writes to the store through StoryController first,
 * and only on success patches the cached "News" list and re-caches it for another 27 hours.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using www.Controllers;
using System.Runtime.Caching;
using Controllerss;
using www.Controllerss;
using System.Net.Mail;
using System.Web.UI.WebControls;

namespace www.Admin
{
	public partial class PostConfideAdmin : System.Web.UI.Page
	{
        readonly ObjectCache _cache = MemoryCache.Default;
        readonly LanguageController _languageController = new LanguageController();
        readonly StaffController _staffController = new StaffController();
        readonly LoginController _loginController = new LoginController();
        readonly MenuMemberController _menuMemberController = new MenuMemberController();
        readonly MenuController _menuController = new MenuController();
        readonly CategoryController _categoryController = new CategoryController();
        readonly StoryController _storyController = new StoryController();
		/// <summary>
		/// Kept in Session rather than a field because the page object is rebuilt on every
		/// postback; the key prefix keeps it apart from other pages' values, and a missing entry
		/// converts to 0.
		/// </summary>
		private long _id { get { return Convert.ToInt64(Session["PostConfideAdmin._id"]); } set { Session["PostConfideAdmin._id"] = value; } }
        /// <summary>
        /// Session-backed like _id; set together with it from a grid row command and cleared by
        /// Back, so both describe the same cached story.
        /// </summary>
        private int iLanguageCode { get { return Convert.ToInt32(Session["PostConfideAdmin.iLanguageCode"]); } set { Session["PostConfideAdmin.iLanguageCode"] = value; } }
		#region UI events

		/// <summary>
		/// Runs on every request: role check first, then cache warm-up, and only on the first GET
		/// are the dropdowns and grid filled; postbacks keep their control state.
		/// </summary>
		protected void Page_Load(object sender, EventArgs e)
		{
            // Only the Admin and Staff roles pass; a missing session role converts to 0 and fails
            // the check.
            if (Convert.ToInt32(Session["role"]) != (int)Core.StaffRoleEnum.Admin && Convert.ToInt32(Session["role"]) != (int)Core.StaffRoleEnum.Staff)
            {
                Message("Bạn không đủ quyền để thực hiện chức năng này.");
                Response.Redirect("Default.aspx");
            }
            // An empty language list is never cached, so the store is queried again on every load
            // until it returns rows.
            if (Cache["Language"] == null)
            {
                var lLanguageDataContracts = _languageController.GetLanguageDataContracts();
                if (lLanguageDataContracts.Any())
                {
                    // DateTime.MaxValue is the no-absolute-expiration value, so only the 30-day
                    // sliding window applies and each read extends it.
                    Cache.Insert("Language", lLanguageDataContracts.ToList(), null, DateTime.MaxValue, TimeSpan.FromDays(30));
                }
            }
            // "Employee" holds staff records for the staff dropdown, while "Staff" below holds
            // login records that map a staff id to a login id.
            if (_cache["Employee"] == null)
            {
                var staffDataContracts = _staffController.GetStaffDataContracts();
                if (staffDataContracts.Any())
                {
                    var policy = new CacheItemPolicy
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                    };
                    _cache.Set("Employee", staffDataContracts.ToList(), policy);
                }
            }
            if (_cache["Staff"] == null)
            {
                var lLoginsDataContracts = _loginController.GetAllUser();
                if (lLoginsDataContracts.Any())
                {
                    var policy = new CacheItemPolicy
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                    };
                    _cache.Set("Staff", lLoginsDataContracts.ToList(), policy);
                }
            }
			if (!IsPostBack)
			{
                // Only languages of the page type feed ddlLanguage, whose value is later compared
                // with each story's Languagecode.
                var lLanguageDataContracts = (List<Core.Contract.DataContract.RelaxLanguageDataContract>)Cache["Language"];
                if (lLanguageDataContracts != null)
                {
                    var language =
                        lLanguageDataContracts.Where(l => l.Type == (int) Core.LanguageTypeEnum.PageType);
                    Addlist(language);
                }
                // Order matters: LoadCategory reads ddlStaff's selection, and LoadData reads all
                // three dropdowns.
                LoadStaff();
                LoadCategory();
                LoadData();
			}
		}
        
		#endregion

		#region Control events

		/// <summary>
		/// A different staff member can reach different categories, so the category lists are
		/// rebuilt.
		/// </summary>
		protected void ddlStaff_SelectedIndexChanged(object sender, EventArgs e)
		{
            LoadCategory();
		}
		protected void ddlgroups_SelectedIndexChanged(object sender, EventArgs e)
		{
			LoadData();
		}
		protected void lbtback_Click(object sender, EventArgs e)
		{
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
        /// <summary>
        /// Uses the stored _id and iLanguageCode, so it acts on the story opened with cmd_Detail.
        /// </summary>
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

		/// <summary>
		/// The grid is rebound from the cache because it has no data source control to page it.
		/// </summary>
		protected void grid_PostConfide_PageIndexChanging(object sender, System.Web.UI.WebControls.GridViewPageEventArgs e)
		{
			try
			{
				grid_PostConfide.PageIndex = e.NewPageIndex;
				LoadData();
			}
			catch (Exception) { }
		}
		/// <summary>
		/// The command argument has the form "id_languageCode"; for example "42_2" sets _id to 42
		/// and iLanguageCode to 2, and an argument without an underscore is ignored.
		/// </summary>
		protected void grid_PostConfide_RowCommand(object sender, GridViewCommandEventArgs e)
		{
			try
			{
				var arg = e.CommandArgument.ToString().Split('_');
				if (arg.Length <= 1)
					return;
				_id = Convert.ToInt32(arg[0]);
                iLanguageCode = Convert.ToInt32(arg[1]);

                // The row is looked up in the cached "News" list, not the store, so a cache miss
                // here does nothing.
                var lList = (List<global::Core.Contract.DataContract.RelaxStoryDataContract>)_cache["News"];
                if (lList == null)
                    return;
                var item = lList.FirstOrDefault(p => p.Id == _id &&  p.Languagecode == iLanguageCode);
                if (item == null)
                    return;
				if (e.CommandName == "cmd_Detail")
				{
					txtname.Value = item.Name;
                    txtdecription.Value = item.Decription;
                    txtKeyword.Value = item.Keyword;
                    txtord.Value = item.Priority.ToString();
                    chkactive.Checked = (item.Active == (int)Core.StaffActiveEnum.Active);
                    ddlCategory.Value = item.CategoryId.ToString();
                    // Detail is stored HTML-encoded by Save, so it is decoded before going back
                    // into the editor.
                    txtDetail.Value = HttpUtility.HtmlDecode(item.Detail);
                    pncontrols.Visible = true;
					pnviews.Visible = false;
				}
                else if (e.CommandName == "cmd_delete")
                {
                    // The store delete runs before the image file and cache entry are removed;
                    // DeleteLanguage skips the call when _id or the code is not positive.
                    DeleteLanguage(iLanguageCode);
                    www.Controllers.Utilities.DeleteFile(Server.MapPath("~/"+item.Image));
                    lList.Remove(item);
                    // Re-setting the same list gives it a fresh 27-hour expiration.
                    _cache.Set("News", lList, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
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
        /// <summary>
        /// Fills the "StaffMenu", "Menu" and "Category" caches on demand; unlike the first two,
        /// "Category" is cached even when the store returns no rows.
        /// </summary>
        private void LoadStaffMenu()
        {
            if (_cache["StaffMenu"] == null)
            {
                var lMenuMemberDataContracts = _menuMemberController.GetMenuMemberDataContracts();
                if (lMenuMemberDataContracts.Any())
                {
                    var policy = new CacheItemPolicy
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                    };
                    _cache.Set("StaffMenu", lMenuMemberDataContracts.ToList(), policy);
                }
            }
            if (_cache["Menu"] == null)
            {
                var lMenuDataContracts = _menuController.GetMenuDataContracts();
                if (lMenuDataContracts.Any())
                {
                    var policy = new CacheItemPolicy
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                    };
                    _cache.Set("Menu", lMenuDataContracts.ToList(), policy);
                }
            }
            if (_cache["Category"] == null)
            {
                var lCategoryDataContracts = _categoryController.GetCategoryDataContracts();
                var policy = new CacheItemPolicy
                {
                    AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                };
                _cache.Set("Category", lCategoryDataContracts.ToList(), policy);
            }
        }
        /// <summary>
        /// Builds both category dropdowns from the active Vietnamese categories that have an active
        /// Vietnamese menu assigned to the selected staff member's login.
        /// </summary>
        private void LoadCategory()
        {
            LoadStaffMenu();
            var staffMenus = (List<global::Core.Contract.DataContract.RelaxMenuMemberDataContract>)_cache["StaffMenu"];
            var menus = (List<global::Core.Contract.DataContract.RelaxMenuDataContract>)_cache["Menu"];
            var categories = (List<global::Core.Contract.DataContract.RelaxCategoryDataContract>)_cache["Category"];
            var logins = (List<global::Core.Contract.DataContract.RelaxLoginsDataContract>) _cache["Staff"];
            // Any missing cache entry leaves both category dropdowns as they were.
            if (menus == null)
                return;
            if (staffMenus == null)
                return;
            if (categories == null)
                return;
            if (logins == null)
                return;

            // ddlStaff holds staff ids, which are mapped to the login id that menu memberships
            // use.
            var user = logins.FirstOrDefault(p => p.StaffId == Convert.ToInt32(ddlStaff.SelectedValue));
            if (user == null)
                return;
            var userId = user.Id;
            // The first join pairs each category with its menus by CategoryId, and the second
            // keeps only menus linked to this login, so a category reached through two menus
            // appears twice.
            var list =
                categories.Where(p => p.Languagecode == (int) Core.LanguageTypeEnum.Vietnamese
                                   && p.Active == (int) Core.StaffActiveEnum.Active)
                          .Join(menus.Where(p => p.Languagecode == (int) Core.LanguageTypeEnum.Vietnamese
                                              && p.Active == (int) Core.StaffActiveEnum.Active), c => c.Id, m => m.CategoryId, (c, m) => new {c, m})
                          .Join(staffMenus.Where(p => p.MemberId == userId && p.Active == (int) Core.StaffActiveEnum.Active),
                                a => a.m.Id, s => s.MenuId, (a, s) => new {a.c.Id, a.c.Name, a.c.Type})
                          .ToList();
            // Iterates a copy so the list can be changed inside the loop; for ids [5, 5, 7] both
            // 5s are removed and the first is appended, giving [7, 5], and the later 5 then finds
            // one match and is skipped.
            var result = list.ToList();
            foreach (var item in result)
            {
                var items = list.Where(p => p.Id == item.Id).ToList();
                if (items.Count > 1)
                {
                    var it = items.FirstOrDefault();
                    foreach (var i in items)
                    {
                        list.Remove(i);
                    }
                    list.Add(it);
                }
            }
            ddlCategory1.Items.Clear();
            ddlCategory.Items.Clear();
            ddlCategory1.Items.Add(new ListItem("---Chọn---", "0"));
            ddlCategory.Items.Add(new ListItem("---Chọn---", "0"));

            // Categories of the Root type become top-level entries; a category's Type holds its
            // parent's id, which is how children are found below.
            var root = list.Where(p => p.Type == (long)Core.CategoryTypeEnum.Root).ToList();
            if (root.Any())
            {
                foreach (var item in root)
                {
                        ddlCategory1.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                        ddlCategory.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                        // Children are taken from all Vietnamese categories without the active or
                        // menu filter, and only one level deep.
                        var newChildCategories = categories.Where(p => p.Type == item.Id && p.Languagecode == (int)Core.LanguageTypeEnum.Vietnamese).ToList();
                        if (newChildCategories.Any())
                        {
                             foreach (var id in newChildCategories)
                             {
                                 ddlCategory1.Items.Add(new ListItem("--" + id.Name, id.Id.ToString()));
                                 ddlCategory.Items.Add(new ListItem("--" + id.Name, id.Id.ToString()));
                             }
                        }
                    
                }
            }
            else
            {
                // With no root categories among the results, the list is shown flat.
                foreach (var item in list)
                {
                    ddlCategory1.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                    ddlCategory.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                }
            }
        }
        /// <summary>
        /// The "0" placeholder stays first, so with no cached staff only the placeholder is
        /// offered.
        /// </summary>
        private void LoadStaff()
        {
            var employee = (List<global::Core.Contract.DataContract.RelaxStaffDataContract>)_cache["Employee"];
            ddlStaff.Items.Clear();
            ddlStaff.Items.Add(new ListItem("---Chọn---", "0"));
            if (employee != null)
            {
                foreach (var staff in employee)
                {
                    ddlStaff.Items.Add(new ListItem(staff.Name, staff.Id.ToString()));
                }
            }
        }
        /// <summary>
        /// Both ddlLanguage values and the "0" placeholder are compared with story language codes
        /// in LoadData.
        /// </summary>
        private void Addlist(IEnumerable<Core.Contract.DataContract.RelaxLanguageDataContract> lLanguageDataContracts)
        {
            ddlLanguage.Items.Clear();
            ddlLanguage.Items.Add(new ListItem("---Chọn---", "0"));
            foreach (var m in lLanguageDataContracts)
            {
                var it = new ListItem(m.Name, m.Id.ToString());
                ddlLanguage.Items.Add(it);
            }
        }
        /// <summary>
        /// Updates the story opened with cmd_Detail; every field is required, and a category value
        /// of 0 means the placeholder is still selected.
        /// </summary>
        private void Save()
		{
			try
			{
				if (string.IsNullOrEmpty(txtname.Value) || 
				    string.IsNullOrEmpty(txtord.Value) 
				    || string.IsNullOrEmpty(ddlCategory.Value) 
				    || string.IsNullOrEmpty(txtdecription.Value) 
				    || string.IsNullOrEmpty(txtDetail.Value) 
				    || string.IsNullOrEmpty(txtKeyword.Value))
				{
					Message("Bạn phải nhập đầy đủ thông tin gợi ý trên");
					return;
				}
                if (Convert.ToInt32(ddlCategory.Value) <= 0)
                {
                    	Message("Bạn phải chọn Danh mục.");
                    	return;            
                }						
				// Read before the file check because the existing story supplies the unchanged
				// fields below.
				var lList = (List<global::Core.Contract.DataContract.RelaxStoryDataContract>)_cache["News"];
				var chkActive = chkactive.Checked ? 1 : 0;
                var srcImages = "Images/News/";
				var fileInput = fuUpload.PostedFile;
				if (fileInput != null)
				{
					var fileName = Path.GetFileName(fileInput.FileName);
					var storys = new List<global::Core.Contract.DataContract.RelaxStoryDataContract>();
					if (lList == null)
                        return;
			        // The existing story is found by _id with the Vietnamese code, while the
			        // update is written with iLanguageCode.
			        var item = lList.FirstOrDefault(p => p.Id == _id && p.Languagecode == (int)Core.LanguageTypeEnum.Vietnamese);
			        if (item == null)
				        return;
			        string old = item.Image;
					// With no new file the current image path is kept, so an edit need not
					// re-upload.
					if (string.IsNullOrEmpty(fileName))
                        srcImages = item.Image;
                    else
                    {
                        // The check uses only the file-name extension through MimeMapping; the
                        // contents are not inspected.
                        if (!MimeMapping.GetMimeMapping(fileName).StartsWith("image/", StringComparison.OrdinalIgnoreCase))
                        {
                            Message("Bạn phải chọn ảnh !");
                            return;
                        }
                        // Stored under a name of its own (as PostConfide does), so no other story's image is overwritten.
                        srcImages += Convert.ToString(Session["StaffId"]) + "_" + DateTime.Now.Year + "_" + DateTime.Now.Month + "_" + DateTime.Now.Day + "_" + DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second + "_" + DateTime.Now.Ticks + Path.GetExtension(fileName);
                    }
					// Author, date, view and report counts are copied from the cached story so an
					// edit keeps them.
					var story = new global::Core.Contract.DataContract.RelaxStoryDataContract
					{
						Id = _id,
						Active = chkActive,
						Priority = string.IsNullOrEmpty(txtord.Value) ? 0 : Convert.ToInt32(txtord.Value),
						Keyword = txtKeyword.Value,
						Name = txtname.Value,
						Tag = txtname.Value.Replace("'", "").Replace(".", "").Replace(' ', '-'),
						Decription = txtdecription.Value,
						Languagecode = iLanguageCode,
						Detail = HttpUtility.HtmlEncode(txtDetail.Value),
						IsDefault = (int)Core.StoryIdDefaultEnum.IdDefault,
						Image = srcImages,
						CategoryId = Convert.ToInt32(ddlCategory.Value),
						Userid = item.Userid,
						Date = item.Date,
						View = item.View,
						Report = item.Report,
                        UserBrower = item.UserBrower
					};
					storys.Add(story);
					if (_storyController.Update(storys))
					{
						// The old file is deleted and the new one written only after the store
						// update succeeds, so a failed update leaves the current image in place.
						if (!string.IsNullOrEmpty(fileName))
						{
                            Controllers.Utilities.DeleteFile(Server.MapPath("~/" + old));   
                            fileInput.SaveAs(Server.MapPath("~/" + srcImages));
						}
						// Patches the cached entry in place when found, otherwise appends the new
						// record, so the grid shows the edit without a reload from the store.
						foreach (var newItem in storys)
						{
							var lStoryDataContract = lList.FirstOrDefault(p => p.Id == newItem.Id && p.Languagecode == newItem.Languagecode);
							if (lStoryDataContract != null)
							{
                                lStoryDataContract.Name = newItem.Name;
                                lStoryDataContract.Tag = newItem.Tag;
                                lStoryDataContract.Priority = storys[0].Priority;
                                lStoryDataContract.Keyword = newItem.Keyword;
                                lStoryDataContract.Decription = newItem.Decription;
                                lStoryDataContract.Active = storys[0].Active;
                                lStoryDataContract.Image = storys[0].Image;
                                lStoryDataContract.Detail = newItem.Detail;
                                lStoryDataContract.Userid = storys[0].Userid;
                                lStoryDataContract.IsDefault = storys[0].IsDefault;
                                lStoryDataContract.CategoryId = storys[0].CategoryId;
                                lStoryDataContract.UserBrower = storys[0].UserBrower;
                                lStoryDataContract.Date = storys[0].Date;
                                lStoryDataContract.View = storys[0].View;
                                lStoryDataContract.Report = newItem.Report;
							}
							else
							{
                                newItem.Priority = storys[0].Priority;
                                newItem.Active = storys[0].Active;
                                newItem.Image = storys[0].Image;
                                newItem.Userid = storys[0].Userid;
                                newItem.IsDefault = storys[0].IsDefault;
                                newItem.CategoryId = storys[0].CategoryId;
                                newItem.UserBrower = storys[0].UserBrower;
                                newItem.Date = storys[0].Date;
                                newItem.View = storys[0].View;
                                lList.Add(newItem);
							}
						}
						// The whole list is set again so the 27-hour expiration restarts.
						_cache.Set("News", lList, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
						Message("Sửa Thành Công !");
						LoadData();
						_id = 0;
						pncontrols.Visible = false;
						pnviews.Visible = true;
					}
				}
				else
				{
					Message("Bạn phải chọn ảnh !");
				}
			}
			catch (Exception ex)
			{
				// Any exception is shown to the user as an alert rather than swallowed as in the
				// event handlers.
				Message(ex.Message);
			}
		}
		/// <summary>
		/// Clearing _id and iLanguageCode stops a later save or delete from acting on the
		/// previously opened story.
		/// </summary>
		private void Back()
		{
			pnviews.Visible = true;
			pncontrols.Visible = false;
			_id = 0;
            iLanguageCode = 0;
			LoadData();
		}
        private void DeleteLanguage(int iLanguagecode)
        {
            if (iLanguagecode <= 0)
                return;
            if (_id > 0)
            {
                _storyController.Delete(new List<long> { _id }, iLanguagecode);
            }
        }
        /// <summary>
        /// Deletes the checked grid rows in the language chosen in ddlLanguage, reading each id
        /// from the row's lblId label.
        /// </summary>
        private void Delete()
		{
			try
			{
			    if (grid_PostConfide.Rows.Count <= 0)
			        return;
			    var count = 0;
			    var ids = new List<long>();
			    for (int i = 0; i < grid_PostConfide.Rows.Count; i++)
			    {
			        bool isCheck = ((System.Web.UI.WebControls.CheckBox)grid_PostConfide.Rows[i].FindControl("chkselect")).Checked;
			        if (isCheck)
			        {
			            string idStr = ((System.Web.UI.WebControls.Label)grid_PostConfide.Rows[i].FindControl("lblId")).Text;
			            ids.Add(Convert.ToInt32(idStr));
			        }
			    }
			    // Cache and image files are touched only when the store delete returns true.
			    if (_storyController.Delete(ids, Convert.ToInt32(ddlLanguage.SelectedValue)))
			    {
			        var lList = (List<global::Core.Contract.DataContract.RelaxStoryDataContract>) _cache["News"];
			        if (lList.Any())
			        {
			            foreach (var id in ids)
			            {
			                var code = Convert.ToInt32(ddlLanguage.SelectedValue);
			                global::Core.Contract.DataContract.RelaxStoryDataContract item = lList.FirstOrDefault(p => p.Id == id && p.Languagecode == code);
			                if (item != null)
			                {
                                www.Controllers.Utilities.DeleteFile(Server.MapPath("~/" + item.Image));
			                    lList.Remove(item);
			                }
			                // The count grows once per checked id, whether or not a matching entry
			                // was found in the cache.
			                count ++;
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
			        _cache.Set("News", lList, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
			        LoadData();
			    }
			}
			catch
			{
				
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Warms the "News" cache if needed, then binds the grid to stories matching the selected
		/// language, the selected staff member's login and the selected ddlCategory1 value.
		/// </summary>
		public void LoadData()
		{
            // DataSourceID is cleared because a GridView cannot have both DataSourceID and
            // DataSource set.
            grid_PostConfide.DataSourceID = null;
            if (_cache["News"] == null)
            {
                var lStoryDataContracts = _storyController.GetStoryDataContract();
                if (lStoryDataContracts.Any())
                {
                    var policy = new CacheItemPolicy
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                    };
                    _cache.Set("News", lStoryDataContracts.ToList(), policy);
                }
            }
            // Stays 0 when no staff or login is matched, so only stories whose Userid is 0 are
            // listed.
            long userId = 0;
            var lLogins = (List<global::Core.Contract.DataContract.RelaxLoginsDataContract>)_cache["Staff"];
            if (lLogins != null)
            {
                global::Core.Contract.DataContract.RelaxLoginsDataContract logins =
                    lLogins.FirstOrDefault(p => p.StaffId == Convert.ToInt32(ddlStaff.SelectedValue));
                if (logins != null)
                {
                    userId = logins.Id;
                }
            }
            var lStory = (List<global::Core.Contract.DataContract.RelaxStoryDataContract>)_cache["News"];
            if (lStory != null)
            {
                // Distinct on the anonymous projection compares all its property values, so rows
                // that differ only in omitted fields such as Detail are merged.
                var list = lStory.Where(
                    p => { return (p.Languagecode == Convert.ToInt32(ddlLanguage.SelectedValue) && p.Userid == userId && p.CategoryId == Convert.ToInt32(string.IsNullOrEmpty(ddlCategory1.SelectedValue) ? "0" : ddlCategory1.SelectedValue));})
                     .
                    Select(c => new { c.Active, c.Decription, c.Id, c.Keyword, c.Languagecode, c.Name, c.Priority, c.Tag, c.Image, c.Date, c.Userid }).
                    Distinct();
                grid_PostConfide.DataSource = list.ToList();
                
            }
            // Binds even when the cache is empty, which then renders the grid from its existing
            // data source.
            grid_PostConfide.DataBind();
		}
        private void Message(string str)
		{
			// JavaScriptStringEncode escapes quotes and backslashes so the text stays inside the
			// alert's quoted argument.
			Response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(str) + "');</script>");
		}
		#endregion
	}
}
