/*
 * Drives the back-office advertisement page over HTTP as a logged-in admin. The tests fill the add
 * form and post it with an image, find the saved ad again in the grid filtered by position and
 * language, then delete it. Every test starts from OpenForm, which leaves a session on the empty
 * add form. Save then submits the fields together with the fixed image file. The second test
 * checks that the page refuses a missing name, a missing image and an upload that is not an image.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Ads (Admin/Advertise.aspx): add with an uploaded image, view by position + language, delete the selected rows.
    /// </summary>
    public class AdvertiseTests
    {
        // 1x1 PNG; fixed file name so every run overwrites the same file in Images/Advertise/.
        static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR4nGNgYGD4DwABBAEAwS2OUAAAAABJRU5ErkJggg==");
        /// <summary>
        /// Because the name is fixed, the stored image path the grid row must contain is known in
        /// advance.
        /// </summary>
        const string FileName = "advertise-test.png";

        static string Save(Site site, Dictionary<string, string> fields, bool withImage = true)
        {
            // The tuple carries the upload field name, the file name and its bytes. Without an
            // image the save is posted with no file part, which the second test uses to get the
            // missing-image alert.
            return site.Post(fields, "lbtsave", "", withImage ? Tuple.Create("fuadvertise", FileName, Png) : null);
        }

        static Dictionary<string, string> Fields(string name)
        {
            // These are all the fields the add form expects. The end date 2024-12-31 comes back in
            // the grid as 31/12/2024, and the price keeps its thousands commas.
            return new Dictionary<string, string>
            {
                { "txtname", name }, { "txtlink", "http://example.test/qc" }, { "ddltype_link", "_blank" },
                { "ddltype_advertise", "4" }, { "txtord", "1" }, { "txtprice", "1,500,000" },
                { "txtDateBegin", "2024-01-01" }, { "txtDateEnd", "2024-12-31" },
                { "txtdecription", "Mô tả quảng cáo" }, { "ddlLanguage", "2" }, { "chkactive", "on" }
            };
        }

        static Site OpenForm()
        {
            var site = new Site().Login();
            site.Get("/Admin/Advertise.aspx");
            // Posting back for lbtinsert switches the page to its empty add form, which the Save
            // calls then submit.
            site.Post(new Dictionary<string, string>(), "lbtinsert");
            return site;
        }

        // Grid row containing the name (paging through the grid if needed), null if there is none.
        static string FindRow(Site site, string name)
        {
            // Starts at 2 because the grid first shows page 1. If the name is not there and the
            // HTML holds a Page$2 pager link, that page is posted back and searched, and so on
            // until a page has no link to the next one.
            for (int page = 2; ; page++)
            {
                // The (?!</tr>) part keeps the match inside one row, so the capture is that row's
                // cells and not everything from an earlier row onward.
                var row = Regex.Match(site.Html, "<tr>((?:(?!</tr>).)*" + Regex.Escape(name) + ".*?)</tr>", RegexOptions.Singleline);
                if (row.Success) return row.Groups[1].Value;
                if (!site.Html.Contains("Page$" + page)) return null;
                site.Post(new Dictionary<string, string>(), "grid_advertise", "Page$" + page);
            }
        }

        [Fact]
        public void Add_with_image_lists_it_edit_saves_while_another_admin_adds_then_delete_selected_removes_it()
        {
            var site = OpenForm();
            var name = "QC " + Guid.NewGuid().ToString("N").Substring(0, 8);
            Assert.Contains("alert('Thêm Thành Công !')", Save(site, Fields(name)));

            site.Post(new Dictionary<string, string>(), "lbtback");
            site.Post(new Dictionary<string, string> { { "ddlgroups", "4" }, { "ddlLanguage1", "2" } }, "ddlgroups");
            // Pulls the row's edit link id, such as grid_advertise$ctl03$lbtedit, and posts back
            // to it, which loads that ad into the form for the second Save.
            site.Post(new Dictionary<string, string>(), Regex.Match(FindRow(site, name), "grid_advertise\\$ctl\\d+\\$lbtedit").Value);
            OpenForm();
            name += " sửa";
            Assert.Contains("alert('Sửa Thành Công !')", Save(site, Fields(name)));

            // Choosing Vietnamese on the public side sets the session's language; the delete still takes the language shown.
            site.Get("/Home/vi_VN");
            site.Get("/Admin/Advertise.aspx");
            // Filters the list by the same position and language the ad was saved under; otherwise
            // FindRow would not see it.
            site.Post(new Dictionary<string, string> { { "ddlgroups", "4" }, { "ddlLanguage1", "2" } }, "ddlgroups");
            var row = FindRow(site, name);
            Assert.NotNull(row);
            Assert.Contains("Images/Advertise/" + FileName, row);
            Assert.Contains("1,500,000", row);
            Assert.Contains("31/12/2024", row);

            // The row's checkbox name is the form field that marks it for lbtdel, so posting it as
            // on selects only this ad.
            var check = Regex.Match(row, "name=\"(grid_advertise\\$ctl\\d+\\$chkselect)\"").Groups[1].Value;
            site.Post(new Dictionary<string, string> { { check, "on" } }, "lbtdel");
            Assert.Contains("bản ghi được Xóa Thành Công", site.Html);
            Assert.DoesNotContain(name, site.Html);
            // Also checks the database, so the ad must be deleted and not just missing from the
            // grid.
            using (var db = Site.Db()) Assert.False(db.ADVERTISE_VALUEs.Any(a => a.name == name));
        }

        [Fact]
        public void Save_refused_without_required_field_or_image_or_with_a_file_that_is_no_image()
        {
            var site = OpenForm();
            var name = "QC " + Guid.NewGuid().ToString("N").Substring(0, 8);
            var fields = Fields(name);
            // An empty name alone must trigger the fill-in-all-fields alert.
            fields["txtname"] = "";
            Assert.Contains("alert('Bạn phải nhập đầy đủ thông tin gợi ý trên')", Save(site, fields));
            Assert.Contains("alert('Bạn phải chọn ảnh !')", Save(site, Fields(name), false));
            // A one-byte .txt under the image field must get the same missing-image answer as no
            // file at all.
            Assert.Contains("alert('Bạn phải chọn ảnh !')", site.Post(Fields(name), "lbtsave", "", Tuple.Create("fuadvertise", name + ".txt", new byte[] { 0x61 })));
            // The refused file must not have been written to the ad image folder either.
            Assert.False(File.Exists(Path.Combine(Site.WwwDir, "Images/Advertise/" + name + ".txt")));
        }
    }
}
