/*
 * Defines plain entity classes that RelaxDataContext maps one to one onto tables. EF Core matches
 * each property to a column by its exact name, so renaming one, including spellings such as
 * decription, breaks the mapping. Multilingual content is split in two: a *_REF row holds the
 * language-independent data and ordering, and *_VALUE rows hold the text, one per languagecode,
 * sharing the parent id. Flags such as active and isdefault are ints, and the shown code treats 1
 * as set. The classes are partial, so members can be added in other parts without changing these
 * columns.
 */
using System;

namespace www.Models
{
    // One class per table; class name = table name, property name = column name (App_Data/Relax.sql).
    // Keys and foreign keys are long; a column is nullable only when code uses "?? x" or assigns null.
    // *_REF: auto-increment id key. *_VALUE: key (parent id, languagecode).

    public partial class ADVERTISE_REF
    {
        public long id { get; set; }
        /// <summary>
        /// Sort key. Lists ordered by it put lower values first.
        /// </summary>
        public long ord { get; set; }
        public int type { get; set; }
    }

    public partial class ADVERTISE_VALUE
    {
        /// <summary>
        /// Forms the composite key together with languagecode, so each advertise has at most one
        /// text row per language.
        /// </summary>
        public long advertiseid { get; set; }
        public long languagecode { get; set; }
        public string name { get; set; }
        public string image { get; set; }
        public string link { get; set; }
        public string target { get; set; }
        public string decription { get; set; }
        /// <summary>
        /// Price and both dates are non-nullable, so a NULL in any of these columns fails when the
        /// row is read rather than becoming a default value.
        /// </summary>
        public double Price { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public int active { get; set; }
    }

    public partial class CATEGORY_REF
    {
        /// <summary>
        /// Generated by the database on insert. It stays 0 on a new object until the context saves
        /// it.
        /// </summary>
        public long id { get; set; }
        public long typeid { get; set; }
        public long ord { get; set; }
        public int active { get; set; }
    }

    public partial class CATEGORY_VALUE
    {
        public long categoryid { get; set; }
        public long languagecode { get; set; }
        public string name { get; set; }
        public string tag { get; set; }
        public string keyword { get; set; }
        /// <summary>
        /// Per-language text. The language-independent ordering and active flag live on
        /// CATEGORY_REF.
        /// </summary>
        public string decription { get; set; }
    }

    public partial class CONTACT
    {
        public long id { get; set; }
        public string name { get; set; }
        public string company { get; set; }
        public string address { get; set; }
        public string tel { get; set; }
        public string mail { get; set; }
        public string title { get; set; }
        public string detail { get; set; }
        public string decription { get; set; }
        /// <summary>
        /// Non-nullable, so every contact row must carry a date.
        /// </summary>
        public DateTime date { get; set; }
        /// <summary>
        /// An int flag, like active, rather than a bool.
        /// </summary>
        public int isanswer { get; set; }
        public int type { get; set; }
        public int active { get; set; }
    }

    public partial class LINK_REF
    {
        public long id { get; set; }
        /// <summary>
        /// The target URL and window target are stored once on the REF row, while only the display
        /// name and keywords vary per language in LINK_VALUE.
        /// </summary>
        public string link { get; set; }
        public string target { get; set; }
        public long ord { get; set; }
        public int active { get; set; }
    }

    public partial class LINK_VALUE
    {
        public long linkid { get; set; }
        public long languagecode { get; set; }
        public string name { get; set; }
        public string keyword { get; set; }
        public string decription { get; set; }
    }

    public partial class RelaxLogin
    {
        public long id { get; set; }
        public string username { get; set; }
        /// <summary>
        /// Compared in the sign-in pages. The reset flow mails a code that differs from this stored
        /// value.
        /// </summary>
        public string password { get; set; }
        /// <summary>
        /// Visitor sign-in through an external provider fills this field and leaves role at 0.
        /// </summary>
        public long? memberid { get; set; }     // RelaxMember.id (visitor)
        public long? Staffid { get; set; }      // RelaxManagerMember.id (staff)
        /// <summary>
        /// Nullable. Logins added by visitor sign-in are saved with 0.
        /// </summary>
        public int? role { get; set; }
        /// <summary>
        /// New visitor logins are saved with 1. Sign-in counts only rows found by username, so
        /// duplicates would be a problem.
        /// </summary>
        public int active { get; set; }
    }

    public partial class RelaxMember
    {
        public long id { get; set; }
        /// <summary>
        /// External sign-in stores the typed name here and in mail alike.
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// Non-nullable, so a member row must carry some birthday even when the sign-in gave none.
        /// </summary>
        public DateTime birthday { get; set; }
        /// <summary>
        /// Set to 1 when the provider reports a male visitor.
        /// </summary>
        public int gender { get; set; }
        public string hometown { get; set; }
        public string degree { get; set; }
        public string mail { get; set; }
        public string tel { get; set; }
        /// <summary>
        /// Relative path without a leading slash, such as Images/u/&lt;name&gt;.jpg. Pages prefix
        /// it with a slash when rendering.
        /// </summary>
        public string image { get; set; }
        public int active { get; set; }
    }

    public partial class RelaxManagerMember
    {
        public long id { get; set; }
        public string name { get; set; }
        public string image { get; set; }
        public int gender { get; set; }
        public DateTime birthday { get; set; }
        public int identification { get; set; }
        public string tel { get; set; }
        public string degree { get; set; }
        public string ministry { get; set; }
        /// <summary>
        /// Stored as floating-point values, so sums of salary figures can carry rounding error.
        /// </summary>
        public double salaryratio { get; set; }
        public double salary { get; set; }
        public double allowance { get; set; }
        public string hometown { get; set; }
        public DateTime datebegin { get; set; }
        public DateTime dateend { get; set; }
        public string email { get; set; }
        public int active { get; set; }
    }

