/*
 * Maps the entities onto a PostgreSQL database through EF Core with the Npgsql provider, and wraps
 * each DbSet in a Table<T> so data-access code keeps its LINQ to SQL calls. Queries composed on a
 * Table<T> go to the DbSet's query provider and are translated to SQL. InsertOnSubmit and
 * DeleteOnSubmit only mark entities in this context's change tracker, and nothing reaches the
 * database until SubmitChanges. A context and the entities it tracks form one unit of work, and
 * the tests dispose it with using.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

namespace www.Models
{
    /// <summary>
    /// Data context of the site (EF Core + Npgsql), with the LINQ to SQL surface the DAOs use:
    /// one Table&lt;T&gt; per table, InsertOnSubmit/DeleteOnSubmit and SubmitChanges.
    /// Tables and columns: App_Data/Relax.sql.
    /// </summary>
    public partial class RelaxDataContext : Microsoft.EntityFrameworkCore.DbContext
    {
        /// <summary>
        /// The name looked up in the configuration's connectionStrings section by the parameterless
        /// constructor.
        /// </summary>
        public const string ConnectionStringName = "RelaxConnectionString";

        /// <summary>
        /// Reads the connection string on every construction, so a missing entry fails when the
        /// context is created, before any query runs.
        /// </summary>
        public RelaxDataContext()
            : this(ReadConnectionString())
        {
        }

        /// <summary>
        /// Builds fresh options for each instance instead of receiving them from a container, so
        /// any caller holding a connection string can create a context.
        /// </summary>
        public RelaxDataContext(string connectionString)
            : base(new DbContextOptionsBuilder<RelaxDataContext>().UseNpgsql(connectionString).Options)
        {
        }

        private static string ReadConnectionString()
        {
            var setting = ConfigurationManager.ConnectionStrings[ConnectionStringName];
            if (setting == null)
            {
                // Throwing here gives a named configuration error instead of letting a null
                // connection string reach Npgsql.
                throw new ConfigurationErrorsException("Missing connection string '" + ConnectionStringName + "' in Web.config.");
            }
            return setting.ConnectionString;
        }

        /// <summary>
        /// Each access makes a new Table&lt;T&gt; wrapper over the DbSet this context owns.
        /// Wrappers hold no state, so an insert through any of them is saved by this context.
        /// </summary>
        public Table<ADVERTISE_REF> ADVERTISE_REFs => new Table<ADVERTISE_REF>(Set<ADVERTISE_REF>());
        public Table<ADVERTISE_VALUE> ADVERTISE_VALUEs => new Table<ADVERTISE_VALUE>(Set<ADVERTISE_VALUE>());
        public Table<CATEGORY_REF> CATEGORY_REFs => new Table<CATEGORY_REF>(Set<CATEGORY_REF>());
        public Table<CATEGORY_VALUE> CATEGORY_VALUEs => new Table<CATEGORY_VALUE>(Set<CATEGORY_VALUE>());
        public Table<CONTACT> CONTACTs => new Table<CONTACT>(Set<CONTACT>());
        public Table<LINK_REF> LINK_REFs => new Table<LINK_REF>(Set<LINK_REF>());
        public Table<LINK_VALUE> LINK_VALUEs => new Table<LINK_VALUE>(Set<LINK_VALUE>());
        public Table<RelaxLogin> RelaxLogins => new Table<RelaxLogin>(Set<RelaxLogin>());
        public Table<RelaxMember> RelaxMembers => new Table<RelaxMember>(Set<RelaxMember>());
        public Table<RelaxManagerMember> RelaxManagerMembers => new Table<RelaxManagerMember>(Set<RelaxManagerMember>());
        public Table<RelaxMenu_ManagerMember> RelaxMenu_ManagerMembers => new Table<RelaxMenu_ManagerMember>(Set<RelaxMenu_ManagerMember>());
        public Table<MENU_REF> MENU_REFs => new Table<MENU_REF>(Set<MENU_REF>());
        public Table<MENU_VALUE> MENU_VALUEs => new Table<MENU_VALUE>(Set<MENU_VALUE>());
        public Table<MEME_RAGCOMIC> MEME_RAGCOMICs => new Table<MEME_RAGCOMIC>(Set<MEME_RAGCOMIC>());
        public Table<NEWS_REF> NEWS_REFs => new Table<NEWS_REF>(Set<NEWS_REF>());
        public Table<NEWS_VALUE> NEWS_VALUEs => new Table<NEWS_VALUE>(Set<NEWS_VALUE>());
        public Table<TYPE_REF> TYPE_REFs => new Table<TYPE_REF>(Set<TYPE_REF>());
        public Table<TYPE_VALUE> TYPE_VALUEs => new Table<TYPE_VALUE>(Set<TYPE_VALUE>());
        public Table<LANGUAGE_REF> LANGUAGE_REFs => new Table<LANGUAGE_REF>(Set<LANGUAGE_REF>());
        public Table<LANGUAGE_VALUE> LANGUAGE_VALUEs => new Table<LANGUAGE_VALUE>(Set<LANGUAGE_VALUE>());
        public Table<PHOTO_REF> PHOTO_REFs => new Table<PHOTO_REF>(Set<PHOTO_REF>());
        public Table<PHOTO_VALUE> PHOTO_VALUEs => new Table<PHOTO_VALUE>(Set<PHOTO_VALUE>());
        public Table<VIDEO_REF> VIDEO_REFs => new Table<VIDEO_REF>(Set<VIDEO_REF>());
        public Table<VIDEO_VALUE> VIDEO_VALUEs => new Table<VIDEO_VALUE>(Set<VIDEO_VALUE>());

        /// <summary>
        /// Saves every pending insert, delete and change (LINQ to SQL name for SaveChanges).
        /// </summary>
        public void SubmitChanges()
        {
            // Writes all tracked inserts, deletes and edits in one call. With nothing pending,
            // nothing is written.
            SaveChanges();
        }

        /// <summary>
        /// Called when EF Core builds the model. Keys are declared explicitly, so finding them does
        /// not rely on naming conventions.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // Single tables: auto-increment id key (identity). Table name = class name.
            modelBuilder.Entity<ADVERTISE_REF>().ToTable("ADVERTISE_REF").HasKey(e => e.id);
            // A single long key is treated by EF Core as database-generated. InsertOnSubmit can
            // therefore leave id at 0, and the generated value is filled in after SubmitChanges.
            modelBuilder.Entity<CATEGORY_REF>().ToTable("CATEGORY_REF").HasKey(e => e.id);
            modelBuilder.Entity<CONTACT>().ToTable("CONTACT").HasKey(e => e.id);
            modelBuilder.Entity<LINK_REF>().ToTable("LINK_REF").HasKey(e => e.id);
            modelBuilder.Entity<RelaxLogin>().ToTable("RelaxLogin").HasKey(e => e.id);
            modelBuilder.Entity<RelaxMember>().ToTable("RelaxMember").HasKey(e => e.id);
            modelBuilder.Entity<RelaxManagerMember>().ToTable("RelaxManagerMember").HasKey(e => e.id);
            modelBuilder.Entity<RelaxMenu_ManagerMember>().ToTable("RelaxMenu_ManagerMember").HasKey(e => e.id);
            modelBuilder.Entity<MENU_REF>().ToTable("MENU_REF").HasKey(e => e.id);
            modelBuilder.Entity<MEME_RAGCOMIC>().ToTable("MEME_RAGCOMIC").HasKey(e => e.id);
            modelBuilder.Entity<NEWS_REF>().ToTable("NEWS_REF").HasKey(e => e.id);
            modelBuilder.Entity<TYPE_REF>().ToTable("TYPE_REF").HasKey(e => e.id);
            modelBuilder.Entity<LANGUAGE_REF>().ToTable("LANGUAGE_REF").HasKey(e => e.id);
            modelBuilder.Entity<PHOTO_REF>().ToTable("PHOTO_REF").HasKey(e => e.id);
            modelBuilder.Entity<VIDEO_REF>().ToTable("VIDEO_REF").HasKey(e => e.id);

            // *_VALUE tables: one row per (parent id, language); the key is not generated.
            modelBuilder.Entity<ADVERTISE_VALUE>().ToTable("ADVERTISE_VALUE").HasKey(e => new { e.advertiseid, e.languagecode });
            // Composite keys get no generated values, so callers must set both the parent id and
            // languagecode before inserting. Adding two objects with the same pair to one context
            // raises a tracking conflict.
            modelBuilder.Entity<CATEGORY_VALUE>().ToTable("CATEGORY_VALUE").HasKey(e => new { e.categoryid, e.languagecode });
            modelBuilder.Entity<LINK_VALUE>().ToTable("LINK_VALUE").HasKey(e => new { e.linkid, e.languagecode });
            modelBuilder.Entity<MENU_VALUE>().ToTable("MENU_VALUE").HasKey(e => new { e.menuid, e.languagecode });
            modelBuilder.Entity<NEWS_VALUE>().ToTable("NEWS_VALUE").HasKey(e => new { e.newid, e.languagecode });
            modelBuilder.Entity<TYPE_VALUE>().ToTable("TYPE_VALUE").HasKey(e => new { e.typeid, e.languagecode });
            // languageid is the language being named and languagecode is the language of the name,
            // so each language has one row per display language.
            modelBuilder.Entity<LANGUAGE_VALUE>().ToTable("LANGUAGE_VALUE").HasKey(e => new { e.languageid, e.languagecode });
            modelBuilder.Entity<PHOTO_VALUE>().ToTable("PHOTO_VALUE").HasKey(e => new { e.photoid, e.languagecode });
            modelBuilder.Entity<VIDEO_VALUE>().ToTable("VIDEO_VALUE").HasKey(e => new { e.videoid, e.languagecode });

            // Convert.ToDateTime(DateTime) in the DAOs' projections: translate it as the value itself.
            modelBuilder.HasDbFunction(typeof(Convert).GetMethod(nameof(Convert.ToDateTime), new[] { typeof(DateTime) }))
                .HasTranslation(args => args.First());
        }
    }

    /// <summary>
    /// LINQ to SQL style table over an EF Core DbSet: queryable as the set itself, with
    /// InsertOnSubmit/DeleteOnSubmit (saved by RelaxDataContext.SubmitChanges).
    /// </summary>
    public class Table<T> : IQueryable<T> where T : class
    {
        /// <summary>
        /// The set belongs to the context that created it, and the Table holds nothing else.
        /// </summary>
        private readonly DbSet<T> _set;

        public Table(DbSet<T> set)
        {
            _set = set;
        }

        public void InsertOnSubmit(T entity)
        {
            // Marks the entity Added. A generated id is assigned when SubmitChanges saves it.
            _set.Add(entity);
        }

        public void DeleteOnSubmit(T entity)
        {
            // Marks the entity Deleted. EF Core attaches an untracked entity first, so it is
            // deleted by its key values on save.
            _set.Remove(entity);
        }

        private IQueryable<T> Query
        {
            get { return _set; }
        }

        public Type ElementType
        {
            get { return Query.ElementType; }
        }

        /// <summary>
        /// Exposing the DbSet's Expression and Provider makes Where, Count and Single on a Table
        /// compose into the same EF query, so they run as SQL rather than in memory.
        /// </summary>
        public Expression Expression
        {
            get { return Query.Expression; }
        }

        public IQueryProvider Provider
        {
            get { return Query.Provider; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Enumerating a Table runs a query that reads the entire table.
            return Query.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
