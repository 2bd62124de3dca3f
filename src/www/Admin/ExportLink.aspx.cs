/*
 * Builds lists of public detail links for photos, videos or stories in one chosen category and
 * language, shows them in a paged grid, and sends them as an HTML table that Excel opens.
 * Page_Load caches the language list in the ASP.NET Cache and, on the first request only, fills
 * the language and category dropdowns and binds the grid. LoadData and LoadCategory fill
 * MemoryCache.Default entries with a 27-hour absolute expiry and read them back, so these entries
 * are shared by every request in the process. GetListLink only reads the entries that LoadData
 * filled and builds the same links again for the export. If an entry has expired in between, that
 * branch adds nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Web.UI.WebControls;
using www.Controllerss;
using www.Core.Contract.DataContract;
using Controllerss;
using Core.Contract.DataContract;

namespace www.Admin
{
    public partial class ExportLink : System.Web.UI.Page
    {
        /// <summary>
        /// Process-wide MemoryCache, separate from the page's Cache property. Entries set through
        /// it outlive this page instance and are seen by all users, so each key must always hold
        /// the same list type that the casts below expect.
        /// </summary>
        private readonly ObjectCache _cache = MemoryCache.Default;
        readonly StoryController _storyControllers = new StoryController();
        readonly MenuMemberController _menuMemberController = new MenuMemberController();
        readonly MenuController _menuController = new MenuController();
        readonly CategoryController _categoryController = new CategoryController();
        readonly LanguageController _languageController = new LanguageController();
        readonly LoginController _loginController = new LoginController();

        readonly VideoController _videoController = new VideoController();
        readonly PhotoController _photoController = new PhotoController();
        protected void Page_Load(object sender, EventArgs e)
        {
            // The language list lives in the ASP.NET Cache, not in _cache, so reads of "Language"
            // must go through Cache. DateTime.MaxValue means no absolute expiry, so only the
            // 30-day sliding window applies. The entry stays as long as it is read at least once
            // every 30 days.
            if (Cache["Language"] == null)
            {
                var lLanguageDataContracts = _languageController.GetLanguageDataContracts();
                // An empty result is not stored, so every request queries the languages again
                // until one is found.
                if (lLanguageDataContracts.Any())
                    Cache.Insert("Language", lLanguageDataContracts.ToList(), null, DateTime.MaxValue,
                        TimeSpan.FromDays(30));
            }
            if (_cache["UserClient"] == null)
            {
                var lLoginsDataContracts = _loginController.GetAllClientUser();
                if (lLoginsDataContracts.Any())
                {
                    var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                    _cache.Set("UserClient", lLoginsDataContracts.ToList(), policy);
                }
            }

            // The dropdowns are filled only on the first request. On postbacks, view state keeps
            // their items and the user's selections, and LoadData reads those selections.
            if (!IsPostBack)
            {
                // This is null when no languages were found, and then the language dropdown holds
                // only its placeholder.
                var list = (List<RelaxLanguageDataContract>)Cache["Language"];
                if (list != null)
                {
                    // Only languages whose Type is 1 are offered. The placeholder added by Addlist
                    // always comes first.
                    var languages = list.Where(l => l.Type == 1);

                    Addlist(languages);
                }
                else
                    Addlist(Enumerable.Empty<RelaxLanguageDataContract>());
                // LoadCategory must run before LoadData, because LoadData reads SelectedValue from
                // both dropdowns. On the first request both are "0", so culture is "en-US", no
                // category branch matches, and the grid binds with no data source and shows no
                // rows.
                LoadCategory();
                LoadData();

            }
        }
        /// <summary>
        /// Rebuilds the grid from the cache for the current dropdown selections. Any exception is
        /// caught and the grid is left as it was.
        /// </summary>
        protected void ddlgroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                LoadData();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Exports every link for the current selection, not just the grid's visible page. It
        /// writes the response by hand and ends it, so the normal page output is not sent.
        /// </summary>
        protected void lbtPrint_Click(object sender, EventArgs e)
        {
            try
            {
                // Rows.Count counts only the rows of the grid's current page. It is used here as a
                // check that the selection gives any links at all.
                if (grid_PostConfide.Rows.Count > 0)
                {
                    Response.Clear();
                    Response.Buffer = true;
                    // The body is an HTML table, but the .xls name and the Excel content type make
                    // the browser hand it to Excel as a download.
                    Response.AddHeader("content-disposition",
                     "attachment;filename=" + "DanhsachLink" + ".xls");
                    // An empty Charset leaves the charset off the Content-Type header.
                    Response.Charset = "";
                    Response.ContentType = "application/vnd.ms-excel";
                    System.IO.StringWriter stringWrite = new System.IO.StringWriter();
                    System.Web.UI.HtmlTextWriter htmlWrite =
                    new System.Web.UI.HtmlTextWriter(stringWrite);
                    // A separate, non-paged GridView bound to GetListLink's strings renders every
                    // link in one table, one string per row. The on-screen grid is left unchanged.
                    System.Web.UI.WebControls.GridView DG = new System.Web.UI.WebControls.GridView();
                    DG.AllowPaging = false;
                    DG.DataSource = GetListLink();
                    DG.DataBind();
                    DG.RenderControl(htmlWrite);
                    string style = @"<style> .textmode { mso-number-format:\@; } </style>";
                    Response.Write(style);
                    Response.Output.Write(stringWrite.ToString());
                    Response.Flush();
                    // Response.End raises a ThreadAbortException. The empty catch below does not
                    // stop it, because that exception is raised again when the catch block ends.
                    // Under Mono, Response.End can end the request without stopping the thread, and the page goes on rendering: drop the rest.
                    Response.SuppressContent = true;
                    Response.End();
                }
                else
                    Message("Không có dữ liệu để in.");
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// A GridView does not keep its data source across postbacks, so the new page index is set
        /// first and LoadData rebuilds the whole list before binding.
        /// </summary>
        protected void grid_PostConfide_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            grid_PostConfide.PageIndex = e.NewPageIndex;
            LoadData();
        }
        /// <summary>
        /// Fills the three MemoryCache entries that LoadCategory joins, each only when absent.
        /// StaffMenu and Menu are stored only when non-empty, so an empty result is queried again
        /// on the next call.
        /// </summary>
        void LoadStaffMenu()
        {
            if (_cache["StaffMenu"] == null)
            {
                var lMenuMemberDataContracts = _menuMemberController.GetMenuMemberDataContracts();
                if (lMenuMemberDataContracts.Any())
                {
                    var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                    _cache.Set("StaffMenu", lMenuMemberDataContracts.ToList(), policy);
                }
            }
            if (_cache["Menu"] == null)
            {
                var lMenuDataContracts = _menuController.GetMenuDataContracts();
                if (lMenuDataContracts.Any())
                {
                    var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                    _cache.Set("Menu", lMenuDataContracts.ToList(), policy);
                }
            }
            // Unlike the two entries above, Category is stored even when empty. An empty list then
            // stays cached for 27 hours, and no query runs again until it expires.
            if (_cache["Category"] == null)
            {
                var lCategoryDataContracts = _categoryController.GetCategoryDataContracts();
                var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                _cache.Set("Category", lCategoryDataContracts.ToList(), policy);
            }
        }
        void LoadCategory()
        {
            LoadStaffMenu();
            // These casts can still yield null, because StaffMenu and Menu are not cached when
            // their queries return nothing. The checks below cover that case.
            var lstStaffMenu = (List<RelaxMenuMemberDataContract>)_cache["StaffMenu"];
            var lstMenu = (List<RelaxMenuDataContract>)_cache["Menu"];
            var lstMaster = (List<RelaxCategoryDataContract>)_cache["Category"];
            // The placeholder has the value "0", which matches none of the category ids that
            // LoadData handles. If any of the three lists is missing, the dropdown holds only it.
            ddlCategory1.Items.Add(new ListItem("---Chọn---", "0"));
            if (lstMenu == null)
                return;
            if (lstStaffMenu == null)
                return;

            if (lstMaster == null)
                return;
            // Joins categories to menus on CategoryId, keeps only rows with Languagecode 1 and
            // Active 1 on both sides, and then joins to the active staff-menu rows of the
            // session's StaffId. A missing StaffId converts to 0. A category reached through two
            // permitted menus appears twice, for example Id 9 twice.
            var lstCateMenu = (from c in lstMaster
                              join m in lstMenu
                                   on c.Id equals m.CategoryId
                              select new { c, m })
                               .Where(p => p.c.Languagecode == 1 && p.c.Active == 1)
                               .Where(p => p.m.Languagecode == 1 && p.m.Active == 1)
                               .Join(lstStaffMenu.Where(p => p.MemberId == Convert.ToInt32(Session["StaffId"]) && p.Active == 1),
                                   a => a.m.Id,
                                   s => s.MenuId,
                                   (a, s) => new { a.c.Id, a.c.Name, a.c.Type, })
                .ToList();


            // A snapshot copy, so the loop below can remove from and add to lstCateMenu while it
            // enumerates something else.
            var lstCateMenus = (from l in lstCateMenu select new { l.Id, l.Name, l.Type }).ToList();


            foreach (var item in lstCateMenus)
            {
                // ToList materializes the matches before Remove runs, so removing items does not
                // disturb this query.
                var lstType0 = lstCateMenu.Where(w => w.Id == item.Id).ToList();
                // Collapses duplicate ids to one entry, which moves to the end of the list. For
                // example, Id 9 appearing twice: both equal anonymous values are removed and one
                // is added back. When the snapshot reaches the second Id 9, only one remains, so
                // the count is 1 and nothing changes.
                if (lstType0.Count > 1)
                {
                    var item0 = lstType0.FirstOrDefault();
                    foreach (var item1 in lstType0)
                    {
                        lstCateMenu.Remove(item1);
                    }
                    lstCateMenu.Add(item0);
                }
            }
            // When any permitted category has Type 0, only those are listed as parents. Otherwise,
            // every permitted category is listed flat.
            var t = lstCateMenu.Where(p => p.Type == 0).ToList();
            if (t.Any())
            {
                foreach (var item in t)
                {
                    ddlCategory1.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                    // Children are categories whose Type equals the parent's Id and whose
                    // Languagecode is 1. They come from the full category list, without the menu,
                    // staff or Active filters. For example, parent Id 5 gives item value "5", and
                    // a child Id 6 with Type 5 follows it as "--" plus its name with value "6".
                    var t1 = lstMaster.Where(p => p.Type == item.Id && p.Languagecode == 1).ToList();
                    if (t1.Any())
                    {
                        foreach (var cm in t1)
                        {
                            ddlCategory1.Items.Add(new ListItem("--" + cm.Name, cm.Id.ToString()));
                        }

                    }
                }
            }
            else
            {
                foreach (var item in lstCateMenu)
                {
                    ddlCategory1.Items.Add(new ListItem(item.Name, item.Id.ToString()));
                }
            }
        }
        /// <summary>
        /// Clears the items first, so a repeated call does not duplicate them. The placeholder with
        /// value "0" always comes first, and each language uses its Id as the value.
        /// </summary>
        void Addlist(IEnumerable<RelaxLanguageDataContract> lLanguageDataContracts)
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
        /// Binds grid_PostConfide to the links for the selected category and language, loading the
        /// needed content list into MemoryCache when absent. The category id ranges of the branches
        /// do not overlap, so at most one branch sets the data source.
        /// </summary>
        void LoadData()
        {
            // The GridView cannot have both DataSourceID and DataSource set, so DataSourceID is
            // cleared before DataSource is assigned below.
            grid_PostConfide.DataSourceID = null;
            // Language id 1 maps to "vi-VN", 3 to "zh-CN", and any other value to "en-US",
            // including the placeholder "0". The culture becomes a path segment of every link.
            string culture = Convert.ToInt32(ddlLanguage.SelectedValue) == 1
               ? "vi-VN"
               : Convert.ToInt32(ddlLanguage.SelectedValue) == 3
                   ? "zh-CN"
                   : "en-US";
            // Hinh anh
            if (Convert.ToInt32(ddlCategory1.SelectedValue) == 6 || Convert.ToInt32(ddlCategory1.SelectedValue) == 7)
            {
                // Photos are loaded only when a photo category is chosen, and are cached only when
                // non-empty.
                if (_cache["Photo"] == null)
                {
                    var lPhotoDataContracts = _photoController.GetPhotoDataContracts();
                    if (lPhotoDataContracts.Any())
                    {
                        var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                        _cache.Set("Photo", lPhotoDataContracts.ToList(), policy);
                    }
                }
                var list = (List<RelaxPhotoDataContract>)_cache["Photo"];
                if (list != null)
                {
                    // Keeps active photos whose language and category match the dropdowns and
                    // builds each link from culture, Id and Tag. Distinct on the anonymous type
                    // compares Link by value, so two photos giving the same link show once.
                    var lst = list
                        .Where(p => p.Languagecode == Convert.ToInt32(ddlLanguage.SelectedValue) &&
                                    p.CategoryId ==
                                    Convert.ToInt32(string.IsNullOrEmpty(ddlCategory1.SelectedValue)
                                        ? "0"
                                        : ddlCategory1.SelectedValue) && p.Active == 1).Select(c => new
                                        {
                                            Link = "http://portal.example/Home/PhotoDetail/" + culture + "/" + c.Id + "/" +
                                                   c.Tag
                                        }).ToList().Distinct();
                    // DataSource is set only when the cached list exists. Otherwise it stays unset
                    // on this request, and the bind shows an empty grid.
                    grid_PostConfide.DataSource = lst.ToList();
                }
            }
            // Video
            if (Convert.ToInt32(ddlCategory1.SelectedValue) == 8)
            {
                if (_cache["Video"] == null)
                {
                    var lVideoDataContracts = _videoController.GetVideoDataContracts();
                    if (lVideoDataContracts.Any())
                    {
                        var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                        _cache.Set("Video", lVideoDataContracts.ToList(), policy);
                    }
                }
                var lst = (List<RelaxVideoDataContract>)_cache["Video"];
                if (lst != null)
                {
                    var l = lst
                        .Where(p => p.Languagecode == Convert.ToInt32(ddlLanguage.SelectedValue) &&
                                    p.CategoryId ==
                                    Convert.ToInt32(string.IsNullOrEmpty(ddlCategory1.SelectedValue)
                                        ? "0"
                                        : ddlCategory1.SelectedValue) && p.Active == 1).Select(c => new
                                        {
                                            Link = "http://portal.example/Home/VideoDetail/" + culture + "/" + c.Id + "/" +
                                                   c.Tag
                                        }).ToList().Distinct();
                    grid_PostConfide.DataSource = l.ToList();
                }
            }
            // Categories 9 and 10 read the "News" story list. Their links put the CategoryId
            // segment between culture and Id.
            if (Convert.ToInt32(ddlCategory1.SelectedValue) == 9 || Convert.ToInt32(ddlCategory1.SelectedValue) == 10)
            {
                if (_cache["News"] == null)
                {
                    var lStoryDataContracts = _storyControllers.GetStoryDataContract();
                    if (lStoryDataContracts.Any())
                    {
                        var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                        _cache.Set("News", lStoryDataContracts.ToList(), policy);
                    }
                }
                var lst = (List<RelaxStoryDataContract>)_cache["News"];
                if (lst != null)
                {
                    var l = lst
                        .Where(p => p.Languagecode == Convert.ToInt32(ddlLanguage.SelectedValue) &&
                                    p.CategoryId ==
                                    Convert.ToInt32(string.IsNullOrEmpty(ddlCategory1.SelectedValue)
                                        ? "0"
                                        : ddlCategory1.SelectedValue) && p.Active == 1).Select(c => new
                                        {
                                            Link = "http://portal.example/Home/NewsDetail/" + culture + "/" + c.CategoryId + "/" + c.Id + "/" +
                                                   c.Tag
                                        }).ToList().Distinct();
                    grid_PostConfide.DataSource = l.ToList();
                }
            }
            // Categories 11 to 15 share the same "News" cache entry as the branch above, with only
            // the link route differing.
            if (Convert.ToInt32(ddlCategory1.SelectedValue) == 11 || Convert.ToInt32(ddlCategory1.SelectedValue) == 12 || Convert.ToInt32(ddlCategory1.SelectedValue) == 13 || Convert.ToInt32(ddlCategory1.SelectedValue) == 14 || Convert.ToInt32(ddlCategory1.SelectedValue) == 15)
            {
                if (_cache["News"] == null)
                {
                    var lStoryDataContracts = _storyControllers.GetStoryDataContract();
                    if (lStoryDataContracts.Any())
                    {
                        var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                        _cache.Set("News", lStoryDataContracts.ToList(), policy);
                    }
                }
                var lst = (List<RelaxStoryDataContract>)_cache["News"];
                if (lst != null)
                {
                    var l = lst
                        .Where(p => p.Languagecode == Convert.ToInt32(ddlLanguage.SelectedValue) &&
                                    p.CategoryId ==
                                    Convert.ToInt32(string.IsNullOrEmpty(ddlCategory1.SelectedValue)
                                        ? "0"
                                        : ddlCategory1.SelectedValue) && p.Active == 1).Select(c => new
                                        {
                                            Link = "http://portal.example/Home/StoryDetail/" + culture + "/" + c.CategoryId + "/" + c.Id + "/" +
                                                   c.Tag
                                        }).ToList().Distinct();
                    grid_PostConfide.DataSource = l.ToList();
                }
            }
            // Categories 16 to 19 also read "News", under yet another route. All three story
            // branches refill the same entry when it is absent.
            if (Convert.ToInt32(ddlCategory1.SelectedValue) == 16 || Convert.ToInt32(ddlCategory1.SelectedValue) == 17 || Convert.ToInt32(ddlCategory1.SelectedValue) == 18 || Convert.ToInt32(ddlCategory1.SelectedValue) == 19)
            {
                if (_cache["News"] == null)
                {
                    var lStoryDataContracts = _storyControllers.GetStoryDataContract();
                    if (lStoryDataContracts.Any())
                    {
                        var policy = new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                        _cache.Set("News", lStoryDataContracts.ToList(), policy);
                    }
                }
                var lst = (List<RelaxStoryDataContract>)_cache["News"];
                if (lst != null)
                {
                    var l = lst
                        .Where(p => p.Languagecode == Convert.ToInt32(ddlLanguage.SelectedValue) &&
                                    p.CategoryId ==
                                    Convert.ToInt32(string.IsNullOrEmpty(ddlCategory1.SelectedValue)
                                        ? "0"
                                        : ddlCategory1.SelectedValue) && p.Active == 1).Select(c => new
                                        {
                                            Link = "http://portal.example/Home/AngleSaidDetail/" + culture + "/" + c.CategoryId + "/" + c.Id + "/" +
                                                   c.Tag
                                        }).ToList().Distinct();
                    grid_PostConfide.DataSource = l.ToList();
                }
            }
            // Runs even when no branch matched, which clears the rows left over from the previous
            // selection.
            grid_PostConfide.DataBind();
        }
        /// <summary>
        /// Builds the export link strings with the same category ranges, filters and link formats
        /// as LoadData, so the two must be changed together for the file to match the grid. It
        /// reads the cache only, so it relies on LoadData having filled the entry on an earlier
        /// request.
        /// </summary>
        List<string> GetListLink()
        {
            var links = new List<string>();
            // Same language-to-culture mapping as LoadData, so the exported links use the same
            // culture segment as the grid.
            string culture = Convert.ToInt32(ddlLanguage.SelectedValue) == 1
            ? "vi-VN"
            : Convert.ToInt32(ddlLanguage.SelectedValue) == 3
                ? "zh-CN"
                : "en-US";
            // Hinh anh
            if (Convert.ToInt32(ddlCategory1.SelectedValue) == 6 || Convert.ToInt32(ddlCategory1.SelectedValue) == 7)
            {
                var list = (List<RelaxPhotoDataContract>)_cache["Photo"];
                if (list != null)
                {
                    var lst = list
                        .Where(p => p.Languagecode == Convert.ToInt32(ddlLanguage.SelectedValue) &&
                                    p.CategoryId ==
                                    Convert.ToInt32(string.IsNullOrEmpty(ddlCategory1.SelectedValue)
                                        ? "0"
                                        : ddlCategory1.SelectedValue) && p.Active == 1).Select(c => new ExportExcel
                                        {
                                            Link = "http://portal.example/Home/PhotoDetail/" + culture + "/" + c.Id + "/" +
                                                   c.Tag
                                        }).ToList().Distinct();
                    foreach (var item in lst)
                    {
                        links.Add(item.Link);
                    }
                }
            }
            // Video
            if (Convert.ToInt32(ddlCategory1.SelectedValue) == 8)
            {
                var lst = (List<RelaxVideoDataContract>)_cache["Video"];
                if (lst != null)
                {
                    var l = lst
                        .Where(p => p.Languagecode == Convert.ToInt32(ddlLanguage.SelectedValue) &&
                                    p.CategoryId ==
                                    Convert.ToInt32(string.IsNullOrEmpty(ddlCategory1.SelectedValue)
                                        ? "0"
                                        : ddlCategory1.SelectedValue) && p.Active == 1).Select(c => new ExportExcel
                                        {
                                            Link = "http://portal.example/Home/VideoDetail/" + culture + "/" + c.Id + "/" +
                                                   c.Tag
                                        }).ToList().Distinct();
                    foreach (var item in l)
                    {
                        links.Add(item.Link);
                    }
                }
            }
            if (Convert.ToInt32(ddlCategory1.SelectedValue) == 9 || Convert.ToInt32(ddlCategory1.SelectedValue) == 10)
            {
                var lst = (List<RelaxStoryDataContract>)_cache["News"];
                if (lst != null)
                {
                    var l = lst
                        .Where(p => p.Languagecode == Convert.ToInt32(ddlLanguage.SelectedValue) &&
                                    p.CategoryId ==
                                    Convert.ToInt32(string.IsNullOrEmpty(ddlCategory1.SelectedValue)
                                        ? "0"
                                        : ddlCategory1.SelectedValue) && p.Active == 1).Select(c => new ExportExcel
                                        {
                                            Link = "http://portal.example/Home/NewsDetail/" + culture + "/" + c.CategoryId + "/" + c.Id + "/" +
                                                   c.Tag
                                        }).ToList().Distinct();
                    foreach (var item in l)
                    {
                        links.Add(item.Link);
                    }
                }
            }
            if (Convert.ToInt32(ddlCategory1.SelectedValue) == 11 || Convert.ToInt32(ddlCategory1.SelectedValue) == 12 || Convert.ToInt32(ddlCategory1.SelectedValue) == 13 || Convert.ToInt32(ddlCategory1.SelectedValue) == 14 || Convert.ToInt32(ddlCategory1.SelectedValue) == 15)
            {
                var lst = (List<RelaxStoryDataContract>)_cache["News"];
                if (lst != null)
                {
                    var l = lst
                        .Where(p => p.Languagecode == Convert.ToInt32(ddlLanguage.SelectedValue) &&
                                    p.CategoryId ==
                                    Convert.ToInt32(string.IsNullOrEmpty(ddlCategory1.SelectedValue)
                                        ? "0"
                                        : ddlCategory1.SelectedValue) && p.Active == 1).Select(c => new ExportExcel
                                        {
                                            Link = "http://portal.example/Home/StoryDetail/" + culture + "/" + c.CategoryId + "/" + c.Id + "/" +
                                                   c.Tag
                                        }).ToList().Distinct();
                    foreach (var item in l)
                    {
                        links.Add(item.Link);
                    }
                }
            }
            if (Convert.ToInt32(ddlCategory1.SelectedValue) == 16 || Convert.ToInt32(ddlCategory1.SelectedValue) == 17 || Convert.ToInt32(ddlCategory1.SelectedValue) == 18 || Convert.ToInt32(ddlCategory1.SelectedValue) == 19)
            {
                var lst = (List<RelaxStoryDataContract>)_cache["News"];
                if (lst != null)
                {
                    var l = lst
                        .Where(p => p.Languagecode == Convert.ToInt32(ddlLanguage.SelectedValue) &&
                                    p.CategoryId ==
                                    Convert.ToInt32(string.IsNullOrEmpty(ddlCategory1.SelectedValue)
                                        ? "0"
                                        : ddlCategory1.SelectedValue) && p.Active == 1).Select(c => new ExportExcel
                                        {
                                            Link = "http://portal.example/Home/AngleSaidDetail/" + culture + "/" + c.CategoryId + "/" + c.Id + "/" +
                                                   c.Tag
                                        }).ToList().Distinct();
                    foreach (var item in l)
                    {
                        links.Add(item.Link);
                    }
                }
            }
            return links;
        }
        /// <summary>
        /// Holds one link while the export strings are built. Its Link is copied out into a plain
        /// string list.
        /// </summary>
        public class ExportExcel
        {
            public string Link;
        }

        /// <summary>
        /// Writes a script block straight into the response, so the browser shows str in an alert.
        /// The block comes before the page's own markup.
        /// </summary>
        private void Message(String str)
        {
            Response.Write("<script>alert('" + str + "');</script>");
        }

    }
}
