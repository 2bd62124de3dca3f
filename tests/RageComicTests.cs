using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Rage comics / memes on RageComic.aspx: upload images by type (pictures only), show/hide, edit the image, delete the selected rows.
    /// </summary>
    public class RageComicTests
    {
        static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==");

        /// <summary>Clicks the Save button (lbtsave1) with an uploaded image.</summary>
        static string Save(Site site, string type, string fileName)
        {
            return site.Post(new Dictionary<string, string> { { "ddlType", type } }, "lbtsave1", "", Tuple.Create("fufile", fileName, Png));
        }

        /// <summary>The grid row containing text (paging when needed), and that row's UniqueID prefix (grid_Ragecomic$ctlNN).</summary>
        static string Row(Site site, string text)
        {
            var row = Regex.Split(site.Html, "<tr").FirstOrDefault(r => r.Contains(text));
            for (var page = 2; row == null && site.Html.Contains("Page$" + page + "&#39;"); page++)
            {
                site.Post(new Dictionary<string, string>(), "grid_Ragecomic", "Page$" + page);
                row = Regex.Split(site.Html, "<tr").FirstOrDefault(r => r.Contains(text));
            }
            return row;
        }

        static string Ctl(string row)
        {
            return Regex.Match(row, @"grid_Ragecomic\$ctl\d+").Value;
        }

        [Fact]
        public void Meme_is_uploaded_listed_toggled_replaced_and_deleted()
        {
            var name = "rc_" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".png";
            var site = new Site().Login();
            site.Get("/Admin/RageComic.aspx");
            site.Post(new Dictionary<string, string> { { "ddlTypes", "1" } }, "ddlTypes");
            site.Post(new Dictionary<string, string>(), "lbtinsert1");
            Assert.Contains("alert('Ảnh không hợp lệ.')", Save(site, "1", name + ".txt"));
            Assert.False(File.Exists(Path.Combine(Site.WwwDir, "Images", "RagComic", name + ".txt")));
            Assert.Contains("alert('1 bản ghi đã được thêm thành công.')", Save(site, "1", name));
            site.Post(new Dictionary<string, string>(), "lbtback1");

            // The Meme type lists the image just uploaded; the file is on disk and served by the site.
            var row = Row(site, "Images/RagComic/" + name);
            Assert.NotNull(row);
            Assert.Contains("Đang ẩn", row);
            var id = Regex.Match(row, @"lblId[^>]*>(\d+)<").Groups[1].Value;
            Assert.True(File.Exists(Path.Combine(Site.WwwDir, "Images", "RagComic", name)));
            Assert.Equal(Png, new System.Net.WebClient().DownloadData(Site.Url + "/Images/RagComic/" + name));

            // Show it.
            site.Post(new Dictionary<string, string>(), Ctl(row) + "$lbtactive");
            site.Post(new Dictionary<string, string>(), "lbtrefresh1");
            row = Row(site, "\">" + id + "</span>");
            Assert.Contains("Đang hiển thị", row);

            // Edit: the new image is saved under a new name; the old file stays on disk.
            site.Post(new Dictionary<string, string>(), Ctl(row) + "$lbtedit");
            // Another admin starting a new meme meanwhile does not turn this edit into an insert.
            var other = new Site().Login();
            other.Get("/Admin/RageComic.aspx");
            other.Post(new Dictionary<string, string>(), "lbtinsert1");
            Save(site, "1", "new.png");
            site.Post(new Dictionary<string, string>(), "lbtrefresh1");
            row = Row(site, "\">" + id + "</span>");
            var image = Regex.Match(row, "alt='(Images/RagComic/[^']+)'").Groups[1].Value;
            Assert.NotEqual("Images/RagComic/" + name, image);
            Assert.True(File.Exists(Path.Combine(Site.WwwDir, image)));

            // Delete the selected row: the row disappears and the image file is deleted.
            Assert.Contains("alert('Có 1 bản ghi xóa thành công.')",
                site.Post(new Dictionary<string, string> { { Ctl(row) + "$chkselect", "on" } }, "lbtdel1"));
            site.Post(new Dictionary<string, string>(), "lbtrefresh1");
            Assert.Null(Row(site, "\">" + id + "</span>"));
            Assert.False(File.Exists(Path.Combine(Site.WwwDir, image)));
            File.Delete(Path.Combine(Site.WwwDir, "Images", "RagComic", name));
        }
    }
}
