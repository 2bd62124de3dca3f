/*
 * Stores types as one TYPE_REF row with order and active flag plus one TYPE_VALUE row per
 * language, using the same add, upsert and per-language delete flow as the menu code. Each method
 * wraps its work in a DAOScope and calls Complete as its last step before returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using Core.Contract.DataContract;
using www.Models;
using Data.BO;
using Core.DAO;

namespace Controllerss
{
    public class TypeController
    {
        private readonly TypeRefBO _typeBo = new TypeRefBO();
        private readonly TypeValueBO _typeValueBo = new TypeValueBO();

        public IQueryable<RelaxTypeDataContract> GetTypeDataContracts()
        {
            using (var transactionScope = new DAOScope())
            {
                IQueryable<RelaxTypeDataContract> typeDataContracts = _typeBo.GetTypeDataContracts();
                transactionScope.Complete();
                return typeDataContracts;
            }
        }

        /// <summary>
        /// Element 0 supplies ord and active for the ref, and every element, element 0 included,
        /// becomes a TYPE_VALUE. Returns the read-back type id or 0; an empty list throws at index
        /// 0.
        /// </summary>
        public long Add(List<RelaxTypeDataContract> typeDataContract)
        {
            using (var transactionScope = new DAOScope())
            {
                int id = 0;
                //Insert vao TYPE_REF
                var typeRef = new TYPE_REF()
                {
                    ord = typeDataContract[0].Ord,
                    active = typeDataContract[0].Active
                };
                _typeBo.Add(typeRef);

                // When the new ref cannot be found by typeRef.id, no TYPE_VALUE rows are written.
                RelaxTypeDataContract addedType = _typeBo.GetTypeDataContract().FirstOrDefault(o => o.Id == typeRef.id);
                if (addedType != null)
                {
                    id = Convert.ToInt32(addedType.Id);
                    //Insert vao TYPE_VALUE
                    foreach (RelaxTypeDataContract value in typeDataContract)
                    {
                        var typeValue = new TYPE_VALUE()
                        {
                            typeid = id,
                            languagecode = value.Languagecode,
                            name = value.Name,
                            tag = value.Tag,
                            decription = value.Decription
                        };
                        _typeValueBo.Add(typeValue);
                    }
                }

                transactionScope.Complete();
                return id;
            }
        }

        /// <summary>
        /// typeid for each value is taken from that element's own Id, so every element must carry
        /// the same type id as element 0.
        /// </summary>
        public bool Update(List<RelaxTypeDataContract> typeDataContract)
        {
            using (var transactionScope = new DAOScope())
            {
                //Update TYPE_REF
                var typeRef = new TYPE_REF()
                {
                    id = Convert.ToInt32(typeDataContract[0].Id),
                    active = typeDataContract[0].Active,
                    ord = typeDataContract[0].Ord
                };
                _typeBo.Update(typeRef);

                foreach (RelaxTypeDataContract value in typeDataContract)
                {
                    var typeValue = new TYPE_VALUE()
                    {
                        name = value.Name,
                        tag = value.Tag,
                        languagecode = value.Languagecode,
                        typeid = Convert.ToInt32(value.Id),
                        decription = value.Decription
                    };

                    // A false result from Update means the language row was not updated, so it is
                    // added instead.
                    if (_typeValueBo.Update(typeValue) == false)
                    {
                        _typeValueBo.Add(typeValue);
                    }
                }

                transactionScope.Complete();
                return true;
            }
        }

        /// <summary>
        /// Removes the TYPE_VALUE in the given language from each listed type; TYPE_REF rows
        /// remain.
        /// </summary>
        public bool Delete(List<long> lId, long iLanguageCode)
        {
            using (var transactionScope = new DAOScope())
            {
                foreach (long id in lId)
                {
                    _typeValueBo.Delete(id, iLanguageCode);
                }
                transactionScope.Complete();
                return true;
            }
        }
    }
}
