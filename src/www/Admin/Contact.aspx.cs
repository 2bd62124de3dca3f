/*
 * Admin page for contact records, with two tabs that share one cached list stored under the key
 * "Contact". One tab handles records of Type 2, which can be answered by mail, deleted, toggled
 * active or viewed. The other handles Type 1 records, which can be added, edited, deleted, toggled
 * or viewed. Loaddata and Loaddatainfo fill the cache from the controller when it is empty and
 * then bind only their own Type. Each change goes to the controller first and then patches the
 * cached list, which is re-set with a 27-hour absolute expiry. Between postbacks, the chosen ids
 * and the insert/edit mode travel through session, and panel Visible flags switch between the
 * list, form and detail views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using Core.Contract.DataContract;
using www.Controllers;
using Controllerss;
using Utility = www.Controllers.Utility;
using System.Runtime.Caching;

namespace www.Admin
{
    public partial class Contact : System.Web.UI.Page
    {
        /// <summary>
        /// All reads and writes of contact records go through this controller. As used here, Delete
        /// and Update return success as a bool, and Add returns the new record's id.
        /// </summary>
        private readonly global::Controllerss.ContactController _contactControllers = new global::Controllerss.ContactController();
        /// <summary>
        /// Used only by Send, to validate the sender address and to send the reply mail.
        /// </summary>
        private readonly Utility _utility = new Utility();
        /// <summary>
        /// MemoryCache.Default is process-wide, so the "Contact" list held here is shared by every
        /// user and request. A change made by one admin shows for others until the entry expires or
        /// is removed.
        /// </summary>
        private readonly ObjectCache _cache = MemoryCache.Default;
        /// <summary>
        /// These three fields are kept in the session, so they outlive the page instance that is
        /// rebuilt on every postback. That is how the chosen row id and the insert/edit mode reach
        /// later clicks of the same user.
        /// </summary>
        private bool _inserted { get { return Convert.ToBoolean(Session["Contact._inserted"]); } set { Session["Contact._inserted"] = value; } }
        /// <summary>
        /// A missing session value converts to 0, so before any edit click _id reads 0. Backinfo
        /// sets it back to 0.
        /// </summary>
        private long _id { get { return Convert.ToInt64(Session["Contact._id"]); } set { Session["Contact._id"] = value; } }
        /// <summary>
        /// Like _id, this reads 0 until an answer row is chosen. Back resets it to 0.
        /// </summary>
        private long _answerId { get { return Convert.ToInt64(Session["Contact._answerId"]); } set { Session["Contact._answerId"] = value; } }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only session roles 1 and 2 may use the page. A missing role converts to 0 and is
            // refused.
            if (Convert.ToInt32(Session["role"]) != 1 && Convert.ToInt32(Session["role"]) != 2)
            {
                Message("Bạn không đủ quyền để thực hiện chức năng này.");
                // Response.Redirect(string) ends the response, so the loading below does not run
                // for other roles.
                Response.Redirect("Default.aspx");
            }
            
            // Both grids are bound only on the first request. On postbacks they come from view
            // state, and each handler rebinds after it changes data.
            if (!IsPostBack)
            {
                Loaddata();
                Loaddatainfo();
            }
        }

        #region Form Liên hệ

        /// <summary>
        /// Deletes every row checked in the contact grid. Delete explains how rows are chosen.
        /// </summary>
        protected void lbtdel_Click(object sender, EventArgs e)
        {
            Delete();
        }

        /// <summary>
        /// Dropping the cache entry makes Loaddata reread from the controller, so records changed
        /// elsewhere show up. The info tab's refresh does not do this.
        /// </summary>
        protected void lbtrefresh_Click(object sender, EventArgs e)
        {
            _cache.Remove("Contact");
            Loaddata();
        }

        /// <summary>
        /// Every command carries the record Id in CommandArgument and looks the record up in the
        /// cached list. If the lookup throws, the empty catch leaves the page as it was.
        /// </summary>
        protected void grid_contact_RowCommand(object sender, System.Web.UI.WebControls.GridViewCommandEventArgs e)
        {
            try
            {
                var lst = (List<RelaxContactDataContract>)_cache["Contact"];
                if (e.CommandName == "cmd_answer")
                {
                    // The message id is kept in the session so that Send, on a later
                    // postback, can mark this record answered.
                    _answerId = Convert.ToInt32(e.CommandArgument);
                    // Insert clears the reply fields, so the recipient and subject must be filled
                    // after it. Reversing the two steps would leave them blank.
                    Insert();
                    var contact = lst.FirstOrDefault(p => p.Id == _answerId);
                    if (contact != null)
                    {
                        // The message's Email becomes the recipient and its Title the subject.
                        // Send later reads these two fields as the recipient and the mail title.
                        txtmailto.Value = contact.Email;
                        txtname.Value = contact.Title;
                    }
                }
                else if (e.CommandName == "cmd_delete")
                {
                    var IdList = new List<long>();
                    IdList.Add(Convert.ToInt32(e.CommandArgument));
                    // The store is changed first, and the cached copy is trimmed only when the
                    // controller reports success.
                    if (_contactControllers.Delete(IdList))
                    {
                        var contact = lst.FirstOrDefault(p => p.Id == Convert.ToInt32(e.CommandArgument));
                        if (contact != null)
                        {
                            lst.Remove(contact);
                            // Re-setting the same list with a new policy restarts the 27-hour
                            // expiry from now.
                            _cache.Set("Contact", lst, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });

                        }
                        Loaddata();
                        Message("Có 1 bản ghi đã được xóa thành công !");
                        Loaddata();
                    }
                    else
                    {
                        Message("Không Có bản ghi nào được xóa  !");
                    }
                }
                else if (e.CommandName == "cmd_active")
                {



                    var contact = lst.FirstOrDefault(p => p.Id == Convert.ToInt32(e.CommandArgument));
                    if (contact != null)
                    {
                        // Flips the flag: 1 becomes 0, and any other value becomes 1. The cached
                        // object is changed in place, so the list re-set below already holds the
                        // new value.
                        contact.Active = contact.Active == 1 ? 0 : 1;
                        _contactControllers.Update(contact);
                        _cache.Set("Contact", lst, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                        Loaddata();
                    }


                }
                else if (e.CommandName == "cmd_detail")
                {
                    // FormView binds to a sequence, so the filtered sequence is passed rather than
                    // a single record.
                    var lstcontact = lst.Where(p => p.Id == Convert.ToInt32(e.CommandArgument));
                    frvcontact.DataSource = lstcontact;
                    frvcontact.DataBind();
                    // Hides the list and the reply form so that only the detail view shows.
                    pnfeedback.Visible = false;
                    pnview.Visible = false;
                    pndetail.Visible = true;

                }
            }
            catch
            {


            }
        }

        protected void lbtback_Click(object sender, EventArgs e)
        {
            try
            {
                // Back returns to the list view and clears the chosen message id.
                Back();
            }
            catch (Exception)
            {


            }
        }

        protected void lbtsend_Click(object sender, EventArgs e)
        {
            try
            {
                // Send shows its own validation and send errors in pnMessage. Anything thrown is
                // swallowed here.
                Send();
            }
            catch (Exception)
            {


            }
        }

        protected void lbthuy_Click(object sender, EventArgs e)
        {
            // Clears the reply form but keeps the chosen message id, so a later Send still marks
            // the same record.
            Donew();
        }
        #endregion

        #region : Thông tin liên hệ

        protected void lbtinsertinfo_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the info form in insert mode. The fields keep whatever they last held
                // until lbtdonewinfo clears them.
                Insertinfo();
            }
            catch (Exception)
            {


            }
        }
        protected void lbtdeleteinfo_Click(object sender, EventArgs e)
        {
            try
            {
                Deleteinfo();
            }
            catch (Exception)
            {


            }
        }
        /// <summary>
        /// Unlike lbtrefresh_Click, this leaves the cache in place and only rebinds the grid from
        /// memory.
        /// </summary>
        protected void lbtrefressinfo_Click(object sender, EventArgs e)
        {
            try
            {
                
                Loaddatainfo();

            }
            catch (Exception)
            {


            }
        }
        /// <summary>
        /// Same commands as grid_contact_RowCommand for Type 1 records, except that cmd_edit
        /// replaces cmd_answer and loads the record into the edit form.
        /// </summary>
        protected void grid_info_RowCommand(object sender, System.Web.UI.WebControls.GridViewCommandEventArgs e)
        {



            try
            {
                var lst = (List<RelaxContactDataContract>)_cache["Contact"];
                if (e.CommandName == "cmd_edit")
                {
                    // The edited id is kept in the session for Save, which sends it back as
                    // the record Id when updating.
                    _id = Convert.ToInt32(e.CommandArgument);
                    // The lookup uses the session value just stored, so it matches the row that
                    // was clicked.
                    var contact = lst.FirstOrDefault(p => p.Id == _id);
                    if (contact != null)
                    {
                        txttitleinfo.Value = contact.Title;
                        txtcompanyinfo.Value = contact.Company;
                        // Save stores Detail HTML-encoded, so it is decoded before going back into
                        // the editor. Without this, each save would encode again, for example "&"
                        // becoming "&amp;" and then "&amp;amp;".
                        txtdetailContact.Value = System.Web.HttpUtility.HtmlDecode(contact.Detail);
                        // Written in the current culture's short date form. Save reads it back
                        // with DateTime.Parse under the same culture.
                        txtdateinfo.Text = contact.Date.ToShortDateString();
                        chkactiveinfo.Checked = contact.Active == 1;
                    }
                    pnviewinfo.Visible = false;
                    pncontrolinfo.Visible = true;
                    pndetaiinfo.Visible = false;
                    // Clearing the insert flag makes Save take the update path, using _id as the
                    // record Id.
                    _inserted = false;
                }
                else if (e.CommandName == "cmd_delete")
                {
                    var IdList = new List<long>();
                    IdList.Add(Convert.ToInt32(e.CommandArgument));
                    if (_contactControllers.Delete(IdList))
                    {
                        var contact = lst.FirstOrDefault(p => p.Id == Convert.ToInt32(e.CommandArgument));
                        if (contact != null)
                        {
                            lst.Remove(contact);
                            _cache.Set("Contact", lst, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });

                        }
                        // Rebinds the info grid from the trimmed cached list.
                        Loaddatainfo();
                        Message("Có 1 bản ghi đã được xóa thành công !");
                    }
                    else
                    {
                        Message("Không Có bản ghi nào được xóa  !");
                    }
                }
                else if (e.CommandName == "cmd_active")
                {



                    var contact = lst.FirstOrDefault(p => p.Id == Convert.ToInt32(e.CommandArgument));
                    if (contact != null)
                    {
                        // Same toggle as in the contact grid: 1 becomes 0, and anything else
                        // becomes 1.
                        contact.Active = contact.Active == 1 ? 0 : 1;
                        _contactControllers.Update(contact);
                        _cache.Set("Contact", lst, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                        Loaddatainfo();
                    }


                }
                else if (e.CommandName == "cmd_detail")
                {
                    var lstcontact = lst.Where(p => p.Id == Convert.ToInt32(e.CommandArgument));
                    frv_detailinfo.DataSource = lstcontact;
                    frv_detailinfo.DataBind();
                    pnviewinfo.Visible = false;
                    pncontrolinfo.Visible = false;
                    pndetaiinfo.Visible = true;
                }
            }
            catch
            {


            }
        }

        protected void lbtsaveinfo_Click(object sender, EventArgs e)
        {

            try
            {
                // Save reports validation and results in pnMesageInfo. It does not rebind the
                // grid; Backinfo does that on return.
                Save();
            }
            catch (Exception)
            {


            }

        }
        protected void lbtdonewinfo_Click(object sender, EventArgs e)
        {
            
            
                // Clears the info form fields but keeps the current insert/edit mode and _id.
                Donewinfo();

            
        }

        protected void lbtbackinfo_Click(object sender, EventArgs e)
        {


            // Leaves the form, resets the mode and id, and rebinds the info grid.
            Backinfo();

        }

        #endregion

        #region: Load data

        /// <summary>
        /// When the cache is empty, fetches all contacts and caches them, but only if there is at
        /// least one. An empty result is not cached, so the next call asks the controller again.
        /// With no list, the grid binds with no source and shows no rows.
        /// </summary>
        private void Loaddata()
        {
            if (_cache["Contact"] == null)
            {
                var lst = _contactControllers.GetContactDataContracts();
                if (lst.Any())
                {

                    var policy = new CacheItemPolicy() { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                    // Stored as a List because every reader casts the entry to
                    // List<RelaxContactDataContract>.
                    _cache.Set("Contact", lst.ToList(), policy);
                }
            }

            var lstRelaxContact = (List<RelaxContactDataContract>)_cache["Contact"];
            if (lstRelaxContact != null)
            {
                // Only Type 2 records belong to this grid. Distinct on the anonymous type compares
                // all twelve listed values, so entries equal in every one of them collapse into a
                // single row.
                var lstresult = lstRelaxContact.Where(p => p.Type == 2).Select(c => new
                {
                    c.Id,
                    c.Name,
                    c.Company,
                    c.Address,
                    c.Tel,
                    c.Email,
                    c.Title,
                    c.Decription,
                    c.Detail,
                    c.Date,
                    c.IsAnswer,
                    c.Active

                });

                // ToList runs the query once, so the grid binds to a fixed snapshot of the cache.
                grid_contact.DataSource = lstresult.Distinct().ToList();
}
            grid_contact.DataBind();
        }
        /// <summary>
        /// Same loading as Loaddata, but it binds Type 1 records to grid_info.
        /// </summary>
        private void Loaddatainfo()
        {
            if (_cache["Contact"] == null)
            {
                var lst = _contactControllers.GetContactDataContracts();
                if (lst.Any())
                {

                    var policy = new CacheItemPolicy() { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                    _cache.Set("Contact", lst.ToList(), policy);
                }
            }
            var lstRelaxContact = (List<RelaxContactDataContract>)_cache["Contact"];
            if (lstRelaxContact != null)
            {
                var lstresult = lstRelaxContact.Where(p => p.Type == 1).Select(c => new
                {
                    c.Id,
                    c.Name,
                    c.Company,
                    c.Address,
                    c.Tel,
                    c.Email,
                    c.Title,
                    c.Decription,
                    c.Detail,
                    c.Date,
                    c.IsAnswer,
                    c.Active
                
                });

                grid_info.DataSource = lstresult.Distinct().ToList();
            }
            grid_info.DataBind();
        }


        #endregion
        
        #region : Các hàm dùng chung cho form liên hệ

        /// <summary>
        /// Switches to the reply form and empties it. It does not touch _answerId.
        /// </summary>
        private void Insert()
        {
            pnview.Visible = false;
            pnfeedback.Visible = true;
            pndetail.Visible = false;
            Donew();
        }
        /// <summary>
        /// Collects the Id from the "lblid" label of each row whose "chkselect" box is checked,
        /// skipping blank labels. It deletes them in one controller call and then removes the same
        /// ids from the cache. If the grid has no rows, nothing happens and no message is shown.
        /// </summary>
        private void Delete()
        {
            try
            {
                if (grid_contact.Rows.Count > 0)
                {
                    var IdList = new List<long>();
                    for (int i = 0; i < grid_contact.Rows.Count; i++)
                    {
                        var ischeck = ((System.Web.UI.WebControls.CheckBox)grid_contact.Rows[i].FindControl("chkselect")).Checked;
                        if (ischeck)
                        {
                            var id = ((System.Web.UI.WebControls.Label)grid_contact.Rows[i].FindControl("lblid")).Text;
                            if (!string.IsNullOrEmpty(id))
                            {
                                IdList.Add(Convert.ToInt32(id));
                            }

                        }
                    }

                    if (IdList.Any())
                    {
                        if (_contactControllers.Delete(IdList))
                        {
                            // When the cache entry has expired, an empty list stands in, and that
                            // list is what gets re-set below.
                            var lstRelaxContact = (List<RelaxContactDataContract>)_cache["Contact"];
                            if (lstRelaxContact == null)
                            {
                                lstRelaxContact = new List<RelaxContactDataContract>();
                            }
                            // Ids that are not in the cached list are skipped. The store deletion
                            // has already happened.
                            foreach (var id in IdList)
                            {
                                var lst = lstRelaxContact.FirstOrDefault(p => p.Id == id);
                                if (lst != null)
                                {
                                    lstRelaxContact.Remove(lst);
                                }
                            }
                            _cache.Set("Contact", lstRelaxContact, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                            // The count is the number of ids sent to Delete. For example, three
                            // checked rows report 3.
                            Message("Có " + IdList.Count + " bản ghi đã được xóa thành công !");
                            Loaddata();
                        }
                        else
                        {
                            Message("Không Có bản ghi nào được xóa  !");
                        }
                    }
                    else
                    {
                        Message("Không Có bản ghi nào được xóa  !");
                    }

                }
            }
            catch
            {
            }

        }
        /// <summary>
        /// Returns to the list, hides any message and forgets the chosen message, then rebinds from
        /// cache.
        /// </summary>
        private void Back()
        {
            pndetail.Visible = false;
            pnfeedback.Visible = false;
            pnview.Visible = true;
            pnMessage.Visible = false;
            _answerId = 0;
            Loaddata();
        }
        /// <summary>
        /// Sends the reply with the sender account and password typed into the form. Only after a
        /// successful send does it mark the chosen record answered.
        /// </summary>
        private void Send()
        {
            var title = txtname.Value;
            var name = txtmailto.Value;
            var decription = txtdetail1.Value;
            var mail = txtmailfrom.Value;
            var password = txtpassword.Value;
            // Only the body, sender address and password are required here. Recipient and subject
            // are not checked.
            if (string.IsNullOrEmpty(decription) || string.IsNullOrEmpty(mail) || string.IsNullOrEmpty(password))
            {
                lblMessage.InnerText = "Các trường trên không được để trống.";
                pnMessage.Visible = true;
                return;
            }
            // Only the sender address is format-checked. The recipient set from the record is
            // passed as it is.
            if (!_utility.IsValidEmail(txtmailfrom.Value))
            {
                lblMessage.InnerText = "mail không đúng định dạng.";
                pnMessage.Visible = true;
                return;
            }
            // Arguments go in the order sender, password, recipient, body, subject. A false result
            // stops before the record is marked.
            bool result = _utility.SendMail(mail, password, name, decription, title);
            if (!result)
            {
                lblMessage.InnerText = "Chưa gửi được mail.";
                pnMessage.Visible = true;
                return;
            }

            var lstContact = (List<RelaxContactDataContract>)_cache["Contact"];
            // _answerId comes from the session set by cmd_answer. A value of 0 after Back matches
            // a record only if one has Id 0.
            var contact = lstContact.FirstOrDefault(p => p.Id == Convert.ToInt32(_answerId));
            if (contact != null)
            {
                // Marks the record answered in the cached object and then in the store. The grid
                // shows it after the next rebind, for example on Back.
                contact.IsAnswer = 1;
                _contactControllers.Update(contact);
                _cache.Set("Contact", lstContact, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
            }

           

        }
        /// <summary>
        /// Empties the reply fields and puts the cursor in the sender field. The recipient and
        /// subject must be set again after this.
        /// </summary>
        private void Donew()
        {
            txtmailfrom.Value = "";
            txtmailto.Value = "";
            txtname.Value = "";
            txtdetail1.Value = "";
            txtmailfrom.Focus();

        }

        #endregion

        #region : Các hàm dùng chung cho thông tin liên hệ

        /// <summary>
        /// Setting _inserted makes Save add a new record instead of updating _id.
        /// </summary>
        private void Insertinfo()
        {
            pnviewinfo.Visible = false;
            pncontrolinfo.Visible = true;
            pndetaiinfo.Visible = false;
            pnMesageInfo.Visible = false;
            _inserted = true;
        }
        /// <summary>
        /// Same selection and deletion as Delete, but for grid_info. Results go to the pnMesageInfo
        /// panel instead of a browser alert.
        /// </summary>
        private void Deleteinfo()
        {
            try
            {
                if (grid_info.Rows.Count > 0)
                {
                    var IdList = new List<long>();
                    for (int i = 0; i < grid_info.Rows.Count; i++)
                    {
                        var ischeck = ((System.Web.UI.WebControls.CheckBox)grid_info.Rows[i].FindControl("chkselect")).Checked;
                        if (ischeck)
                        {
                            var id = ((System.Web.UI.WebControls.Label)grid_info.Rows[i].FindControl("lblid")).Text;
                            if (!string.IsNullOrEmpty(id))
                            {
                                IdList.Add(Convert.ToInt32(id));
                            }

                        }
                    }

                    if (IdList.Any())
                    {
                        if (_contactControllers.Delete(IdList))
                        {
                            var lstRelaxContact = (List<RelaxContactDataContract>)_cache["Contact"];
                            if (lstRelaxContact == null)
                            {
                                lstRelaxContact = new List<RelaxContactDataContract>();
                            }
                            foreach (var id in IdList)
                            {
                                var lst = lstRelaxContact.FirstOrDefault(p => p.Id == id);
                                if (lst != null)
                                {
                                    lstRelaxContact.Remove(lst);
                                }
                            }
                            _cache.Set("Contact", lstRelaxContact, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                            pnMesageInfo.Visible = true;
                            lblMessageInfo.InnerText = "Có " + IdList.Count + " bản ghi đã được xóa thành công !";
                            Loaddatainfo();
                        }
                        else
                        {
                            pnMesageInfo.Visible = true;
                            lblMessageInfo.InnerText = "Không Có bản ghi nào được xóa  !";
                                                     }
                    }
                    else
                    {
                        pnMesageInfo.Visible = true;
                        lblMessageInfo.InnerText = "Không Có bản ghi nào được xóa  !";
                    }

                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Requires company, title and detail. It then updates the record at _id or adds a new one,
        /// depending on _inserted, and mirrors the change into the cached list.
        /// </summary>
        private void Save()
        {
            try
            {
                var lstContactname = (List<RelaxContactDataContract>)_cache["Contact"];

                if (String.IsNullOrEmpty(txtcompanyinfo.Value) || String.IsNullOrEmpty(txttitleinfo.Value) || String.IsNullOrEmpty(txtdetailContact.Value))
                {
                    lblMessageInfo.InnerText = "Bạn phải nhập thông tin đầy đủ vào các gợi ý bên trên !";
                    pnMesageInfo.Visible = true;
                }
                else
                {
                    // The checkbox maps to Active as 1 or 0.
                    var checkstatus = chkactiveinfo.Checked ? 1 : 0;
                    if (!_inserted)
                    {


                        // Only the fields on this form are sent, and Type is forced to 1 so the
                        // record stays in the info tab.
                        var contact = new RelaxContactDataContract
                        {
                            Id = _id,
                            Company = txtcompanyinfo.Value,
                            Title = txttitleinfo.Value,
                            Detail = System.Web.HttpUtility.HtmlEncode(txtdetailContact.Value),
                            Date = DateTime.Parse(string.IsNullOrEmpty(txtdateinfo.Text) ? DateTime.Now.ToShortDateString() : txtdateinfo.Text),
                            Active = checkstatus,
                            Type = 1
                        };

                        var flagupdate = _contactControllers.Update(contact);

                        if (flagupdate)
                        {
                            // The fields are copied onto the cached object instead of replacing
                            // it, so values the form does not edit, such as Name or Email, stay in
                            // the cache.
                            var lstcontact = lstContactname.FirstOrDefault(p => p.Id == _id);
                            if (lstcontact != null)
                            {
                                lstcontact.Title = contact.Title;
                                lstcontact.Company = contact.Company;
                                lstcontact.Detail = contact.Detail;
                                lstcontact.Date = contact.Date;
                                lstcontact.Active = contact.Active;
                                lstcontact.Type = contact.Type;
                            }
                            // The cache is re-set only when Update succeeded, which also restarts
                            // its 27-hour expiry.
                            _cache.Set("Contact", lstContactname, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                            lblMessageInfo.InnerText = "Có 1 bản ghi vừa được cập nhập thành công!";
                            pnMesageInfo.Visible = true;
                        }
                    }
                    else
                    {
                        var contact = new RelaxContactDataContract
                        {
                            Company = txtcompanyinfo.Value,
                            Title = txttitleinfo.Value,
                            Detail = System.Web.HttpUtility.HtmlEncode(txtdetailContact.Value),
                            Date = DateTime.Parse(string.IsNullOrEmpty(txtdateinfo.Text) ? DateTime.Now.ToShortDateString() : txtdateinfo.Text),
                            Active = checkstatus,
                            Type = 1
                        };

                        // The id returned by Add is put on the object, so the cached entry matches
                        // the stored record.
                        contact.Id = _contactControllers.Add(contact);

                        // If the cache entry has expired, the new list holds only this record
                        // until the next full reload.
                        if (lstContactname == null)
                        {
                            lstContactname = new List<RelaxContactDataContract>();
                        }
                        lstContactname.Add(contact);
                        _cache.Set("Contact", lstContactname, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                        lblMessageInfo.InnerText = "Có 1 bản ghi vừa được Thêm thành công !";
                        pnMesageInfo.Visible = true;
                    }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Resets the info form to empty, with the active box unchecked, and focuses the title
        /// field.
        /// </summary>
        private void Donewinfo()
        {
            txtcompanyinfo.Value = "";
            txtdateinfo.Text = "";
            txttitleinfo.Value = "";
            txtdetailContact.Value = "";
            chkactiveinfo.Checked = false;
            txttitleinfo.Focus();

        }

        /// <summary>
        /// Shows the list again and clears the mode and id, so a later Save without a new choice
        /// does not reuse the old record.
        /// </summary>
        private void Backinfo()
        {
            pnviewinfo.Visible = true;
            pncontrolinfo.Visible = false;
            pndetaiinfo.Visible = false;
            pnMesageInfo.Visible = false;
            _inserted = false;
            _id = 0;
            Loaddatainfo();
        }

        #endregion




        /// <summary>
        /// Writes an inline script that shows msg in a browser alert. The script goes into the
        /// response output ahead of the rendered page markup.
        /// </summary>
        private void Message(string msg)
        {
            Response.Write("<script>alert('" + msg + "');</script>");


        }
    }
}
