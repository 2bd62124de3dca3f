/*
 * Declares a generic data-access contract for Entity Framework EntityObject types: add, update,
 * delete, turn a LINQ query into a read-only collection, or build a query from a string.
 */
using System;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq;

namespace Core.DAO
{
    public interface IDAO<TEntity> where TEntity : EntityObject
    {
        int Add(TEntity obj);

        int Delete(TEntity obj);

        int Update(TEntity obj);

        System.Collections.ObjectModel.ReadOnlyCollection<TEntity> GetByQuery(IQueryable<TEntity> query);

        IQueryable<TEntity> Search(String query);
    }
}
