/*
 * Runs an admin page that lists stories and lets staff edit, publish or delete them. A lookup of
 * languages, client users, menus, categories and stories is loaded once into a shared cache and
 * read back on each request. The selected story's id and language code are kept in Session between
 * a grid command and the later save or delete. Each successful update or delete changes the cached
 * story list in place and then sets it back with a fresh 27-hour expiry, so the grid shows the
 * change without reloading from the controller. Edits also rebuild a public link for the story and
 * write it out through the XML helper.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Caching;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Core.Contract.DataContract;
using Controllerss;
using www.Controllers;
using www.Controllerss;

namespace www.Admin
{
    public partial class BrowerConfide : System.Web.UI.Page
    {
        /// <summary>
        /// Process-wide MemoryCache, shared by every request; the language list is kept in the
        /// page's ASP.NET Cache instead, so the two are read from different stores.
        /// </summary>
        readonly ObjectCache _cache = MemoryCache.Default;
        readonly StoryController _storyControllers = new StoryController();
        readonly MenuMemberController _menuMemberController = new MenuMemberController();
        readonly MenuController _menuController = new MenuController();
        readonly CategoryController _categoryController = new CategoryController();
        readonly LanguageController _languageController = new LanguageController();
        readonly LoginController _loginController = new LoginController();
        readonly XMLClass _xmlClass = new XMLClass();
        /// <summary>
        /// Kept in Session so a later postback (save or delete) still knows which story was opened;
        /// Convert.ToInt64 turns a missing entry into 0, which the other methods treat as no story
        /// selected.
        /// </summary>
        private long _id { get { return Convert.ToInt64(Session["BrowerConfide._id"]); } set { Session["BrowerConfide._id"] = value; } }
        private int iLanguageCode { get { return Convert.ToInt32(Session["BrowerConfide.iLanguageCode"]); } set { Session["BrowerConfide.iLanguageCode"] = value; } }
        protected void Page_Load(object sender, EventArgs e)
        {
            // The language list has no absolute expiry (DateTime.MaxValue) and a 30-day sliding
            // window, so it stays while pages keep reading it; an empty result is never cached and
            // is fetched again on the next load.
            if (Cache["Language"] == null)
            {
                var getLanguages = _languageController.GetLanguageDataContracts();
                if (getLanguages.Any())
                {
                    Cache.Insert("Language", getLanguages.ToList(), null, DateTime.MaxValue, TimeSpan.FromDays(30));
                }
            }
            // Client users are cached so the grid's row binding can turn user ids into names
            // without a call per row.
            if (_cache["UserClient"] == null)
            {
                var users = _loginController.GetAllClientUser();
                if (users.Any())
                {
                    var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                    _cache.Set("UserClient", users.ToList(), policy);
                }
            }
            if (!IsPostBack)
            {
                var rLanguageDataContracts =
                    (List<www.Core.Contract.DataContract.RelaxLanguageDataContract>) Cache["Language"];
                if (rLanguageDataContracts != null)
                {
                    // Only languages with Type 1 are offered; the list also drives which
                    // language's stories LoadData shows.
                    var languages = rLanguageDataContracts.Where(l => l.Type == 1);
                    Addlist(languages);
                }

                // Both dropdowns must be filled before LoadData, because it filters on their
                // selected values; on first load both select their placeholder, whose value is 0.
                LoadCategory();
                LoadData();
            }
        }
        /// <summary>
        /// Rebinds the grid with whatever language and category are now selected.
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
            catch (Exception) { }
        }

        protected void lbtrefresh_Click(object sender, EventArgs e)
        {
            try
            {
                // Dropping the cached story list makes LoadData fetch it again from the
                // controller.
                _cache.Remove("News");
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
        protected void grid_PostConfide_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                // The grid's data source is set in code, so paging needs a fresh bind for the new
                // page to show.
                grid_PostConfide.PageIndex = e.NewPageIndex;
                LoadData();
            }
            catch (Exception) { }
        }

        protected void grid_PostConfide_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            try
            {
                // The command argument holds id and language code joined by an underscore, e.g.
                // "42_1" gives _id 42 and iLanguageCode 1; an argument with no underscore stops
                // here.
                var id = e.CommandArgument.ToString().Split('_');
                if (id.Length <= 1) return;
                _id = Convert.ToInt32(id[0]);
                iLanguageCode = Convert.ToInt32(id[1]);
                var storys = (List<RelaxStoryDataContract>)_cache["News"];
                if (storys == null) return;
                var item = storys.FirstOrDefault(p => p.Id == _id && p.Languagecode == iLanguageCode);
                if (item == null) return;
                // Detail fills the edit form from the cached story and swaps the list panel for
                // the form; Save later writes it back using the same _id and iLanguageCode.
                if (e.CommandName == "cmd_Detail")
                {
                    txtname.Value = item.Name;
                    txtdecription.Value = item.Decription;
                    txtKeyword.Value = item.Keyword;
                    txtord.Value = item.Priority.ToString();
                    chkactive.Checked = item.Active == 1;
                    ddlCategory.Value = item.CategoryId.ToString();
                    txtDetail.Value = HttpUtility.HtmlDecode(item.Detail);
                    pncontrols.Visible = true;
                    pnviews.Visible = false;
                }
                else if (e.CommandName == "cmd_delete")
                {
                    // DeleteLanguage reads the _id just set above, so that assignment must come
                    // first.
                    if (!DeleteLanguage(iLanguageCode))
                    {
                        Message("Không có bản ghi nào được xóa !");
                        return;
                    }
                    
                    // The image file is removed only after the store reports a deletion, and the
                    // cached list is then set again so its expiry restarts.
                    Controllers.Utilities.DeleteFile(Server.MapPath("~/" + item.Image));
                    storys.Remove(item);
                    _cache.Set("News", storys, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    LoadData();
                    Message("Xóa Thành Công");
                    _id = 0;
                }
            }
            catch (Exception) { }
        }
 
        protected void grid_PostConfide_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Each row carries the raw user id in a hidden label; the name label is filled
                // only when that id is found in the cached client users, otherwise it keeps its
                // bound text.
                var userId = ((Label)e.Row.FindControl("lblUserId")).Text;
                if (!string.IsNullOrEmpty(userId))
                {
                    var user = ((Label)e.Row.FindControl("lblUserName"));
                    var users = (List<RelaxLoginsDataContract>)_cache["UserClient"];
                    if (users != null)
                    {
                        var userClient = users.FirstOrDefault(p => p.Id == Convert.ToInt32(userId));
                        if (userClient!=null)
                        {
                            user.Text = userClient.UserName;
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
        /// <summary>
        /// Fills the staff-menu, menu and category caches when absent; staff menus and menus are
        /// cached only when non-empty, while categories are cached even as an empty list.
        /// </summary>
        private void LoadStaffMenu()
        {
            if (_cache["StaffMenu"] == null)
            {
                var menuMembers = _menuMemberController.GetMenuMemberDataContracts();
                if (menuMembers.Any())
                {
                    var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                    _cache.Set("StaffMenu", menuMembers.ToList(), policy);
                }
            }
            if (_cache["Menu"] == null)
            {
                var menus = _menuController.GetMenuDataContracts();
                if (menus.Any())
                {
                    var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                    _cache.Set("Menu", menus.ToList(), policy);
                }
            }
            if (_cache["Category"] == null)
            {
                var categorys = _categoryController.GetCategoryDataContracts();
                var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                _cache.Set("Category", categorys.ToList(), policy);
            }
        }
        /// <summary>
        /// Builds the category choices the current staff member may use and puts the same items
        /// into both the list filter (ddlCategory1) and the edit form (ddlCategory).
        /// </summary>
        private void LoadCategory()
        {
            LoadStaffMenu();
            var smenus = (List<RelaxMenuMemberDataContract>)_cache["StaffMenu"];
            var menus = (List<RelaxMenuDataContract>)_cache["Menu"];
            var categorys = (List<RelaxCategoryDataContract>)_cache["Category"];
            if (menus == null) return;
            if (smenus == null) return;
            if (categorys == null) return;
            // Active Vietnamese categories are joined to active Vietnamese menus on category id,
            // then to this staff member's active menu links on menu id, so a category appears once
            // per reachable menu link.
            var result =
                categorys.Where(p => p.Languagecode == (int)Commons.ELanguage.VietNam && p.Active == 1)
                    .Join(
                        menus.Where(p => p.Languagecode == (int)Commons.ELanguage.VietNam && p.Active == 1), c => c.Id,
                        m => m.CategoryId, (c, m) => new { c, m })
                    .Join(smenus.Where(p => p.MemberId == Convert.ToInt32(Session["StaffId"]) && p.Active == 1),
                        a => a.m.Id, s => s.MenuId, (a, s) => new { a.c.Id, a.c.Name, a.c.Type }).ToList();
            // Keeps one entry per category id: for each id seen more than once, all copies are
            // removed and the first is re-added at the end. Example: ids [5, 7, 5] become [7, 5];
            // when the loop reaches the second 5 only one copy is left and it is skipped.
            var r = result.ToList();
            foreach (var item in r)
            {
                var duplicate = result.Where(p => p.Id == item.Id).ToList();
                if (duplicate.Count <= 1) continue;
                var kedelete = duplicate.FirstOrDefault();
                foreach (var d in duplicate)
                {
                    result.Remove(d);
                }
                result.Add(kedelete);
            }
            // Value "0" marks no choice; Save refuses a category of 0 or less.
            ddlCategory1.Items.Add(new ListItem("---Chọn---", "0"));
            ddlCategory.Items.Add(new ListItem("---Chọn---", "0"));
            // Type 0 marks a top-level category; any other Type is the Id of its parent, which is
            // how children are found below.
            var parents = result.Where(p => p.Type == 0).ToList();
            if (parents.Any())
            {
                foreach (var item in parents)
                {
                    ddlCategory1.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                    ddlCategory.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                    // Children are taken from the full category list, in Vietnamese but without
                    // the active or staff checks, and shown with a "--" prefix under their parent.
                    var childs = categorys.Where(p => p.Type == item.Id && p.Languagecode == (int)Commons.ELanguage.VietNam).ToList();
                    if (childs.Any())
                    {
                        foreach (var child in childs)
                        {
                            ddlCategory1.Items.Add(new ListItem("--" + child.Name, child.Id.ToString()));
                            ddlCategory.Items.Add(new ListItem("--" + child.Name, child.Id.ToString()));
                        }
                    }
                }
            }
            else
            {
                // With no top-level entries in the result, every permitted category is listed
                // flat.
                foreach (var item in result)
                {
                    ddlCategory1.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                    ddlCategory.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                }
            }

        }
        /// <summary>
        /// Clears first so the placeholder and languages are not added twice; item values are
        /// language ids, matched later against story language codes.
        /// </summary>
        private void Addlist(IEnumerable<www.Core.Contract.DataContract.RelaxLanguageDataContract> lLanguageDataContracts)
        {
            ddlLanguage.Items.Clear();
            ddlLanguage.Items.Add(new ListItem("---Chọn---", "0"));
            foreach (var item in lLanguageDataContracts)
            {
                var lst = new ListItem(item.Name, item.Id.ToString());

                ddlLanguage.Items.Add(lst);
            }
        }
        /// <summary>
        /// Writes the edited form back for the story chosen by _id and iLanguageCode, replaces its
        /// image when a new one is uploaded, then updates the cached list and publishes its link.
        /// </summary>
        private void Save()
        {
            try
            {
                // Every text field plus the category must be filled; the message is shown and
                // nothing is saved otherwise.
                if (string.IsNullOrEmpty(txtname.Value) || string.IsNullOrEmpty(txtord.Value) || string.IsNullOrEmpty(ddlCategory.Value) || string.IsNullOrEmpty(txtdecription.Value) || string.IsNullOrEmpty(txtDetail.Value) || string.IsNullOrEmpty(txtKeyword.Value))
                {
                    Message("Bạn phải nhập đầy đủ thông tin gợi ý trên");
                    return;
                }
                if (Convert.ToInt32(ddlCategory.Value) <= 0)
                {
                    Message("Bạn phải chọn Danh mục.");
                    return;
                }
                var news = (List<RelaxStoryDataContract>)_cache["News"];

                var isActive = chkactive.Checked ? 1 : 0;
                var strFileurlimg = "Images/News/";
                // A posted file with an empty name means no new image was chosen, so the story
                // keeps its current one.
                var fufileimages = fuUpload.PostedFile;
                // A new file must be a picture; any other file is refused like a missing one.
                if (fufileimages != null && (string.IsNullOrEmpty(fufileimages.FileName) || Controllers.Utilities.IsImageExtension(Path.GetExtension(fufileimages.FileName))))
                {

                    var filename = Path.GetFileName(fufileimages.FileName);
                    var stories = new List<RelaxStoryDataContract>();
                    // The story must still be in the cached list under the saved id and language
                    // code; if the cache expired or the row is gone, the save stops without a
                    // message.
                    if (news == null) return;
                    var itemnew = news.FirstOrDefault(p => p.Id == _id && p.Languagecode == iLanguageCode);
                    if (itemnew == null)
                        return;
                    var delFilename = itemnew.Image;
                    // Example: uploading "a.jpg" gives "Images/News/a.jpg"; with no upload the
                    // existing Image path is kept as is.
                    if (string.IsNullOrEmpty(filename))
                    {
                        strFileurlimg = itemnew.Image;
                    }
                    else
                    {
                        strFileurlimg += filename;
                    }
                    // Tag is the unsigned name with apostrophes and dots removed and spaces turned
                    // into hyphens, e.g. an unsigned "My story's end." becomes "My-storys-end".
                    // Author, date, views and reports are copied from the cached story so the edit
                    // does not reset them.
                    var story = new RelaxStoryDataContract
                                   {
                                       Id = _id,
                                       Active = isActive,
                                       Priority =
                                           string.IsNullOrEmpty(txtord.Value) ? 0 : Convert.ToInt32(txtord.Value),
                                       Keyword = txtKeyword.Value,
                                       Name = txtname.Value,
                                       Tag = Utility.ConvertToUnSign(txtname.Value).Replace("'","").Replace(".","").Replace(' ', '-'),
                                       Decription = txtdecription.Value,
                                       Languagecode = iLanguageCode,
                                       Detail =HttpUtility.HtmlEncode(txtDetail.Value),
                                       IsDefault = 0,
                                       Image = strFileurlimg,
                                       CategoryId = Convert.ToInt32(ddlCategory.Value),
                                       Userid = itemnew.Userid,
                                       UserBrower = Convert.ToInt32(Session["StaffId"]),
                                       Date = itemnew.Date,
                                       View=itemnew.View,
                                       Report =itemnew.Report

                                   };
                    stories.Add(story);

                    if (_storyControllers.Update(stories))
                    {
                        // The old file is deleted before the new one is saved, so an upload with
                        // the same name as the old image is kept rather than deleted.
                        if (!string.IsNullOrEmpty(filename))
                        {
                            Controllers.Utilities.DeleteFile(Server.MapPath("~/" + delFilename));
                            fufileimages.SaveAs(Server.MapPath("~/" + strFileurlimg));
                        }
                        var link = "";
                        foreach (var item in stories)
                        {
                            // The stories list holds exactly one story, so stories[0] is the
                            // current item; the matching cached story is updated in place, and the
                            // cache holds that same list object, so the change is visible at once.
                            var existsItem =
                                news.FirstOrDefault(
                                    p => p.Id == item.Id && p.Languagecode == item.Languagecode);
                            if (existsItem != null)
                            {
                                existsItem.Name = item.Name;
                                existsItem.Tag = item.Tag;
                                existsItem.Priority = stories[0].Priority;
                                existsItem.Keyword = item.Keyword;
                                existsItem.Decription = item.Decription;
                                existsItem.Active = stories[0].Active;
                                existsItem.Image = stories[0].Image;
                                existsItem.Detail = item.Detail;
                                existsItem.Userid = stories[0].Userid;
                                existsItem.IsDefault = stories[0].IsDefault;
                                existsItem.CategoryId = stories[0].CategoryId;
                                existsItem.UserBrower = stories[0].UserBrower;
                            }
                            else
                            {
                                // This branch adds the edited story to the cached list when no
                                // cached entry has its id and language code.
                                item.Priority = stories[0].Priority;
                                item.Active = stories[0].Active;
                                item.Image = stories[0].Image;
                                item.Userid = stories[0].Userid;
                                item.IsDefault = stories[0].IsDefault;
                                item.CategoryId = stories[0].CategoryId;
                                item.UserBrower = stories[0].UserBrower;
                                item.View = stories[0].View;
                                item.Report = stories[0].Report;
                                news.Add(item);
                            }
                            // The detail path depends on the category group and the language:
                            // Vietnamese maps to vi-VN, English to en-US, any other code to zh-CN,
                            // followed by category id, story id and tag. A category in none of the
                            // groups leaves the link as an empty string.
                            if (stories[0].CategoryId == (int) Commons.ECategory.Knowledge ||
                                stories[0].CategoryId == (int) Commons.ECategory.HeathyFood)
                            {
                                link = "http://site.example/Home/NewsDetail/" +
                                            (item.Languagecode == (int) Commons.ELanguage.VietNam
                                                ? "vi-VN"
                                                : (item.Languagecode == (int) Commons.ELanguage.English ? "en-US" : "zh-CN")) + "/" + item.CategoryId + "/" +
                                            item.Id + "/" + item.Tag;
                            }
                            if (stories[0].CategoryId == (int)Commons.ECategory.HistoryWomen ||
                                stories[0].CategoryId == (int)Commons.ECategory.ElegantWoman ||
                                stories[0].CategoryId == (int) Commons.ECategory.Women ||
                                stories[0].CategoryId == (int)Commons.ECategory.Lifestyle ||
                                stories[0].CategoryId == (int)Commons.ECategory.Affair)
                            {
                                link = "http://site.example/Home/StoryDetail/" +
                                            (item.Languagecode == (int)Commons.ELanguage.VietNam
                                                ? "vi-VN"
                                                : (item.Languagecode == (int)Commons.ELanguage.English ? "en-US" : "zh-CN")) + "/" + item.CategoryId + "/" +
                                            item.Id + "/" + item.Tag;
                            }
                            if (stories[0].CategoryId == (int) Commons.ECategory.BondageFashion ||
                                stories[0].CategoryId == (int) Commons.ECategory.SexyStory ||
                                stories[0].CategoryId == (int) Commons.ECategory.LoveSpareTime ||
                                stories[0].CategoryId ==
                                (int) Commons.ECategory.HowSpiceLoveLifeItUp)
                            {
                                link = "http://site.example/Home/AngleSaidDetail/" +
                                            (item.Languagecode == (int)Commons.ELanguage.VietNam
                                                ? "vi-VN"
                                                : (item.Languagecode == (int)Commons.ELanguage.English ? "en-US" : "zh-CN")) + "/" + item.CategoryId + "/" +
                                            item.Id + "/" + item.Tag;
                            }
                            // The link is HTML-encoded before being added to the link panel, and
                            // the same link is written out with today's date, "hourly" and "1".
                            lblMessageLink.InnerHtml += "<div>"  + HttpUtility.HtmlEncode(link) + "</div>";
                            _xmlClass.WriteUrl(link, DateTime.Now.ToShortDateString(), "hourly", "1");
                            pnLink.Visible = true;
                        }
                        // Setting the list again restarts its 27-hour expiry; _id is then cleared
                        // so a later save cannot hit this story by accident.
                        _cache.Set("News", news, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                        Message("Sửa Thành Công !");
                        _id = 0;
                        pncontrols.Visible = false;
                        pnviews.Visible = true;
                        LoadData();
                    }

                }
                else
                {
                    Message("Bạn phải chọn ảnh !");
                }
            }
            catch (Exception ex)
            {
                Message(ex.Message);
            }
        }


        /// <summary>
        /// Returns to the list view and clears the selected story.
        /// </summary>
        private void Back()
        {
            pnviews.Visible = true;
            pncontrols.Visible = false;
            _id = 0;
            LoadData();
        }
        /// <summary>
        /// Deletes only the story held in _id for one language; a language code of 0 or less, or no
        /// selected story, returns false without calling the store.
        /// </summary>
        private bool DeleteLanguage(int iLanguagecode)
        {
            if (iLanguagecode <= 0) return false;
            if (_id > 0)
            {
                return _storyControllers.Delete(new List<long>() { _id }, iLanguagecode);
            }
            return false;
        }
        /// <summary>
        /// Deletes every checked row of the current grid page for the language selected in
        /// ddlLanguage, then removes their images and cached entries.
        /// </summary>
        private void Delete()
        {
            try
            {
                if (grid_PostConfide.Rows.Count <= 0)
                    return;
                var j = 0;
                var listIds = new List<long>();

                for (var i = 0; i < grid_PostConfide.Rows.Count; i++)
                {
                    var chkSelect = ((CheckBox)grid_PostConfide.Rows[i].FindControl("chkselect")).Checked;
                    if (!chkSelect)
                        continue;

                    // The hidden lblId label gives each row's story id; rows whose checkbox is not
                    // ticked were skipped above.
                    var id = ((Label)grid_PostConfide.Rows[i].FindControl("lblId")).Text;
                    listIds.Add(Convert.ToInt32(id));
                }
                if (_storyControllers.Delete(listIds, Convert.ToInt32(ddlLanguage.SelectedValue)))
                {
                    // Cached entries are matched on both id and the selected language, since one
                    // id can exist once per language.
                    var lstStories = (List<RelaxStoryDataContract>)_cache["News"];
                    if (lstStories.Any())
                    {
                        foreach (var item in listIds)
                        {
                            var del =
                             lstStories.FirstOrDefault(
                                 p => p.Id == item && p.Languagecode == Convert.ToInt32(ddlLanguage.SelectedValue));
                            if (del != null)
                            {
                                Controllers.Utilities.DeleteFile(Server.MapPath("~/" + del.Image));
                                lstStories.Remove(del);
                            }
                            // The count rises once per selected id whenever the cached list has
                            // entries, whether or not that id was found in it.
                            j++;
                        }
                    }
                    if (j != 0)
                    {
                        Message("Có " + j + "bản ghi được Xóa Thành Công");
                    }
                    else
                    {
                        Message("Không có bản ghi nào được xóa !");
                    }
                    // The trimmed list is set back with a new expiry before the grid is rebound
                    // from it.
                    _cache.Set("News", lstStories, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    LoadData();
                }

            }
            catch
            {
            }
        }
        /// <summary>
        /// Binds the grid from the cached story list, loading it from the controller when absent;
        /// an empty result from the controller is not cached.
        /// </summary>
        public void LoadData()
        {
           
            // Clearing DataSourceID lets the grid take the in-code DataSource set below.
            grid_PostConfide.DataSourceID = null;
            if (_cache["News"] == null)
            {
                var getItems = _storyControllers.GetStoryDataContract();
                if (getItems.Any())
                {
                    var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                    _cache.Set("News", getItems.ToList(), policy);
                }
            }
          
            var rbImageLogoDataContracts =
                (List<RelaxStoryDataContract>)_cache["News"];
            if (rbImageLogoDataContracts != null)
            {
                // Shows only stories in the selected language and filter category with Active
                // equal to 2; an empty category selection counts as 0. Distinct compares the
                // projected fields by value, so identical rows appear once.
                var list =
                    rbImageLogoDataContracts.Where(
                        p =>
                        p.Languagecode == Convert.ToInt32(ddlLanguage.SelectedValue) &&
                        p.CategoryId == Convert.ToInt32(string.IsNullOrEmpty(ddlCategory1.SelectedValue) ? "0" : ddlCategory1.SelectedValue) &&  p.Active == 2)
                        .Select(
                            c =>
                            new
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
                                    c.Userid
                                }).Distinct().ToList();
                grid_PostConfide.DataSource = list;
            }
            grid_PostConfide.DataBind();
        }

        /// <summary>
        /// Shows the text to the user as a browser alert by writing a script block into the
        /// response.
        /// </summary>
        private void Message(string str)
        {
            Response.Write("<script>alert('" + str + "');</script>");
        }
    }
}
