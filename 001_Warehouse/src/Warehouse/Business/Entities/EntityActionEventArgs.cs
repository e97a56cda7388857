using System;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Event data that carries the entity an action was done on (shown, edited, ...).
    /// </summary>
    public class EntityActionEventArgs<T> : EventArgs
    {
        public EntityActionEventArgs(T entity)
        {
            Entity = entity;
        }

        public T Entity { get; }
    }
}
