/*
 * Admin page where a staff member lists, creates, edits, activates and deletes photo posts. Each
 * post is stored as one row per language: code 1 is the main record and other codes are
 * translations sharing its Id. Reference data (languages, staff, menus, categories, photos) is
 * loaded from the controllers into the ASP.NET page cache or the shared MemoryCache with absolute
 * expirations. The grid reads photos only from the "Photo" entry, which every write path patches
 * in place after the controller call. Form state that must survive postbacks sits in Session keys
 * prefixed "PostPhoto.": the insert flag, the edited id, the working translation list and the
 * translation-overwrite flag. A typical flow is: a grid command or the insert button fills the
 * form and sets that state, the language tab adds rows to the session list, and Save sends the
 * main record plus translations to the controller in one call, then refreshes the cache and grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Runtime.Caching;
using System.Web;
using AjaxControlToolkit;
using System.IO;
using www.Core.Contract.DataContract;
using www.Controllers;
using Core.Contract.DataContract;
using Controllerss;
using www.Controllerss;

namespace www.Admin
{
    public partial class PostPhoto : System.Web.UI.Page
    {
        /// <summary>
        /// True while the form creates a new photo, false while it edits _id. Convert.ToBoolean on
        /// a missing session value returns false, so a fresh session starts in edit mode until the
        /// insert button sets this.
        /// </summary>
        private bool _insert { get { return Convert.ToBoolean(Session["PostPhoto._insert"]); } set { Session["PostPhoto._insert"] = value; } }
        /// <summary>
        /// Id of the photo on the form. 0 means no stored photo, which DeleteLanguage and
        /// InsertLanguageCode treat as "translations exist only in the session list". A missing
        /// session value reads as 0.
        /// </summary>
        private int _id { get { return Convert.ToInt32(Session["PostPhoto._id"]); } set { Session["PostPhoto._id"] = value; } }
        /// <summary>
        /// MemoryCache.Default is one instance per application, so the "Photo", "Employee",
        /// "StaffMenu", "Menu" and "Category" lists are shared by every admin. Changes made to
        /// those list objects are seen by all requests at once.
        /// </summary>
        private readonly ObjectCache _cache = MemoryCache.Default;
        /// <summary>
        /// Controllers are created with each page instance, so every request gets its own set.
        /// </summary>
        private readonly LanguageController _languageController = new LanguageController();
        private readonly StaffController _staffController = new StaffController();
        private readonly MenuMemberController _menuMemberController = new MenuMemberController();
        private readonly MenuController _menuController = new MenuController();
        private readonly CategoryController _categoryController = new CategoryController();
        private readonly PhotoController _photoController = new PhotoController();
        private XMLClass _xmlClass = new XMLClass();
        /// <summary>
        /// Working list of non-main-language rows for the photo on the form. Null means not loaded
        /// yet or cleared. InsertLanguageCode and DeleteLanguage edit it, and Save appends it after
        /// the main record.
        /// </summary>
        private List<RelaxPhotoDataContract> _lTranslations { get { return (List<RelaxPhotoDataContract>)Session["PostPhoto._lTranslations"]; } set { Session["PostPhoto._lTranslations"] = value; } }
        /// <summary>
        /// Set when a translation row's edit command loads that row into the language tab. While
        /// true, InsertLanguageCode overwrites the existing row for the chosen language instead of
        /// rejecting it as a duplicate. btnThemValue_Click clears it after each add.
        /// </summary>
        private bool _insertNew { get { return Convert.ToBoolean(Session["PostPhoto._insertNew"]); } set { Session["PostPhoto._insertNew"] = value; } }

        /// <summary>
        /// Refreshes the language and staff caches on every request, but fills the dropdowns and
        /// grid only on the first load. On postbacks the controls keep their items through view
        /// state, and the event handlers rebind the grid themselves.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The language list goes into the page's Cache with a 30-day sliding expiration.
            // DateTime.MaxValue is the "no absolute expiration" value that Cache.Insert requires
            // whenever a sliding expiration is given.
            if (Cache["Language"] == null)
            {
                var lLanguageDataContracts = _languageController.GetLanguageDataContracts();
                // An empty result is not cached, so the next request queries the controller again.
                if (lLanguageDataContracts.Any())
                {
                    Cache.Insert("Language", lLanguageDataContracts.ToList(), null, DateTime.MaxValue,
                                 TimeSpan.FromDays(30));
                }
            }

            // The staff list is kept for 27 hours. grid_PostConfide_RowDataBound uses it to turn a
            // row's user id into a name.
            if (_cache["Employee"] == null)
            {
                var lStaffDataContracts = _staffController.GetStaffDataContracts();
                if (lStaffDataContracts.Any())
                {
                    var policy = new CacheItemPolicy
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                    };

                    _cache.Set("Employee", lStaffDataContracts.ToList(), policy);
                }
            }

            if (!IsPostBack)
            {
                // Language 1 is left out because the main form edits it, and only entries with
                // Type 1 are offered as translation targets.
                if (Cache["Language"] != null)
                {
                    var lLanguageDataContracts =
                        ((List<RelaxLanguageDataContract>)(Cache["Language"])).Where(l => l.Id != 1 && l.Type == 1);
                    Addlist(lLanguageDataContracts);
                }

                // LoadCategory must run before LoadData, because LoadData filters by
                // ddlCategory1's selected value. On first load the "0" placeholder is selected, so
                // only photos with CategoryId 0 match until a category is picked.
                LoadCategory();
                
                LoadData();
            }
        }

        /// <summary>
        /// The category filter changed, so the grid is rebound with the new selected value.
        /// </summary>
        protected void ddlgroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadData();
        }

        /// <summary>
        /// Opens an empty form and resets the session state. Save then takes the insert branch, and
        /// no translations from a previously opened photo carry over.
        /// </summary>
        protected void lbtinsert_Click(object sender, EventArgs e)
        {
            pnviews.Visible = false;
            pncontrols.Visible = true;
            Donew();

            _insert = true;
            _id = 0;
            _lTranslations = null;

            // Empties the translation grid so it matches the cleared _lTranslations.
            grvNgonngu.DataSource = null;
            grvNgonngu.DataBind();
        }

        protected void lbtback_Click(object sender, EventArgs e)
        {
            try
            {
                // Back returns to the list and clears all session state for the form.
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

        /// <summary>
        /// The grid's data source is not kept between requests, so after changing the page index
        /// the data has to be bound again.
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

        /// <summary>
        /// Handles commands from the photo list. CommandArgument carries the photo id, which is
        /// written to _id before the lookup, so _id holds the clicked id even when the method
        /// returns early. Only the main-language row from the cached list is used; if the cache or
        /// the row is missing, nothing happens.
        /// </summary>
        protected void grid_PostConfide_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            try
            {
                _id = Convert.ToInt32(e.CommandArgument);
                var lPhotos = (List<RelaxPhotoDataContract>)(_cache["Photo"]);

                if (lPhotos == null)
                {
                    return;
                }
                var photo = lPhotos.FirstOrDefault(p => p.Id == _id && p.Languagecode == 1);

                if (photo == null)
                {
                    return;
                }
                switch (e.CommandName)
                {
                    case "cmd_edit":
                        #region Edit

                        // Edit command: copies the main record into the main form fields.
                        txtname.Value = photo.Name;
                        txtord.Value = photo.Priority.ToString();


                        chkactive.Checked = (photo.Active == 1);
                        ddlCategory.Value = photo.CategoryId.ToString();
                        // Save stores Detail HTML-encoded, so it is decoded before going back into
                        // the editor.
                        txtDetail.Value = HttpUtility.HtmlDecode(photo.Detail);

                        // The radio buttons are derived from the data: single when an image path
                        // exists, multi when the detail text is non-empty.
                        radSingleSelect.Checked = (!string.IsNullOrEmpty(photo.Image));
                        radMultiSelect.Checked = (!string.IsNullOrEmpty(txtDetail.Value));

                        selectSingle.Visible = (radSingleSelect.Checked);
                        selectMulti.Visible = (radMultiSelect.Checked);

                        // Copies, so that edits not yet saved stay out of the cached list.
                        var translations = lPhotos.Where(p => p.Id == _id && p.Languagecode != 1).Select(Controllers.Utilities.Copy).ToList();
                        // Held in Session so that additions and deletions on the language tab
                        // build up across postbacks until Save.
                        _lTranslations = translations;

                        // Projects each row into the columns the translation grid binds.
                        var query = (from c in translations
                                     select new
                                     {
                                         Active = c.Active,
                                         Id = c.Id,
                                         Languagecode = c.Languagecode,
                                         Name = c.Name,
                                         Priority = c.Priority,
                                         Tag = c.Tag,
                                         Image = c.Image,
                                         Detail = c.Detail,
                                         Userid = c.Userid
                                     });
                        grvNgonngu.DataSource = query.ToList();
                        grvNgonngu.DataBind();

                        pncontrols.Visible = true;
                        pnviews.Visible = false;
                        // Makes Save take the edit branch for this _id.
                        _insert = false;
                        #endregion
                        break;
                    case "cmd_delete":
                        #region
                        // Language code 1 makes the controller delete the main row for _id.
                        // DeleteLanguage also rebinds the translation grid from the session list.
                        DeleteLanguage(1);
                        // Removes the row from the shared cached list. Set stores the same list
                        // again with a new one-hour expiration.
                        lPhotos.Remove(photo);
                        _cache.Set("Photo", lPhotos, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(1) });
                        LoadData();
                        Message("Xóa Thành Công");
                        _id = 0;
                        _lTranslations = null;
                        #endregion
                    break;
                    case "cmd_active":
                        {
                            // Flips the flag: Active 1 becomes 0, and 0 or any other value becomes
                            // 1. The object changed is the cached row itself, so the cache
                            // reflects it before Set runs.
                            photo.Active = (photo.Active == 1) ? 0 : 1;
                            _photoController.Update(new List<RelaxPhotoDataContract>() { photo });
                            _cache.Set("Photo", lPhotos, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(1) });
                            LoadData();
                            Message("Cập nhật Thành Công");

                            _id = 0;
                            _lTranslations = null;
                        }
                        break;
                    case "cmd_Detail":
                        {
                            // FormView needs an enumerable source, so the single row is wrapped in
                            // a one-item list and projected to the fields the template binds.
                            frmDetail.DataSource = (from c in new List<RelaxPhotoDataContract>() { photo }
                                                    select new
                                                    {
                                                        Active = c.Active,
                                                        CategoryId = c.CategoryId,
                                                        CategoryName = c.CategoryName,
                                                        Date = c.Date,
                                                        Detail = c.Detail,
                                                        Id = c.Id,
                                                        Image = c.Image,
                                                        IsDefault = c.IsDefault,
                                                        Languagecode = c.Languagecode,
                                                        Name = c.Name,
                                                        Priority = c.Priority,
                                                        Report = c.Report,
                                                        Tag = c.Tag,
                                                        Type = c.Type,
                                                        UserBrower = c.UserBrower,
                                                        UserName = c.UserName,
                                                        Userid = c.Userid
                                                    }).ToList();
                            frmDetail.DataBind();

                            pnDetail.Visible = true;
                            pnviews.Visible = false;
                            pncontrols.Visible = false;
                        }
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Commands from the translation grid carry the language code as CommandArgument.
        /// </summary>
        protected void grvNgonngu_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            try
            {
                var sLanguageCode = e.CommandArgument.ToString();
                switch (e.CommandName)
                {
                    case "cmd_edit":
                        EditLanguage(Convert.ToInt32(sLanguageCode));
                        // After loading a row into the language tab, the next add overwrites that
                        // language's row instead of reporting it as already present.
                        _insertNew = true;
                        break;
                    case "cmd_delete":
                        DeleteLanguage(Convert.ToInt32(sLanguageCode));
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Fills the user-name label of each data row by matching the row's user id text against
        /// the cached staff LoginId values. If the label is empty or the staff cache is missing, it
        /// is left as it is.
        /// </summary>
        protected void grid_PostConfide_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                var sUser = ((Label)(e.Row.FindControl("lblUserId"))).Text;
                if (!string.IsNullOrEmpty(sUser))
                {
                    var lblMemberName = (Label)e.Row.FindControl("lblUserName");
                    var lStaffs = (List<RelaxStaffDataContract>)_cache["Employee"];

                    if (lStaffs != null)
                    {

                        // The label text is converted for each staff entry compared.
                        var staff = lStaffs.FirstOrDefault(p => p.LoginId == Convert.ToInt32(sUser));
                        if (staff != null)
                        {
                            lblMemberName.Text = staff.Name;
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

        protected void lbtdonew_Click(object sender, EventArgs e)
        {
            try
            {
                Donew();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds or updates one translation from the language tab. Passing _id lets
        /// InsertLanguageCode seed the session list from the cache for a stored photo. The fields
        /// and _insertNew are cleared even when InsertLanguageCode returns early with a message.
        /// </summary>
        protected void btnThemValue_Click(object sender, EventArgs e)
        {
            try
            {
                var lData = (List<RelaxPhotoDataContract>)_cache["Photo"];
                InsertLanguageCode(lData, _id);

                txtName_Value.Value = txtDetailValue.Value = string.Empty;
                _insertNew = false;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shows the single-image block or the multi block according to the main form's radio
        /// buttons.
        /// </summary>
        protected void radSelect_CheckedChanged(object sender, EventArgs e)
        {
            if (radSingleSelect.Checked)
            {
                selectSingle.Visible = true;
                selectMulti.Visible = false;
            }
            else
            {
                selectSingle.Visible = false;
                selectMulti.Visible = true;
            }
        }

        /// <summary>
        /// Same toggle for the language tab's image blocks.
        /// </summary>
        protected void radSelectValue_CheckedChanged(object sender, EventArgs e)
        {
            if (radSingleSelectValue.Checked)
            {
                imgSingleValue.Visible = true;
                imgMultiValue.Visible = false;
            }
            else
            {
                imgSingleValue.Visible = false;
                imgMultiValue.Visible = true;
            }
        }

        /// <summary>
        /// Makes sure the staff-menu, menu and category lists are cached for 27 hours. Menus and
        /// memberships are cached only when non-empty, while the category list is cached even when
        /// it is empty.
        /// </summary>
        private void LoadStaffMenu()
        {
            if (_cache["StaffMenu"] == null)
            {
                var lMenuMemberdataContracts = _menuMemberController.GetMenuMemberDataContracts();
                if (lMenuMemberdataContracts.Any())
                {
                    var policy = new CacheItemPolicy
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                    };

                    _cache.Set("StaffMenu", lMenuMemberdataContracts.ToList(), policy);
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
                var lCategorydataContracts = _categoryController.GetCategoryDataContracts();
                var policy = new CacheItemPolicy
                {
                    AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                };

                _cache.Set("Category", lCategorydataContracts.ToList(), policy);
            }
        }

        /// <summary>
        /// Fills both category dropdowns with the categories the current staff member reaches
        /// through their menus. If any of the three cached lists is missing, it returns before
        /// adding anything, not even the placeholder.
        /// </summary>
        private void LoadCategory()
        {
            LoadStaffMenu();

            var lMenuMembers = (List<RelaxMenuMemberDataContract>)_cache["StaffMenu"];
            var lMenus = (List<RelaxMenuDataContract>)_cache["Menu"];
            var lCategorydataContracts = (List<RelaxCategoryDataContract>)_cache["Category"];
            if (lMenus == null)
            {
                return;
            }
            if (lMenuMembers == null)
            {
                return;
            }
            if (lCategorydataContracts == null)
            {
                return;
            }
            // Active main-language categories are joined to active main-language menus on
            // CategoryId, then to the staff member's active menu memberships on MenuId.
            // Session["StaffId"] is converted for each membership compared.
            var category = (from c in lCategorydataContracts.Where(p => p.Languagecode == 1 && p.Active == 1)
                            join m in lMenus.Where(p => p.Languagecode == 1 && p.Active == 1) on c.Id equals m.CategoryId
                            select new { c, m }).Join(lMenuMembers.Where(p => p.MemberId == Convert.ToInt32(Session["StaffId"]) && p.Active == 1),
                            a => a.m.Id, s => s.MenuId,
                             (a, s) => new RelaxCategoryDataContract()
                                         {
                                             Id = a.c.Id,
                                             Name = a.c.Name,
                                             Type = a.c.Type
                                         });
            // The join yields one entry per matching menu and membership pair, so a category
            // reached through two menus appears twice.
            var lstCategory = category.ToList();
            var lstCategoryCopy = lstCategory.ToList();


            // Collapses duplicates and iterates a copy because lstCategory changes inside the
            // loop. Example: [A, B, A'] with A and A' sharing an Id; at A both are removed and A
            // is re-added, giving [B, A]; then B and A' each find one match and nothing changes.
            // Collapsed entries move to the end.
            foreach (var item in lstCategoryCopy)
            {
                var lTemp = lstCategory.Where(p => p.Id == item.Id).ToList();
                if (lTemp.Count > 1)
                {
                    var c = lTemp.FirstOrDefault();
                    foreach (var t in lTemp)
                    {
                        lstCategory.Remove(t);
                    }
                    lstCategory.Add(c);
                }
            }
            // Value "0" marks the placeholder. Save rejects a category of 0 or less, and on first
            // load the list filter starts from it.
            ddlCategory1.Items.Add(new ListItem("---Chọn---", "0"));
            ddlCategory.Items.Add(new ListItem("---Chọn---", "0"));

            // Type 0 marks a root category. A child is any category whose Type equals a root's Id:
            // for root Id 5, a category with Type 5 named X is listed right after it as "--X".
            // Children come from the full cached list for language 1, not from the staff-filtered
            // list.
            var lstCategoryRoot = lstCategory.Where(p => p.Type == 0).ToList();
            if (lstCategoryRoot.Any())
            {
                foreach (var item in lstCategoryRoot)
                {

                    ddlCategory1.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                    ddlCategory.Items.Add((new ListItem(item.Name, item.Id.ToString())));

                    var query =
                        lCategorydataContracts.Where(p => p.Type == item.Id && p.Languagecode == 1).ToList();
                    if (query.Any())
                    {
                        foreach (var c in query)
                        {
                            ddlCategory1.Items.Add(new ListItem("--" + c.Name, c.Id.ToString()));
                            ddlCategory.Items.Add(new ListItem("--" + c.Name, c.Id.ToString()));
                        }
                    }

                }
            }
            else
            {
                // With no root among the reachable categories, they are listed flat in their
                // current order.
                foreach (var c in lstCategory)
                {
                    ddlCategory1.Items.Add(new ListItem(c.Name, c.Id.ToString()));
                    ddlCategory.Items.Add((new ListItem(c.Name, c.Id.ToString())));

                }
            }
        }

        /// <summary>
        /// Rebuilds the translation-language dropdown with the placeholder "0" first, then one item
        /// per language using its Id as the value.
        /// </summary>
        private void Addlist(IEnumerable<RelaxLanguageDataContract> lLanguageDataContracts)
        {
            ddlLanguage.Items.Clear();
            ddlLanguage.Items.Add(new ListItem("---Chọn---", "0"));
            foreach (var item in lLanguageDataContracts)
            {
                var listItem = new ListItem(item.Name, item.Id.ToString());
                ddlLanguage.Items.Add(listItem);
            }
        }

        /// <summary>
        /// Adds or overwrites the row for the language chosen in ddlLanguage inside the session
        /// list _lTranslations, and rebinds the translation grid. An uploaded image is written to
        /// disk right away, but nothing reaches the controller until Save. A positive iD means a
        /// stored photo, so an empty session list is first seeded from the cached rows.
        /// </summary>
        private void InsertLanguageCode(IEnumerable<RelaxPhotoDataContract> lData, int iD = 0)
        {
            // Only an empty value leads to the "must choose a language" message at the end.
            if (!string.IsNullOrEmpty(ddlLanguage.Value))
            {
                var postedFile = fuUploadValue.PostedFile;
                // Only pictures are stored under the site's folder.
                if (postedFile != null && !string.IsNullOrEmpty(postedFile.FileName) && !Utilities.IsImageExtension(Path.GetExtension(postedFile.FileName)))
                {
                    Message("Ảnh không hợp lệ.");
                    return;
                }

                // A relative folder stored in Image. It is mapped under the application root with
                // "~/" whenever a file is written or deleted.
                var physicalPath = @"Images/ImgComic/";

                #region Insert


                if (iD > 0)
                {
                    if (_lTranslations == null)
                    {
                        if (lData != null)
                        {
                            // Copies, so that edits not yet saved stay out of the cached list.
                            var lTemp = lData.Where(p => p.Id == iD && p.Languagecode != 1).Select(Controllers.Utilities.Copy).ToList();
                            // Whatever the source, _lTranslations is non-null after this block.
                            if (!lTemp.Any())
                            {
                                lTemp = new List<RelaxPhotoDataContract>();
                            }
                            _lTranslations = lTemp;
                        }
                        else
                        {
                            _lTranslations = new List<RelaxPhotoDataContract>();
                        }

                    }

                    int languageCode = Convert.ToInt32(ddlLanguage.Value);
                    var languageWithId =
                        _lTranslations.Where(p => p.Languagecode == languageCode).ToList();
                    // A row already exists for this language. It is overwritten only when
                    // _insertNew is set; otherwise the add is refused with a message.
                    if (languageWithId.Any())
                    {
                        #region insert lAvertiseValue
                        if (_insertNew)
                        {
                            var LanguageFirst = languageWithId.FirstOrDefault();
                            if (LanguageFirst != null)
                            {
                                if (postedFile != null && !string.IsNullOrEmpty(postedFile.FileName))
                                {
                                    var fileNameOld = LanguageFirst.Image;
                                    // Translation images keep the uploaded file name inside the
                                    // image folder.
                                    physicalPath = physicalPath + Path.GetFileName(postedFile.FileName);

                                    LanguageFirst.Image = physicalPath;
                                    // The new file is written before the previous image is
                                    // deleted.
                                    postedFile.SaveAs(Server.MapPath("~/" + physicalPath));

                                    Utilities.DeleteFile(Server.MapPath("~/" + fileNameOld));
                                }
                                LanguageFirst.Languagecode = languageCode;

                                LanguageFirst.Name = txtName_Value.Value.Replace("'", "");
                                // The tag is a URL-style slug: Utility.ConvertToUnSign's result
                                // with apostrophes removed and spaces turned into hyphens.
                                LanguageFirst.Tag = Utility.ConvertToUnSign(txtName_Value.Value).Replace("'", "").Replace(' ', '-');
                                LanguageFirst.Detail = HttpUtility.HtmlEncode(txtDetailValue.Value);
                            }
                        }
                        else
                        {
                            Message("Ngôn ngữ này đã tồn tại.");
                            return;
                        }
                        #endregion
                    }
                    else
                    {
                        //add lDas
                        var dataContract = new RelaxPhotoDataContract()
                        {
                            Id = _id,
                            Languagecode = languageCode,
                            Name = txtName_Value.Value.Replace("'", ""),
                            Tag = Utility.ConvertToUnSign(txtName_Value.Value).Replace("'", "").Replace(".", "").Replace(' ', '-'),
                            Detail = HttpUtility.HtmlEncode(txtDetailValue.Value),
                            Report = 0
                        };
                        if (postedFile != null && !string.IsNullOrEmpty(postedFile.FileName))
                        {
                            physicalPath = physicalPath + Path.GetFileName(postedFile.FileName);
                            dataContract.Image = physicalPath;
                            postedFile.SaveAs(Server.MapPath("~/" + physicalPath));
                        }
                        _lTranslations.Add(dataContract);
                    }

                }
                else
                {
                    // Unsaved photo: the list is created on demand. Rows here have no Id until
                    // Save stamps the id returned by the controller.
                    if (_lTranslations == null)
                    {
                        _lTranslations = new List<RelaxPhotoDataContract>();
                    }
                    int languageCode = Convert.ToInt32(ddlLanguage.Value);
                    var languageWithId =
                        _lTranslations.Where(p => p.Languagecode == languageCode).ToList();
                    if (languageWithId.Any())
                    {
                        #region insert lAvertiseValue
                        if (_insertNew)
                        {
                            var LanguageFirst = languageWithId.FirstOrDefault();
                            if (LanguageFirst != null)
                            {
                                LanguageFirst.Languagecode = languageCode;
                                LanguageFirst.Name = txtName_Value.Value.Replace("'", "");
                                LanguageFirst.Tag = Utility.ConvertToUnSign(txtName_Value.Value).Replace("'", "").Replace(".", "").Replace(' ', '-');
                                LanguageFirst.Detail = HttpUtility.HtmlEncode(txtDetailValue.Value);

                                if (postedFile != null && !string.IsNullOrEmpty(postedFile.FileName))
                                {
                                    var fileNameOld = LanguageFirst.Image;
                                    physicalPath = physicalPath + Path.GetFileName(postedFile.FileName);

                                    LanguageFirst.Image = physicalPath;
                                    postedFile.SaveAs(Server.MapPath("~/" + physicalPath));

                                    Utilities.DeleteFile(Server.MapPath("~/" + fileNameOld));
                                }
                            }
                        }
                        else
                        {
                            Message("Ngôn ngữ này đã tồn tại.");
                            return;
                        }
                        #endregion
                    }
                    else
                    {
                        //add lDas
                        var dataContract = new RelaxPhotoDataContract()
                        {
                            Languagecode = languageCode,
                            Name = txtName_Value.Value.Replace("'", ""),
                            Tag = Utility.ConvertToUnSign(txtName_Value.Value).Replace("'", "").Replace(".", "").Replace(' ', '-'),
                            Detail = HttpUtility.HtmlEncode(txtDetailValue.Value)
                        };
                        if (postedFile != null && !string.IsNullOrEmpty(postedFile.FileName))
                        {
                            physicalPath = physicalPath + Path.GetFileName(postedFile.FileName);
                            dataContract.Image = physicalPath;
                            postedFile.SaveAs(Server.MapPath("~/" + physicalPath));
                        }
                        _lTranslations.Add(dataContract);
                    }
                }
                #endregion

                // Projects the session list into the translation grid's columns.
                var query = (from c in _lTranslations
                             select new
                             {
                                 Active = c.Active,
                                 Id = c.Id,
                                 Languagecode = c.Languagecode,
                                 Name = c.Name,
                                 Priority = c.Priority,
                                 Tag = c.Tag,
                                 Image = c.Image,
                                 Detail = c.Detail,
                                 Userid = c.Userid
                             });

                grvNgonngu.DataSource = query.ToList();
                grvNgonngu.DataBind();
            }
            else
            {
                Message("Bạn phải chọn ngôn ngữ.");
            }
        }

        /// <summary>
        /// Loads the session row for the given language into the language tab. Codes 0 or below are
        /// ignored.
        /// </summary>
        private void EditLanguage(int iLanguageCode)
        {
            if (iLanguageCode <= 0)
            {
                return;
            }

            var dataContractResult =
                _lTranslations.FirstOrDefault(p => p.Languagecode == iLanguageCode);
            if (dataContractResult != null)
            {
                txtName_Value.Value = dataContractResult.Name;
                txtDetailValue.Value = HttpUtility.HtmlDecode(dataContractResult.Detail);

                radSingleSelectValue.Checked = (!string.IsNullOrEmpty(dataContractResult.Image));
                radMultiSelectValue.Checked = (!string.IsNullOrEmpty(txtDetailValue.Value));

                imgSingleValue.Visible = (radSingleSelectValue.Checked);
                imgMultiValue.Visible = (radMultiSelectValue.Checked);

                // Selecting that language makes the next add target the same row.
                ddlLanguage.Value = dataContractResult.Languagecode.ToString();
            }
        }

        /// <summary>
        /// For a stored photo, the row is deleted through the controller first, and the session row
        /// and its image file are removed only if the controller reports success. For an unsaved
        /// photo, the row exists only in the session list, so it and its image are dropped
        /// directly.
        /// </summary>
        private void DeleteLanguage(int iLanguageCode)
        {
            if (iLanguageCode <= 0)
            {
                return;
            }
            if (_id > 0)
            {
                var deleted = _photoController.Delete(new List<long>() { _id }, iLanguageCode);
                if (deleted)
                {
                    if (_lTranslations != null)
                    {
                        var item = _lTranslations.FirstOrDefault(p => p.Languagecode == iLanguageCode);
                        if (item != null)
                        {
                            Utilities.DeleteFile(Server.MapPath("~/" + item.Image));
                            _lTranslations.Remove(item);
                        }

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
                        Utilities.DeleteFile(Server.MapPath("~/" + item.Image));
                        _lTranslations.Remove(item);
                    }
                }
            }
            // Rebinds the translation grid from the session list itself, not a projection.
            grvNgonngu.DataSource = _lTranslations;
            grvNgonngu.DataBind();
        }

        /// <summary>
        /// Validates the main form, then either updates the stored photo _id or inserts a new one.
        /// The main row and all session translations go to the controller in a single call.
        /// Exceptions thrown inside, such as non-numeric input from Convert.ToInt32, are shown to
        /// the user by the catch at the end.
        /// </summary>
        private void Save()
        {
            try
            {
                #region Check Data
                // Name, order and category are required.
                if (string.IsNullOrEmpty(txtname.Value) || string.IsNullOrEmpty(txtord.Value) || string.IsNullOrEmpty(ddlCategory.Value))
                {
                    Message("Bạn phải nhập đầy đủ thông tin gợi ý trên");
                    return;
                }
                // Rejects the "0" placeholder.
                if (Convert.ToInt32(ddlCategory.Value) <= 0)
                {
                    Message("Bạn phải chọn Danh mục.");
                    return;
                }
                var lData = (List<RelaxPhotoDataContract>)_cache["Photo"];
                #endregion

                int status = chkactive.Checked ? 1 : 0;
                var physicalPath = @"Images/ImgComic/";
                var postedFile = fuUpload.PostedFile;
                // Only pictures are stored under the site's folder.
                if (postedFile != null && !string.IsNullOrEmpty(postedFile.FileName) && !Utilities.IsImageExtension(Path.GetExtension(postedFile.FileName)))
                {
                    Message("Ảnh không hợp lệ.");
                    return;
                }
                #region Edit
                // The edit branch needs the cached main row for _id. Without the cache or the row,
                // it returns without a message.
                if (!_insert)
                {
                    var lPhotos = new List<RelaxPhotoDataContract>();
                    if (lData == null)
                    {
                        return;
                    }
                    var dContract = lData.FirstOrDefault(p => p.Id == _id && p.Languagecode == 1);
                    if (dContract == null)
                    {
                        return;
                    }
                    var fileNameOld = dContract.Image;

                    #region Tạo 1 thafnh phần upload lên nhe

                    // With no file chosen, the existing image path is kept.
                    if (postedFile != null)
                    {
                        if (string.IsNullOrEmpty(postedFile.FileName))
                        {
                            physicalPath = dContract.Image;
                        }
                        else
                        {
                            // The new file name keeps only the extension of the upload. Example:
                            // staff id 7 uploading a.png gives
                            // Images/ImgComic/7_<year>_<month>_<day>_<hour>_<minute>_<second>_<ticks>.png.
                            // The tick count makes two uploads in the same second distinct.
                            string fileExtension = new FileInfo(postedFile.FileName).Extension;
                            string timelog = postedFile.FileName.Substring(0, postedFile.FileName.IndexOf(fileExtension, StringComparison.Ordinal));

                            string time = Convert.ToString(Session["StaffId"]) + "_" + DateTime.Now.Year + "_" + DateTime.Now.Month + "_" + DateTime.Now.Day + "_" + DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second + "_" + DateTime.Now.Ticks;

                            timelog = time + fileExtension;

                            physicalPath = physicalPath + timelog;
                        }
                    }

                    #endregion
                    // The main row is rebuilt from the form. Date, View, Report and UserBrower are
                    // not on the form, so they are copied from the cached row.
                    var dataContract = new RelaxPhotoDataContract()
                    {
                        Id = _id,
                        Active = status,
                        Priority = string.IsNullOrEmpty(txtord.Value) ? 0 : Convert.ToInt32(txtord.Value),

                        Name = txtname.Value.Replace("'", ""),
                        Tag = Utility.ConvertToUnSign(txtname.Value).Replace("'", "").Replace(".", "").Replace(' ', '-'),
                        Languagecode = 1,
                        Detail = HttpUtility.HtmlEncode(txtDetail.Value),
                        IsDefault = 0,
                        Image = physicalPath,
                        CategoryId = Convert.ToInt32(ddlCategory.Value),
                        Userid = Convert.ToInt32(Session["StaffId"]),
                        Date = dContract.Date,
                        View = dContract.View,
                        Report = dContract.Report,
                        UserBrower = dContract.UserBrower
                    };
                    lPhotos.Add(dataContract);
                    if (_lTranslations != null && _lTranslations.Count > 0)
                    {
                        // Translations go after the main row, so lPhotos[0] is always the main
                        // record; the cache-update loop below relies on that.
                        lPhotos.AddRange(_lTranslations);
                    }

                    // The new image is saved and the old one deleted only after Update succeeds,
                    // so a failed update leaves the files on disk unchanged.
                    if (_photoController.Update(lPhotos))
                    {
                        #region upload
                        if (postedFile != null && !string.IsNullOrEmpty(postedFile.FileName))
                        {
                            Utilities.DeleteFile(Server.MapPath("~/" + fileNameOld));
                            postedFile.SaveAs(Server.MapPath("~/" + physicalPath));
                        }
                        #endregion

                        #region Xử lý date
                        var url = string.Empty;
                        bool isInsert = false;
                        // Patches the shared cache in place. A cached row matching Id and language
                        // gets the new values, with the shared fields taken from the main record.
                        // A row not yet cached (a translation added this session) gets the shared
                        // fields, is appended, and has its URL recorded with _xmlClass.WriteUrl.
                        foreach (var item in lPhotos)
                        {
                            isInsert = false;
                            var cachedPhoto =
                                lData.FirstOrDefault(p => p.Id == item.Id && p.Languagecode == item.Languagecode);
                            if (cachedPhoto != null)
                            {
                                cachedPhoto.Name = item.Name;
                                cachedPhoto.Tag = item.Tag;
                                cachedPhoto.Image = item.Image;

                                cachedPhoto.Priority = lPhotos[0].Priority;
                                cachedPhoto.Active = lPhotos[0].Active;
                                cachedPhoto.Detail = item.Detail;
                                cachedPhoto.Userid = lPhotos[0].Userid;
                                cachedPhoto.IsDefault = lPhotos[0].IsDefault;
                                cachedPhoto.CategoryId = lPhotos[0].CategoryId;

                                cachedPhoto.Date = lPhotos[0].Date;
                                cachedPhoto.View = lPhotos[0].View;
                                cachedPhoto.UserBrower = lPhotos[0].UserBrower;
                                cachedPhoto.Report = item.Report;
                            }
                            else
                            {
                                item.Priority = lPhotos[0].Priority;
                                item.Active = lPhotos[0].Active;
                                item.Userid = lPhotos[0].Userid;
                                item.IsDefault = lPhotos[0].IsDefault;
                                item.CategoryId = lPhotos[0].CategoryId;

                                item.Date = lPhotos[0].Date;
                                item.View = lPhotos[0].View;
                                item.UserBrower = lPhotos[0].UserBrower;

                                lData.Add(item);
                                isInsert = true;
                            }

                            // The culture segment comes from the language code: 1 gives vi-VN, 2
                            // gives en-US, any other gives zh-CN. It is followed by the photo id
                            // and tag.
                            string link = "http://photos.example/Home/PhotoDetail/" + ((item.Languagecode == 1) ? "vi-VN" : ((item.Languagecode == 2) ? "en-US" : "zh-CN")) + "/" + item.Id + "/" + item.Tag;

                            // Each row's link is appended to the link label as its own div.
                            lblMessageLink.InnerHtml += "<div>" + link + "</div>";
                            url = link;

                            if (isInsert)
                            {
                                _xmlClass.WriteUrl(url, DateTime.Now.ToShortDateString(), "hourly", "1");
                            }
                        }
                        #endregion

                        // Storing the same list again resets its one-hour expiration.
                        _cache.Set("Photo", lData, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(1) });
                        Message("Sửa Thành Công !");

                        grvNgonngu.DataSource = null;
                        grvNgonngu.DataBind();

                        LoadData();

                        // Clears the form state and returns to the list view.
                        _id = 0;
                        _lTranslations = null;

                        pncontrols.Visible = false;
                        pnDetail.Visible = false;
                        pnviews.Visible = true;
                    }
                }
                #endregion
                #region insert
                else
                {
                    // Insert branch: the main row gets the current time as Date, zero counters,
                    // and the current staff member as Userid.
                    var lPhotos = new List<RelaxPhotoDataContract>();
                    var dataContract = new RelaxPhotoDataContract()
                    {
                        Active = status,
                        Name = txtname.Value.Replace("'", ""),
                        Tag = Utility.ConvertToUnSign(txtname.Value).Replace("'", "").Replace(".", "").Replace(' ', '-'),
                        Priority = string.IsNullOrEmpty(txtord.Value) ? 0 : Convert.ToInt32(txtord.Value),
                        Languagecode = 1,
                        Detail = HttpUtility.HtmlEncode(txtDetail.Value),
                        IsDefault = 0,
                        View = 0,
                        Date = DateTime.Now,
                        CategoryId = Convert.ToInt32(ddlCategory.Value),
                        Userid = Convert.ToInt32(Session["StaffId"]),
                        Report = 0,
                        UserBrower = 0
                    };
                    // Same timestamped naming as the edit branch. The path is stored on the row
                    // now, and the file is written only after Add.
                    if (postedFile != null && !string.IsNullOrEmpty(postedFile.FileName))
                    {
                        var fileExtension = new FileInfo(postedFile.FileName).Extension;
                        var timelog = postedFile.FileName.Substring(0, postedFile.FileName.IndexOf(fileExtension, StringComparison.Ordinal));

                        var time = Convert.ToString(Session["StaffId"]) + "_" + DateTime.Now.Year + "_" + DateTime.Now.Month + "_" + DateTime.Now.Day + "_" + DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second + "_" + DateTime.Now.Ticks;

                        timelog = time + fileExtension;

                        physicalPath = physicalPath + timelog;
                        dataContract.Image = physicalPath;
                    }
                    lPhotos.Add(dataContract);
                    if (_lTranslations != null && _lTranslations.Count > 0)
                    {
                        lPhotos.AddRange(_lTranslations);
                    }

                    // The controller receives the main row and translations together and returns
                    // the new photo id.
                    long id = _photoController.Add(lPhotos);

                    #region Xử lý date
                    var url = string.Empty;
                    // Stamps the returned id and the main row's shared fields onto every row,
                    // including the main row itself, then records each row's URL and shows the
                    // link panel.
                    foreach (var item in lPhotos)
                    {
                        item.Priority = lPhotos[0].Priority;
                        item.Active = lPhotos[0].Active;
                        item.Userid = lPhotos[0].Userid;
                        item.IsDefault = lPhotos[0].IsDefault;
                        item.CategoryId = lPhotos[0].CategoryId;
                        item.UserBrower = lPhotos[0].UserBrower;

                        item.Id = id;
                        item.Date = lPhotos[0].Date;
                        item.View = lPhotos[0].View;

                        string link = "http://photos.example/Home/PhotoDetail/" + ((item.Languagecode == 1) ? "vi-VN" : ((item.Languagecode == 2) ? "en-US" : "zh-CN")) + "/" + item.Id + "/" + item.Tag;
                        lblMessageLink.InnerHtml += "<div>" + link + "</div>";
                        url = link;

                        _xmlClass.WriteUrl(url, DateTime.Now.ToShortDateString(), "hourly", "1");

                        pnLink.Visible = true;
                    }

                    #endregion
                    // The "Photo" cache may be absent because LoadData does not cache an empty
                    // result.
                    if (lData == null)
                    {
                        lData = new List<RelaxPhotoDataContract>();
                    }
                    lData.AddRange(lPhotos);
                    _cache.Set("Photo", lData, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(1) });

                    #region upload file
                    // The file is written only after Add has returned.
                    if (postedFile != null && !string.IsNullOrEmpty(postedFile.FileName))
                    {
                        postedFile.SaveAs(Server.MapPath("~/" + physicalPath));
                    }
                    #endregion

                    grvNgonngu.DataSource = null;
                    grvNgonngu.DataBind();

                    Message("Thêm Thành Công !");
                    // The form now edits the photo just added: saving again updates it.
                    _insert = false;
                    // Convert.ToInt32 throws OverflowException for an id above the Int32 range,
                    // and the catch below shows that as a message.
                    _id = Convert.ToInt32(id);
                    _lTranslations = null;

                }
                #endregion
            }
            catch (Exception ex)
            {
                // Every failure inside Save ends up as an alert with the exception's message.
                Message(ex.Message);
            }
        }

        /// <summary>
        /// Returns to the list and resets every session field the form uses, so the next insert or
        /// edit starts clean.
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
        /// Collects the ids of ticked rows; Rows holds only the grid's current page. Their
        /// main-language rows are deleted through the controller, then removed from the cache along
        /// with their image files. count goes up once for each ticked id.
        /// </summary>
        private void Delete()
        {
            try
            {
                if (grid_PostConfide.Rows.Count <= 0)
                {
                    return;
                }
                int count = 0;
                var lId = new List<long>();
                for (int i = 0; i < grid_PostConfide.Rows.Count; i++)
                {
                    bool checkdel = ((CheckBox)grid_PostConfide.Rows[i].FindControl("chkselect")).Checked;
                    if (checkdel)
                    {
                        var sId = (((Label)grid_PostConfide.Rows[i].FindControl("lblId")).Text);
                        lId.Add(Convert.ToInt32(sId));
                    }
                }
                // Language code 1 targets the main rows. The call is made even when no row is
                // ticked.
                if (_photoController.Delete(lId, 1))
                {
                    var lPhotos = (List<RelaxPhotoDataContract>)_cache["Photo"];
                    if (lPhotos.Any())
                    {
                        foreach (var item in lId)
                        {
                            var lAd = lPhotos.FirstOrDefault(p => p.Id == item && p.Languagecode == 1);
                            if (lAd != null)
                            {
                                Utilities.DeleteFile(Server.MapPath("~/" + lAd.Image));
                                lPhotos.Remove(lAd);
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

                    // Stores the changed list again and renews its one-hour expiration before
                    // rebinding.
                    _cache.Set("Photo", lPhotos, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(1) });
                    LoadData();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Fills the "Photo" cache from the controller when it is absent, caching for one hour and
        /// only if non-empty. It then binds the main-language rows that belong to the current staff
        /// member and the category chosen in ddlCategory1. DataSourceID is cleared because a
        /// GridView will not accept both DataSourceID and DataSource at once.
        /// </summary>
        public void LoadData()
        {
            grid_PostConfide.DataSourceID = null;
            if (_cache["Photo"] == null)
            {
                var lphoto = _photoController.GetPhotoDataContracts();
                if (lphoto.Any())
                {
                    var policy = new CacheItemPolicy
                    {
                        AbsoluteExpiration = DateTimeOffset.Now.AddHours(1)
                    };

                    _cache.Set("Photo", lphoto.ToList(), policy);
                }
            }

            var lData = (List<RelaxPhotoDataContract>)_cache["Photo"];
            if (lData != null)
            {
                // An empty selected value counts as category 0. Distinct on the anonymous type
                // compares every projected property, so only rows identical in all of them
                // collapse.
                var lDataResult = (from c in lData.Where(p => p.Languagecode == 1 && p.Userid == Convert.ToInt32(Session["StaffId"])
                                                                                    && p.CategoryId == Convert.ToInt32(string.IsNullOrEmpty(ddlCategory1.SelectedValue) ? "0" : ddlCategory1.SelectedValue))
                                   select new
                                   {
                                       Active = c.Active,
                                       Id = c.Id,
                                       Languagecode = c.Languagecode,
                                       Name = c.Name,
                                       Priority = c.Priority,
                                       Tag = c.Tag,
                                       Image = c.Image,
                                       Date = c.Date,
                                       Userid = c.Userid
                                   }).Distinct();

                grid_PostConfide.DataSource = lDataResult.ToList();
            }

            // Binding runs even without cached data, which leaves the grid empty because
            // DataSource was not set in this request.
            grid_PostConfide.DataBind();
        }

        /// <summary>
        /// Resets the main and language-tab inputs to a blank single-image state and focuses the
        /// name box. It leaves the detail editor, the category and the session state as they are;
        /// lbtinsert_Click resets the state separately.
        /// </summary>
        private void Donew()
        {
            chkactive.Checked = false;

            radSingleSelect.Checked = true;
            radSingleSelectValue.Checked = true;
            imgMultiValue.Visible = false;
            imgSingleValue.Visible = true;
            selectMulti.Visible = false;
            selectSingle.Visible = true;
            txtname.Value = "";
            txtName_Value.Value = "";
            txtord.Value = "";
            txtname.Focus();

        }
        /// <summary>
        /// Writes an alert script straight into the response. JavaScriptStringEncode escapes quotes
        /// and backslashes so the text stays inside the quoted string.
        /// </summary>
        private void Message(string str)
        {
            Response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(str) + "');</script>");
        }
    }
}
