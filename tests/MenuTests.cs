/*
 * Drives the back-office Menu.aspx WebForms page through signed-in Site sessions. It posts forms
 * with a named postback control, then reads the returned HTML and the database. Open signs in and
 * resets the page state, and AddMenu creates a type-2 menu with one translation per given
 * language. FindRow locates a menu's grid row by name, paging through the grid if needed. It
 * returns the menu id and the row's control prefix, which later posts use to reach the row's edit,
 * active and delete buttons. Each test uses a new random name, so it finds only its own rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Menu.aspx: add/edit/activate/order menus, add then delete translations, refuse when not signed in.
    /// </summary>
    public class MenuTests
    {
        [Fact]
        public void Menu_with_translation_is_added_listed_edited_and_toggled()
        {
            var site = Open();
            var name = "mn-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Adds the menu with a language-2 translation; AddMenu leaves the session on the list.
            AddMenu(site, name, 2);
            // "Thêm mới" then reopen the list from the side menu: the next edit still saves in place, without adding a copy
            site.Post(new Dictionary<string, string>(), "lbtinsert1");
            site.Get("/Admin/Menu.aspx");
            var row = FindRow(site, name);
            // The new menu was saved with chkActive on, so its row shows the active label.
            Assert.Contains("Đang hiện", row.Value);

            // Group 2 is the row's control prefix, such as grid_menu$ctl03; appending $lbtedit
            // targets that row's edit button.
            site.Post(new Dictionary<string, string>(), row.Groups[2].Value + "$lbtedit");
            Assert.Contains("value=\"" + name + "\"", site.Html);
            // The edit form lists the saved translation name-2 in its language grid.
            Assert.Contains(name + "-2", site.Html);
            site.Post(Form(name + "-sua"), "lbtSave5");
            Assert.Contains("alert('Sửa thành công !')", site.Html);
            row = FindRow(site, name + "-sua");
            // Exactly one language-1 value starting with name means the save updated the row in
            // place. The language-2 value name-2 is left out by the language filter.
            using (var db = Site.Db()) Assert.Equal(1, db.MENU_VALUEs.Count(v => v.name.StartsWith(name) && v.languagecode == 1));

            // The row's active button flips its state; lbtrefresh1 reloads the grid, so the row
            // then shows the hidden label.
            site.Post(new Dictionary<string, string>(), row.Groups[2].Value + "$lbtactive");
            Assert.Contains("alert('Cập nhật Thành Công')", site.Html);
            site.Post(new Dictionary<string, string>(), "lbtrefresh1");
            Assert.Contains("Đang ẩn", FindRow(site, name + "-sua").Value);
        }

        [Fact]
        public void Order_of_a_menu_is_saved()
        {
            var site = Open();
            var name = "mo-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // No languages are given, so the menu is saved without translations.
            AddMenu(site, name);
            var id = FindRow(site, name).Groups[1].Value;

            // Opens the ordering panel.
            site.Post(new Dictionary<string, string>(), "lbtord1");
            // ddlmenu is only filled when the menu type changes
            site.Post(new Dictionary<string, string> { { "ddlTypeMenu", "1" } }, "ddlTypeMenu");
            Assert.Contains("<option value=\"" + id + "\">" + name + "</option>", site.Html);
            // ddlTypeMenu 1 must offer the new menu in ddlmenu. Its id comes from the grid row,
            // and order 777 is saved for it.
            site.Post(new Dictionary<string, string> { { "ddlTypeMenu", "1" }, { "ddlmenu", id }, { "txtord2", "777" } }, "lbtsave3");
            Assert.Contains("alert('Sắp xếp thành công.')", site.Html);
            // Switching the type away and back, then lbtback3, returns to the list, where the
            // row's order cell must read 777.
            site.Post(new Dictionary<string, string> { { "ddlTypeMenu", "2" } }, "ddlTypeMenu");
            site.Post(new Dictionary<string, string> { { "ddlTypeMenu", "2" } }, "lbtback3");
            Assert.Contains("<td>777</td>", FindRow(site, name).Value);
        }

        [Fact]
        public void Deleting_a_translation_removes_that_menu_value_only()
        {
            var site = Open();
            var name = "ml-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Gives translations for languages 2 and 3 as well as the language-1 value saved with
            // the menu itself.
            AddMenu(site, name, 2, 3);
            var row = FindRow(site, name);
            var id = Convert.ToInt64(row.Groups[1].Value);
            long categoryValues;
            // CATEGORY_VALUE rows with the menu's id are counted before the delete, to show the
            // delete touches MENU_VALUE only.
            using (var db = Site.Db()) categoryValues = db.CATEGORY_VALUEs.Count(v => v.categoryid == id);

            site.Post(new Dictionary<string, string>(), row.Groups[2].Value + "$lbtedit");
            // Finds the grvNgonngu delete link in the row whose language cell is 2 and whose name
            // is name-2. &#39; is the encoded quote in the rendered __doPostBack call.
            var delete = Regex.Match(site.Html, "<td>2</td><td>" + name + "-2</td>.*?__doPostBack\\(&#39;(grvNgonngu\\$ctl\\d+\\$lbtdelete)", RegexOptions.Singleline);
            Assert.True(delete.Success, "không thấy dòng ngôn ngữ 2");
            site.Post(new Dictionary<string, string>(), delete.Groups[1].Value);
            Assert.DoesNotContain(name + "-2", site.Html);
            Assert.Contains(name + "-3", site.Html);

            using (var db = Site.Db())
            {
                // The sorted language codes left for the menu must be 1 and 3, so only the
                // language-2 value was removed.
                Assert.Equal(new long[] { 1, 3 }, db.MENU_VALUEs.Where(v => v.menuid == id).Select(v => v.languagecode).OrderBy(l => l).ToArray());
                Assert.Equal(categoryValues, db.CATEGORY_VALUEs.Count(v => v.categoryid == id));
            }
        }

        [Fact]
        public void Translation_changed_but_not_saved_keeps_its_saved_name()
        {
            var site = Open();
            var name = "mt-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            AddMenu(site, name, 2);
            var edit = FindRow(site, name).Groups[2].Value + "$lbtedit";
            site.Post(new Dictionary<string, string>(), edit);
            var fields = Form(name);
            // Loads the language-2 translation into the edit fields through its row's edit link,
            // changes the name and applies it with btnThem. Only the grid on the page changes.
            fields["ddlLanguage"] = "2";
            fields["txtNameValue"] = name + "-sua";
            site.Post(fields, Regex.Match(site.Html, "<td>" + name + "-2</td>.*?(grvNgonngu\\$ctl\\d+\\$lbtedit)", RegexOptions.Singleline).Groups[1].Value);
            site.Post(fields, "btnThem");
            Assert.Contains("<td>" + name + "-sua</td>", site.Html);

            // Leaves without lbtSave5, so reopening the edit form must show the stored name-2
            // again.
            site.Post(new Dictionary<string, string>(), "lbtback5");
            site.Post(new Dictionary<string, string>(), edit);
            Assert.Contains("<td>" + name + "-2</td>", site.Html);
        }

        [Fact]
        public void Main_menu_under_a_parent_is_added_once_saved_again_in_place_and_reopened()
        {
            var site = Open();
            var name = "mp-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var form = Form(name);
            // Type 1 under parent 22, with chkActive removed so the menu is saved inactive.
            form["ddlType"] = "1";
            form["ddlCategory"] = "1";
            form["ddlParent"] = "22";
            form.Remove("chkActive");
            site.Post(new Dictionary<string, string>(), "lbtinsert1");
            // Changing ddlType fills the parent list for type 1 before the form is reset and
            // saved.
            site.Post(new Dictionary<string, string> { { "ddlType", "1" } }, "ddlType");
            // "Nhập lại" keeps the chosen type, with its parent menus to choose from.
            site.Post(new Dictionary<string, string> { { "ddlType", "1" } }, "lbtdonew1");
            site.Post(form, "lbtSave5");
            Assert.Contains("alert('Thêm thành công !')", site.Html);
            // Another admin starting a new menu meanwhile: saving again still updates the menu just added.
            var other = new Site().Login();
            other.Get("/Admin/Menu.aspx");
            other.Post(new Dictionary<string, string>(), "lbtinsert1");
            // A second save in the first session must report an update and leave exactly one value
            // with this name.
            site.Post(form, "lbtSave5");
            Assert.Contains("alert('Sửa thành công !')", site.Html);
            using (var db = Site.Db()) Assert.Equal(1, db.MENU_VALUEs.Count(v => v.name == name));

            // Its edit form opens from a session whose form is still on the other type.
            other.Get("/Admin/Menu.aspx");
            // The second session lists type-1 menus, where this menu is, before it opens the edit
            // form.
            other.Post(new Dictionary<string, string> { { "ddlTypeMenu", "1" } }, "ddlTypeMenu");
            other.Post(new Dictionary<string, string> { { "ddlTypeMenu", "1" } }, FindRow(other, name).Groups[2].Value + "$lbtedit");
            Assert.Contains("value=\"" + name + "\"", other.Html);
            // Parent 22 must be the selected option in the reopened form.
            Assert.Matches("<option selected=\"selected\" value=\"22\">", other.Html);
        }

        /// <summary>Opens the page, then "Sắp xếp" → "Quay lại": Back() clears the page state (_id) left by an earlier edit.</summary>
        static Site Open()
        {
            var site = new Site().Login();
            site.Get("/Admin/Menu.aspx");
            site.Post(new Dictionary<string, string>(), "lbtord1");
            site.Post(new Dictionary<string, string>(), "lbtback3");
            return site;
        }

        static Dictionary<string, string> Form(string name)
        {
            // Base fields of the menu edit form: type 2, category 0, active, order 50. Tests
            // override keys for other cases.
            return new Dictionary<string, string>
            {
                { "ddlCategory", "0" }, { "ddlType", "2" }, { "txtName", name }, { "txtLink", "Admin/" + name + ".aspx" },
                { "ddlTarget", "_self" }, { "txtKeyword", "kw" }, { "txtDecription", "mô tả" }, { "txtOrd", "50" }, { "chkActive", "on" }
            };
        }

        /// <summary>Adds a new type-2 menu with translations for the given languages, saves, then goes back to the list.</summary>
        static void AddMenu(Site site, string name, params int[] languages)
        {
            // Starts a new menu. Each btnThem adds one translation to the unsaved language grid,
            // and the grid is checked on the page before the next one.
            site.Post(new Dictionary<string, string>(), "lbtinsert1");
            foreach (var language in languages)
            {
                var fields = Form(name);
                fields["ddlLanguage"] = language.ToString();
                fields["txtNameValue"] = name + "-" + language;
                fields["txtKeywordValue"] = "kw" + language;
                fields["txtDecriptionValue"] = "mô tả " + language;
                site.Post(fields, "btnThem");
                Assert.Contains("<td>" + name + "-" + language + "</td>", site.Html);
            }
            // Saving must report an add; lbtback5 then returns to the list.
            site.Post(Form(name), "lbtSave5");
            Assert.Contains("alert('Thêm thành công !')", site.Html);
            site.Post(new Dictionary<string, string>(), "lbtback5");
        }

        /// <summary>The menu's row in grid_menu (group 1: Id, group 2: UniqueID prefix), paging when needed.</summary>
        static Match FindRow(Site site, string name)
        {
            // Matches the row whose second cell is exactly the escaped name, then the first edit
            // link after it. Singleline lets .*? run across lines.
            var pattern = "<tr>\\s*<td>(\\d+)</td><td>" + Regex.Escape(name) + "</td>.*?__doPostBack\\(&#39;(grid_menu\\$ctl\\d+)\\$lbtedit";
            var row = Regex.Match(site.Html, pattern, RegexOptions.Singleline);
            // Posts grid_menu page links 2, 3, … while the current HTML still shows a link to the
            // next page number. It stops at the first page that holds the row.
            for (var page = 2; !row.Success && site.Html.Contains("Page$" + page + "&#39;"); page++)
            {
                site.Post(new Dictionary<string, string>(), "grid_menu", "Page$" + page);
                row = Regex.Match(site.Html, pattern, RegexOptions.Singleline);
            }
            // Fails with the name in the message if no page holds it.
            Assert.True(row.Success, "không thấy menu " + name + " trong danh sách");
            return row;
        }
    }
}
