/*
 * Gives generic add, delete, update and query operations for one ObjectContext type and one entity
 * type. Each operation reads its context through the ObjectContext property, which comes from
 * DAOScope: shared per context type inside an open scope, new on every read outside one.
 */
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq;

namespace Core.DAO
{
   public class BaseDAO<TObjectContext, TEntity> : IDAO<TEntity>
        where TObjectContext : ObjectContext, new()
        where TEntity : EntityObject
    {
        public TObjectContext ObjectContext
        {
            get
            {
                var context = DAOScope.GetCurrentObjectContext<TObjectContext>();
                var classtype = context.GetType();
                context.MetadataWorkspace.LoadFromAssembly(classtype.Assembly);
                return context;
            }
        }

        public int Add(TEntity newEntity)
        {
            // One context for the add and its save: outside a DAOScope each ObjectContext read is a new one.
            var context = ObjectContext;
            // Uses the runtime class name as the entity set name, so the set must be named like
            // the class.
            context.AddObject(newEntity.GetType().Name, newEntity);
            return context.SaveChanges();
        }

        public int Delete(TEntity obsoleteEntity)
        {
            object objectFromStore;
            var context = ObjectContext;
            // DeleteObject needs the instance held by this context, so it is looked up by key
            // first.
            context.TryGetObjectByKey(obsoleteEntity.EntityKey, out objectFromStore);
            context.DeleteObject(objectFromStore);
            return context.SaveChanges();
        }

        public int Update(TEntity updatedEntity)
        {
            int result;
            try
            {
                object objectFromStore;
                var context = ObjectContext;
                context.TryGetObjectByKey(updatedEntity.EntityKey, out objectFromStore);
                context.ApplyPropertyChanges((objectFromStore as TEntity).EntityKey.EntitySetName, updatedEntity);
                result = context.SaveChanges();
            }
            catch (System.Exception)
            {
                // Any failure in the lookup, copy or save ends here and becomes
                // ObjectNotFoundException.
                throw new ObjectNotFoundException();
            }
            return result;
        }

        public ReadOnlyCollection<TEntity> GetByQuery(IQueryable<TEntity> query)
        {
            // ToList runs the query immediately.
            return new ReadOnlyCollection<TEntity>(query.ToList());
        }

        public IQueryable<TEntity> Search(string query)
        {
            // Entity SQL text; NoTracking leaves the results unattached, so edits to them are not
            // saved.
            return new ObjectQuery<TEntity>(query, ObjectContext, MergeOption.NoTracking);
        }

        public void SaveChanges()
        {
            ObjectContext.SaveChanges();
        }
    }
}
