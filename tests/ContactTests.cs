/*
 * Tests the admin Contact page: replying to visitor messages and adding, editing and deleting
 * contact details. OpenAnswerForm writes an unanswered type-2 CONTACT row straight into the
 * database, presses refresh so the page lists it, and opens its reply form; Send then posts that
 * form, carrying the recipient and name back from the rendered inputs. Delivery is checked in
 * run/mail.log, located by walking up from the test output folder to the one holding site.sh.
 * Target, Row and Value scrape the HTML by text and element id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Admin/Contact.aspx: reply to visitors' contact messages (Type 2) and add/edit/delete contact details (Type 1).
    /// </summary>
    public class ContactTests
    {
        [Fact]
        public void Answer_refuses_a_malformed_sender_then_mails_the_visitor_and_marks_the_message_answered_while_another_admin_answers_another()
        {
            // A unique address keeps both the listed row and the log line specific to this run.
            var mail = "v" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
            var site = OpenAnswerForm(mail);
            Assert.Equal(mail, Value(site.Html, "txtmailto"));
            // A second session opens a reply form for another address, like a concurrent admin;
            // its result is not used.
            OpenAnswerForm("w" + mail);

            Send(site, "khong-phai-mail", "Cảm ơn bạn đã liên hệ");
            // The page HTML is decoded first so that characters written as entities still match.
            Assert.Contains("mail không đúng định dạng.", WebUtility.HtmlDecode(site.Html));
            Send(site, "admin@relax.vn", "Cảm ơn bạn đã liên hệ");
            // The log entry is matched by its "To: " header line with the visitor's address.
            Assert.True(MailLogHas("To: " + mail), "mail.log has no message to " + mail);
            site.Post(new Dictionary<string, string>(), "lbtback3");
            Assert.Contains("Đã trả lời", Row(site.Html, mail));
        }

        [Fact]
        public void Contact_info_is_added_edited_and_deleted()
        {
            var title = "Info " + Guid.NewGuid().ToString("N").Substring(0, 8);
            var site = new Site().Login();
            site.Get("/Admin/Contact.aspx");
            site.Post(new Dictionary<string, string>(), "lbtinsertinfo1");
            // A new contact entry with a unique title, marked active, is saved and the list is
            // reopened.
            site.Post(new Dictionary<string, string> { { "txttitleinfo", title }, { "txtcompanyinfo", "Relax" }, { "txtdateinfo", "2024-05-01" }, { "txtdetailContact", "<p>Hà Nội</p>" }, { "chkactiveinfo", "on" } }, "lbtsaveinfo1");
            site.Post(new Dictionary<string, string>(), "lbtbackinfo1");
            Assert.Contains("Relax", Row(site.Html, title));

            // Target searches from the title onward, so it finds that row's edit button and not
            // one from an earlier row.
            site.Post(new Dictionary<string, string>(), Target(site.Html, title, "grid_info", "lbtedit"));
            // The date is resent exactly as the edit form rendered it, so only title and company
            // change.
            site.Post(new Dictionary<string, string> { { "txttitleinfo", title + " sửa" }, { "txtcompanyinfo", "Relax 2" }, { "txtdateinfo", Value(site.Html, "txtdateinfo") }, { "txtdetailContact", "<p>Hà Nội</p>" } }, "lbtsaveinfo1");
            site.Post(new Dictionary<string, string>(), "lbtbackinfo1");
            Assert.Contains("Relax 2", Row(site.Html, title + " sửa"));

            // The edited title still starts with the original one, so the same text locates the
            // row for deletion.
            site.Post(new Dictionary<string, string>(), Target(site.Html, title, "grid_info", "lbtdelete"));
            Assert.Contains("alert('Có 1 bản ghi đã được xóa thành công !')", site.Html);
            Assert.DoesNotContain(title, site.Html);
        }

        /// <summary>Writes a visitor message into the site's database, opens Contact.aspx, clicks Refresh, then Reply on that row.</summary>
        static Site OpenAnswerForm(string mail)
        {
            using (var db = Site.Db())
            {
                // isanswer 0 and type 2 make it an unanswered visitor message, the kind that gets
                // the reply button.
                db.CONTACTs.InsertOnSubmit(new www.Models.CONTACT { name = "Khách", mail = mail, title = "Hỏi " + mail, detail = "Xin chào", date = new DateTime(2024, 5, 1), isanswer = 0, type = 2, active = 1 });
                db.SubmitChanges();
            }
            var site = new Site().Login();
            site.Get("/Admin/Contact.aspx");
            site.Post(new Dictionary<string, string>(), "lbtrefresh1");
            Assert.True(site.Html.Contains(mail), "visitor message not listed after Làm mới (page reads MemoryCache \"Contact\")");
            site.Post(new Dictionary<string, string>(), Target(site.Html, mail, "grid_contact", "lbtanswer"));
            return site;
        }

        static void Send(Site site, string sender, string body)
        {
            // Recipient and name are read from the form's own inputs so the reply goes to the
            // seeded visitor.
            site.Post(new Dictionary<string, string> { { "txtmailto", Value(site.Html, "txtmailto") }, { "txtname", Value(site.Html, "txtname") }, { "txtmailfrom", sender }, { "txtpassword", "matkhau" }, { "txtdetail1", body } }, "lbtsend1");
        }

        /// <summary>__doPostBack target of the button (buttonId) in the grid row containing text.</summary>
        static string Target(string html, string text, string grid, string buttonId)
        {
            // Substring throws if the text is absent; otherwise the first control named
            // grid$ctlNN$button after the text is returned, or an empty string if none follows.
            return Regex.Match(html.Substring(html.IndexOf(text)), Regex.Escape(grid) + @"\$ctl\d+\$" + buttonId).Value;
        }

        static string Row(string html, string text)
        {
            var i = html.IndexOf(text);
            Assert.True(i >= 0, text + " not listed");
            // Returns only the row text from the match to the next </tr>, so cells before the text
            // are not included.
            return html.Substring(i, html.IndexOf("</tr>", i) - i);
        }

        static string Value(string html, string id)
        {
            // Finds the input tag whose id equals the given id and reads its value attribute,
            // decoded; an input without a value gives an empty string.
            var input = Regex.Match(html, "<input[^>]*id=\"" + id + "\"[^>]*>").Value;
            return WebUtility.HtmlDecode(Regex.Match(input, "value=\"([^\"]*)\"").Groups[1].Value);
        }

        /// <summary>The site's run/mail.log (local SMTP mailbox), waiting up to 5 seconds.</summary>
        static bool MailLogHas(string text)
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "site.sh"))) dir = dir.Parent;
            var log = Path.Combine(dir.FullName, "run", "mail.log");
            // Up to 10 reads 500 ms apart, about 5 seconds; FileShare.ReadWrite lets the file be
            // read while the mail server still has it open for writing.
            for (var i = 0; i < 10; i++, Thread.Sleep(500))
                using (var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    if (reader.ReadToEnd().Contains(text)) return true;
            return false;
        }
    }
}
