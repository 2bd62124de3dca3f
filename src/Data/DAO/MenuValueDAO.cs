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

        public bool Update(MENU_VALUE menuRef)
        {
            // Only name, tag, keyword and decription are copied; the menu and language keys
            // identify the row and are not changed.
            var menuRefOld = _context.MENU_VALUEs.Where(m => m.menuid == menuRef.menuid && m.languagecode == menuRef.languagecode);
            if (menuRefOld.Any())
            {
                var menuOld = menuRefOld.FirstOrDefault();
                if (menuOld != null)
                {
                    menuOld.name = menuRef.name;
                    menuOld.tag = menuRef.tag;
                    menuOld.keyword = menuRef.keyword;
                    menuOld.decription = menuRef.decription;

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

            // Code 0 deletes every language of the entry.
            if (iLanguageCode != 0)
            {
                values = values.Where(p => p.languagecode == iLanguageCode);
            }

            foreach (var m in values)
            {
                _context.MENU_VALUEs.DeleteOnSubmit(m);
            }

            // Value rows are submitted first so the shared menu entry is deleted only after its
            // texts are gone.
            _context.SubmitChanges();
            if (deleteRef)
            {
                _menuRefDao.Delete(iId);
            }
        }
    }
}
