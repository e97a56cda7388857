using System;
using System.Collections.Generic;
using System.Data;

namespace Warehouse.Data
{
    /// <summary>
    /// A database transaction on a data provider, used as
    /// <code>using (var t = new DbTransaction ( provider )) { …; t.Complete (); }</code>
    /// A transaction opened inside another one on the same thread (or on a thread that took over
    /// the context, see <see cref="TransactionContext.SetCurrent"/>) joins it. The changes are
    /// committed when the outermost transaction ends and every joined one was completed;
    /// otherwise they are rolled back and the objects passed to <see cref="SnapshotObject"/> get
    /// back the state they had when they were passed.
    /// </summary>
    public class DbTransaction : IDisposable
    {
        private readonly DataProvider provider;
        private readonly TransactionContext context;
        private readonly bool ownsContext;
        private bool completed;
        private bool disposed;

        public DbTransaction(DataProvider provider)
            : this(provider, IsolationLevel.ReadCommitted)
        {
        }

        public DbTransaction(DataProvider provider, IsolationLevel isolation)
        {
            if (provider == null)
                throw new ArgumentNullException(nameof(provider));

            this.provider = provider;
            context = TransactionContext.GetCurrent(provider);
            if (context == null)
            {
                context = new TransactionContext();
                ownsContext = true;
                TransactionContext.SetCurrent(context, provider);
            }

            context.Enter();
            try
            {
                provider.BeginTransaction(isolation);
            }
            catch
            {
                context.Leave(false);
                if (ownsContext)
                    TransactionContext.SetCurrent(null, provider);
                disposed = true;
                throw;
            }
        }

        /// <summary>
        /// Keeps the current state of <paramref name="obj"/> (and, with
        /// <paramref name="includeChildren"/>, of the objects in its lists: details, payments) so
        /// that a rollback puts it back. An object is kept once, as it was first passed.
        /// </summary>
        public void SnapshotObject(object obj, bool includeChildren = true)
        {
            context.Snapshot(obj, includeChildren);
        }

        /// <summary>
        /// The state kept so far by <see cref="SnapshotObject"/>: for each object its field values
        /// by member name. <see cref="TransactionContext.RollbackSnapshots"/> puts it back.
        /// </summary>
        public Dictionary<object, Dictionary<string, object>> GetSnapshotInfo()
        {
            return context.GetSnapshots();
        }

        /// <summary>
        /// Marks the work as done: the changes are kept when the transaction ends.
        /// </summary>
        public void Complete()
        {
            if (disposed)
                throw new InvalidOperationException("The transaction has already ended.");

            completed = true;
        }

        public void Dispose()
        {
            if (disposed)
                return;

            disposed = true;
            bool outermost = context.Leave(completed);
            try
            {
                if (completed)
                    provider.CommitTransaction();
                else
                    provider.RollbackTransaction();
            }
            finally
            {
                if (outermost)
                {
                    if (ownsContext)
                        TransactionContext.SetCurrent(null, provider);

                    if (context.Failed)
                        context.RollbackSnapshots();
                }
            }

            // The outermost transaction kept its changes: they count as one command executed outside a transaction.
            if (outermost && !context.Failed)
                provider.OnTransactionCommitted();
        }
    }
}
