/*
 * Builds the admin sidebar menu for the signed-in staff member. Page_Load caches the full menu
 * list and the staff-to-menu links in MemoryCache.Default, each for 27 hours. LoadMenu then reads
 * both entries, joins them and renders the permitted menus as an HTML list, so it depends on
 * Page_Load having run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;

using System.Runtime.Caching;

using Controllerss;
using Core.Contract.DataContract;

namespace www.Admin.ucControl
{
    public partial class Sidebars : UserControl
    {
        private readonly ObjectCache _cache = MemoryCache.Default;

        /// <summary>
        /// Source of the full menu list cached under "Menu".
        /// </summary>
        private readonly MenuController _menuController = new MenuController();

        /// <summary>
        /// Source of the staff-to-menu rows cached under "StaffMenu".
        /// </summary>
        private readonly MenuMemberController _menuMemberController = new MenuMemberController();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Cache menu
            if (_cache["Menu"] == null)
            {
                IQueryable<RelaxMenuDataContract> lMenu = _menuController.GetMenuDataContracts();
                // An empty result is not cached, so the query runs again on the next load.
                if (lMenu.Any())
                {
                    CacheItemPolicy policy = new CacheItemPolicy();
                    policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27.0);

                    _cache.Set("Menu", lMenu.ToList(), policy);
                }
            }
             // Cache menu staff
            if (_cache["StaffMenu"] == null)
            {
                IQueryable<RelaxMenuMemberDataContract> lMenuMember = _menuMemberController.GetMenuMemberDataContracts();
                if (lMenuMember.Any())
                {
                    CacheItemPolicy policy = new CacheItemPolicy();
                    policy.AbsoluteExpiration = DateTimeOffset.Now.AddHours(27.0);

                    _cache.Set("StaffMenu", lMenuMember.ToList(), policy);
                }
            }
        }

        /// <summary>
        /// Returns null when either cached list is missing, and an empty string when the staff
        /// member has no active menus.
        /// </summary>
        protected string LoadMenu()
        {
            string str = "";
            List<RelaxMenuDataContract> lMenu = (List<RelaxMenuDataContract>) _cache["Menu"];
            List<RelaxMenuMemberDataContract> lMenuMember = (List<RelaxMenuMemberDataContract>) _cache["StaffMenu"];
            if (lMenu == null || lMenuMember == null)
            {
                return null;
            }
            // Keeps active main-language menus (Languagecode 1) that have an active link row for
            // the session's StaffId; a missing StaffId converts to 0. A menu linked twice for the
            // same member appears twice.
            List<RelaxMenuDataContract> menus = (from m in lMenu.Where(p => p.Active == 1 && p.Languagecode == 1) 
                                                join s in lMenuMember.Where(p => p.MemberId == Convert.ToInt32(Session["StaffId"]) && p.Active == 1) on m.Id equals s.MenuId
                                                 select new RelaxMenuDataContract
                                                     {
                                                         Id = m.Id,
                                                         Name = m.Name,
                                                         Tag = m.Tag,
                                                         Keyword = m.Keyword,
                                                         Decription = m.Decription,
                                                         Parent = m.Parent,
                                                         CategoryId = m.CategoryId,
                                                         Type = m.Type,
                                                         Link = m.Link,
                                                         Target = m.Target,
                                                         Ord = m.Ord,
                                                         Active = m.Active 
                                                     }).ToList();
            if (menus.Any())
            {
                str = "<ul class=\"modul\">";
                foreach (RelaxMenuDataContract dataContract in menus)
                {
                    // Each link is prefixed with "../", and every value is HTML-encoded before it
                    // goes into an attribute or the link text.
                    str = str + "<li><a href='../" + HttpUtility.HtmlEncode(dataContract.Link) + "' title='" + HttpUtility.HtmlEncode(dataContract.Name) + "' target='" +
                          HttpUtility.HtmlEncode(dataContract.Target) + "'>" + HttpUtility.HtmlEncode(dataContract.Name) + "</a></li>";
                }
                str += "</ul>";
            }
            return str;
        }
    }
}
