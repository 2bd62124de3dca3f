/*
 * Stores advertisements as one reference row plus one value row per language, and runs each public
 * method inside its own TransactionScope. Add and Update take a list whose first item supplies the
 * shared reference fields and whose every item supplies one language row. Add inserts the
 * reference first and then keys the language rows to its id. A scope is completed only after all
 * its calls return, so an exception part way through leaves nothing committed.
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
    public class AdvertiseController
    {
        /// <summary>
        /// Created with the controller and shared by every method: _advertiseBo handles the
        /// reference row and _advertiseValueBo the per-language rows.
        /// </summary>
        readonly AdvertiseRefBO _advertiseBo = new AdvertiseRefBO();
        readonly AdvertiseValueBO _advertiseValueBo = new AdvertiseValueBO();

        /// <summary>
        /// Lấy Advertise
        /// </summary>
        /// <returns></returns>
        public IQueryable<RelaxAdvertiseDataContract> GetAdvertiseDataContracts()
        {
            using (var scope = new TransactionScope())
            {
                var result = _advertiseBo.GetAdvertiseDataContracts();
                scope.Complete();
                return result;
            }
        }
        /// <summary>
        /// Hàm thêm Advertise
        /// </summary>
        /// <param name="advertiseDataContract"></param>
        /// <returns></returns>
        public long Add(List<RelaxAdvertiseDataContract> advertiseDataContract)
        {
            using (var scope = new TransactionScope())
            {
                int result = 0;
                // The list must hold at least one item, since [0] throws on an empty list; only
                // that item's Ord and Type reach the reference row.
                var advertiseRef = new ADVERTISE_REF
                {
                    ord = advertiseDataContract[0].Ord,
                    type = advertiseDataContract[0].Type
                };
                _advertiseBo.Add(advertiseRef);

                // The new id is read from advertiseRef after Add and matched in GetDataItem().
                // When nothing matches, result stays 0, no language rows are written, the scope
                // still completes and the caller gets 0.
                var addedAdvertise = _advertiseBo.GetDataItem().FirstOrDefault(o => o.Id == advertiseRef.id);
                if (addedAdvertise != null)
                {
                    // Convert.ToInt32 throws OverflowException for an id beyond the int range, and
                    // the uncompleted scope then rolls everything back.
                    result = Convert.ToInt32(addedAdvertise.Id);
                    foreach (var value in advertiseDataContract)
                    {
                        var advertiseValue = new ADVERTISE_VALUE
                        {
                            advertiseid = result,
                            languagecode = value.Languagecode,
                            name = value.Name,
                            image = value.Image,
                            link = value.Link,
                            target = value.Target,
                            decription = value.Decription,
                            Price = value.Price,
                            FromDate = value.FromDate,
                            ToDate = value.ToDate,
                            active = value.Active
                        };
                        _advertiseValueBo.Add(advertiseValue);
                    }

                }

                scope.Complete();

                return result;
            }
        }

        /// <summary>
        /// Hàm Update Advertise
        /// </summary>
        /// <param name="advertiseDataContract"></param>
        /// <returns></returns>
        public bool Update(List<RelaxAdvertiseDataContract> advertiseDataContract)
        {
            using (var scope = new TransactionScope())
            {
                var advertiseRef = new ADVERTISE_REF
                {
                    id = Convert.ToInt32(advertiseDataContract[0].Id),
                    ord = advertiseDataContract[0].Ord,
                    type = advertiseDataContract[0].Type
                };
                _advertiseBo.Update(advertiseRef);
                foreach (var value in advertiseDataContract)
                {
                    // Each item's own Id becomes advertiseid, so every item in the list must carry
                    // the id of the reference row being updated.
                    var advertiseValue = new ADVERTISE_VALUE
                    {
                        advertiseid = Convert.ToInt32(value.Id),
                        languagecode = value.Languagecode,
                        name = value.Name,
                        image = value.Image,
                        link = value.Link,
                        target = value.Target,
                        decription = value.Decription,
                        Price = value.Price,
                        FromDate = value.FromDate,
                        ToDate = value.ToDate,
                        active = value.Active

                    };
                    // A false result from Update sends the same row through Add instead. For
                    // example, with vi and en items where Update reports false for en, vi is
                    // updated and en is inserted.
                    if (!_advertiseValueBo.Update(advertiseValue))
                    {
                        _advertiseValueBo.Add(advertiseValue);
                    }
                }
                scope.Complete();
                // Returns true whenever the loop finishes; failures reach the caller only as
                // exceptions, which leave the scope uncompleted.
                return true;
            }
        }

        /// <summary>
        /// Hàm Delete Advertise
        /// </summary>
        /// <param name="lId"></param>
        /// <returns></returns>
        public bool Delete(List<long> lId, long iLanguageCode)
        {
            using (var scope = new TransactionScope())
            {
                //Delete Advertise
                foreach (var iId in lId)
                {
                    // Removes value rows by id and language code and never touches the reference
                    // rows. An empty list deletes nothing and still returns true.
                    _advertiseValueBo.Delete(iId, iLanguageCode);
                }

                scope.Complete();

                return true;
            }
        }

    }
}
