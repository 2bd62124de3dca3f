/*
 * Forwards type queries and TYPE_REF writes to one TypeRefDAO, with no checks or transformation in
 * between.
 */
using System.Linq;
using Core.Contract.DataContract;
using Data.DAO;
using www.Models;

namespace Data.BO
{
    public class TypeRefBO
    {
        private readonly TypeRefDAO _typeDao = new TypeRefDAO();

        public IQueryable<RelaxTypeDataContract> GetTypeDataContracts()
        {
            return _typeDao.GetTypeDataContracts();
        }
        /// <summary>
        /// The singular and plural names map to separate DAO queries of the same element type.
        /// </summary>
        public IQueryable<RelaxTypeDataContract> GetTypeDataContract()
        {
            return _typeDao.GetTypeDataContract();
        }

        public void Add(TYPE_REF type)
        {
            _typeDao.Add(type);
        }

        public void Update(TYPE_REF type)
        {
            _typeDao.Update(type);
        }

        public void Delete(int iId)
        {
            _typeDao.Delete(iId);
        }
    }
}
