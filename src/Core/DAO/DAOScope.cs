/*
 * Keeps one ambient scope per thread that wraps data access in a single TransactionScope and hands
 * out one shared ObjectContext per context type. Scopes opened while one is current only raise its
 * nesting count and each Dispose lowers it, so only the outermost Dispose ends the transaction,
 * which commits only if Complete was called at that outer level first.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Transactions;
using System.Data.Entity.Core.Objects;

namespace Core.DAO
{
    public class DAOScope : IDisposable
    {
        /// <summary>
        /// ThreadStatic gives every thread its own current scope, so scopes never span threads.
        /// </summary>
        [ThreadStatic]
        private static DAOScope _currentScope;

        private readonly List<ObjectContext> _objectContextList = null;
        private int _initCount;
        private bool _isDisposed;
        private TransactionScope _transaction;

        public DAOScope()
        {
            // A nested scope leaves its own fields unset and only counts on the current scope; for
            // example, two nested scopes raise _initCount from 0 to 2.
            if (_currentScope != null && !_currentScope._isDisposed)
            {
                _currentScope._initCount++;
            }
            else
            {
                _objectContextList = new List<ObjectContext>();
                _isDisposed = false;
                _initCount = 0;
                _transaction = new TransactionScope();
                // Paired with EndThreadAffinity in the outermost Dispose.
                Thread.BeginThreadAffinity();
                _currentScope = this;
            }
        }

        public void Dispose()
        {
            if (_currentScope == null)
            {
                return;
            }

            if (!_currentScope._isDisposed && _currentScope._initCount == 0)
            {
                foreach (var objectContext in _currentScope._objectContextList)
                {
                }

                if (_currentScope._transaction != null)
                {
                    _currentScope._transaction.Dispose();
                    _currentScope._transaction = null;
                }

                _currentScope._isDisposed = true;
                _currentScope = null;

                Thread.EndThreadAffinity();
            }
            else
            {
                _currentScope._initCount--;
            }
        }

        protected internal static TObjectContext GetCurrentObjectContext<TObjectContext>() where TObjectContext : ObjectContext, new()
        {
            TObjectContext context;

            if (_currentScope == null)
            {
                context = new TObjectContext();
            }
            else
            {
                // Reuses the first context of the requested type already in the list; a new one is
                // created and kept only when none exists.
                context = _currentScope._objectContextList.OfType<TObjectContext>().FirstOrDefault();

                if (context == null)
                {
                    context = new TObjectContext();
                    _currentScope._objectContextList.Add(context);
                }

            }

            return context;
        }

        public void Complete()
        {
            if ((_currentScope != null) && (_currentScope._initCount == 0))
            {
                _currentScope._transaction.Complete();
            }
        }
    }
}
