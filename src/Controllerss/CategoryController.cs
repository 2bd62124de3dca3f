/*
 * Manages categories as a reference row holding type, order and active flag, plus one value row
 * per language holding name, tag, keyword and description. Every method wraps its business-object
 * calls in a TransactionScope that is completed only on success. Add writes the reference, finds
 * its id and links each language row to it; Update rewrites the reference and upserts each
 * language row; Delete removes language rows only.
 */
using System.Collections.Generic;
using System.Linq;
using Core.Contract.DataContract;
using Data.BO;
using www.Models;
using System;
using System.Transactions;

namespace Controllerss
{
    public class CategoryController
    {
        /// <summary>
        /// Shared by all methods for the controller's lifetime: _categoryBo for reference rows and
        /// _categoryValueBo for per-language rows.
        /// </summary>
        readonly CategoryRefBO _categoryBo = new CategoryRefBO();
        readonly CategoryValueBO _categoryValueBo = new CategoryValueBO();

        /// <summary>
        /// Lấy Category
        /// </summary>
        /// <returns></returns>
        public IQueryable<RelaxCategoryDataContract> GetCategoryDataContracts()
        {
            using (var scope = new TransactionScope())
            {
                var result = _categoryBo.GetCategoryDataContracts();
                scope.Complete();
                return result;
            }
        }
        /// <summary>
        /// Hàm thêm Category
        /// </summary>
        /// <param name="categoryDataContract"></param>
        /// <returns></returns>
        public long Add(List<RelaxCategoryDataContract> categoryDataContract)
        {
            using (var scope = new TransactionScope())
            {
                int result = 0;
                // Type, Ord and Active pass through Convert.ToInt32, so a value that cannot be
                // converted throws and the transaction is not completed. The first item alone
                // supplies these fields, and an empty list throws on [0].
                var categoryRef = new CATEGORY_REF
                {
                    typeid = Convert.ToInt32(categoryDataContract[0].Type),
                    ord = Convert.ToInt32(categoryDataContract[0].Ord),
                    active = Convert.ToInt32(categoryDataContract[0].Active)
                };
                _categoryBo.Add(categoryRef);

                // The lookup goes through GetCategoryDataContract() with the id left on
                // categoryRef after Add. If no entry matches, 0 is returned and no language rows
                // are added.
                var addedCategory = _categoryBo.GetCategoryDataContract().FirstOrDefault(o => o.Id == categoryRef.id);
                if (addedCategory != null)
                {
                    result = Convert.ToInt32(addedCategory.Id);
                    foreach (var value in categoryDataContract)
                    {
                        var categoryValue = new CATEGORY_VALUE
                        {
                            categoryid = result,
                            languagecode = value.Languagecode,
                            name = value.Name,
                            tag = value.Tag,
                            keyword = value.Keyword,
                            decription = value.Decription,
                        };
                        _categoryValueBo.Add(categoryValue);
                    }

                }

                scope.Complete();

                return result;
            }
        }

        /// <summary>
        /// Hàm Update Category
        /// </summary>
        /// <param name="categoryDataContract"></param>
        /// <returns></returns>
        public bool Update(List<RelaxCategoryDataContract> categoryDataContract)
        {
            using (var scope = new TransactionScope())
            {
                // The reference id comes from the first item's Id; the other items' Ids are used
                // only for their own language rows.
                var categoryRef = new CATEGORY_REF
                {
                    id = Convert.ToInt32(categoryDataContract[0].Id),
                    typeid = Convert.ToInt32(categoryDataContract[0].Type),
                    ord = Convert.ToInt32(categoryDataContract[0].Ord),
                    active = Convert.ToInt32(categoryDataContract[0].Active)
                };
                _categoryBo.Update(categoryRef);
                foreach (var value in categoryDataContract)
                {
                    // categoryid is taken from each item's Id, so all items must share the
                    // reference id for their rows to belong to the same category.
                    var categoryValue = new CATEGORY_VALUE
                    {
                        categoryid = Convert.ToInt32(value.Id),
                        languagecode = value.Languagecode,
                        name = value.Name,
                        tag = value.Tag,
                        keyword = value.Keyword,
                        decription = value.Decription,
                    };
                    // When Update returns false, the row is inserted instead, so an update can add
                    // languages that were not sent before.
                    if (!_categoryValueBo.Update(categoryValue))
                    {
                        _categoryValueBo.Add(categoryValue);
                    }
                }
                scope.Complete();
                // True is the only return value; an exception from any call propagates before
                // Complete, and disposing the scope then rolls back.
                return true;
            }
        }

        /// <summary>
        /// Hàm Delete Category
        /// </summary>
        /// <param name="lId"></param>
        /// <returns></returns>
        public bool Delete(List<long> lId, long iLanguageCode)
        {
            using (var scope = new TransactionScope())
            {
                //Delete Category
                foreach (var iId in lId)
                {
                    // Each id is deleted for the single language code given, so the other
                    // languages and the reference row of that category remain.
                    _categoryValueBo.Delete(iId, iLanguageCode);
                }

                scope.Complete();

                return true;
            }
        }

    }
}
