/*
 * Drives the admin Category and Type pages through form postbacks as a logged-in admin, then
 * checks the returned HTML and, for categories, the database. Add is the shared setup: it opens
 * the insert form, can add one translation row before saving, saves, and returns to the grid's
 * last page, where the new row is expected. Row and RowId find a grid row by a unique name from
 * Uid and get the control prefix that button and checkbox names are appended to. Each test makes a
 * fresh name so that rows left by other runs or tests never match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>Category.aspx and Type.aspx: add (with translations), edit, hide/show, delete.</summary>
    public class CategoryTests
    {
        /// <summary>
        /// GUID "N" format is 32 hex digits without hyphens, so Uid("Cat") gives "Cat" followed by
        /// 8 hex characters, short but unique enough to find one row.
        /// </summary>
        static string Uid(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Insert/edit form fields; chkactive "on" saves the item as active, which the edit test
        /// relies on before it toggles the status.
        /// </summary>
        static Dictionary<string, string> Fields(string name) => new Dictionary<string, string>
        {
            { "txtname", name }, { "txtKeyword", "kw" }, { "txtdecription", "mô tả " + name }, { "txtord", "5" }, { "chkactive", "on" }
        };

        /// <summary>The grid's &lt;tr&gt; row containing text (null if there is none).</summary>
        static string Row(string html, string text) =>
            Regex.Matches(html, "<tr>.*?</tr>", RegexOptions.Singleline).Cast<Match>().Select(m => m.Value).FirstOrDefault(r => r.Contains(text));

        /// <summary>UniqueID prefix of the row containing text, e.g. "grid_Category$ctl03$".</summary>
        static string RowId(string html, string grid, string text)
        {
            // Row matches each <tr> non-greedily and takes the first one that contains the text,
            // so the text must be unique on the page.
            var row = Row(html, text);
            Assert.NotNull(row);
            // For a row holding controls named like "grid_Category$ctl03$lbtedit" this yields
            // "grid_Category$ctl03$", to which a button or checkbox id is appended.
            return Regex.Match(row, Regex.Escape(grid) + @"\$ctl\d+\$").Value;
        }

        /// <summary>Back to the list, then to the grid's last page (a newly added row is last).</summary>
        static void BackToList(Site site, string grid)
        {
            // The list grid only exists after leaving the form, so the "Page$Last" event argument
            // to the grid has to come after the back button.
            site.Post(new Dictionary<string, string>(), "lbtback1");
            site.Post(new Dictionary<string, string>(), grid, "Page$Last");
        }

        /// <summary>Adds an item (with translations, if any), then goes back to the list.</summary>
        static Site Add(string page, string grid, string name, string translation = null)
        {
            // Each call logs in a new session, so tests do not share page state.
            var site = new Site().Login();
            site.Get(page);
            site.Post(new Dictionary<string, string>(), "lbtinsert1");
            // With a translation, a row for language "2" is added to the translation grid before
            // the main save, so it is saved together with the item.
            if (translation != null)
            {
                var f = Fields(name);
                f["ddlLanguage"] = "2";
                f["txtName_Value"] = translation;
                f["txtDecription_Value"] = "desc " + translation;
                site.Post(f, "btnThemValue");
                Assert.NotNull(Row(site.Html, translation));
            }
            // The main fields are posted again with the save button; the assertion expects the
            // page's add-success alert.
            site.Post(Fields(name), "lbtsave1");
            Assert.Contains("alert('Thêm Thành Công !')", site.Html);
            BackToList(site, grid);
            return site;
        }

        [Fact]
        public void Category_add_with_translation_lists_main_row_and_translation_then_row_delete_removes_the_main_row()
        {
            var name = Uid("Cat");
            // The main name and its translation share the unique prefix, and Row takes the first
            // row containing the text, so the translation row is found by its longer "-en" name.
            var site = Add("/Admin/Category.aspx", "grid_Category", name, name + "-en");
            var id = RowId(site.Html, "grid_Category", name);
            site.Post(new Dictionary<string, string>(), id + "lbtedit");
            // The edit form must show the saved name as an input value and list the translation in
            // its grid.
            Assert.Contains("value=\"" + name + "\"", site.Html);
            Assert.NotNull(Row(site.Html, name + "-en"));

            BackToList(site, "grid_Category");
            // The list is reloaded first because the row prefix from the edit step need not match
            // the grid after paging.
            site.Post(new Dictionary<string, string>(), RowId(site.Html, "grid_Category", name) + "lbtdelete");
            Assert.Contains("alert('Xóa Thành Công')", site.Html);
            // Checks the database, not only the page, so a row hidden from the grid but still
            // stored would fail the test.
            Assert.False(InStore(name));
        }

        static bool InStore(string name)
        {
            // A fresh data context per call queries CATEGORY_VALUEs directly by the name column.
            using (var db = Site.Db()) return db.CATEGORY_VALUEs.Any(c => c.name == name);
        }

        [Fact]
        public void Category_edit_renames_while_another_admin_adds_and_active_toggles()
        {
            var name = Uid("Cat");
            var site = Add("/Admin/Category.aspx", "grid_Category", name);
            // The edit form is opened first; a second admin session then opens an insert form
            // before this session saves.
            site.Post(new Dictionary<string, string>(), RowId(site.Html, "grid_Category", name) + "lbtedit");
            var other = new Site().Login();
            other.Get("/Admin/Category.aspx");
            other.Post(new Dictionary<string, string>(), "lbtinsert1");
            // The rename must still go to the row being edited even though another admin opened an
            // insert form in the meantime.
            site.Post(Fields(name + "X"), "lbtsave1");
            Assert.Contains("alert('Sửa Thành Công !')", site.Html);
            // After saving, the grid is paged to its last page again to find the renamed row and
            // its active status label.
            site.Post(new Dictionary<string, string>(), "grid_Category", "Page$Last");
            Assert.Contains("Đang hiện", Row(site.Html, name + "X"));

            // lbtactive on the row flips its visibility, so the same row must then show the hidden
            // label.
            site.Post(new Dictionary<string, string>(), RowId(site.Html, "grid_Category", name + "X") + "lbtactive");
            Assert.Contains("alert('Cập nhật Thành Công')", site.Html);
            Assert.Contains("Đang ẩn", Row(site.Html, name + "X"));
        }

        [Fact]
        public void Category_delete_selected_removes_the_main_row_of_a_translated_category()
        {
            var name = Uid("Cat");
            var site = Add("/Admin/Category.aspx", "grid_Category", name, name + "-en");
            // Only the checkbox of the new row is posted as checked, so the delete-selected alert
            // must report exactly one record.
            site.Post(new Dictionary<string, string> { { RowId(site.Html, "grid_Category", name) + "chkselect", "on" } }, "lbtdel1");
            Assert.Contains("alert('Có 1bản ghi được Xóa Thành Công')", site.Html);
            Assert.Null(Row(site.Html, name));
            Assert.False(InStore(name));
        }

        [Fact]
        public void Type_add_with_translation_lists_both()
        {
            var name = Uid("Typ");
            var site = Add("/Admin/Type.aspx", "grid_Type", name, name + "-en");
            site.Post(new Dictionary<string, string>(), RowId(site.Html, "grid_Type", name) + "lbtedit");
            Assert.Contains("value=\"" + name + "\"", site.Html);
            Assert.NotNull(Row(site.Html, name + "-en"));
        }

        [Fact]
        public void Type_delete_selected_removes_row()
        {
            var name = Uid("Typ");
            var site = Add("/Admin/Type.aspx", "grid_Type", name);
            site.Post(new Dictionary<string, string> { { RowId(site.Html, "grid_Type", name) + "chkselect", "on" } }, "lbtdel1");
            // Only the part of the alert after the count is checked, so any count passes here.
            Assert.Contains("bản ghi được Xóa Thành Công", site.Html);
            Assert.Null(Row(site.Html, name));
        }

        [Fact]
        public void Category_save_without_name_shows_message_and_adds_nothing()
        {
            var desc = Uid("Desc");
            var site = new Site().Login();
            site.Get("/Admin/Category.aspx");
            site.Post(new Dictionary<string, string>(), "lbtinsert1");
            // An empty name with a unique description: the description would only appear in the
            // list if the invalid item had been saved anyway.
            var f = Fields("");
            f["txtdecription"] = desc;
            site.Post(f, "lbtsave1");
            Assert.Contains("alert('Bạn phải nhập đầy đủ thông tin gợi ý trên')", site.Html);
            BackToList(site, "grid_Category");
            Assert.DoesNotContain(desc, site.Html);
        }

        [Fact]
        public void Category_translation_row_added_then_removed()
        {
            var tr = Uid("Tr");
            var site = new Site().Login();
            site.Get("/Admin/Category.aspx");
            site.Post(new Dictionary<string, string>(), "lbtinsert1");
            // Language "3" with only a name; the row is added to the unsaved form's grvNgonngu
            // grid and removed again without ever saving the item.
            site.Post(new Dictionary<string, string> { { "ddlLanguage", "3" }, { "txtName_Value", tr } }, "btnThemValue");
            Assert.NotNull(Row(site.Html, tr));
            site.Post(new Dictionary<string, string>(), RowId(site.Html, "grvNgonngu", tr) + "lbtdelete");
            Assert.DoesNotContain(tr, site.Html);
        }
    }
}
