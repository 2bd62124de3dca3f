/*
 * Lists staff records in a pageable grid for role-1 administrators and sends a chosen staff member
 * to GrandRole to edit menu rights. Staff data comes from the "Employee" entry in
 * MemoryCache.Default, which is filled from StaffController when first needed and kept for 27
 * hours.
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
    public class ManagerUser : System.Web.UI.Page
    {
        protected GridView grid_ManagerUser;
        private readonly ObjectCache _cache = MemoryCache.Default;
        private readonly StaffController _staffController = new StaffController();

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // A missing role converts to 0, so visitors without a session are redirected too.
                if (Convert.ToInt32(Session["role"]) != 1)
                {
                    Message("Bạn không đủ quyền để thực hiện chức năng này.");
                    Response.Redirect("Default.aspx");
                }
                if (!IsPostBack) LoadData();
            }
            catch (Exception)
            {
            }
        }

        protected void grid_ManagerUser_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                // The grid must be rebound after its page index changes, so LoadData runs again,
                // usually from the cache.
                grid_ManagerUser.PageIndex = e.NewPageIndex;
                LoadData();
            }
            catch (Exception)
            {
            }
        }

        protected void grid_ManagerUser_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            try
            {
                if (e.CommandName == "cmd_grandrole")
                {
                    var id = e.CommandArgument;
                    // The argument is passed as the id query value, which GrandRole matches
                    // against StaffId on the login records.
                    Response.Redirect("GrandRole.aspx?id=" + id);
                }
            }
            catch (Exception)
            {
            }
        }
        private void LoadData()
        {
            
            if (_cache["Employee"] == null)
            {
                IQueryable<RelaxStaffDataContract> data = _staffController.GetStaffDataContracts();
                if (data.Any())
                    _cache.Set("Employee", data.ToList(), new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
            }
            List<RelaxStaffDataContract> lstEmployee = (List<RelaxStaffDataContract>)_cache["Employee"];
            
            // Only the columns the grid shows are projected, and Distinct drops rows that are
            // equal in all of them.
            var entities = (from s in lstEmployee select new { s.Id, s.Name,s.Image,s.Birthday,s.Gender,s.Identification,s.Tel,s.Ministry }).Distinct();
            grid_ManagerUser.DataSource = entities.ToList();
            grid_ManagerUser.DataBind();
        }
        private void Message(string str)
        {
            Response.Write("<script>alert('" + str + "');</script>");
        }
    }
}
