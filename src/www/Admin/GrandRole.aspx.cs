/*
 * Lets an administrator assign top-level menus to one login account, then delete those assignments
 * or switch them on and off. Page_Load turns the query-string id into a login record, and
 * LoadGrandRole binds two grids: grvExists lists menus already assigned to that login, and
 * grvnotmap lists top-level menus not yet assigned. Each row command writes through the
 * controllers and then updates the shared "StaffMenu" list in MemoryCache.Default, so later
 * requests see the change without reading the store again. Page fields do not survive postbacks,
 * so every handler relies on Page_Load having set StaffId earlier in the same request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Web.UI.WebControls;
using Controllerss;
using Core.Contract.DataContract;

namespace www.Admin
{
    public class GrandRole : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the Id of the login record, not the staff id from the query string; 0 means no
        /// login was found, and inserts are then skipped.
        /// </summary>
        private long StaffId;
        protected GridView grvnotmap;
        protected GridView grvExists;
        private readonly ObjectCache _cache = MemoryCache.Default;
        private readonly MenuMemberController _menuMemberController = new MenuMemberController();
        private readonly MenuController _menuController = new MenuController();
        private readonly LoginController _loginController = new LoginController();

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // A missing session value converts to 0, so visitors with no session fail this
                // check too; Redirect ends the response, so nothing below runs for them.
                if (Convert.ToInt32(Session["role"]) != 1)
                {
                    Message("Bạn không đủ quyền để thực hiện chức năng này.");
                    Response.Redirect("Default.aspx");
                }
                if (!string.IsNullOrEmpty(Request.QueryString["id"]))
                {
                    // The query value is matched against StaffId on the cached logins; for example
                    // ?id=7 matching a login whose StaffId is 7 and Id is 3 sets the field to 3.
                    int stafId = Convert.ToInt32(Request.QueryString["id"]);
                    if (_cache["Staff"] == null)
                    {
                        IQueryable<RelaxLoginsDataContract> data = _loginController.GetAllUser();
                        // Nothing is cached when the store returns no logins, so the next request
                        // queries again and the line below falls back to an empty list.
                        if (data.Any()) _cache.Set("Staff", data.ToList(), new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    }
                    List<RelaxLoginsDataContract> lstLogin = (List<RelaxLoginsDataContract>)_cache["Staff"] ?? new List<RelaxLoginsDataContract>();
                    RelaxLoginsDataContract item = lstLogin.FirstOrDefault(p => p.StaffId == stafId);
                    if (item != null) StaffId = item.Id;
                    else StaffId = 0;
                }
                else StaffId = 0;

                // Grids are bound only on first load; on postback the command handlers rebind
                // after each change.
                if (!IsPostBack) LoadGrandRole(StaffId);
            }
            catch (Exception) { }
        }
        protected void grvnotmap_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            try
            {
                switch (e.CommandName)
                {
                    case "Select":
                        // For this grid the command argument is the row index, not a database key.
                        grvnotmap.SelectedIndex = int.Parse(e.CommandArgument.ToString());
                        grvnotmap.SelectedRow.CssClass = "forcolor";
                        GridView grvnotmapSub = (GridView)grvnotmap.SelectedRow.FindControl("grvnotmapSub");
                        // All nested grids are hidden first, so only the selected row's sub-grid
                        // can be visible, and only when it has rows.
                        foreach (GridViewRow row in grvnotmap.Rows)
                        {
                            GridView grvmapSub = (GridView)row.FindControl("grvnotmapSub");
                            if (grvmapSub != null) grvmapSub.Visible = false;
                        }
                        if (grvnotmapSub.Rows.Count > 0) grvnotmapSub.Visible = true;
                        break;
                    case "cmd_insert":
                        int menuId = Convert.ToInt32(e.CommandArgument.ToString());
                        // Inserts are ignored when Page_Load found no login for the query id.
                        if (StaffId > 0)
                        {
                            List<RelaxMenuMemberDataContract> list = new List<RelaxMenuMemberDataContract>();
                            RelaxMenuMemberDataContract item = new RelaxMenuMemberDataContract { MenuId = menuId, MemberId = StaffId, Active = 1 };
                            list.Add(item);

                            // Add returns the new ids in list order, so they are copied back by
                            // position; with one item, ids[0] belongs to list[0].
                            List<long> ids = _menuMemberController.Add(list);
                            for (int i = 0; i < ids.Count; i++)
                            {
                                list[i].Id = ids[i];
                            }
                            // The new rows are appended to the cached list instead of reloading
                            // it, which keeps the cache in step with the store; a new list is
                            // started when nothing is cached.
                            List<RelaxMenuMemberDataContract> lstStaffMenu = (List<RelaxMenuMemberDataContract>)_cache["StaffMenu"] ?? new List<RelaxMenuMemberDataContract>();
                            lstStaffMenu.AddRange(list);
                            _cache.Set("StaffMenu", lstStaffMenu, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                            LoadGrandRole(StaffId);
                        } break;
                }
            }
            catch (Exception) { }

        }
        protected void grvnotmap_RowDataBound(object sender, GridViewRowEventArgs e)
        {
        }
        protected void grvExists_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            try
            {
                switch (e.CommandName)
                {
                    case "Select":
                        grvExists.SelectedIndex = Convert.ToInt32(e.CommandArgument);
                        grvExists.SelectedRow.CssClass = "forcolor";
                        break;
                    case "cmd_Delete":
                        // Here the command argument is the menu-member row Id, the same key the
                        // lookup in the cached list uses.
                        int ids = Convert.ToInt32(e.CommandArgument);
                        List<RelaxMenuMemberDataContract> lstStaffMenu = (List<RelaxMenuMemberDataContract>)_cache["StaffMenu"];
                        RelaxMenuMemberDataContract item = lstStaffMenu.FirstOrDefault(p => p.Id == ids);
                        if (item != null)
                        {
                            // The cached row is removed and the grids are rebound without checking
                            // what Delete returns.
                            _menuMemberController.Delete(new List<long> { item.Id });
                            lstStaffMenu.Remove(item);
                            _cache.Set("StaffMenu", lstStaffMenu, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                            LoadGrandRole(StaffId);
                        } break;
                    case "cmd_Active":
                        int id = Convert.ToInt32(e.CommandArgument);
                        List<RelaxMenuMemberDataContract> lstStaffMenus = (List<RelaxMenuMemberDataContract>)_cache["StaffMenu"];
                        RelaxMenuMemberDataContract items = lstStaffMenus.FirstOrDefault(p => p.Id == id);
                        if (items != null)
                        {
                            // Any value other than 1 becomes 1, so 1 turns into 0, and 0 or 2
                            // turns into 1; the change is made on the cached object before Update
                            // is called.
                            items.Active = items.Active == 1 ? 0 : 1;
                            // The cache is set again and the grids rebound only when Update
                            // reports success.
                            if (_menuMemberController.Update(items))
                            {
                                _cache.Set("StaffMenu", lstStaffMenus, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                                LoadGrandRole(StaffId);
                            }

                        }
                        break;
                }
            }
            catch (Exception) { }
        }
        protected void grvExists_RowDataBound(object sender, GridViewRowEventArgs e)
        {

        }
        /// <summary>
        /// Deletes one menu-member row by its Id, drops it from the cached list only when Delete
        /// returns true, then rebinds both grids.
        /// </summary>
        protected void grvSubExists_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            try
            {
                switch (e.CommandName)
                {
                    case "cmd_DeleteSub":
                        int ids = Convert.ToInt32(e.CommandArgument);
                        List<RelaxMenuMemberDataContract> lstStaffMenu = (List<RelaxMenuMemberDataContract>)_cache["StaffMenu"];
                        RelaxMenuMemberDataContract item = lstStaffMenu.FirstOrDefault(p => p.Id == ids);
                        if (item != null)
                        {
                            if (_menuMemberController.Delete(new List<long> { item.Id }))
                            {
                                lstStaffMenu.Remove(item);
                                _cache.Set("StaffMenu", lstStaffMenu, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                                LoadGrandRole(StaffId);
                            }
                        } break;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Fills the "StaffMenu" cache with every menu-member row from the store when the key is
        /// absent; an empty result leaves the key unset, which LoadGrandRole treats as no
        /// assignments.
        /// </summary>
        private void LoadStaffMenu()
        {
            if (_cache["StaffMenu"] == null)
            {
                IQueryable<RelaxMenuMemberDataContract> data = _menuMemberController.GetMenuMemberDataContracts();
                if (data.Any()) _cache.Set("StaffMenu", data.ToList(), new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
            }
        }
        /// <summary>
        /// Fills the "Menu" key with all menus in the same lazy way; cached entries expire 27 hours
        /// after they are set.
        /// </summary>
        private void LoadMenu()
        {
            if (_cache["Menu"] == null)
            {
                IQueryable<RelaxMenuDataContract> data = _menuController.GetMenuDataContracts();
                if (data.Any()) _cache.Set("Menu", data.ToList(), new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
            }
        }
        /// <summary>
        /// The id is the login record Id held in StaffId; with 0, only rows whose MemberId is 0
        /// count as assigned.
        /// </summary>
        private void LoadGrandRole(long id = 0)
        {
            LoadStaffMenu();
            LoadMenu();
            List<RelaxMenuDataContract> lstmenu = (List<RelaxMenuDataContract>)_cache["Menu"];
            List<RelaxMenuMemberDataContract> lstmeberMenu = (List<RelaxMenuMemberDataContract>)_cache["StaffMenu"];
            if (lstmeberMenu != null)
            {
                // Both grids consider only menus with Languagecode 1 and Type 2.
                var menu = lstmenu.Where(m => m.Languagecode == 1 && m.Type == 2);
                var menuuser = lstmeberMenu.Where(p => p.MemberId == id);
                // The join does not filter on Parent, so assigned submenus appear too, and it
                // carries the menu-member Id that the delete and toggle commands look up; Distinct
                // compares the anonymous objects by all their properties.
                var existsmenu = (from m in menu join sm in menuuser on m.Id equals sm.MenuId select new { sm.Id, sm.MenuId, sm.MemberId, m.Name, sm.Active }).Distinct().ToList();
                grvExists.DataSource = existsmenu;
                grvExists.DataBind();

                // Free menus are top-level ones (Parent null) that are not yet assigned; for
                // example, with top-level menus 1, 2 and 3 and an assignment for menu 2, grvExists
                // shows 2 and this grid shows 1 and 3.
                var enties = (from s in lstmenu where s.Languagecode == 1 && s.Parent == null && s.Type ==2 && !existsmenu.Select(x => x.MenuId).Contains(s.Id) select new { s.Id, s.Name, s.Parent, s.Link, s.Tag, s.Target, s.Ord, s.Active, s.CategoryId, s.Type })
                                    .Distinct();
                grvnotmap.DataSource = enties.ToList();
                grvnotmap.DataBind();
            }
            else
            {
                // With no cached assignments, every top-level menu is offered and grvExists is
                // left unbound.
                var enties = (from c in lstmenu where c.Languagecode == 1 && c.Parent == null && c.Type == 2 select new { c.Id, c.Name, c.Parent, c.Link, c.Tag, c.Target, c.Ord, c.Active, c.CategoryId, c.Type })
                                    .Distinct();
                grvnotmap.DataSource = enties.ToList();
                grvnotmap.DataBind();
            }
        }
        /// <summary>
        /// Writes a script block into the response that shows the text in a browser alert; the text
        /// is placed between single quotes unchanged.
        /// </summary>
        private void Message(string str)
        {
            Response.Write("<script>alert('" + str + "');</script>");
        }
    }
}
