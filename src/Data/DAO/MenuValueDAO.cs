/*
 * Adds, updates and deletes the per-language text rows of a menu, submitting each change at once,
 * and removes the shared menu record through MenuRefDAO when a delete covers all languages or the
 * menu's only text.
 */
using System.Linq;
using www.Models;

namespace Data.DAO
{
    public class MenuValueDAO
    {
        private RelaxDataContext _context = new RelaxDataContext();

        private MenuRefDAO _menuRefDao = new MenuRefDAO();

        public void Add(MENU_VALUE menu)
        {
            _context.MENU_VALUEs.InsertOnSubmit(menu);

            _context.SubmitChanges();
        }

        public bool Update(MENU_VALUE menu)
        {
            // The first row matching both menu id and language gets name, tag, keyword and
            // description copied over; with no match, false is returned and nothing is saved.
            var items = _context.MENU_VALUEs.Where(m => m.menuid == menu.menuid && m.languagecode == menu.languagecode);
            if (items.Any())
            {
                var menuOld = items.FirstOrDefault();
                if (menuOld != null)
                {
                    menuOld.name = menu.name;
                    menuOld.tag = menu.tag;
                    menuOld.keyword = menu.keyword;
                    menuOld.decription = menu.decription;

                    _context.SubmitChanges();

                    return true;
                }
            }
            return false;
        }

        public void Delete(long iId, long iLanguageCode)
        {
            var values = _context.MENU_VALUEs.Where(p => p.menuid == iId);

            //Kiểm tra xem có phải xóa hết cả hay không
            bool deleteRef = values.Count() == 1 && values.Any(p => p.languagecode == iLanguageCode) || iLanguageCode == 0;

            // A language code of 0 skips this filter, so every language row of the menu is
            // deleted.
            if (iLanguageCode != 0)
            {
                values = values.Where(p => p.languagecode == iLanguageCode);
            }

            foreach (var m in values)
            {
                _context.MENU_VALUEs.DeleteOnSubmit(m);
            }

            // The text rows are submitted before the shared menu record is deleted.
            _context.SubmitChanges();
            if (deleteRef)
            {
                _menuRefDao.Delete(iId);
            }
        }
    }
}
