/*
 * Runs an admin page where users with role 1 manage staff records and their login accounts. Staff
 * records are kept in the shared MemoryCache under "Employee" and login accounts under "Staff".
 * Each list is loaded from its controller when missing. After every change the cached list is
 * edited in place and written back, and the grid is always bound from these cached copies rather
 * than a fresh read. Session state carries the edited record's Id and the insert flag from the
 * grid commands and the insert button to Save. Three panels (grid, edit form, detail view) are
 * switched by their Visible flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Core.Contract.DataContract;
using Controllerss;
using System.Runtime.Caching;
using www.Controllers;

namespace www.Admin
{
    public partial class Staff : Page
    {
        private readonly LoginController _loginController = new LoginController();
        private readonly StaffController _staffController = new StaffController();
        /// <summary>
        /// MemoryCache.Default is shared by every request in the application domain, so a change
        /// made by one user is seen by all until the 27-hour absolute expiry drops the entry.
        /// </summary>
        private readonly ObjectCache _cache = MemoryCache.Default;
        private readonly Utility _utility = new Utility();
        /// <summary>
        /// This is kept in session because the page object is rebuilt on each postback.
        /// Convert.ToBoolean on a missing entry gives false, so a fresh session starts outside
        /// insert mode.
        /// </summary>
        private bool _insert { get { return Convert.ToBoolean(Session["Staff._insert"]); } set { Session["Staff._insert"] = value; } }
        /// <summary>
        /// This is the staff Id the form or a grid command acts on, stored in session across
        /// postbacks. A missing entry reads as 0, which is also the value set for insert mode and
        /// after each finished action.
        /// </summary>
        private int _id { get { return Convert.ToInt32(Session["Staff._id"]); } set { Session["Staff._id"] = value; } }
       
        protected void Page_Load(object sender, EventArgs e)
        {
            // Any other role sends the user away, including a missing one, which converts to 0.
            // The alert is written before Response.Redirect is called.
            if (Convert.ToInt32(Session["role"]) != 1)
            {
                Message("Bạn không đủ quyền để thực hiện chức năng này.");
                Response.Redirect("Default.aspx");
            }

            // The login list is cached under the key "Staff", not "Employee".
            if (_cache["Staff"] == null)
            {
                // If the controller returns null, the key stays empty and the next request tries
                // again.
                var listlogin = _loginController.GetAllUser();
                if (listlogin != null)
                {
                    _cache.Set("Staff", listlogin.ToList(), new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                }
            }

            // Only the first GET binds the grid here; each event handler rebinds through LoadData
            // itself when it needs to.
            if (!IsPostBack)
            {
                LoadData();
            }
        }

        #region ----Events----
        /// <summary>
        /// This shows the empty form in insert mode. _id is reset to 0 so Save cannot update an
        /// earlier selection. The credential inputs are enabled because the insert path in Save
        /// requires a username and password.
        /// </summary>
        protected void lbtinsert_Click(object sender, EventArgs e)
        {
            pnview.Visible = false;
            pncontrol.Visible = true;
            Donew();
            _insert = true;
            _id = 0;
            txtusername.Disabled = false;
            txtpassword.Disabled = false;
            txtrepassword.Disabled = false;

        }

        /// <summary>
        /// Like the other button handlers, this catches and drops any exception, so the page
        /// renders without an alert.
        /// </summary>
        protected void lbtback_Click(object sender, EventArgs e)
        {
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

        /// <summary>
        /// The new page index must be set before rebinding. LoadData reads the cached list, so
        /// paging only reaches the controller after the cache entry has expired.
        /// </summary>
        protected void grid_staff_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                grid_staff.PageIndex = e.NewPageIndex;
                LoadData();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// CommandArgument carries the clicked row's staff Id. It goes into session so that a later
        /// Save, after cmd_edit, knows which record to update.
        /// </summary>
        protected void grid_staff_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            try
            {    
                _id = Convert.ToInt32(e.CommandArgument);
                // LoadData refills an expired "Employee" entry. If the controller has no staff,
                // the entry stays empty and the command does nothing.
                if (_cache["Employee"] == null) LoadData();
                var list = (List<RelaxStaffDataContract>)_cache["Employee"];
                if (list == null) return;

                var staffcontract = list.FirstOrDefault(p => p.Id == _id);
                if (staffcontract == null) return;

                // This fills the form from the cached record and turns insert mode off. The
                // password inputs are not filled, and Save changes the login only when a new
                // password is typed.
                if (e.CommandName == "cmd_edit")
                {
                    txtname.Value = staffcontract.Name;
                    // Dates are shown as short date strings in the server culture and read back by
                    // Convert.ToDateTime in Save under the same culture.
                    txtbirthday.Text = staffcontract.Birthday.ToShortDateString();
                    ddlgender.SelectedValue = staffcontract.Gender.ToString();
                    fustaff.ResolveUrl(staffcontract.Image);
                    txtidentification.Value = staffcontract.Identification.ToString();
                    txttel.Value = staffcontract.Tel;
                    txtdegree.Value = staffcontract.Degree;
                    txtministry.Value = staffcontract.Ministry;
                    txtsalaryratio.Value = staffcontract.SalaryRatio.ToString();
                    txtsalary.Value = staffcontract.Salary.ToString();
                    txtallowance.Value = staffcontract.Allowance.ToString();
                    txthometown.Value = staffcontract.Hometown;
                    txtdatebegin.Text = staffcontract.DateBegin.ToShortDateString();
                    txtdateend.Text = staffcontract.DateEnd.ToShortDateString();
                    txtemail.Value = staffcontract.Email;
                    // Active is stored as an integer, and only the value 1 ticks the box.
                    chkactive.Checked = staffcontract.Active == 1;
                    pncontrol.Visible = true;
                    pnview.Visible = false;
                    pndetaistaff.Visible = false;
                    _insert = false;
                }
                else if (e.CommandName == "cmd_delete")
                {
                    // The login goes only once the staff record is gone.
                    var deleted = _staffController.Delete(new List<long>() { _id });
                    // Login removal depends on the staff delete succeeding. If the delete fails,
                    // both records and both cache entries stay untouched and the alert in the else
                    // branch is shown.
                    var login = (List<RelaxLoginsDataContract>)_cache["Staff"];
                    if (deleted && login != null)
                    {
                        var user = login.FirstOrDefault(p => p.StaffId == _id);
                        if (user != null)
                        {
                            _loginController.DeleteLogin(user.Id);
                            login.Remove(user);
                            // The cached login list was changed in place, so it is set again to
                            // keep the cache entry current with a fresh expiry.
                            _cache.Set("Staff", login, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                        }
                    }

                    if (deleted)
                    {
                        // The image file is removed only after the database delete succeeded.
                        // Image holds a path relative to the site root, so "Images/Staff/a.jpg"
                        // maps to ~/Images/Staff/a.jpg.
                        Utilities.DeleteFile(Server.MapPath("~/" + staffcontract.Image)); 
                        // The cached list is changed and set again, so the grid that LoadData
                        // rebinds no longer shows the deleted row.
                        list.Remove(staffcontract);
                        _cache.Set("Employee", list, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                        LoadData();
                        Message("Xóa Thành Công");
                        _id = 0;
                    }
                    else
                    {
                        Message("Bạn phải hủy hết quyền hạn của nhân viên '" + staffcontract.Name + "' này mới có thể xóa nhân viên này");
                    }
                }
                else if (e.CommandName == "cmd_active")
                {
                    // Active toggles between 1 and 0, and any other stored value becomes 1. The
                    // cached object is changed in place, so the cache shows the new state whatever
                    // Update returns.
                    staffcontract.Active = staffcontract.Active == 1 ? 0 : 1;
                    _staffController.Update(staffcontract);
                    _cache.Set("Employee", list, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    LoadData();
                    Message("Cập nhật Thành Công");
                    _id = 0;
                }else if (e.CommandName == "cmd_detail")
                {
                    // Detail binds from the cache, so the detail view shows the same data as the
                    // grid.
                    Detail(_id);
                    pncontrol.Visible = false;
                    pnview.Visible = false;
                    pndetaistaff.Visible = true;
                }
              
            }
            catch (Exception)
            {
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
            catch (Exception)
            {
            }
        }
        #endregion

        #region --- PrivateMethod---
        /// <summary>
        /// Save checks the required fields, then branches on the session's insert flag. The update
        /// path rewrites the staff record and, if credentials are typed, the login. The insert path
        /// creates the staff record first and then its login. Exceptions from parsing (a
        /// non-numeric identification, role or salary, or a bad date) are caught at the end and
        /// shown as an alert.
        /// </summary>
        private void Save()
        {
            try
            {
                // Birthday, name, phone, identification and gender are required in both modes, and
                // they are checked before anything else.
                if (string.IsNullOrEmpty(txtbirthday.Text) || string.IsNullOrEmpty(txtname.Value) || string.IsNullOrEmpty(txttel.Value) || string.IsNullOrEmpty(txtidentification.Value) || string.IsNullOrEmpty(ddlgender.SelectedValue))
                {
                    Message("Bạn phải nhập đầy đủ thông tin gợi ý trên");
                    return;
                }
                // This ensures the cached staff list exists before either branch looks up or
                // appends records.
                if (_cache["Employee"] == null) LoadData();
                var loadlist = (List<RelaxStaffDataContract>)_cache["Employee"];
                // This is the relative folder for staff images. Once a file name is appended, it
                // becomes the path stored in Image.
                var directory = "Images/Staff/";
                var active = chkactive.Checked ? 1 : 0;
                // When PostedFile is null, the last else branch shows the choose-an-image alert
                // and nothing is saved.
                System.Web.HttpPostedFile file = fustaff.PostedFile;
                if (file != null)
                {
                    // Path.GetFileName keeps only the name, dropping any client-side folders the
                    // browser sent.
                    var filename = Path.GetFileName(file.FileName);
                    // The extension is checked only when a name exists. An empty name is allowed
                    // past this point: the update path then keeps the old image, and the insert
                    // path rejects it.
                    if (!string.IsNullOrEmpty(filename) && !Utilities.IsImageExtension(Path.GetExtension(filename)))
                    {
                        Message("Bạn phải chọn ảnh !");
                        return;
                    }
                    if (!_insert)
                    {
                        // If the edited record has left the cache, the update stops without an
                        // alert.
                        if (loadlist == null) return;
                        var idata = loadlist.FirstOrDefault(p => p.Id == _id);
                        if (idata == null) return;
                        var oldimage = idata.Image;
                        // With no new file the stored path stays as it was. With "photo.jpg"
                        // chosen, it becomes "Images/Staff/photo.jpg".
                        if (string.IsNullOrEmpty(filename))
                        {
                            directory = idata.Image;
                        }
                        else
                        {
                            directory = directory + filename;
                        }
                        // A password is optional on update. When one is given it must match the
                        // confirmation and be at least 6 characters; "abc12" fails with length 5.
                        if (!string.IsNullOrEmpty(txtpassword.Value))
                        {
                            if (txtpassword.Value != txtrepassword.Value)
                            {
                                Message("Mật khẩu không trùng nhau.");
                                return;
                            }
                            if (txtpassword.Value.Length < 6)
                            {
                                Message("Mật khẩu tối thiểu 6 ký tự.");
                                return;
                            }
                        }
                        var logins = (List<RelaxLoginsDataContract>)_cache["Staff"];
                        if (logins == null)
                        {
                            logins = new List<RelaxLoginsDataContract>();
                        }

                        // The login is changed only when both username and password are filled.
                        // Otherwise the existing credentials stay as they are.
                        if (!string.IsNullOrEmpty(txtpassword.Value) && !string.IsNullOrEmpty(txtusername.Value))
                        {
                            // Logins are matched by StaffId. When none matches, a new login is
                            // created and linked, so an edit can also give a staff member an
                            // account they lacked.
                            var user = logins.FirstOrDefault(p => p.StaffId == _id);
                            if (user != null)
                            {
                                user.UserName = txtusername.Value;
                                // Every branch stores the password through _utility.Encrypt with
                                // the same key argument.
                                user.Password = _utility.Encrypt("ENCRYPTION_KEY_PLACEHOLDER", txtpassword.Value);
                                // ddlRole.Value must be numeric. Any other value throws and ends
                                // in the catch at the bottom of Save.
                                user.Role = Convert.ToInt32(ddlRole.Value);
                                _loginController.UpdateLogin(user);
                                _cache.Set("Staff", logins, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                            }
                            else
                            {
                                var login = new RelaxLoginsDataContract
                                {
                                    StaffId = _id,
                                    UserName = txtusername.Value,
                                    Password = _utility.Encrypt("ENCRYPTION_KEY_PLACEHOLDER", txtpassword.Value),
                                    Active = 1,
                                    Role = Convert.ToInt32(ddlRole.Value)
                                };
                                // The Id returned by AddLogin is written back so that the cached
                                // entry can later be found and deleted by Id.
                                long loginid = _loginController.AddLogin(login);
                                login.Id = loginid;
                                logins.Add(login);
                                _cache.Set("Staff", logins, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                            }
                        }
                        // The record is built with Id = _id so that Update targets the edited row.
                        // Empty salary, ratio and allowance become 0, and values are rounded to
                        // two decimals, so "1234.567" becomes 1234.57. Empty start or end dates
                        // become the current time.
                        var contract = new RelaxStaffDataContract
                        {
                            Id = _id,
                            Active = active,
                            Identification = Convert.ToInt32(txtidentification.Value),
                            Tel = txttel.Value,
                            Birthday = Convert.ToDateTime(txtbirthday.Text),
                            Gender = Convert.ToInt32(ddlgender.SelectedValue),
                            Degree = txtdegree.Value,
                            Ministry = txtministry.Value,
                            Salary = (float)Math.Round(float.Parse(string.IsNullOrEmpty(txtsalary.Value) ? "0" : txtsalary.Value), 2),
                            SalaryRatio = (float)Math.Round(float.Parse(string.IsNullOrEmpty(txtsalaryratio.Value) ? "0" : txtsalaryratio.Value), 2),
                            Allowance = (float)Math.Round(float.Parse(string.IsNullOrEmpty(txtallowance.Value) ? "0" : txtallowance.Value), 2),
                            Hometown = txthometown.Value,
                            DateBegin = string.IsNullOrEmpty(txtdatebegin.Text) ? DateTime.Now : Convert.ToDateTime(txtdatebegin.Text),
                            DateEnd = string.IsNullOrEmpty(txtdateend.Text) ? DateTime.Now : Convert.ToDateTime(txtdateend.Text),
                            Email = txtemail.Value,
                            Image = directory,
                            Name = txtname.Value
                        };
                        // The new image is written only after Update succeeds. The old file is
                        // deleted before the new one is saved, so a new file with the same name as
                        // the old one still ends up on disk.
                        if (_staffController.Update(contract))
                        {
                            if (!string.IsNullOrEmpty(filename))
                            {
                                Utilities.DeleteFile(Server.MapPath("~/" + oldimage));
                                file.SaveAs(Server.MapPath("~/" + directory));
                            }
                            // The saved values are copied onto the cached object field by field.
                            // LoginId and UserName are not among them.
                            var staff = loadlist.FirstOrDefault(p => p.Id == _id);
                            if (staff != null)
                            {
                                staff.Name = contract.Name;
                                staff.Image = contract.Image;
                                staff.Identification = contract.Identification;
                                staff.DateBegin = contract.DateBegin;
                                staff.DateEnd = contract.DateEnd;
                                staff.Birthday = contract.Birthday;
                                staff.Active = contract.Active;
                                staff.Allowance = contract.Allowance;
                                staff.Degree = contract.Degree;
                                staff.Ministry = contract.Ministry;
                                staff.Email = contract.Email;
                                staff.Gender = contract.Gender;
                                staff.Hometown = contract.Hometown;
                                staff.Tel = contract.Tel;
                                staff.Salary = contract.Salary;
                                staff.SalaryRatio = contract.SalaryRatio;
                            }
                            // After success the form closes back to the grid view, _id is cleared
                            // and the username input is disabled again.
                            _cache.Set("Employee", loadlist, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                            Message("Sửa Thành Công !");
                            _id = 0;
                            txtusername.Disabled = true;
                            pncontrol.Visible = false;
                            pnview.Visible = true;
                        }
                        else
                        {
                            Message("Không có bản ghi nào được cập nhật !");
                        }
                    }
                    else
                    {
                        // This is the insert path. It requires an image, a username and a matching
                        // password, and the username must not already be in the cached login list.
                        var logins = (List<RelaxLoginsDataContract>)_cache["Staff"];
                        if (logins == null)
                        {
                            logins = new List<RelaxLoginsDataContract>();
                        }

                        if (string.IsNullOrEmpty(filename))
                        {
                            Message("Ảnh không được bỏ trống.");
                            return;
                        }

                        if (string.IsNullOrEmpty(txtusername.Value))
                        {
                            Message("Tên đăng nhập không được để trống.");
                            return;
                        }
                        if (string.IsNullOrEmpty(txtpassword.Value))
                        {
                            Message("Mật khẩu không được để trống.");
                            return;
                        }
                        if (txtpassword.Value != txtrepassword.Value)
                        {
                            Message("Mật khẩu không trùng nhau.");
                            return;
                        }

                        // Uniqueness is checked only against the cached login list, using
                        // case-sensitive ordinal string equality.
                        if (logins.Any(p => p.UserName == txtusername.Value))
                        {
                            Message("Tên đăng nhập đã tồn tại.");
                            return;
                        }

                        directory = directory + filename;
                        // No Id is set here, because the Id comes from the value Add returns.
                        var contract = new RelaxStaffDataContract
                        {
                            
                            Active = active,
                            Identification = Convert.ToInt32(txtidentification.Value),
                            Tel = txttel.Value,
                            Birthday = Convert.ToDateTime(txtbirthday.Text),
                            Gender = Convert.ToInt32(ddlgender.SelectedValue),
                            Degree = txtdegree.Value,
                            Ministry = txtministry.Value,
                            Salary = (float)Math.Round(float.Parse(string.IsNullOrEmpty(txtsalary.Value) ? "0" : txtsalary.Value), 2),
                            SalaryRatio = (float)Math.Round(float.Parse(string.IsNullOrEmpty(txtsalaryratio.Value) ? "0" : txtsalaryratio.Value), 2),
                            Allowance = (float)Math.Round(float.Parse(string.IsNullOrEmpty(txtallowance.Value) ? "0" : txtallowance.Value), 2),
                            Hometown = txthometown.Value,
                            DateBegin = string.IsNullOrEmpty(txtdatebegin.Text) ? DateTime.Now : Convert.ToDateTime(txtdatebegin.Text),
                            DateEnd = string.IsNullOrEmpty(txtdateend.Text) ? DateTime.Now : Convert.ToDateTime(txtdateend.Text),
                            Email = txtemail.Value,
                            Image = directory,
                            Name = txtname.Value
                        };

                        // A returned Id of 0 or less counts as failure. Nothing else is written
                        // and no alert is shown.
                        var staffId = _staffController.Add(contract);
                        if (staffId > 0)
                        {
                            contract.Id = staffId;
                            // The login copies the personal fields from the form as well as the
                            // credentials, and it is always created active.
                            var logincontract = new RelaxLoginsDataContract
                            {
                                StaffId = staffId,
                                MemberName = txtname.Value,
                                Birthday = Convert.ToDateTime(txtbirthday.Text),
                                UserName = txtusername.Value,
                                Email = txtemail.Value,
                                Gender = Convert.ToInt32(ddlgender.SelectedValue),
                                Degree = txtdegree.Value,
                                Tel = txttel.Value,
                                Password = _utility.Encrypt("ENCRYPTION_KEY_PLACEHOLDER", txtpassword.Value),
                                Active = 1,
                                Role = Convert.ToInt32(ddlRole.Value)
                            };
                            long idlogin = _loginController.Add(logincontract);
                            logincontract.Id = idlogin;
                            // LoginId links the cached staff row to its new account, and LoadData
                            // shows it in the grid.
                            contract.LoginId = idlogin;
                            logins.Add(logincontract);
                            _cache.Set("Staff", logins, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });

                            if (loadlist == null)
                            {
                                loadlist = new List<RelaxStaffDataContract>();
                            }
                            loadlist.Add(contract);
                            _cache.Set("Employee", loadlist, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                            // The image file is saved only after both records and both cache
                            // entries exist.
                            file.SaveAs(Server.MapPath("~/" + directory));
                            LoadData();
                            Message("Thêm Thành Công !");
                        }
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
        /// This returns to the grid and clears the session's insert flag and Id, so a later Save
        /// cannot act on the old selection.
        /// </summary>
        private void Back()
        {
            pnview.Visible = true;
            pncontrol.Visible = false;
            pndetaistaff.Visible = false;
            _insert = false;
            _id = 0;
        }

        /// <summary>
        /// Detail binds the FormView to the cached record with this Id, projected into an anonymous
        /// type. An Id that is not in the cache binds an empty sequence.
        /// </summary>
        private void Detail(int id)
        {
            var list = (List<RelaxStaffDataContract>)_cache["Employee"];
            var datasouce =
                list.Where(p => p.Id == id).Select(
                    s =>
                    new
                    {
                        s.Active,
                        s.Allowance,
                        s.Birthday,
                        s.DateBegin,
                        s.DateEnd,
                        s.Degree,
                        s.Email,
                        s.Gender,
                        s.Hometown,
                        s.Id,
                        s.Identification,
                        s.Image,
                        s.Ministry,
                        s.Name,
                        s.Salary,
                        s.SalaryRatio,
                        s.Tel
                    });
            frvstaff.DataSource = datasouce;
            frvstaff.DataBind();
        }

        /// <summary>
        /// Delete removes every staff row whose checkbox is ticked on the grid's current page.
        /// Staff records go first, then their logins, then the matching cache entries, the same
        /// order as the single-row delete in RowCommand.
        /// </summary>
        private void Delete()
        {
            try
            {
                var login = (List<RelaxLoginsDataContract>)_cache["Staff"];
                // grid_staff.Rows holds only the rows of the page being shown, so ticks on other
                // pages are not seen.
                if (grid_staff.Rows.Count <= 0) return;
                int count = 0;
                var ids = new List<long>();
                for (int i = 0; i < grid_staff.Rows.Count; i++)
                {
                    bool isChecked = ((CheckBox)grid_staff.Rows[i].FindControl("chkselect")).Checked;
                    if (isChecked)
                    {
                        // The lblid label in each row holds that row's staff Id.
                        var labelid = ((Label)grid_staff.Rows[i].FindControl("lblid")).Text;
                        ids.Add(Convert.ToInt32(labelid));
                    }
                }

                // The logins go only once the staff records are gone.
                var deleted = _staffController.Delete(ids);
                if (deleted && login != null)
                {
                    // Each deleted Id removes at most one login, the first whose StaffId matches.
                    // The updated list is cached once after the loop.
                    foreach (long staffId in ids)
                    {
                        var user = login.FirstOrDefault(p => p.StaffId == staffId);
                        if (user != null)
                        {
                            _loginController.DeleteLogin(user.Id);
                            login.Remove(user);
                        }
                    }
                    _cache.Set("Staff", login, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                }
                

                if (deleted)
                {
                    var load = (List<RelaxStaffDataContract>)_cache["Employee"];
                    if (load.Any())
                    {
                        // count counts only Ids found in the cached list. For example, three
                        // ticked rows of which two are cached report 2.
                        foreach (long item in ids)
                        {   
                            var useritem = load.FirstOrDefault(p => p.Id == item);
                            if (useritem != null)
                            {
                                load.Remove(useritem);
                                count += 1;
                            }
                        }
                    }
                    LoadData();
                    if (count != 0)
                    {
                        Message("Có " + count + "bản ghi được Xóa Thành Công");
                    }
                    else
                    {
                        Message("Không có bản ghi nào được xóa !");
                    }
                }
                else
                {
                    Message("bạn phải hủy bỏ quyền của những nhân viên này trước khi xóa.");
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// LoadData binds the grid from the "Employee" cache entry and loads it from the controller
        /// on a miss. On a miss where the controller returns no staff, nothing is cached and the
        /// grid is not rebound.
        /// </summary>
        public void LoadData()
        {
            if (_cache["Employee"] == null)
            {
                var list = _staffController.GetStaffDataContracts().ToList();
                if (list.Any())
                {
                    var policy = new CacheItemPolicy
                                     {
                                         AbsoluteExpiration = DateTimeOffset.Now.AddHours(27)
                                     };
                    _cache.Set("Employee", list, policy);

                    // Distinct compares the anonymous objects by all their property values, so
                    // rows that agree on every column collapse into one.
                    var datasouce = list.Select(
                        c =>
                        new
                        {
                            c.Active,
                            c.Allowance,
                            c.Birthday,
                            c.DateBegin,
                            c.DateEnd,
                            c.Degree,
                            c.Email,
                            c.Gender,
                            c.Hometown,
                            c.Id,
                            c.Identification,
                            c.Image,
                            c.LoginId,
                            c.Ministry,
                            c.Name,
                            c.Salary,
                            c.SalaryRatio,
                            c.Tel,
                            c.UserName
                        }).Distinct();
                    grid_staff.DataSource= datasouce.ToList();
                    grid_staff.DataBind();
                }
            }
            else
            {
                // On a hit, the cached list is projected and bound the same way, without calling
                // the controller.
                var list = (List<RelaxStaffDataContract>)_cache["Employee"];
                var datasouce = list.Select(
                        c =>
                        new
                        {
                            c.Active,
                            c.Allowance,
                            c.Birthday,
                            c.DateBegin,
                            c.DateEnd,
                            c.Degree,
                            c.Email,
                            c.Gender,
                            c.Hometown,
                            c.Id,
                            c.Identification,
                            c.Image,
                            c.LoginId,
                            c.Ministry,
                            c.Name,
                            c.Salary,
                            c.SalaryRatio,
                            c.Tel,
                            c.UserName
                        }).Distinct();
                grid_staff.DataSource = datasouce.ToList();
                grid_staff.DataBind();
            }
        }

        /// <summary>
        /// Donew clears the text inputs and unticks Active. Gender, role, the file input, the
        /// insert flag and _id are left alone, so the caller decides the mode.
        /// </summary>
        private void Donew()
        {
            chkactive.Checked = false;
            txtname.Value = "";
            txtallowance.Value = "";
            txtbirthday.Text = "";
            txtdatebegin.Text = "";
            txtdateend.Text = "";
            txtdegree.Value = "";
            txtemail.Value = "";
            txthometown.Value = "";
            txtidentification.Value = "";
            txtministry.Value = "";
            txtpassword.Value = "";
            txtrepassword.Value = "";
            txtsalary.Value = "";
            txtsalaryratio.Value = "";
            txttel.Value = "";
            txtusername.Value = "";
            txtname.Focus();
        }

        /// <summary>
        /// Message writes an alert script straight into the response. JavaScriptStringEncode
        /// escapes quotes and backslashes so the text stays inside the single-quoted string.
        /// </summary>
        private void Message(string str)
        {
            Response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(str) + "');</script>");
        }
        #endregion
    }
}
