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
                IQueryable<RelaxTypeDataContract> getType = _typeBo.GetTypeDataContracts();
                transactionScope.Complete();
                return getType;
            }
        }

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

                RelaxTypeDataContract lastType = _typeBo.GetTypeDataContract().FirstOrDefault(o => o.Id == typeRef.id);
                if (lastType != null)
                {
                    id = Convert.ToInt32(lastType.Id);
                    //Insert vao TYPE_VALUE
                    foreach (RelaxTypeDataContract typeValue in typeDataContract)
                    {
                        var menuValue = new TYPE_VALUE()
                        {
                            typeid = id,
                            languagecode = typeValue.Languagecode,
                            name = typeValue.Name,
                            tag = typeValue.Tag,
                            decription = typeValue.Decription
                        };
                        _typeValueBo.Add(menuValue);
                    }
                }

                transactionScope.Complete();
                return id;
            }
        }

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

                foreach (RelaxTypeDataContract typeValue in typeDataContract)
                {
                    var typevalue = new TYPE_VALUE()
                    {
                        name = typeValue.Name,
                        tag = typeValue.Tag,
                        languagecode = typeValue.Languagecode,
                        typeid = Convert.ToInt32(typeValue.Id),
                        decription = typeValue.Decription
                    };

                    if (_typeValueBo.Update(typevalue) == false)
                    {
                        _typeValueBo.Add(typevalue);
                    }
                }

                transactionScope.Complete();
                return true;
            }
        }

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
