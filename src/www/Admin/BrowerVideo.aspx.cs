/*
 * Admin page that lists videos waiting for approval, filtered by a language and a category
 * dropdown, and lets staff open one, approve it, or delete one or many. Video, menu, category and
 * client-user lists are read from the controllers once and kept in the process-wide MemoryCache
 * for 27 hours, and the language list goes into the ASP.NET Cache. Approve and delete change the
 * cached "Video" list itself and store it back, so the grid reflects them without a new fetch
 * unless Refresh drops the entry. A grid row command puts the chosen row's id and language code
 * into session; Save and DeleteLanguage read them, and they are reset to 0 once the work is done.
 * Two panels swap between the list view and the detail view, and LoadData rebinds the grid after
 * each change.
 */
using Controllerss;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Data;
using www.Core.Contract.DataContract;
using Core.Contract.DataContract;
using System.Runtime.Caching;
using www.Controllers;
namespace www.Admin
{
    public partial class BrowerVideo : System.Web.UI.Page
    {
        /// <summary>
        /// _id and iLanguageCode are kept in the session, so each user of this page has their own
        /// values.
        /// </summary>
        private long _id { get { return Convert.ToInt64(Session["BrowerVideo._id"]); } set { Session["BrowerVideo._id"] = value; } }
        /// <summary>
        /// MemoryCache.Default is one instance for the whole application, so every user and session
        /// of this page shares the same "Video", "Menu", "Category" and "UserClient" entries.
        /// </summary>
        private readonly ObjectCache _cache = MemoryCache.Default;
        private readonly www.Controllerss.LanguageController _languageController = new www.Controllerss.LanguageController();
        private readonly LoginController _loginController = new LoginController();
        private readonly MenuMemberController _menuMemberController = new MenuMemberController();
        private readonly MenuController _menuController = new MenuController();
        private readonly CategoryController _categoryController = new CategoryController();
        private readonly www.Controllerss.VideoController _videoController = new www.Controllerss.VideoController();
        private readonly XMLClass _xmlClass = new XMLClass();
        /// <summary>
        /// Convert.ToInt32 turns a missing session value (null) into 0, so 0 here means that no row
        /// is selected.
        /// </summary>
        private int iLanguageCode { get { return Convert.ToInt32(Session["BrowerVideo.iLanguageCode"]); } set { Session["BrowerVideo.iLanguageCode"] = value; } }
        protected void Page_Load(object sender, EventArgs e)
        {
            // The language list goes into the ASP.NET Cache with no absolute expiry and a 30-day
            // sliding window. It is stored only when non-empty, so an empty result is fetched
            // again on every request.
            if (Cache["Language"] == null)
            {
                var lLanguageDataContracts = _languageController.GetLanguageDataContracts();
                if (lLanguageDataContracts.Any())
                {
                    Cache.Insert("Language", lLanguageDataContracts.ToList(),
                        null, DateTime.MaxValue, TimeSpan.FromDays(30));
                }

            }

            // Client users are cached for 27 hours and only when the list is non-empty;
            // grid_PostConfide_RowDataBound reads this entry to show user names.
            if (_cache["UserClient"] == null)
            {
                var loginDataClient = _loginController.GetAllClientUser();
                if (loginDataClient.Any())
                {
                    var policy = new CacheItemPolicy();
                    policy.AbsoluteExpiration =
                        DateTimeOffset.Now.AddHours(27);
                    _cache.Set("UserClient", loginDataClient.ToList(), policy);
                }
            }

            if (!IsPostBack)
            {
                var lLanguageDataContracts = (List<RelaxLanguageDataContract>)Cache["Language"];
                if (lLanguageDataContracts != null)
                {
                    // Only languages of type Country go into the language dropdown. Its selected
                    // value later filters both the grid and the bulk delete.
                    var lst = lLanguageDataContracts.Where(l => l.Type == (int)EnumLanguage.Country);
                    Addlist(lst);
                }
                // Categories must be in the dropdown before LoadData runs, because LoadData
                // filters on ddlCategory1.SelectedValue.
                LoadCategory();
                LoadData();
            }
        }
        #region "Event controll"
        protected void ddlgroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadData();
        }
        protected void lbtback_Click(object sender, EventArgs e)
        {
            try { Back(); }
            catch (Exception ex) { }
        }
        protected void lbtrefresh_Click(object sender, EventArgs e)
        {
            // Removing the "Video" entry makes LoadData fetch every video from the controller
            // again. The menu, category and user caches are left as they are.
            try { _cache.Remove("Video"); LoadData(); }
            catch (Exception ex) { }
        }
        protected void lbtdel_Click(object sender, EventArgs e)
        {
            try { Delete(); }
            catch (Exception ex) { }
        }
        protected void grid_PostConfide_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                // The grid is bound from code through DataSource, so the new page index only shows
                // after LoadData binds again.
                grid_PostConfide.PageIndex = e.NewPageIndex;
                LoadData();
            }
            catch (Exception ex) { }
        }
        protected void grid_PostConfide_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            try
            {
                // CommandArgument is expected as "id_languagecode"; for example "15_1" gives _id
                // 15 and iLanguageCode 1. An argument with no underscore stops here.
                string[] fields = e.CommandArgument.ToString().Split('_');
                if (fields.Length <= 1) { return; }

                // These session values are set before the cache lookup, so they stay set even when
                // the lookup below finds nothing.
                _id = Convert.ToInt32(fields[0]);
                iLanguageCode = Convert.ToInt32(fields[1]);

                var relaxVideoDataContracts = (List<RelaxVideoDataContract>)_cache["Video"];
                if (relaxVideoDataContracts == null) { return; }

                var dataItem = relaxVideoDataContracts.FirstOrDefault(p => p.Id == _id
                    && p.Languagecode == iLanguageCode);
                if (dataItem == null) { return; }
                if (e.CommandName == "cmd_Detail")
                {

                    // FormView binds to a list, so the single row is wrapped in one, and the
                    // projection limits the fields the detail template can bind to.
                    frmDetail.DataSource = new List<RelaxVideoDataContract>
                    {
                        dataItem
                    }.Select(c => new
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
                    // The detail panel replaces the list; Back or a successful Save switches the
                    // panels back.
                    pncontrols.Visible = true;
                    pnviews.Visible = false;

                }
                else if (e.CommandName == "cmd_delete")
                {
                    // The store is deleted first and the cached copy second. If the store delete
                    // fails or throws, the cache removal is skipped and the row stays listed.
                    if (!DeleteLanguage(iLanguageCode))
                    {
                        Message("Không có bản ghi nào được xóa !");
                        return;
                    }
                    // Removing from the cached list and setting it again with a fresh 27-hour
                    // expiry keeps later LoadData calls consistent with the delete.
                    relaxVideoDataContracts.Remove(dataItem);
                    _cache.Set("Video", relaxVideoDataContracts, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    LoadData();
                    Message("Xóa Thành Công");
                    _id = 0;
                }



            }
            catch (Exception ex) { }
        }
        private void LoadStaffMenu()
        {
            // StaffMenu and Menu are cached only when non-empty, while Category is cached even
            // when empty, so an empty category list stops LoadCategory until the 27 hours pass.
            if (_cache["StaffMenu"] == null)
            {
                var lst = _menuMemberController.GetMenuMemberDataContracts();
                if (lst.Any())
                {
                    var policy = new CacheItemPolicy
                    {
                        AbsoluteExpiration =
                            DateTimeOffset.Now.AddHours(27)
                    };
                    _cache.Set("StaffMenu", lst.ToList(), policy);
                }
            }
            if (_cache["Menu"] == null)
            {
                var lst = _menuController.GetMenuDataContracts();
                if (lst.Any())
                {
                    var policy = new CacheItemPolicy
                    {
                        AbsoluteExpiration =
                            DateTimeOffset.Now.AddHours(27)
                    };
                    _cache.Set("Menu", lst.ToList(), policy);
                }
            }

            if (_cache["Category"] == null)
            {
                var relaxCategoryDataContracts = _categoryController.GetCategoryDataContracts();
                var policy = new CacheItemPolicy
                {
                    AbsoluteExpiration =
                        DateTimeOffset.Now.AddHours(27)
                };
                _cache.Set("Category", relaxCategoryDataContracts.ToList(), policy);
            }
        }
        private void LoadCategory()
        {
            LoadStaffMenu();
            // A failed cast would throw here, so the three entries must hold lists of exactly
            // these contract types.
            var relaxMenuMemberDataContracts = (List<RelaxMenuMemberDataContract>)_cache["StaffMenu"];
            var relaxMenuDataContracts = (List<RelaxMenuDataContract>)_cache["Menu"];
            var relaxCategoryDataContracts = (List<RelaxCategoryDataContract>)_cache["Category"];
            if (relaxMenuDataContracts == null) { return; }
            if (relaxMenuMemberDataContracts == null) { return; }
            if (relaxCategoryDataContracts == null) { return; }
            //Categories
            var lst = (from c in relaxCategoryDataContracts.Where(p => p.Languagecode == 1 && p.Active == 1)
                       join m in relaxMenuDataContracts.Where(p => p.Languagecode == 1 && p.Active == 1)
                       on c.Id equals m.CategoryId select new { c, m }).Join
                (relaxMenuMemberDataContracts.Where(p => p.MemberId == Convert.ToInt32(Session["StaffId"]) &&
                p.Active == (int)StaffMenuAction.Menu), 
                a => a.m.Id, s => s.MenuId,(a,s) => new
                {
                    a.c.Id,
                    a.c.Name,
                    a.c.Type
                }
                ).ToList();
   
            // The loop runs over a copy because lst is changed inside it. Rows with the same Id
            // come from the same category and so compare equal as anonymous objects. For ids [3,
            // 5, 3], both 3s are removed and one is added back, giving [5, 3].
            var temp = lst.ToList();
            foreach (var item in temp)
            {

                var lstitem = lst.Where(p => p.Id == item.Id).ToList();
                if (lstitem.Count > 1)
                {
                    var obj = lstitem.FirstOrDefault();
                    foreach (var c in lstitem) { lst.Remove(c); }
                    lst.Add(obj);
                }
            }

            // The "0" value is the no-selection entry. Items are added without clearing the list,
            // and Page_Load calls LoadCategory only on first load, so entries are not doubled.
            ddlCategory1.Items.Add(new ListItem("---Chọn---", "0"));
           
            // Rows with Type 0 are top-level categories. A child category has Type set to its
            // parent's Id.
            var lstType = lst.Where(p => p.Type == 0).ToList();

            if (lstType.Any())
            {
                foreach (var item in lstType)
                {
                    ddlCategory1.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                    // Children are taken from the whole language-1 category list. They are not
                    // filtered on Active or on the staff menu assignment, unlike their parents.
                    var lstcategorychild = relaxCategoryDataContracts.Where(p => p.Type == item.Id && p.Languagecode == 1).ToList();
                    if (lstcategorychild.Any())
                    {

                        foreach (var child in lstcategorychild)
                        {
                            ddlCategory1.Items.Add(new ListItem("--" + child.Name, child.Id.ToString()));
                        }
                    }
                }
            }
            else
            {
                // When no top-level category passed the filters, the permitted categories are
                // listed flat with no "--" indent.
                foreach (var item in lst)
                {
                    ddlCategory1.Items.Add(new ListItem(item.Name, item.Id.ToString()));

                }
            }


        }
        private void Addlist(IEnumerable<RelaxLanguageDataContract> lLanguageDataContracts)
        {
            // The list is cleared first so that each call leaves exactly one placeholder ("0")
            // followed by the given languages.
            ddlLanguage.Items.Clear();
            ddlLanguage.Items.Add(new ListItem("---Chọn---", "0"));
            foreach (var item in lLanguageDataContracts)
            {
                var lt = new ListItem(item.Name, item.Id.ToString());
                ddlLanguage.Items.Add(lt);
            }
        }
        private void Save()
        {
            try
            {

                var relaxVideoDataContracts = (List<RelaxVideoDataContract>)_cache["Video"];
                var lst = new List<RelaxVideoDataContract>();
                if (relaxVideoDataContracts == null) { return; }
                // The matched rows belong to the list read from the cache, so setting Active and
                // UserBrower changes the cached objects before Update is called.
                var lstfilter = relaxVideoDataContracts.Where(p => p.Id == _id
                    && p.Languagecode == iLanguageCode).ToList();
                if (lstfilter.Any())
                {
                    foreach (var item in lstfilter)
                    {
                        item.Active = (int)ProductStatus.Approve;
                        item.UserBrower = Convert.ToInt32(Session["StaffId"]);
                    }
                    // Only the first matching row is sent to Update, even when several cached rows
                    // share the same Id and language code.
                    lst.Add(lstfilter.FirstOrDefault());
                    if (_videoController.Update(lst))
                    {
                        var video = lstfilter.FirstOrDefault();
                        var fullurlLink = string.Empty;
                        // The language code picks the path segment: VietName gives "vi-VN",
                        // English gives "en-US", and any other code gives "zh-CN". For example,
                        // English, Id 42 and Tag "abc" end in "/en-US/42/abc".
                        if (video != null)
                            fullurlLink = "http://videosite.example/Home/VideoDetail/"
                            + (video.Languagecode == (long)EnumLanguage.VietName ? "vi-VN" : (video.Languagecode == (long)EnumLanguage.English ? "en-US" : "zh-CN")) + "/" +
                            video.Id + "/" + video.Tag;
                        // Links are appended, so each approval in this panel's lifetime adds one
                        // more line. The URL is HTML-encoded before it is put into the markup.
                        lblMessageLink.InnerHtml = lblMessageLink.InnerHtml + "<div>" + HttpUtility.HtmlEncode(fullurlLink) + "</div>";
                        // The link is written through XMLClass with today's short date, "hourly"
                        // and "1".
                        _xmlClass.WriteUrl(fullurlLink, DateTime.Now.ToShortDateString(), "hourly", "1");
                        pnLink.Visible = true;
                        // The same list object, now holding the approved values, is stored again
                        // under "Video" with a new 27-hour expiry.
                        _cache.Set("Video", relaxVideoDataContracts, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                        Message("Duyệt Thành Công !");
                        _id = 0;
                        iLanguageCode = 0;
                        pncontrols.Visible = false;
                        pnviews.Visible = true;
                        LoadData();
                    }
                }

            }
            catch (Exception e)
            {
                // Only exceptions thrown inside Save reach this alert; lbtsave_Click's own catch
                // never sees them.
                Message(e.Message);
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
        private bool DeleteLanguage(int iLanguageCode)
        {

            // The parameter hides the iLanguageCode session property of the same name. The call
            // fails when either the language code or the session _id is not positive.
            if (iLanguageCode <= 0) { return false; }
            if (_id > 0)
                return _videoController.Delete(new List<long>() { _id }, iLanguageCode);
            return false;
        }
        private void Delete()
        {
            try
            {
                // Each checked row adds its lblId value. The ids are then deleted for the language
                // currently picked in ddlLanguage, not for each row's own language.
                if (grid_PostConfide.Rows.Count <= 0) { return; }
                int icount = 0;
                var lst = new List<long>();
                for (int i = 0; i < grid_PostConfide.Rows.Count; i++)
                {
                    bool chkSelected = ((CheckBox)grid_PostConfide.Rows[i].FindControl("chkselect")).Checked;
                    if (chkSelected)
                    {
                        var id = ((Label)grid_PostConfide.Rows[i].FindControl("lblId")).Text;
                        lst.Add(Convert.ToInt32(id));

                    }

                }
                if (_videoController.Delete(lst,
                    Convert.ToInt32(ddlLanguage.SelectedValue)))
                {
                    var listvideo = (List<RelaxVideoDataContract>)_cache["Video"];
                    // If the "Video" entry has expired, listvideo is null and this call throws,
                    // and the empty catch ends the method with no message.
                    if (listvideo.Any())
                    {
                        foreach (var id in lst)
                        {
                            var obj = listvideo.FirstOrDefault(p => p.Id == id &&
                                   p.Languagecode == Convert.ToInt32(ddlLanguage.SelectedValue));
                            if (obj != null)
                            {
                                listvideo.Remove(obj);
                            }
                            // icount goes up for each selected id, whether or not a matching
                            // cached row was found and removed.
                            icount++;
                        }
                    }

                    if (icount != 0) { Message("Có " + icount + "bản ghi được Xóa Thành Công"); }
                    else { Message("Không có bản ghi nào được xóa !"); }
                    _cache.Set("Video", listvideo, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) }); 
                    LoadData();
                }


            }
            catch { }
        }
        public void LoadData()
        {

            // GridView does not accept both DataSourceID and DataSource, so DataSourceID is
            // cleared before DataSource is assigned.
            grid_PostConfide.DataSourceID = null;
            var strCachekey = "Video";
            if (_cache["Video"] == null)
            {
                var allVideo = _videoController.GetVideoDataContracts();
                if (allVideo.Any())
                {
                    var policy = new CacheItemPolicy();
                    policy.AbsoluteExpiration =
                        DateTimeOffset.Now.AddHours(27);
                    // Videos are cached only when the controller returns some. When none come
                    // back, the entry stays null and the grid is bound with no data source.
                    _cache.Set(strCachekey, allVideo.ToList(), policy);
                }

            }

            var relaxVideoDataContracts = (List<RelaxVideoDataContract>)_cache["Video"];
            if (relaxVideoDataContracts != null)
            {
                // Rows must match the selected language, the selected category (an empty selection
                // counts as "0") and have Active equal to 2. While the "0" placeholder is
                // selected, only rows with code 0 match.
                var lst = (from c in relaxVideoDataContracts.Where(p => p.Languagecode == 
                    Convert.ToInt32(ddlLanguage.SelectedValue) && p.CategoryId == 
                    Convert.ToInt32(string.IsNullOrEmpty(ddlCategory1.SelectedValue)? "0" : ddlCategory1.SelectedValue) && p.Active == 2)
                           select new
                           {
                               c.Active,
                               c.Id,
                               c.Languagecode,
                               c.Name,
                               c.Priority,
                               c.Tag,
                               c.Date,
                               c.Userid,
                               c.Code
                           }).ToList();
                // Anonymous objects compare by all nine projected fields, so Distinct drops only
                // rows that are identical in every one of them.
                grid_PostConfide.DataSource = lst.Distinct().ToList();
            }
            grid_PostConfide.DataBind();
        }

        protected void grid_PostConfide_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {

                // The user id shown in the row is looked up in the "UserClient" cache. The name is
                // HTML-encoded before it goes into the label, and rows with no match keep the
                // label's template value.
                string userId = ((Label)e.Row.FindControl("lblUserId")).Text;
                if (!String.IsNullOrEmpty(userId))
                {
                    var relaxLoginsDataContractList = _cache["UserClient"] as List<RelaxLoginsDataContract>;
                    if (relaxLoginsDataContractList != null)
                    {
                        RelaxLoginsDataContract relaxLoginsDataContract =
                            relaxLoginsDataContractList.FirstOrDefault(p => p.Id == Convert.ToInt32(userId));
                        if (relaxLoginsDataContract != null)
                        {
                            Label lblUserName = (Label)e.Row.FindControl("lblUserName");
                            lblUserName.Text = HttpUtility.HtmlEncode(relaxLoginsDataContract.UserName);
                        }
                    }
                }

            }
        }
        protected void lbtsave_Click(object sender, EventArgs e)
        {
            try { Save(); }
            catch (Exception ex) { }
        }

        #endregion "Event controll"



        #region "Sub and function"
        private void Message(string str)
        {
            // The script is written straight into the response ahead of the page markup.
            // JavaScriptStringEncode escapes quotes and other characters so the text cannot end
            // the single-quoted string.
            Response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(str) + "');</script>");
        }


        #endregion "Sub and function"








    }
}
