/*
 * Builds the language list from the data context by joining each language row to its display
 * values for the current request's language, mapping each pair to a language data contract.
 * Callers get a deferred query, or null when nothing matches.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

// Custom References
using www.Core.Contract.DataContract;
using www.Models;
using www.Core.Lib;

namespace www.Data.DAO {
    public class LanguageDAO {
        
        // Context 
        private readonly RelaxDataContext _context = new RelaxDataContext();
        public string NextId()
        {
           return null;
        }

        /// <summary>
        /// The inner join leaves out any language that has no value row in the viewer's language.
        /// </summary>
        public IQueryable<RelaxLanguageDataContract> GetLanguageDataContracts()
        {
            // One row per language, with the display name in the viewer's language.
            var result = from c in _context.LANGUAGE_REFs
                         join v in _context.LANGUAGE_VALUEs on c.id equals v.languageid
                         where v.languagecode == HttpContextUtils.Language
                         select new RelaxLanguageDataContract
                         {
                             Id = Convert.ToInt32(c.id),
                             ClickUrl = v.default_url,
                             Name = v.name,
                             ShortName = v.short_name,
                             Image = c.image,
                             Active = Convert.ToInt32(c.active),
                             IsDefault = Convert.ToInt32(c.isdefault),
                             Type = Convert.ToInt32(v.type)
                         };
            // Any() issues its own query, and the returned query runs again when enumerated. No
            // match yields null, not an empty query, so callers must check for null.
            return result.Any() ? result : null;
        }
    }
}
