/*
 * Saves menus as one MENU_REF row with the shared settings plus one MENU_VALUE row per language,
 * each operation inside a TransactionScope that is completed at the end. The first list element
 * supplies the shared fields and every element supplies one language's text, so callers pass a
 * non-empty list even when editing a single language.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using Core.Contract.DataContract;
using Data.BO;
using www.Models;

namespace Controllerss
{
    public class MenuController
    {
        private readonly MenuRefBO _menuBo = new MenuRefBO();
        private readonly MenuValueBO _menuValueBo = new MenuValueBO();

        public IQueryable<RelaxMenuDataContract> GetMenuDataContracts()
        {
            using (var transactionScope = new TransactionScope())
            {
                IQueryable<RelaxMenuDataContract> menuDataContracts = _menuBo.GetAllMenuDataContracts();
                transactionScope.Complete();
                return menuDataContracts;
            }
        }

        /// <summary>
        /// Returns the new menu id, or 0 when the inserted MENU_REF cannot be read back; in that
        /// case no MENU_VALUE rows are written. An empty list throws at menuDataContract[0] before
        /// anything is saved.
        /// </summary>
        public long Add(List<RelaxMenuDataContract> menuDataContract)
        {
            using (var transactionScope = new TransactionScope())
            {
                long id = 0;

                //Insert vao MenuRef
                var menuRef = new MENU_REF()
                {
                    parent = menuDataContract[0].Parent,
                    link = menuDataContract[0].Link,
                    target = menuDataContract[0].Target,
                    ord = menuDataContract[0].Ord,
                    active = menuDataContract[0].Active,
                    type = menuDataContract[0].Type
                };
                // categoryid is set only for a positive CategoryId; otherwise it keeps its
                // default.
                if (menuDataContract[0].CategoryId > 0)
                    menuRef.categoryid = menuDataContract[0].CategoryId;

                _menuBo.Add(menuRef);


                // The id found here is copied into every MENU_VALUE, which ties all language rows
                // to the one ref row; two languages with the ref read back as 7 give two values
                // with menuid 7.
                RelaxMenuDataContract relaxMenuDataContract = _menuBo.GetMenuId()
                    .FirstOrDefault(o => o.Id == menuRef.id);
                if (relaxMenuDataContract != null)
                {
                    id = relaxMenuDataContract.Id;
                    //Insert vao MenuValue
                    foreach (RelaxMenuDataContract value in menuDataContract)
                    {
                        var menuValue = new MENU_VALUE()
                        {
                            menuid = id,
                            languagecode = value.Languagecode,
                            name = value.Name,
                            tag = value.Tag,
                            keyword = value.Keyword,
                            decription = value.Decription
                        };
                        _menuValueBo.Add(menuValue);
                    }
                }

                transactionScope.Complete();
                return id;
            }
        }

        /// <summary>
        /// Rewrites the MENU_REF from element 0, then upserts each language row.
        /// </summary>
        public bool Update(List<RelaxMenuDataContract> menuDataContract)
        {
            using (var transactionScope = new TransactionScope())
            {
                //Update MenuRef
                var menuRef = new MENU_REF()
                {
                    id = menuDataContract[0].Id,
                    parent = menuDataContract[0].Parent,
                    link = menuDataContract[0].Link,
                    target = menuDataContract[0].Target,
                    ord = menuDataContract[0].Ord,
                    active = menuDataContract[0].Active,
                    type = menuDataContract[0].Type
                };
                if (menuDataContract[0].CategoryId > 0)
                    menuRef.categoryid = menuDataContract[0].CategoryId;
                _menuBo.Update(menuRef);

                foreach (RelaxMenuDataContract value in menuDataContract)
                {
                    // menuid comes from each element's own Id, so every element must carry the
                    // same menu id as element 0 for its value to attach to that ref.
                    var menuValue = new MENU_VALUE()
                    {
                        menuid = value.Id,
                        languagecode = value.Languagecode,
                        name = value.Name,
                        tag = value.Tag,
                        keyword = value.Keyword,
                        decription = value.Decription,
                    };

                    // When Update returns false, the language row is treated as new and inserted,
                    // so a language added during editing is created here.
                    if (_menuValueBo.Update(menuValue) == false)
                    {
                        _menuValueBo.Add(menuValue);
                    }
                }

                transactionScope.Complete();
                return true;
            }
        }

        /// <summary>
        /// Removes, for each menu id, the value row in the given language; only MENU_VALUE is
        /// touched and MENU_REF rows remain.
        /// </summary>
        public bool Delete(List<long> lId, long iLanguageCode)
        {
            using (var transactionScope = new TransactionScope())
            {
                foreach (long id in lId)
                {
                    _menuValueBo.Delete(id, iLanguageCode);
                }
                transactionScope.Complete();
                return true;
            }
        }
    }
}
