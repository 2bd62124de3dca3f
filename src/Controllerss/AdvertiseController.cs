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
                var advertiseRef = new ADVERTISE_REF
                {
                    ord = advertiseDataContract[0].Ord,
                    type = advertiseDataContract[0].Type
                };
                _advertiseBo.Add(advertiseRef);

                var advertiseDataContractMax = _advertiseBo.GetDataItem().FirstOrDefault(o => o.Id == advertiseRef.id);
                if (advertiseDataContractMax != null)
                {
                    result = Convert.ToInt32(advertiseDataContractMax.Id);
                    foreach (var vieAdvertiseDataContract in advertiseDataContract)
                    {
                        var advertiseValue = new ADVERTISE_VALUE
                        {
                            advertiseid = result,
                            languagecode = vieAdvertiseDataContract.Languagecode,
                            name = vieAdvertiseDataContract.Name,
                            image = vieAdvertiseDataContract.Image,
                            link = vieAdvertiseDataContract.Link,
                            target = vieAdvertiseDataContract.Target,
                            decription = vieAdvertiseDataContract.Decription,
                            Price = vieAdvertiseDataContract.Price,
                            FromDate = vieAdvertiseDataContract.FromDate,
                            ToDate = vieAdvertiseDataContract.ToDate,
                            active = vieAdvertiseDataContract.Active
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
                foreach (var vieAdvertiseDataContract in advertiseDataContract)
                {
                    var advertiseValue = new ADVERTISE_VALUE
                    {
                        advertiseid = Convert.ToInt32(vieAdvertiseDataContract.Id),
                        languagecode = vieAdvertiseDataContract.Languagecode,
                        name = vieAdvertiseDataContract.Name,
                        image = vieAdvertiseDataContract.Image,
                        link = vieAdvertiseDataContract.Link,
                        target = vieAdvertiseDataContract.Target,
                        decription = vieAdvertiseDataContract.Decription,
                        Price = vieAdvertiseDataContract.Price,
                        FromDate = vieAdvertiseDataContract.FromDate,
                        ToDate = vieAdvertiseDataContract.ToDate,
                        active = vieAdvertiseDataContract.Active

                    };
                    if (!_advertiseValueBo.Update(advertiseValue))
                    {
                        _advertiseValueBo.Add(advertiseValue);
                    }
                }
                scope.Complete();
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
                    _advertiseValueBo.Delete(iId, iLanguageCode);
                }

                scope.Complete();

                return true;
            }
        }

    }
}
