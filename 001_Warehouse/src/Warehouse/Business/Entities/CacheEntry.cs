using System;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// One cached value. The value is always held by a weak reference; a hard reference keeps it
    /// alive as well until <see cref="RemoveHardRef"/> is called. With a life time the entry
    /// reads as empty (Entity null) once that time has passed since it was made.
    /// </summary>
    public class CacheEntry<T> where T : class
    {
        private readonly WeakReference<T> weakRef;
        private T hardRef;
        private readonly DateTime? expiresAt;

        public CacheEntry(T entity, bool hardRef = false, TimeSpan? lifeTime = null)
        {
            weakRef = new WeakReference<T>(entity);
            if (hardRef)
                this.hardRef = entity;
            if (lifeTime.HasValue)
                expiresAt = DateTime.Now + lifeTime.Value;
        }

        /// <summary>
        /// The cached value, or null when it was collected or the entry has expired.
        /// </summary>
        public T Entity
        {
            get
            {
                if (expiresAt.HasValue && DateTime.Now > expiresAt.Value)
                {
                    hardRef = null;
                    return null;
                }
                if (hardRef != null)
                    return hardRef;
                return weakRef.TryGetTarget(out T target) ? target : null;
            }
        }

        public bool HasHardRef
        {
            get { return hardRef != null; }
        }

        /// <summary>
        /// Leaves only the weak reference, so the value may be collected.
        /// </summary>
        public void RemoveHardRef()
        {
            hardRef = null;
        }
    }
}