    public partial class RelaxMenu_ManagerMember
    {
        public long id { get; set; }
        /// <summary>
        /// Paired with menuId, each row grants one back-office menu to one login. Clearing active
        /// revokes the grant without deleting the row.
        /// </summary>
        public long managermemberId { get; set; }   // RelaxLogin.id
        public long menuId { get; set; }            // MENU_REF.id
        public int active { get; set; }
    }

    public partial class MENU_REF
    {
        public long id { get; set; }
        /// <summary>
        /// Stored as a string, unlike the long ids, so comparing it with MENU_REF.id needs a
        /// conversion.
        /// </summary>
        public string parent { get; set; }
        public string link { get; set; }
        public string target { get; set; }
        /// <summary>
        /// The nullable ord, active and type fields mean menu rows may leave them empty. Code
        /// reading them must supply a default.
        /// </summary>
        public long? ord { get; set; }
        public int? active { get; set; }
        public int? type { get; set; }
        public long? categoryid { get; set; }
    }

    public partial class MENU_VALUE
    {
        public long menuid { get; set; }
        public long languagecode { get; set; }
        public string name { get; set; }
        public string tag { get; set; }
        public string keyword { get; set; }
        public string decription { get; set; }
    }

    public partial class MEME_RAGCOMIC
    {
        public long id { get; set; }
        public string image { get; set; }
        /// <summary>
        /// Nullable, unlike active, so queries on type must handle rows that have none.
        /// </summary>
        public int? type { get; set; }
        public int active { get; set; }
    }

    public partial class NEWS_REF
    {
        public long id { get; set; }
        public DateTime date { get; set; }
        public long priority { get; set; }
        public string image { get; set; }
        public long categoryId { get; set; }
        /// <summary>
        /// The int isdefault and active flags are non-nullable here, whereas PHOTO_REF and
        /// VIDEO_REF make isdefault nullable.
        /// </summary>
        public int isdefault { get; set; }
        public int active { get; set; }
        public long? userId { get; set; }       // RelaxLogin.id (poster)
        public long? view { get; set; }
        /// <summary>
        /// For news, the report count sits on the REF row. For photos and videos it sits on each
        /// language's VALUE row.
        /// </summary>
        public int? report { get; set; }
        public long? userbrower { get; set; }   // RelaxLogin.id (approver)
    }

    public partial class NEWS_VALUE
    {
        /// <summary>
        /// Spelled newid, not newsid, and forms the composite key with languagecode.
        /// </summary>
        public long newid { get; set; }
        public long languagecode { get; set; }
        public string name { get; set; }
        public string tag { get; set; }
        public string keyword { get; set; }
        public string decription { get; set; }
        /// <summary>
        /// The full article body is kept per language. Only the image, date and ownership are
        /// shared on NEWS_REF.
        /// </summary>
        public string detail { get; set; }
    }

    public partial class TYPE_REF
    {
        public long id { get; set; }
        public long ord { get; set; }
        public int active { get; set; }
    }

    public partial class TYPE_VALUE
    {
        public long typeid { get; set; }
        public long languagecode { get; set; }
        public string name { get; set; }
        public string tag { get; set; }
        public string decription { get; set; }
    }

    public partial class LANGUAGE_REF
    {
        public long id { get; set; }
        public string image { get; set; }
        public int active { get; set; }
        /// <summary>
        /// Only rows with 1 are treated as the default. Nothing in the mapping stops more than one
        /// row from having it.
        /// </summary>
        public int isdefault { get; set; }
    }

    public partial class LANGUAGE_VALUE
    {
        public long languageid { get; set; }    // LANGUAGE_REF.id: the language being named
        public long languagecode { get; set; }  // display language of the name
        public string name { get; set; }
        public string short_name { get; set; }
        public string default_url { get; set; }
        /// <summary>
        /// An int column that the mapping places no range on.
        /// </summary>
        public int type { get; set; }
    }

    public partial class PHOTO_REF
    {
        public long id { get; set; }
        /// <summary>
        /// Nullable, unlike NEWS_REF.date, so a photo may have no date.
        /// </summary>
        public DateTime? date { get; set; }
        public long? priority { get; set; }
        public long? categoryId { get; set; }
        public int? isdefault { get; set; }
        public int active { get; set; }
        public long? userId { get; set; }
        public long? view { get; set; }
        public long? userbrower { get; set; }
        /// <summary>
        /// Photos carry a type, while VIDEO_REF has no such column.
        /// </summary>
        public int? type { get; set; }
    }

    public partial class PHOTO_VALUE
    {
        public long photoid { get; set; }
        public long languagecode { get; set; }
        public string name { get; set; }
        public string tag { get; set; }
        public string image { get; set; }
        public string detail { get; set; }
        /// <summary>
        /// Kept per language, so counting reports for one photo means summing across its VALUE
        /// rows.
        /// </summary>
        public int? report { get; set; }
    }

    public partial class VIDEO_REF
    {
        public long id { get; set; }
        public DateTime? date { get; set; }
        public long? priority { get; set; }
        public long? categoryId { get; set; }
        public int? isdefault { get; set; }
        public int active { get; set; }
        /// <summary>
        /// The poster's login id. A null means no poster is recorded.
        /// </summary>
        public long? userId { get; set; }
        public long? view { get; set; }
        public long? userbrower { get; set; }
    }

    public partial class VIDEO_VALUE
    {
        public long videoid { get; set; }
        public long languagecode { get; set; }
        public string name { get; set; }
        public string tag { get; set; }
        public string link { get; set; }        // video code/path (Code)
        /// <summary>
        /// Nullable per language, like PHOTO_VALUE.report.
        /// </summary>
        public int? report { get; set; }
    }
}
