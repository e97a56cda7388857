using System;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// While one is open on a thread, operations saved on that thread keep their original created
    /// and/or last update time instead of being stamped with the current time. Contexts nest: the
    /// one opened last is <see cref="Current"/> until it is disposed.
    /// </summary>
    public class DateTimeContext : IDisposable
    {
        [ThreadStatic]
        private static DateTimeContext current;

        private readonly DateTimeContext previous;
        private bool disposed;

        public DateTimeContext()
        {
            previous = current;
            current = this;
        }

        /// <summary>
        /// The context open on this thread, or null.
        /// </summary>
        public static DateTimeContext Current
        {
            get { return current; }
        }

        /// <summary>
        /// Keep the time the operation was created at.
        /// </summary>
        public bool UseOriginalCreatedAtDateTime { get; set; }

        /// <summary>
        /// Keep the time the operation was last changed at.
        /// </summary>
        public bool UseOriginalLastUpdateDateTime { get; set; }

        public void Dispose()
        {
            if (disposed)
                return;

            disposed = true;
            if (current == this)
                current = previous;
        }
    }
}
