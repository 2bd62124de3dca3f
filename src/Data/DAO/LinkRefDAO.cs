/*
 * Reads and writes link records through one LINQ to SQL context owned by the instance. The two
 * queries return deferred IQueryable projections into RelaxLinkDataContract: one joins LINK_REF
 * with its per-language LINK_VALUE texts, and the other reads bare LINK_REF rows. Add, Update and
 * Delete change LINK_REF rows only, and each commits at once with SubmitChanges.
 */
using System;
using System.Linq;
using Core.Contract.DataContract;
using www.Models;


namespace Data.DAO
{
    public class LinkRefDAO
    {
        #region Members

        /// <summary>
        /// Returned queries keep this context and run only when enumerated, so results reflect the
        /// database at that moment, not at the call.
        /// </summary>
        private readonly RelaxDataContext _context = new RelaxDataContext();

        #endregion Members

        #region Methods

        public IQueryable<RelaxLinkDataContract> GetLinkDataContracts(int numrecord = 0)
        {
            // The inner join on id = linkid yields one row per language text, so a link appears
            // once per LINK_VALUE row and not at all without one.
            IQueryable<RelaxLinkDataContract> query =
                from l in _context.LINK_REFs
                join v in _context.LINK_VALUEs on l.id equals v.linkid
                select new RelaxLinkDataContract
                {
                    Id = Convert.ToInt32(l.id),
                    Name = v.name,
                    Keyword = v.keyword,
                    Decription = v.decription,
                    Link = l.link,
                    Target = l.target,
                    Ord = Convert.ToInt32((l.ord)),
                    Active = Convert.ToInt32((l.active)),
                    Languagecode = Convert.ToInt32(v.languagecode)
                };
            if (numrecord > 0)
            {
                // The limit counts rows, not links. With numrecord = 3 and link 9 holding two
                // language texts, the result can be both rows of link 9 plus one row of link 8. A
                // value of zero or less leaves the query unordered and unlimited.
                query = query.OrderByDescending(p => p.Id).Take(numrecord);
            }
            return query;
        }

        /// <summary>
        /// Reads LINK_REF only, no join: a link just added (with no LINK_VALUE yet) is still present.
        /// </summary>
        public IQueryable<RelaxLinkDataContract> GetLinkId()
        {
            return from l in _context.LINK_REFs
                   select new RelaxLinkDataContract
                   {
                       Id = Convert.ToInt32(l.id),
                       Link = l.link,
                       Target = l.target,
                       Ord = Convert.ToInt32((l.ord)),
                       Active = Convert.ToInt32((l.active))
                   };
        }

        public void Add(LINK_REF link)
        {
            _context.LINK_REFs.InsertOnSubmit(link);
            _context.SubmitChanges();
        }

        public void Update(LINK_REF link)
        {
            // An unknown id changes nothing and gives the caller no signal, unlike the bool
            // returned by the value DAOs.
            LINK_REF item = _context.LINK_REFs.FirstOrDefault(p => p.id == link.id);
            if (item != null)
            {
                item.link = link.link;
                item.target = link.target;
                item.ord = link.ord;                
                item.active = link.active;
                _context.SubmitChanges();
            }
        }

        public void Delete(long iId)
        {
            // An unknown id is a no-op, and no LINK_VALUE rows are touched here.
            LINK_REF link = _context.LINK_REFs.FirstOrDefault(p => p.id == iId);
            if (link != null)
            {
                _context.LINK_REFs.DeleteOnSubmit(link);
                _context.SubmitChanges();
            }
        }

        #endregion Methods
    }
}
