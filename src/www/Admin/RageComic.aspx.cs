/*
 * Admin page for managing rage comic and meme image records, each holding a type, an image path
 * and an active flag. A list panel shows a grid filtered by ddlTypes, and an edit panel is
 * switched in by toggling the two panels' visibility. All records are kept in the process-wide
 * "Meme" cache for 27 hours. Reads come from that cache, while each write goes through the
 * controller first and then changes the cached list in place. The Session-backed _insert and _id
 * values decide whether SaveData adds or updates, so the insert button or the grid's edit command
 * must set them first. Image files live under Images/RagComic/ and are deleted from disk together
 * with their records.
 */
namespace www.Admin
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Caching;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    using global::Core.Contract.DataContract;

    using global::Controllerss;

    using www.Controllers;

    public class RageComic : Page
    {
        /// <summary>
        /// ddlTypes filters the grid, while ddlType further down is the type chosen in the edit
        /// form.
        /// </summary>
        protected DropDownList ddlTypes;

        protected HtmlGenericControl pnviews;

        protected LinkButton lbtinsert1;

        protected LinkButton lbtdel1;

        protected LinkButton lbtrefresh1;

        protected GridView grid_Ragecomic;

        protected LinkButton lbtinsert2;

        protected LinkButton lbtdel2;

        protected LinkButton lbtrefress2;

        protected HtmlGenericControl pncontrols;

        protected LinkButton lbtsave1;

        protected LinkButton lbtdonew1;

        protected LinkButton lbtback1;

        protected HtmlInputFile fufile;

        protected HtmlSelect ddlType;

        protected HtmlInputCheckBox chkactive;

        protected LinkButton lbtsave2;

        protected LinkButton lbtdonew2;

        protected LinkButton lbtback2;

        private readonly RageComic_MemeController _rageComicMemeController = new RageComic_MemeController();

        private readonly ObjectCache _cache = MemoryCache.Default;

        /// <summary>
        /// The Session key is shared by every RageComic tab in a session; a missing key converts to
        /// false, so the page starts in edit mode.
        /// </summary>
        private bool _insert { get { return Convert.ToBoolean(Session["RageComic._insert"]); } set { Session["RageComic._insert"] = value; } }

        /// <summary>
        /// A missing key converts to 0, which SaveData treats as "no record chosen".
        /// </summary>
        private int _id { get { return Convert.ToInt32(Session["RageComic._id"]); } set { Session["RageComic._id"] = value; } }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Only the first GET binds the grid; postbacks keep it from view state unless a
                // handler calls LoadData.
                if (!IsPostBack)
                {
                    LoadData();
                }
            }
            catch (Exception)
            {
            }
        }

        protected void ddlTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                LoadData();
            }
            catch (Exception)
            {
            }
        }

        protected void lbtinsert_Click(object sender, EventArgs e)
        {
            try
            {
                // _insert stays true until Back clears it, so later saves keep adding records.
                _insert = true;
                _id = 0;
                pnviews.Visible = false;
                pncontrols.Visible = true;
            }
            catch (Exception)
            {
            }
        }

        protected void lbtdel_Click(object sender, EventArgs e)
        {
            try
            {
                if (grid_Ragecomic.Rows.Count > 0)
                {
                    var lid = new List<long>();
                    // Only rows whose chkselect box is ticked are collected, using the Id held in
                    // each row's lblId label.
                    for (int i = 0; i < grid_Ragecomic.Rows.Count; i++)
                    {
                        var chkrow = (CheckBox)(grid_Ragecomic.Rows[i].FindControl("chkselect"));

                        if (chkrow.Checked)
                        {
                            var idText = ((Label)(grid_Ragecomic.Rows[i].FindControl("lblId"))).Text;
                            // Blank or non-positive ids are skipped; non-numeric text throws, the
                            // empty catch swallows it and nothing is deleted.
                            if (!string.IsNullOrEmpty(idText) && Convert.ToInt32(idText) > 0)
                            {
                                lid.Add(Convert.ToInt32(idText));
                            }
                        }
                    }

                    if (lid.Any())
                    {
                        // Records are removed in the store first; files are deleted only for ids
                        // also found in the cached list, since the image path comes from there.
                        Delete(lid);
                        var cache = (List<RelaxRagcomicMemeDataContract>)_cache["Meme"];
                        if (cache == null)
                        {
                            cache = new List<RelaxRagcomicMemeDataContract>();
                        }

                        foreach (var id in lid)
                        {
                            var meme = cache.FirstOrDefault(p => p.Id == id);
                            if (meme != null)
                            {
                                // meme.Image is a site-relative path such as
                                // "Images/RagComic/x.png", so MapPath resolves it under the
                                // application root.
                                Controllers.Utilities.DeleteFile(Server.MapPath("~/" + meme.Image));
                                cache.Remove(meme);
                            }
                        }

                        // The cache is rewritten with a fresh 27-hour expiry, but the grid is not
                        // rebound here, so deleted rows stay visible until refresh.
                        _cache.Set("Meme", cache, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                        Message("Có " + lid.Count + " bản ghi xóa thành công.");
                    }
                }
            }
            catch(Exception)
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

        protected void lbtsave_Click(object sender, EventArgs e)
        {
            try
            {
                SaveData();
            }
            catch (Exception ex)
            {
                // Save is the only handler that shows its exception text; the others drop errors
                // silently.
                Message(ex.Message);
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

        protected void grid_Ragecomic_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            try
            {
                // CommandArgument must hold the record Id; a non-numeric value throws and the
                // command is ignored.
                var id = Convert.ToInt32(e.CommandArgument);
                var cache = (List<RelaxRagcomicMemeDataContract>)_cache["Meme"];
                if (cache == null)
                {
                    cache = new List<RelaxRagcomicMemeDataContract>();
                }

                switch (e.CommandName)
                {
                    case "cmd_edit":
                        // Lookups use only the cached list, so a record missing from the cache
                        // cannot be edited, deleted or toggled here.
                        var getitem = cache.FirstOrDefault(p => p.Id == id);
                        if (getitem == null)
                        {
                            Message("Không có bản ghi nào được sửa.");
                            return;
                        }

                        ddlType.Value = getitem.Type.ToString();
                        chkactive.Checked = getitem.Active == 1;
                        // Only _id is set; _insert keeps whatever value it had, which decides
                        // whether SaveData updates this record.
                        _id = id;
                        pncontrols.Visible = true;
                        pnviews.Visible = false;
                        break;
                    case "cmd_delete":
                        var isitem = cache.FirstOrDefault(p => p.Id == id);
                        if (isitem == null)
                        {
                            Message("Không có bản ghi nào được xóa.");
                            return;
                        }

                        Delete(id);
                        Controllers.Utilities.DeleteFile(Server.MapPath("~/" + isitem.Image));
                        // The cache holds a reference to this list, so Remove changes the cached
                        // data directly before LoadData rebinds the grid.
                        cache.Remove(isitem);
                        LoadData();
                        break;
                    case "cmd_active":
                        var isActiveitem = cache.FirstOrDefault(p => p.Id == id);
                        if (isActiveitem != null)
                        {
                            // Flips 1 to 0 and anything else to 1 on the cached object itself; the
                            // change stays in the cache whatever Update returns, and the grid is
                            // not rebound.
                            isActiveitem.Active = isActiveitem.Active == 1 ? 0 : 1;
                            _rageComicMemeController.Update(isActiveitem);
                        }
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        protected void grid_Ragecomic_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                // The new page index must be set before rebinding, or the grid would redraw the
                // old page.
                grid_Ragecomic.PageIndex = e.NewPageIndex;
                LoadData();
            }
            catch (Exception)
            {
            }
        }

        private void LoadData()
        {
            var cachedata = (List<RelaxRagcomicMemeDataContract>)_cache["Meme"];
            // On a cache miss all records are loaded; an empty result is not cached, so it is
            // fetched again next time.
            if (cachedata == null)
            {
                cachedata = _rageComicMemeController.GetRagcomicMemeDataContracts().ToList();
                if (cachedata.Any())
                {
                    var policy = new CacheItemPolicy() { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) };
                    _cache.Set("Meme", cachedata, policy);
                }
                else
                {
                    cachedata = new List<RelaxRagcomicMemeDataContract>();
                }
            }

            // Keeps records whose Type equals the ddlTypes value; Distinct on the anonymous type
            // compares all four fields, so two identical rows such as Id 5, Type 2, Active 1, same
            // Image collapse into one.
            var data =
                cachedata.Where(p => p.Type == Convert.ToInt32(ddlTypes.SelectedValue))
                    .Select(c => new { c.Active, c.Id, c.Image, c.Type })
                    .Distinct().ToList();
            grid_Ragecomic.DataSource = data;
            grid_Ragecomic.DataBind();
        }

        private void SaveData()
        {
            var cachedata = (List<RelaxRagcomicMemeDataContract>)_cache["Meme"];
            if (cachedata == null)
            {
                cachedata = new List<RelaxRagcomicMemeDataContract>();
            }

            // Prefix relative to the site root that every stored Image value starts with.
            var image = "Images/RagComic/";
            // Only pictures are stored under the site's folder.
            if (fufile.PostedFile != null && !string.IsNullOrEmpty(fufile.PostedFile.FileName) && !Controllers.Utilities.IsImageExtension(System.IO.Path.GetExtension(fufile.PostedFile.FileName)))
            {
                // Reached only for a posted file with a rejected extension; an empty upload
                // passes, so an edit can keep its old image.
                Message("Ảnh không hợp lệ.");
                return;
            }

            if (!_insert)
            {
                // Editing needs a chosen record; if that record has left the cache the save
                // returns with no message.
                if (_id <= 0)
                {
                    Message("Bạn phải chọn bản ghi cần sửa.");
                    return;
                }

                var caheItem = cachedata.FirstOrDefault(p => p.Id == _id);
                if (caheItem == null)
                {
                    return;
                }

                // No new file means the existing image path is kept unchanged.
                if (string.IsNullOrEmpty(fufile.PostedFile.FileName))
                {
                    image = caheItem.Image;
                }
                else
                {
                    // FileInfo.Extension includes the dot, for example ".png".
                    var extension = new System.IO.FileInfo(Convert.ToString(fufile.PostedFile.FileName)).Extension;
                    var filename = fufile.PostedFile.FileName.Substring(
                        0,
                        fufile.PostedFile.FileName.IndexOf(extension, StringComparison.Ordinal));

                    // The name joins the StaffId session value, the parts of the current time and
                    // Ticks, so staff 7 saving a .png gets a name shaped like
                    // 7_year_month_day_hour_minute_second_ticks.png.
                    var imageName = Session["StaffId"] + "_" + DateTime.Now.Year + "_" + DateTime.Now.Month + "_"
                                    + DateTime.Now.Day + "_" + DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_"
                                    + DateTime.Now.Second + "_" + DateTime.Now.Ticks;
                    
                    filename = imageName + extension;

                    image += filename;
                    // The new file is written before Update runs, and the old image stays on disk.
                    fufile.PostedFile.SaveAs(Server.MapPath("~/" + image));
                }

                var updateitem = new RelaxRagcomicMemeDataContract
                    {
                        Id = _id,
                        Active = chkactive.Checked ? 1 : 0,
                        Image = image,
                        Type = Convert.ToInt32(ddlType.Value)
                    };
                // The cached record is patched only when Update reports success; the page then
                // returns to the list panel.
                if (_rageComicMemeController.Update(updateitem))
                {
                    caheItem.Image = updateitem.Image;
                    caheItem.Active = updateitem.Active;
                    caheItem.Type = updateitem.Type;
                    _cache.Set("Meme", cachedata, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    _id = 0;
                    pncontrols.Visible = false;
                    pnviews.Visible = true;
                }
            }
            else
            {
                // Adding requires an uploaded file.
                if (string.IsNullOrEmpty(fufile.PostedFile.FileName))
                {
                    Message("Bạn phải chọn ảnh cần thêm");
                    return;
                }

                // Unlike an edit, an add keeps the uploaded file's own name; GetFileName drops any
                // client directory part.
                var newItem = new RelaxRagcomicMemeDataContract
                    {
                        Active = chkactive.Checked ? 1 : 0,
                        Image = image + System.IO.Path.GetFileName(fufile.PostedFile.FileName),
                        Type = Convert.ToInt32(ddlType.Value)
                    };

                // Add returns the new Id, and a positive value means success; the file is saved
                // only then, and SaveAs overwrites any file with the same name.
                var addId = _rageComicMemeController.Add(newItem);
                if (addId > 0)
                {
                    newItem.Id = addId;
                    fufile.PostedFile.SaveAs(Server.MapPath("~/" + newItem.Image));
                    cachedata.Add(newItem);
                    _cache.Set("Meme", cachedata, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddHours(27) });
                    Message("1 bản ghi đã được thêm thành công.");
                }
            }
        }

        private void Donew()
        {
            // Only clears the checkbox; the mode, _id and chosen type stay as they were.
            chkactive.Checked = false;
        }

        private void Back()
        {
            // Clearing both Session values returns the page to edit mode with no record chosen.
            _insert = false;
            _id = 0;

            pncontrols.Visible = false;
            pnviews.Visible = true;

            LoadData();
        }

        private void Delete(List<long> lid)
        {
            _rageComicMemeController.Delete(lid);
        }

        /// <summary>
        /// Wraps the single id in a list so both overloads use the controller's bulk delete.
        /// </summary>
        private void Delete(long id)
        {
            _rageComicMemeController.Delete(new List<long> { id });
        }

        private void Message(string str)
        {
            // JavaScriptStringEncode escapes quotes and backslashes, so the text stays inside the
            // single-quoted alert argument.
            Response.Write("<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(str) + "');</script>");
        }
    }
}
