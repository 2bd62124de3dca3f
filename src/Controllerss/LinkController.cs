/*
 * Manages links stored as a reference row holding URL, target, order and active flag, plus one
 * value row per language holding name, keyword and description. Each method runs its
 * business-object calls in a TransactionScope completed only after all of them succeed. Add
 * inserts the reference, resolves its id through GetLinkId() and attaches a language row per list
 * item. Update rewrites the reference and updates or inserts each language row, and Delete removes
 * language rows only.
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
    public class LinkController
    {
        /// <summary>
        /// _linkBo and _linkValueBo are shared across calls; the first handles reference rows, the
        /// second language rows.
        /// </summary>
        readonly LinkRefBO _linkBo = new LinkRefBO();
        readonly LinkValueBO _linkValueBo = new LinkValueBO();

        /// <summary>
        /// Lấy Link
        /// </summary>
        /// <returns></returns>
        public IQueryable<RelaxLinkDataContract> GetLinkDataContracts()
        {
            using (var scope = new TransactionScope())
            {
                var result = _linkBo.GetLinkDataContracts();
                scope.Complete();
                return result;
            }
        }
        /// <summary>
        /// Hàm thêm Link
        /// </summary>
        /// <param name="linkDataContract"></param>
        /// <returns></returns>
        public long Add(List<RelaxLinkDataContract> linkDataContract)
        {
            using (var scope = new TransactionScope())
            {
                int result = 0;
                // The first item's Link, Target, Ord and Active fill the reference row, and the
                // same fields on later items are ignored. An empty list throws on [0].
                var linkRef = new LINK_REF
                {
                    link = linkDataContract[0].Link,
                    target = linkDataContract[0].Target,
                    ord = linkDataContract[0].Ord,
                    active = linkDataContract[0].Active
                };
                _linkBo.Add(linkRef);

                // Matches the id left on linkRef after Add against GetLinkId(). With no match the
                // result stays 0, no LINK_VALUE rows are written, and the scope still completes.
                var addedLink = _linkBo.GetLinkId().FirstOrDefault(o => o.Id == linkRef.id);
                if (addedLink != null)
                {
                    // The found id is narrowed with Convert.ToInt32, which throws
                    // OverflowException outside the int range and so prevents Complete.
                    result = Convert.ToInt32(addedLink.Id);
                    foreach (var value in linkDataContract)
                    {
                        var linkValue = new LINK_VALUE
                        {
                            linkid = result,
                            languagecode = value.Languagecode,
                            name = value.Name,
                            keyword = value.Keyword,
                            decription = value.Decription,
                        };
                        _linkValueBo.Add(linkValue);
                    }

                }

                scope.Complete();

                return result;
            }
        }

        /// <summary>
        /// Hàm Update Link
        /// </summary>
        /// <param name="linkDataContract"></param>
        /// <returns></returns>
        public bool Update(List<RelaxLinkDataContract> linkDataContract)
        {
            using (var scope = new TransactionScope())
            {
                // The reference id is read from the first item; if it does not fit in an int,
                // Convert.ToInt32 throws before anything is written.
                var linkRef = new LINK_REF
                {
                    id = Convert.ToInt32(linkDataContract[0].Id),
                    link = linkDataContract[0].Link,
                    target = linkDataContract[0].Target,
                    ord = linkDataContract[0].Ord,
                    active = linkDataContract[0].Active
                };
                _linkBo.Update(linkRef);
                foreach (var value in linkDataContract)
                {
                    // linkid comes from each item's own Id, so every item must carry the same id
                    // as the first for its row to attach to this link.
                    var linkValue = new LINK_VALUE
                    {
                        linkid = Convert.ToInt32(value.Id),
                        languagecode = value.Languagecode,
                        name = value.Name,
                        keyword = value.Keyword,
                        decription = value.Decription,
                    };
                    // If Update returns false, the row is added instead. For example, a list with
                    // three languages where one update reports false leads to two updates and one
                    // insert.
                    if (!_linkValueBo.Update(linkValue))
                    {
                        _linkValueBo.Add(linkValue);
                    }
                }
                scope.Complete();
                // Returns true on every normal exit; problems appear only as exceptions thrown
                // before Complete.
                return true;
            }
        }

        /// <summary>
        /// Hàm Delete Link
        /// </summary>
        /// <param name="lId"></param>
        /// <returns></returns>
        public bool Delete(List<long> lId, long iLanguageCode)
        {
            using (var scope = new TransactionScope())
            {
                //Delete Link
                foreach (var iId in lId)
                {
                    // Each id loses only its row for iLanguageCode; reference rows and other
                    // languages are kept, and an empty list returns true with no change.
                    _linkValueBo.Delete(iId, iLanguageCode);
                }

                scope.Complete();

                return true;
            }
        }

    }
}
