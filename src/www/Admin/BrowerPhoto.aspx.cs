/*
 * Admin page where a staff member reviews photos waiting for approval (Active == 2), filtered by
 * language and category, and then opens one, approves it or deletes it. Page_Load fills caches on
 * every request. On the first request it also fills the two drop-downs, and LoadData binds the
 * grid from the cached "Photo" list. A grid row command stores the chosen photo's id and language
 * code in session, and Save and DeleteLanguage later read them. Each change goes through
 * PhotoController first and is then made to the cached list, which is stored again with a new
 * 27-hour expiry before the grid is rebound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Web;
using System.Web.UI.WebControls;
using Core.Contract.DataContract;
using Controllerss;
using www.Controllerss;
using www.Controllers;
using www.Core.Contract.DataContract;



namespace www.Admin
{
    /// <summary>
    /// Code-behind for the photo review page; its protected control fields are bound by name to the
    /// controls declared in the page markup.
    /// </summary>
    public class BrowerPhoto : System.Web.UI.Page
    {
        protected System.Web.UI.ScriptManager ScriptManager1;
        /// <summary>
        /// Holds the list grid; RowCommand, Save and Back show it and pncontrols (the detail form)
        /// one at a time.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlGenericControl pnviews;
        protected DropDownList ddlCategory1;
        protected DropDownList ddlLanguage;
        protected LinkButton lbtdel1;
        protected LinkButton lbtrefresh1;
        protected GridView grid_PostConfide;
        protected LinkButton lbtdel2;
        protected LinkButton lbtrefress2;
        protected System.Web.UI.HtmlControls.HtmlGenericControl pncontrols;
        protected LinkButton lbtsave1;
        protected LinkButton lbtback1;
        protected FormView frmDetail;
        protected LinkButton lbtsave2;
        protected LinkButton lbtback2;
        /// <summary>
        /// Shown after a successful Save; lblMessageLink inside it collects one encoded URL per
        /// approved photo.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlGenericControl pnLink;
        protected System.Web.UI.HtmlControls.HtmlGenericControl lblMessageLink;

        /// <summary>
        /// MemoryCache.Default is one cache for the whole process, so the lists read from it are
        /// the same objects for every user and request; removing an item from such a list changes
        /// it for all of them.
        /// </summary>
        private readonly ObjectCache _cache = MemoryCache.Default;
        private readonly LanguageController _languageController = new LanguageController();
        readonly LoginController _loginController = new LoginController();
        readonly MenuMemberController _menuMemberController = new MenuMemberController();
        readonly MenuController _menuController = new MenuController();
        readonly CategoryController _categoryController = new CategoryController();
        readonly PhotoController _photoController = new PhotoController();
        readonly XMLClass _xmlClass = new XMLClass();
        /// <summary>
        /// Kept in the session, so the selected photo survives postbacks for this user alone.
        /// Together with iLanguageCode it names the row that Save and DeleteLanguage act on.
        /// </summary>
        private long _id { get { return Convert.ToInt64(Session["BrowerPhoto._id"]); } set { Session["BrowerPhoto._id"] = value; } }
        /// <summary>
        /// Session-backed like _id; when the session holds nothing, Convert.ToInt32 of null yields
        /// 0, which the page treats as no language chosen.
        /// </summary>
        private int iLanguageCode { get { return Convert.ToInt32(Session["BrowerPhoto.iLanguageCode"]); } set { Session["BrowerPhoto.iLanguageCode"] = value; } }


        /// <summary>
        /// Runs on every request, postbacks included; each cache is filled only when its key is
        /// absent.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {


            // DateTime.MaxValue means no absolute expiry, so only the 30-day sliding window ends
            // this entry in the page Cache.
            if (Cache["Language"] == null)
            {
                var ite = _languageController.GetLanguageDataContracts();
                if (ite.Any())
                {
                    // An empty result is never cached, so the query is retried on the next
                    // request.
                    Cache.Insert("Language", ite.ToList(), null, DateTime.MaxValue, TimeSpan.FromDays(30));
                }
            }
            if (_cache["UserClient"] == null)
            {
                var lit = _loginController.GetAllClientUser();
                if (lit.Any())
                {
                    // Client users feed grid_PostConfide_RowDataBound, which shows user names in
                    // the grid.
                    var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                    _cache.Set("UserClient", lit.ToList(), policy);
                }
            }
            if (!IsPostBack)
            {
                var lLanguageDataContracts = (List<RelaxLanguageDataContract>)Cache["Language"];
                if (lLanguageDataContracts != null)
                {
                    // Only languages whose Type is 1 are offered in the language drop-down.
                    var lstLanguage = lLanguageDataContracts.Where(l => l.Type == 1);
                    Addlist(lstLanguage);
                }
                // The categories must be loaded before LoadData, because LoadData filters by the
                // selected values of both drop-downs; on first load both select the "0"
                // placeholder.
                LoadCategory();
                LoadData();
            }

        }


        /// <summary>
        /// A change to either filter drop-down rebinds the grid with the new selection.
        /// </summary>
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
            catch (Exception)
            { }
        }
        protected void lbtrefresh_Click(object sender, EventArgs e)
        {
            try
            {
                // Dropping the cached list makes LoadData fetch every photo again from
                // PhotoController.
                _cache.Remove("Photo");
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
            catch (Exception)
            { }
        }
        protected void grid_PostConfide_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                // The grid is bound from DataSource rather than a data source control, so the new
                // page index only takes effect after LoadData binds again.
                grid_PostConfide.PageIndex = e.NewPageIndex;
                LoadData();
            }
            catch (Exception) { }
        }
        protected void grid_PostConfide_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            try
            {
                // CommandArgument is expected as "id_languagecode"; for example "15_2" gives id 15
                // and language code 2, and a value with no underscore is ignored.
                var arr = e.CommandArgument.ToString().Split('_');

                if (arr.Length <= 1)
                    return;




                // The session values are set before the lookup, so they stay set even when no
                // cached row matches.
                _id = Convert.ToInt32(arr[0]);
                iLanguageCode = Convert.ToInt32(arr[1]);
                var pLst = (List<RelaxPhotoDataContract>)_cache["Photo"];
                if (pLst == null)
                    return;
                // A row is identified by id and language code together, since one photo id can
                // have a row for each language.
                var item = pLst.FirstOrDefault(p => p.Id == _id && p.Languagecode == iLanguageCode);
                if (item == null)
                    return;
                if (e.CommandName == "cmd_Detail")
                {
                    // FormView needs a list, so the single row is wrapped in a one-element list
                    // and projected to the fields the form binds.
                    frmDetail.DataSource = (from c in new List<RelaxPhotoDataContract>() { item }
                                            select new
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
                    // Switches from the list to the detail panel; Back and Save switch back.
                    pncontrols.Visible = true;
                    pnviews.Visible = false;

                }
                else if (e.CommandName == "cmd_delete")
                {
                    //Xóa bài viết ở ngôn ngữ hiện tại
                    if (!DeleteLanguage(iLanguageCode))
                    {
                        // DeleteLanguage returns false without calling the controller when the
                        // language code is not positive or _id is 0, and also when the controller
                        // returns false.
                        Message("Không có bản ghi nào được xóa !");
                        return;
                    }


                    //Xóa ảnh trên server
                    Utilities.DeleteFile(Server.MapPath("~/" + item.Image));
                    // The image file at the row's Image path under the site root has already been
                    // deleted; the row is then removed from the shared cached list, and the list
                    // is stored again to renew its expiry.
                    pLst.Remove(item);
                    _cache.Set("Photo", pLst, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    LoadData();
                    Message("Xóa Thành Công");
                    // Clears the selected photo after the delete.
                    _id = 0;

                }



            }
            catch (Exception)
            { }
        }
        protected void grid_PostConfide_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Header, footer and pager rows have no lblUserId label, so only data rows are
            // handled.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                var userId = ((Label)e.Row.FindControl("lblUserId")).Text;

                if (!string.IsNullOrEmpty(userId))
                {
                    var lstuserClient = (List<RelaxLoginsDataContract>)_cache["UserClient"];
                    {

                        if (lstuserClient != null)
                        {

                            // The label text is parsed to an int for each user compared; with no
                            // cached list or no match, lblUserName keeps its bound text.
                            var itemuserClient =
                                lstuserClient.FirstOrDefault(
                                    p => p.Id == Convert.ToInt32(userId));
                            if (itemuserClient != null)
                            {
                                var lblUserName = (Label)e.Row.FindControl("lblUserName");
                                lblUserName.Text = itemuserClient.UserName;

                            }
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
            catch (Exception) { }
        }
        #region Methods
        /// <summary>
        /// Fills the three lists that LoadCategory joins; unlike the other two, Category is cached
        /// even when the controller returns no rows.
        /// </summary>
        private void LoadStaffMenu()
        {

            if (_cache["StaffMenu"] == null)
            {
                var ite = _menuMemberController.GetMenuMemberDataContracts();
                if (ite.Any())
                {
                    var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                    _cache.Set("StaffMenu", ite.ToList(), policy);
                }
            }
            if (_cache["Menu"] == null)
            {
                var ite = _menuController.GetMenuDataContracts();
                if (ite.Any())
                {
                    var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                    _cache.Set("Menu", ite.ToList(), policy);
                }
            }
            if (_cache["Category"] == null)
            {
                var ite = _categoryController.GetCategoryDataContracts();
                var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                _cache.Set("Category", ite.ToList(), policy);
            }
        }
        /// <summary>
        /// Fills ddlCategory1 with the categories the current staff member may use; if any of the
        /// three cached lists is missing, it returns before adding anything, the placeholder
        /// included.
        /// </summary>
        private void LoadCategory()
        {
            LoadStaffMenu();
            var staffMenu = (List<RelaxMenuMemberDataContract>)_cache["StaffMenu"];
            var menu = (List<RelaxMenuDataContract>)_cache["Menu"];
            var category = (List<RelaxCategoryDataContract>)_cache["Category"];

            if (menu == null)
                return;
            if (staffMenu == null)
                return;
            if (category == null)
                return;
            // Keeps active language-1 categories that have an active language-1 menu linked to an
            // active menu membership for the session's StaffId; several menus on one category give
            // duplicate rows.
            var lst = (from c in
                           category.Where(p => p.Languagecode == 1 && p.Active == 1)
                       join m in
                           menu.Where(p => p.Languagecode == 1 && p.Active == 1)
                           on c.Id equals m.CategoryId
                       join s in
                           staffMenu.Where(p => p.MemberId == Convert.ToInt32(Session["StaffId"]) && p.Active == 1)
                           on m.Id equals s.MenuId
                       select new { c.Id, c.Name, c.Type }).ToList();

            //Trùng bỏ bớt
            // The loop runs over a copy because lst is changed inside it. For each Id that occurs
            // more than once, every occurrence is removed and the first is added back at the end.
            foreach (var item in lst.ToList())
            {
                // For example, with rows A(Id 3), B(Id 5), C(Id 3), the first pass removes A and C
                // and appends A, leaving B, A; when the loop reaches C in the copy, only one Id 3
                // is left, so nothing changes.
                var lst2 = lst.Where(p => p.Id == item.Id).ToList();
                if (lst2.Count > 1)
                {
                    var itemfirst = lst2.FirstOrDefault();
                    foreach (var p in lst2)
                    {
                        lst.Remove(p);
                    }
                    lst.Add(itemfirst);
                }
            }

            // Placeholder with value "0"; LoadData then filters on category id 0.
            ddlCategory1.Items.Add(new ListItem("---Chọn---", "0"));

            // Sắp xếp lại phân cấp danh mục
            var lstType0 = lst.Where(p => p.Type == 0).ToList();
            // Type 0 marks a top-level category; its children are language-1 categories whose Type
            // equals the parent's Id, taken from the full category list without the Active or
            // staff filters and shown with a "--" prefix.
            if (lstType0.Any())
            {
                foreach (var item in lstType0)
                {
                    ddlCategory1.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                    var lstTemp = category.Where(p => p.Type == item.Id && p.Languagecode == 1).ToList();
                    if (lstTemp.Any())
                    {
                        foreach (var c in lstTemp)
                        {

                            ddlCategory1.Items.Add(new ListItem("--" + c.Name, c.Id.ToString()));
                        }
                    }
                }
            }
            else
            {
                // With no top-level rows, the remaining categories are listed flat, without
                // children.
                foreach (var p in lst)
                {

                    ddlCategory1.Items.Add(new ListItem(p.Name, p.Id.ToString()));
                }
            }

        }
        /// <summary>
        /// Clears the list first, so a second call does not add the items twice; each item's value
        /// is the language Id.
        /// </summary>
        private void Addlist(IEnumerable<RelaxLanguageDataContract> lLanguageDataContracts)
        {
            ddlLanguage.Items.Clear();
            ddlLanguage.Items.Add(new ListItem("---Chọn---", "0"));
            foreach (var item in lLanguageDataContracts)
            {
                var itemlst = new ListItem(item.Name, item.Id.ToString());
                ddlLanguage.Items.Add(itemlst);
            }
        }

        /// <summary>
        /// Approves the photo selected in session: each matching cached row gets Active 1 and the
        /// staff id as UserBrower, but only the first is sent to Update.
        /// </summary>
        private void Save()
        {
            try
            {
                var pLst = (List<RelaxPhotoDataContract>)_cache["Photo"];
                var lstInforSave = new List<RelaxPhotoDataContract>();
                if (pLst == null)
                    return;
                // With no cached list or no matching row, the method returns without a message.
                var lstItem = pLst.Where(p => p.Id == _id && p.Languagecode == iLanguageCode).ToList();
                if (!lstItem.Any())
                    return;
                foreach (var item in lstItem)
                {
                    item.Active = 1;
                    item.UserBrower = Convert.ToInt32(Session["StaffId"]);
                }
                lstInforSave.Add(lstItem.FirstOrDefault());
                if (_photoController.Update(lstInforSave))
                {
                    var item = lstItem.FirstOrDefault();
                    var objectUrlNormal = string.Empty;
                    if (item != null)
                        objectUrlNormal = "http://site.example/Home/PhotoDetail/" + (item.Languagecode == 1 ? "vi-VN" : (item.Languagecode == 2 ? "en-US" : "zh-CN")) + "/" + item.Id + "/" + item.Tag;
                    // The link is HTML-encoded and appended, so each approval in this page's state
                    // adds another line.
                    lblMessageLink.InnerHtml += "<div>" + HttpUtility.HtmlEncode(objectUrlNormal) + "</div>";
                    // Hands the public URL and today's short date to XMLClass.WriteUrl.
                    _xmlClass.WriteUrl(objectUrlNormal, DateTime.Now.ToShortDateString(), "hourly", "1");
                    pnLink.Visible = true;
                    // The rows were changed in place; storing the list again renews its 27-hour
                    // expiry.
                    _cache.Set("Photo", pLst, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    Message("Sửa Thành Công !");
                    _id = 0;
                    iLanguageCode = 0;
                    pncontrols.Visible = false;
                    pnviews.Visible = true;
                    LoadData();
                }

            }
            catch (Exception ex)
            {
                // Any exception here, including one from Update, is shown to the user as an alert.
                Message(ex.Message);
            }

        }
        //Back
        private void Back()
        {
            // Returns to the list, clears the selection and rebinds the grid.
            pnviews.Visible = true;
            pncontrols.Visible = false;
            _id = 0;
            iLanguageCode = 0;
            LoadData();
        }
        // Xóa trên CMS

        private bool DeleteLanguage(int iLanguagecode)
        {
            // Deletes only the row of the given language for the photo in _id, through
            // PhotoController.
            if (iLanguagecode <= 0)
                return false;
            if (_id > 0)
            {
                return _photoController.Delete((new List<long> { _id }), iLanguagecode);
            }
            return false;
        }
        /// <summary>
        /// Deletes every checked grid row in the language chosen in ddlLanguage, not in each row's
        /// own language.
        /// </summary>
        private void Delete()
        {
            try
            {
                if (grid_PostConfide.Rows.Count <= 0)
                    return;
                var count = 0;
                //Add Id được xóa
                var lstId = new List<long>();
                // Reads only rows on the current grid page, taking each photo id from the row's
                // lblId label.
                for (var i = 0; i < grid_PostConfide.Rows.Count; i++)
                {
                    var checkxoa = ((CheckBox)grid_PostConfide.Rows[i].FindControl("chkselect")).Checked;

                    if (checkxoa)
                    {
                        var id = ((Label)grid_PostConfide.Rows[i].FindControl("lblId")).Text;
                        lstId.Add(Convert.ToInt32(id));
                    }
                }
                // The controller is called even when no box is checked, with an empty id list.
                if (_photoController.Delete(lstId, Convert.ToInt32(ddlLanguage.SelectedValue)))
                {
                    var pLst = (List<RelaxPhotoDataContract>)_cache["Photo"];
                    if (pLst.Any())
                    {
                        // For each deleted id, the matching cached row and its image file are
                        // removed; count is raised for each id, whether or not a cached row
                        // matched.
                        foreach (var item in lstId)
                        {
                            var item2 =
                                pLst.FirstOrDefault(
                                    p => p.Id == item &&
                                         p.Languagecode == Convert.ToInt32(ddlLanguage.SelectedValue));
                            if (item2 != null)
                            {
                                Utilities.DeleteFile(Server.MapPath("~/" + item2.Image));
                                pLst.Remove(item2);
                            }
                            count += 1;
                        }
                    }
                    if (count != 0)
                    {
                        //Xóa Thành công

                        Message("Có " + count + "bản ghi được Xóa Thành Công");
                    }
                    else
                    {

                        Message("Không có bản ghi nào được xóa !");
                    }
                    // Stores the shared list again with a new expiry before the grid is rebound.
                    _cache.Set("Photo", pLst, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    LoadData();
                }
            }
            catch
            {

            }
        }
        #endregion

        #region Load grid news
        /// <summary>
        /// Binds the grid with pending photos (Active 2) in the selected language and category; an
        /// empty category selection counts as 0.
        /// </summary>
        public void LoadData()
        {


            // DataSourceID is cleared so the grid can take DataSource; ASP.NET does not allow both
            // to be set.
            grid_PostConfide.DataSourceID = null;
            if (_cache["Photo"] == null)
            {
                var lst = _photoController.GetPhotoDataContracts();
                // An empty result is not cached, so every later call queries the controller again.
                if (lst.Any())
                {
                    var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                    _cache.Set("Photo", lst.ToList(), policy);

                }
            }
            var pLst = (List<RelaxPhotoDataContract>)_cache["Photo"];

            if (pLst != null)
            {
                // Distinct works on the nine-field projection, so two rows are merged only when
                // all of those fields are equal.
                var lstInfor =
                     pLst.Where(p => p.Languagecode == Convert.ToInt32(ddlLanguage.SelectedValue) &&
                                                          p.CategoryId == Convert.ToInt32(string.IsNullOrEmpty(ddlCategory1.SelectedValue) ? "0" : ddlCategory1.SelectedValue) && p.Active == 2)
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
                         })
                         .Distinct().ToList();
                grid_PostConfide.DataSource = lstInfor;
            }

            // When there is no cached list, no DataSource is set in this request and the grid
            // binds with none.
            grid_PostConfide.DataBind();
        }
        #endregion

        #region JS

        /// <summary>
        /// Writes an alert script straight into the response; JavaScriptStringEncode escapes quotes
        /// and line breaks, so the message cannot end the quoted string early.
        /// </summary>
        private void Message(string str)
        {
            Response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(str) + "');</script>");
        }
        #endregion
    }


}
