/*
 * Reads and writes menu entries through a LINQ to SQL data context that each instance keeps. One
 * query joins each menu row to its value rows to get text such as name, keyword and tag. Another
 * reads the menu rows alone. Add, update and delete submit each change at once.
 */
using System;
using System.Linq;

using Core.Contract.DataContract;

using www.Models;

namespace Data.DAO
{
    public class MenuRefDAO
    {
        private readonly RelaxDataContext _context = new RelaxDataContext();

        public IQueryable<RelaxMenuDataContract> GetAllMenu()
        {
            // This yields one contract per value row. A menu with values in two languages appears
            // twice, with the same Id and a different Languagecode, and a menu with no value row
            // is left out. A null active, ord, categoryid or type becomes 0.
            var query =
                from m in _context.MENU_REFs
                join v in _context.MENU_VALUEs on m.id equals v.menuid
                select new RelaxMenuDataContract
                {
                    Id = Convert.ToInt32(m.id),
                    Active = Convert.ToInt32(m.active ?? 0),
                    Decription = v.decription,
                    Keyword = v.keyword,
                    Link = m.link,
                    Name = v.name,
                    Tag = v.tag,
                    Ord = Convert.ToInt32(m.ord ?? 0),
                    Parent = m.parent,
                    CategoryId = Convert.ToInt32(m.categoryid ?? 0),
                    Target = m.target,
                    Type = Convert.ToInt32(m.type ?? 0),
                    Languagecode = Convert.ToInt32(v.languagecode)
                };
            return query;
        }

        public IQueryable<RelaxMenuDataContract> GetMenuId()
        {
            // With no join there is one contract per menu row, and Name, Keyword, Tag, Link and
            // Decription keep their default values.
            return 
                from m in _context.MENU_REFs
                select new RelaxMenuDataContract
                    {
                        Id = Convert.ToInt32(m.id),
                        Active = Convert.ToInt32(m.active),
                        Ord = Convert.ToInt32(m.ord),
                        Parent = m.parent,
                        CategoryId = Convert.ToInt32(m.categoryid ?? 0),
                        Target = m.target,
                        Type = Convert.ToInt32(m.type),
                    };
        }

        public void Add(MENU_REF menu)
        {
            _context.MENU_REFs.InsertOnSubmit(menu);
            _context.SubmitChanges();
        }

        public void Update(MENU_REF menuRef)
        {
            // The match is by id, and with no match nothing is written. All seven copied fields
            // sit on the menu row, and the menu's value rows are left untouched.
            IQueryable<MENU_REF> items = from m in _context.MENU_REFs.Where(m => m.id == menuRef.id) select m;
            if (items.Any())
            {
                MENU_REF menu = items.FirstOrDefault();
                if (menu != null)
                {
                    menu.active = menuRef.active;
                    menu.link = menuRef.link;
                    menu.target = menuRef.target;
                    menu.categoryid = menuRef.categoryid;
                    menu.ord = menuRef.ord;
                    menu.parent = menuRef.parent;
                    menu.type = menuRef.type;
                    _context.SubmitChanges();
                }
            }
        }

        public void Delete(long iId)
        {
            // Only the menu row with this id is removed, and an unknown id does nothing.
            IQueryable<MENU_REF> items = from m in _context.MENU_REFs.Where(m => m.id == iId) select m;
            if (items.Any())
            {
                _context.MENU_REFs.DeleteOnSubmit(items.FirstOrDefault());
                _context.SubmitChanges();
            }
        }
    }
}
