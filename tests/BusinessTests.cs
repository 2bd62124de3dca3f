/*
 * Calls the site's controllers directly, without HTTP, and checks what their Add, Update, Delete
 * and Get methods write to and read from the test database. Most entities keep one REF row per
 * item and one value row per language. LanguageRules runs one shared sequence of add, update and
 * delete by language against any of them. It is given a builder, the controller's methods, a
 * formatter that turns a row into a comparable string, and a check on the REF row. Other tests
 * read back the ids Add returns, including while a row with a higher id exists, and cover logins,
 * staff, menu grants, view counts and the SQL builder. The helpers at the end build fully filled
 * contracts, so every compared field has a known value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Controllerss;
using Core.Contract.DataContract;
using Core.SQLBuilder;
using Data.BO;
using www.Controllerss;
using www.Core.Contract.DataContract;
using www.Models;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Add, then Get… through the real RelaxDataContext, on the relax_test database.
    /// </summary>
    public class BusinessTests
    {
        // Mono outside a web host: the first HttpUtility.HtmlDecode (PhotoRefDAO, photo Detail) builds
        // HttpEncoder.Current from web configuration, which swaps ConfigurationManager over to web config
        // and hides App.config's connection string from every later new RelaxDataContext(). A preset
        // encoder keeps App.config in place.
        static BusinessTests()
        {
            System.Web.Util.HttpEncoder.Current = new System.Web.Util.HttpEncoder();
        }

        [Fact]
        public void Category_Add_reads_back_new_id_with_one_value_per_language()
        {
            var controller = new CategoryController();
            // Add takes one contract per language and returns the single id they all share.
            var id = controller.Add(new List<RelaxCategoryDataContract>
            {
                new RelaxCategoryDataContract { Name = "Tin", Tag = "tin", Languagecode = 1, Ord = 1, Active = 1 },
                new RelaxCategoryDataContract { Name = "News", Tag = "news", Languagecode = 2, Ord = 1, Active = 1 }
            });
            var rows = controller.GetCategoryDataContracts().Where(c => c.Id == id).ToList();
            // Exactly one value row per language must exist, in whatever order Get returns them.
            Assert.Equal(new long[] { 1, 2 }, rows.Select(r => r.Languagecode).OrderBy(l => l));
            // The English row keeps its own name rather than the Vietnamese one.
            Assert.Equal("News", rows.Single(r => r.Languagecode == 2).Name);
        }

        [Fact]
        public void Category_Update_adds_missing_language_and_Delete_of_last_language_drops_REF()
        {
            var c = new CategoryController();
            // Categories are compared by language, name, tag, type, order and active flag. The
            // last function checks the REF table directly.
            LanguageRules(Category, c.Add, c.Update, c.Delete, id => c.GetCategoryDataContracts().Where(r => r.Id == id),
                r => $"{r.Languagecode}|{r.Name}|{r.Tag}|{r.Type}|{r.Ord}|{r.Active}", id => Db(db => db.CATEGORY_REFs.Any(r => r.id == id)));
        }

        [Fact]
        public void Advertise_Add_Get_Update_Delete_by_language()
        {
            var c = new AdvertiseController();
            // Dates are formatted as short dates, so only the day is compared.
            LanguageRules(Advertise, c.Add, c.Update, c.Delete, id => c.GetAdvertiseDataContracts().Where(r => r.Id == id),
                r => $"{r.Languagecode}|{r.Name}|{r.Link}|{r.Ord}|{r.Type}|{r.Price}|{r.FromDate:d}|{r.ToDate:d}|{r.Active}",
                id => Db(db => db.ADVERTISE_REFs.Any(r => r.id == id)));
        }

        [Fact]
        public void Link_Add_twice_in_a_row_keeps_each_links_values_under_its_own_id()
        {
            var c = new LinkController();
            Func<RelaxLinkDataContract, string> show = r => $"{r.Languagecode}|{r.Name}|{r.Keyword}|{r.Link}|{r.Ord}|{r.Active}";
            // The first link has a Vietnamese row only.
            var first = c.Add(new List<RelaxLinkDataContract> { Link(0, 1, "first " + U()) });
            var firstRows = c.GetLinkDataContracts().Where(r => r.Id == first).ToList().Select(show).ToList();
            // With one row, its snapshot is the baseline that the final assert compares against.
            Assert.Single(firstRows);
            // The second Add reads its id back right after the first one: its values must be under its own id, not under the first's.
            LanguageRules(Link, c.Add, c.Update, c.Delete, id => c.GetLinkDataContracts().Where(r => r.Id == id), show,
                id => Db(db => db.LINK_REFs.Any(r => r.id == id)));
            // After the second link went through add, update and delete, the first link's rows
            // must be exactly as before.
            Assert.Equal(firstRows, c.GetLinkDataContracts().Where(r => r.Id == first).ToList().Select(show));
        }

        [Fact]
        public void Menu_Add_Get_Update_Delete_by_language()
        {
            var c = new MenuController();
            // Menus also compare parent, link, type and category id, the fields the menu builder
            // fills.
            LanguageRules(Menu, c.Add, c.Update, c.Delete, id => c.GetMenuDataContracts().Where(r => r.Id == id),
                r => $"{r.Languagecode}|{r.Name}|{r.Tag}|{r.Parent}|{r.Link}|{r.Ord}|{r.Type}|{r.CategoryId}|{r.Active}",
                id => Db(db => db.MENU_REFs.Any(r => r.id == id)));
        }

        [Fact]
        public void Type_Add_Get_Update_Delete_by_language()
        {
            var c = new TypeController();
            // Types build their contracts inline rather than through a helper, with fixed tag,
            // description and order.
            LanguageRules((id, lang, name) => new RelaxTypeDataContract { Id = id, Languagecode = lang, Name = name, Tag = "tag", Decription = "d", Ord = 4, Active = 1 },
                c.Add, c.Update, c.Delete, id => c.GetTypeDataContracts().Where(r => r.Id == id),
                r => $"{r.Languagecode}|{r.Name}|{r.Tag}|{r.Decription}|{r.Ord}|{r.Active}", id => Db(db => db.TYPE_REFs.Any(r => r.id == id)));
        }

        [Fact]
        public void Story_Add_Get_Update_Delete_by_language()
        {
            var c = new StoryController();
            // Stories compare image, date, priority, category, user and view as well. An update
            // that lost one of them would no longer match what make built.
            LanguageRules(Story, c.Add, c.Update, c.Delete, id => c.GetStoryDataContracts().Where(r => r.Id == id),
                r => $"{r.Languagecode}|{r.Name}|{r.Detail}|{r.Image}|{r.Date:d}|{r.Priority}|{r.CategoryId}|{r.Userid}|{r.View}|{r.Active}",
                id => Db(db => db.NEWS_REFs.Any(r => r.id == id)));
        }

        [Fact]
        public void Photo_Add_Get_Update_Delete_by_language()
        {
            var c = new PhotoController();
            LanguageRules(Photo, c.Add, c.Update, c.Delete, id => c.GetPhotoDataContracts().Where(r => r.Id == id),
                r => $"{r.Languagecode}|{r.Name}|{r.Detail}|{r.Image}|{r.Date:d}|{r.Priority}|{r.CategoryId}|{r.Type}|{r.Userid}|{r.Active}",
                id => Db(db => db.PHOTO_REFs.Any(r => r.id == id)));
        }

        [Fact]
        public void Video_Add_Get_Update_Delete_by_language()
        {
            var c = new VideoController();
            LanguageRules(Video, c.Add, c.Update, c.Delete, id => c.GetVideoDataContracts().Where(r => r.Id == id),
                r => $"{r.Languagecode}|{r.Name}|{r.Code}|{r.Date:d}|{r.Priority}|{r.CategoryId}|{r.Userid}|{r.Active}",
                id => Db(db => db.VIDEO_REFs.Any(r => r.id == id)));
        }

        [Fact]
        public void Contact_Add_reads_back_new_id()
        {
            var c = new ContactController();
            var name = "contact " + U();
            // Contacts have no languages, so Add takes a single contract and returns its new id.
            var id = c.Add(new RelaxContactDataContract { Name = name, Company = "co", Email = "a@b.vn", Title = "t", Detail = "d", Date = DateTime.Today, IsAnswer = 0, Type = 2, Active = 1 });
            var row = c.GetContactDataContracts().Single(r => r.Id == id);
            // Every field must read back as stored, with the date compared by day.
            Assert.Equal($"{name}|co|a@b.vn|t|d|{DateTime.Today:d}|0|2|1", $"{row.Name}|{row.Company}|{row.Email}|{row.Title}|{row.Detail}|{row.Date:d}|{row.IsAnswer}|{row.Type}|{row.Active}");
        }

        [Fact]
        public void RageComic_Meme_Add_reads_back_new_id()
        {
            var c = new RageComic_MemeController();
            var image = "meme-" + U() + ".png";
            // Type 2 and active 1 must read back unchanged under the returned id.
            var id = c.Add(new RelaxRagcomicMemeDataContract { Image = image, Type = 2, Active = 1 });
            var row = c.GetRagcomicMemeDataContracts().Single(r => r.Id == id);
            Assert.Equal($"{image}|2|1", $"{row.Image}|{row.Type}|{row.Active}");
        }

        [Fact]
        public void MenuMember_Add_of_two_reads_back_each_new_id()
        {
            var user = "mm-" + U();
            // The grants need an existing login to act as their member.
            var login = new LoginController().AddLogin(new RelaxLoginsDataContract { UserName = user, Password = "x", Active = 1, Role = 2 });
            var c = new MenuMemberController();
            var ids = c.Add(new List<RelaxMenuMemberDataContract>
            {
                new RelaxMenuMemberDataContract { MemberId = login, MenuId = 1, Active = 1 },
                new RelaxMenuMemberDataContract { MemberId = login, MenuId = 2, Active = 0 }
            });
            // Two contracts must give two different ids, one per grant row.
            Assert.Equal(2, ids.Distinct().Count());
            var rows = c.GetMenuMemberDataContracts().Where(r => ids.Contains(r.Id)).ToList();
            // ids keeps the input order, so the first id must read back menu 1 active and the
            // second menu 2 inactive. Both show the login's user name as the member name.
            Assert.Equal(new[] { $"{user}|1|1", $"{user}|2|0" },
                ids.Select(i => rows.Single(r => r.Id == i)).Select(r => $"{r.MemberName}|{r.MenuId}|{r.Active}"));
        }

        [Fact]
        public void Login_Add_member_and_login_then_GetAllClientUser()
        {
            var c = new LoginController();
            var tag = U();
            // Add with member fields creates a member row and a login linked to it, and returns
            // the login's id.
            var id = c.Add(new RelaxLoginsDataContract { UserName = "client-" + tag, Password = "p", MemberName = "member " + tag, Image = tag + ".png", Email = tag + "@mail.vn", Birthday = new DateTime(1990, 1, 2), Gender = 1, Active = 1, Role = 3 });
            var row = c.GetAllClientUser().Single(r => r.Id == id);
            // Image comes from the joined RelaxMember, so it also shows the login points at the new member.
            Assert.Equal($"client-{tag}|p|{tag}.png|3|1|member {tag}", $"{row.UserName}|{row.Password}|{row.Image}|{row.Role}|{row.Active}|{row.MemberName}");
            // The login's member id must be filled in.
            Assert.True(row.MemberId > 0);
        }

        [Fact]
        public void Login_AddLogin_then_GetAllUser_fills_Email_from_linked_staff()
        {
            var c = new LoginController();
            var tag = U();
            var staff = new StaffController().Add(Staff(tag));
            // The staff login points at the new staff row; the plain login below has none.
            var staffLogin = c.AddLogin(new RelaxLoginsDataContract { UserName = "staff-" + tag, Password = "p", StaffId = staff, Active = 1, Role = 1 });
            var plainLogin = c.AddLogin(new RelaxLoginsDataContract { UserName = "plain-" + tag, Password = "p", Active = 1, Role = 2 });
            var rows = c.GetAllUser().Where(r => r.Id == staffLogin || r.Id == plainLogin).ToList();
            Assert.Equal($"staff-{tag}|{staff}|{tag}@staff.vn|1", rows.Where(r => r.Id == staffLogin).Select(r => $"{r.UserName}|{r.StaffId}|{r.Email}|{r.Role}").Single());
            // Without a staff row, StaffId reads 0 and Email comes back empty.
            Assert.Equal($"plain-{tag}|0||2", rows.Where(r => r.Id == plainLogin).Select(r => $"{r.UserName}|{r.StaffId}|{r.Email}|{r.Role}").Single());
        }

        [Fact]
        public void Staff_Add_then_GetStaffDataContracts_through_its_login()
        {
            var s = Staff(U());
            var c = new StaffController();
            var id = c.Add(s);
            // Staff are listed through their login, so one is added before reading.
            var login = new LoginController().AddLogin(new RelaxLoginsDataContract { UserName = "login " + s.Name, Password = "p", StaffId = id, Active = 1, Role = 1 });
            var row = c.GetStaffDataContracts().Single(r => r.Id == id);
            Func<RelaxStaffDataContract, string> show = r => $"{r.Name}|{r.Email}|{r.Identification}|{r.SalaryRatio}|{r.Salary}|{r.Allowance}|{r.Birthday:d}|{r.DateEnd:d}|{r.Gender}|{r.Active}";
            // The staff fields must read back as given, followed by the linked login's id and user
            // name.
            Assert.Equal(show(s) + $"|{login}|login {s.Name}", show(row) + $"|{row.LoginId}|{row.UserName}");
        }

        [Fact]
        public void Language_lists_the_three_languages_named_in_the_visitors_language()
        {
            // Sorted by id so the expected list has a fixed order.
            var rows = new LanguageController().GetLanguageDataContracts().OrderBy(l => l.Id).ToList();
            Assert.Equal(new[] { "1|Tiếng Việt|vi-VN", "2|Tiếng Anh|en-US", "3|Tiếng Trung|zh-CN" }, rows.Select(l => $"{l.Id}|{l.Name}|{l.ShortName}"));
        }

        [Fact]
        public void DefaultClient_returns_what_the_other_controllers_just_added()
        {
            var name = "front " + U();
            // One item of each kind is added under the same fresh name, in language 1.
            var story = new StoryController().Add(new List<RelaxStoryDataContract> { Story(0, 1, name) });
            var photo = new PhotoController().Add(new List<RelaxPhotoDataContract> { Photo(0, 1, name) });
            var video = new VideoController().Add(new List<RelaxVideoDataContract> { Video(0, 1, name) });
            var menu = new MenuController().Add(new List<RelaxMenuDataContract> { Menu(0, 1, name) });
            var advertise = new AdvertiseController().Add(new List<RelaxAdvertiseDataContract> { Advertise(0, 1, name) });
            IEnumerable<RelaxPhotoDataContract> photos = null;
            IEnumerable<RelaxVideoDataContract> videos = null;
            IEnumerable<RelaxMenuDataContract> menus = null;
            IEnumerable<RelaxAdvertiseDataContract> adverts = null;
            // Stories come back as the result, and the other four lists through the ref
            // parameters.
            var stories = new DefaultClient().GetDefaultDataContracts(ref photos, ref videos, ref menus, ref adverts);
            Assert.Equal(name, stories.Single(r => r.Id == story).Name);
            Assert.Equal(name, photos.Single(r => r.Id == photo).Name);
            Assert.Equal(name, videos.Single(r => r.Id == video).Name);
            Assert.Equal(name, menus.Single(r => r.Id == menu).Name);
            Assert.Equal(name, adverts.Single(r => r.Id == advertise).Name);
        }

        [Fact]
        public void Add_returns_its_own_rows_id_while_a_row_with_a_higher_id_stands_beside_it()
        {
            var n = "own " + U();
            var ca = new CategoryController(); var ad = new AdvertiseController(); var li = new LinkController(); var me = new MenuController();
            var ty = new TypeController(); var st = new StoryController(); var ph = new PhotoController(); var vi = new VideoController();
            var co = new ContactController(); var ra = new RageComic_MemeController(); var lo = new LoginController(); var mm = new MenuMemberController();
            // The login named n that the menu grant case below uses as its member.
            var login = lo.AddLogin(new RelaxLoginsDataContract { UserName = n });
            // Each key holds the entity rows to insert beforehand with a high id. Each value runs
            // one Add and reads back the name stored under the id it returned.
            var cases = new Dictionary<object[], Func<string>>
            {
                [new object[] { new CATEGORY_REF() }] = () => Name(ca.Add(new List<RelaxCategoryDataContract> { Category(0, 1, n) }), id => ca.GetCategoryDataContracts().Where(r => r.Id == id).Select(r => r.Name)),
                [new object[] { new ADVERTISE_REF() }] = () => Name(ad.Add(new List<RelaxAdvertiseDataContract> { Advertise(0, 1, n) }), id => ad.GetAdvertiseDataContracts().Where(r => r.Id == id).Select(r => r.Name)),
                [new object[] { new LINK_REF() }] = () => Name(li.Add(new List<RelaxLinkDataContract> { Link(0, 1, n) }), id => li.GetLinkDataContracts().Where(r => r.Id == id).Select(r => r.Name)),
                [new object[] { new MENU_REF() }] = () => Name(me.Add(new List<RelaxMenuDataContract> { Menu(0, 1, n) }), id => me.GetMenuDataContracts().Where(r => r.Id == id).Select(r => r.Name)),
                [new object[] { new TYPE_REF() }] = () => Name(ty.Add(new List<RelaxTypeDataContract> { new RelaxTypeDataContract { Languagecode = 1, Name = n, Ord = 1, Active = 1 } }), id => ty.GetTypeDataContracts().Where(r => r.Id == id).Select(r => r.Name)),
                [new object[] { new NEWS_REF() }] = () => Name(st.Add(new List<RelaxStoryDataContract> { Story(0, 1, n) }), id => st.GetStoryDataContracts().Where(r => r.Id == id).Select(r => r.Name)),
                [new object[] { new PHOTO_REF() }] = () => Name(ph.Add(new List<RelaxPhotoDataContract> { Photo(0, 1, n) }), id => ph.GetPhotoDataContracts().Where(r => r.Id == id).Select(r => r.Name)),
                [new object[] { new VIDEO_REF() }] = () => Name(vi.Add(new List<RelaxVideoDataContract> { Video(0, 1, n) }), id => vi.GetVideoDataContracts().Where(r => r.Id == id).Select(r => r.Name)),
                [new object[] { new CONTACT() }] = () => Name(co.Add(new RelaxContactDataContract { Name = n, Date = DateTime.Today }), id => co.GetContactDataContracts().Where(r => r.Id == id).Select(r => r.Name)),
                [new object[] { new MEME_RAGCOMIC() }] = () => Name(ra.Add(new RelaxRagcomicMemeDataContract { Image = n }), id => ra.GetRagcomicMemeDataContracts().Where(r => r.Id == id).Select(r => r.Image)),
                [new object[] { new RelaxManagerMember() }] = () => Name(new StaffController().Add(new RelaxStaffDataContract { Name = n }), id => new StaffBO().GetStaffDataContract().Where(r => r.Id == id).Select(r => r.Name)),
                // Member and login: the login must point at the new member, and the id returned must be the login's.
                [new object[] { new RelaxMember(), new RelaxLogin() }] = () => Name(lo.Add(new RelaxLoginsDataContract { UserName = n, MemberName = n }), id => lo.GetAllClientUser().Where(r => r.Id == id).Select(r => r.MemberName)),
                [new object[] { new RelaxLogin() }] = () => Name(lo.AddLogin(new RelaxLoginsDataContract { UserName = n }), id => lo.GetAllUser().Where(r => r.Id == id).Select(r => r.UserName)),
                // The later grant is admin's (login 1); this one is for a login named n.
                [new object[] { new RelaxMenu_ManagerMember { managermemberId = 1 } }] = () => Name(mm.Add(new List<RelaxMenuMemberDataContract> { new RelaxMenuMemberDataContract { MemberId = login, MenuId = 1 } }).Single(), id => mm.GetMenuMemberDataContracts().Where(r => r.Id == id).Select(r => r.MemberName))
            };
            var actual = cases.Select(c =>
            {
                // A row another request inserted just after this one's: its id is higher.
                foreach (var row in c.Key) row.GetType().GetProperty("id").SetValue(row, Later + new Random().Next(100000000));
                // Inserts the higher-id rows before the Add runs, so an Add that reported the
                // table's highest id would return one of them.
                Db(db => { db.AddRange(c.Key); return db.SaveChanges(); });
                // The rows are removed again whether the case passes or throws, so later cases
                // start without them.
                try { return c.Key[0].GetType().Name + ": " + c.Value(); }
                finally { Db(db => { db.RemoveRange(c.Key); return db.SaveChanges(); }); }
            }).ToList();
            // Every case must read back n. A wrong id gives null, another row's name, or the
            // later-row text from Name.
            Assert.Equal(cases.Keys.Select(k => k[0].GetType().Name + ": " + n), actual);
        }

        [Fact]
        public void UpdateView_counts_a_story_or_video_stored_without_a_count()
        {
            // Both are added with the builders' view of 4.
            var story = new StoryController().Add(new List<RelaxStoryDataContract> { Story(0, 1, "view " + U()) });
            var video = new VideoController().Add(new List<RelaxVideoDataContract> { Video(0, 1, "view " + U()) });
            // Both counts are then cleared to null directly in the database.
            Db(db => { db.NEWS_REFs.Single(r => r.id == story).view = null; db.VIDEO_REFs.Single(r => r.id == video).view = null; return db.SaveChanges(); });
            new StoryController().UpdateView(story);
            new VideoController().UpdateView(video);
            // One UpdateView on a null count must store 1, not leave null.
            Assert.Equal(new long?[] { 1, 1 }, Db(db => new[] { db.NEWS_REFs.Single(r => r.id == story).view, db.VIDEO_REFs.Single(r => r.id == video).view }));
        }

        [Fact]
        public void WhereClause_builds_the_same_SQL_on_every_call()
        {
            var where = new WhereClause();
            where.Add(new SQLClause("name", "Lan", "LIKE"));
            where.Add(new SQLClause("date", new DateTime(2013, 1, 6), "="));
            // Built once for a count and once for the data: both calls give the same literals.
            var sql = "Where  name LIKE '%Lan%' OR date = DATETIME'2013-01-06 00:00:00'";
            // The expected text ORs the two clauses, wraps the LIKE value in % signs and writes
            // the date as a DATETIME literal. Both calls must produce it exactly.
            Assert.Equal(new[] { sql, sql }, new[] { where.ToSQL(), where.ToSQL() });
        }

        // ---- helpers ----

        const long Later = 2000000000;

        /// <summary>What reads back under the id an Add returned (null when nothing does); the id must not be a later row's.</summary>
        static string Name(long id, Func<long, IQueryable<string>> get) => id >= Later ? "later row's id " + id : get(id).ToList().FirstOrDefault();

        /// <summary>
        /// Eight hex characters from a new GUID, added to names so each test finds its own rows.
        /// </summary>
        static string U() => Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Opens a new context per call and disposes it when the query returns, so a query must
        /// produce its final value inside.
        /// </summary>
        static T Db<T>(Func<RelaxDataContext, T> query)
        {
            using (var db = new RelaxDataContext()) return query(db);
        }

        /// <summary>
        /// Add (languages 1, 2): the new id reads back one value row per language.
        /// Update (1 renamed, 3 new): 1 is updated and 3, which had no row, is added.
        /// Delete 2, then 1 (one of two), then 2 again (no text): the others and the REF row stay. Delete 3 (the last): the REF row is gone.
        /// </summary>
        static void LanguageRules<T>(Func<long, long, string, T> make, Func<List<T>, long> add, Func<List<T>, bool> update,
            Func<List<long>, long, bool> delete, Func<long, IQueryable<T>> get, Func<T, string> show, Func<long, bool> refExists)
        {
            // A fresh tag keeps these names apart from every other row in the database.
            var tag = U();
            // Both sides are formatted and sorted, so the order in which Get returns rows does not
            // matter.
            Func<T[], string[]> expect = items => items.Select(show).OrderBy(s => s).ToArray();
            Func<long, string[]> actual = id => get(id).ToList().Select(show).OrderBy(s => s).ToArray();

            // The contracts carry id 0. Add assigns the id and returns it for all the language
            // rows it wrote.
            var id0 = add(new List<T> { make(0, 1, "vi " + tag), make(0, 2, "en " + tag) });
            Assert.True(id0 > 0);
            // The expected rows are rebuilt with make, so every field apart from id, language and
            // name equals the added ones.
            Assert.Equal(expect(new[] { make(id0, 1, "vi " + tag), make(id0, 2, "en " + tag) }), actual(id0));

            // The update list renames language 1 and adds language 3, which has no row yet.
            update(new List<T> { make(id0, 1, "vi2 " + tag), make(id0, 3, "zh " + tag) });
            // Language 2, left out of the update, must still be there unchanged.
            Assert.Equal(expect(new[] { make(id0, 1, "vi2 " + tag), make(id0, 2, "en " + tag), make(id0, 3, "zh " + tag) }), actual(id0));

            // Deleting language 2 and then language 1 leaves language 3 as the only text.
            delete(new List<long> { id0 }, 2);
            delete(new List<long> { id0 }, 1);
            // 2 again, which has no text left: the one text (3) and the REF row stay.
            delete(new List<long> { id0 }, 2);
            // Only language 3's row, named with zh, remains.
            Assert.Equal(expect(new[] { make(id0, 3, "zh " + tag) }), actual(id0));
            // A REF row that still has one value row must survive.
            Assert.True(refExists(id0));

            // Deleting the last language removes both its value row and the REF row.
            delete(new List<long> { id0 }, 3);
            Assert.Empty(actual(id0));
            Assert.False(refExists(id0));
        }

        /// <summary>
        /// The builders fill every field with fixed values and vary only id, language and name. The
        /// show strings of made rows and read rows therefore match field for field.
        /// </summary>
        static RelaxCategoryDataContract Category(long id, long lang, string name) =>
            new RelaxCategoryDataContract { Id = id, Languagecode = lang, Name = name, Tag = "tag", Keyword = "k", Decription = "d", Type = 2, Ord = 3, Active = 1 };

        static RelaxAdvertiseDataContract Advertise(long id, long lang, string name) =>
            new RelaxAdvertiseDataContract { Id = id, Languagecode = lang, Name = name, Image = "a.png", Link = "http://a.vn", Target = "_blank", Decription = "d", Ord = 2, Type = 3, Price = 12.5, FromDate = DateTime.Today, ToDate = DateTime.Today.AddDays(30), Active = 1 };

        static RelaxLinkDataContract Link(long id, long lang, string name) =>
            new RelaxLinkDataContract { Id = id, Languagecode = lang, Name = name, Keyword = "k", Decription = "d", Link = "http://l.vn", Target = "_blank", Ord = 5, Active = 1 };

        static RelaxMenuDataContract Menu(long id, long lang, string name) =>
            new RelaxMenuDataContract { Id = id, Languagecode = lang, Name = name, Tag = "tag", Keyword = "k", Decription = "d", Parent = "0", Link = "m.aspx", Target = "_self", Ord = 6, Type = 1, CategoryId = 7, Active = 1 };

        /// <summary>
        /// Stories, photos and videos set user 1 and view 4; the story show string compares both,
        /// and the photo string compares the user.
        /// </summary>
        static RelaxStoryDataContract Story(long id, long lang, string name) =>
            new RelaxStoryDataContract { Id = id, Languagecode = lang, Name = name, Tag = "tag", Keyword = "k", Decription = "d", Detail = "detail " + name, Image = "s.png", Date = DateTime.Today, Priority = 2, CategoryId = 3, IsDefault = 0, Active = 1, Userid = 1, View = 4 };

        static RelaxPhotoDataContract Photo(long id, long lang, string name) =>
            new RelaxPhotoDataContract { Id = id, Languagecode = lang, Name = name, Tag = "tag", Detail = "detail " + name, Image = "p.png", Date = DateTime.Today, Priority = 2, CategoryId = 3, Type = 1, IsDefault = 0, Active = 1, Userid = 1, View = 4 };

        static RelaxVideoDataContract Video(long id, long lang, string name) =>
            new RelaxVideoDataContract { Id = id, Languagecode = lang, Name = name, Tag = "tag", Code = "yt-" + name, Date = DateTime.Today, Priority = 2, CategoryId = 3, IsDefault = 0, Active = 1, Userid = 1, View = 4 };

        /// <summary>
        /// The e-mail built from the tag is what GetAllUser must report for a login linked to this
        /// staff member.
        /// </summary>
        static RelaxStaffDataContract Staff(string tag) =>
            new RelaxStaffDataContract { Name = "staff " + tag, Email = tag + "@staff.vn", Identification = 123456, SalaryRatio = 1.5, Salary = 2500000.75, Allowance = 300.25, Birthday = new DateTime(1991, 3, 4), DateBegin = new DateTime(2013, 1, 1), DateEnd = new DateTime(2099, 1, 1), Gender = 1, Active = 1 };
    }
}
