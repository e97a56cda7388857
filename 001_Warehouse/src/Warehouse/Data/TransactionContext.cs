using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Warehouse.Data
{
    /// <summary>
    /// The database transaction a thread works in on one data provider: how deep the
    /// <see cref="DbTransaction"/>s are nested, whether one of them failed, and the state of the
    /// objects saved in it (taken by <see cref="DbTransaction.SnapshotObject"/>) so they can be
    /// put back when the transaction is rolled back. A thread that works for another one (a device
    /// reader, a background job) takes over its context with <see cref="SetCurrent"/>.
    /// </summary>
    public class TransactionContext
    {
        /// <summary>
        /// The key under which the items of a list are kept in its snapshot.
        /// </summary>
        private const string ListItemsKey = "[items]";

        [ThreadStatic]
        private static Dictionary<DataProvider, TransactionContext> currentContexts;

        private readonly Dictionary<object, Dictionary<string, object>> snapshots =
            new Dictionary<object, Dictionary<string, object>>(ReferenceComparer.Instance);
        private readonly object syncRoot = new object();
        private int depth;
        private bool failed;

        /// <summary>
        /// The context of the calling thread on <paramref name="provider"/>, or null when the
        /// thread is in no transaction there.
        /// </summary>
        public static TransactionContext GetCurrent(DataProvider provider)
        {
            if (provider == null || currentContexts == null)
                return null;

            TransactionContext context;
            return currentContexts.TryGetValue(provider, out context) ? context : null;
        }

        /// <summary>
        /// Makes <paramref name="context"/> the calling thread's context on
        /// <paramref name="provider"/>; null leaves the thread in no transaction there.
        /// </summary>
        public static void SetCurrent(TransactionContext context, DataProvider provider)
        {
            if (provider == null)
                return;

            if (context == null)
            {
                if (currentContexts != null)
                    currentContexts.Remove(provider);
                return;
            }

            if (currentContexts == null)
                currentContexts = new Dictionary<DataProvider, TransactionContext>(ReferenceComparer.Instance);

            currentContexts[provider] = context;
        }

        /// <summary>
        /// Puts the objects back into the state kept in <paramref name="snapshots"/> (see
        /// <see cref="DbTransaction.GetSnapshotInfo"/>). Objects for which
        /// <paramref name="skip"/> returns true are left as they are.
        /// </summary>
        public static void RollbackSnapshots(Dictionary<object, Dictionary<string, object>> snapshots,
            Func<object, Dictionary<string, object>, bool> skip = null)
        {
            if (snapshots == null)
                return;

            foreach (KeyValuePair<object, Dictionary<string, object>> snapshot in snapshots)
            {
                if (skip != null && skip(snapshot.Key, snapshot.Value))
                    continue;

                Restore(snapshot.Key, snapshot.Value);
            }
        }

        internal int Depth
        {
            get { lock (syncRoot) return depth; }
        }

        internal bool Failed
        {
            get { lock (syncRoot) return failed; }
        }

        internal void Enter()
        {
            lock (syncRoot)
                depth++;
        }

        /// <summary>
        /// Leaves one level of nesting; returns true when it was the outermost one.
        /// </summary>
        internal bool Leave(bool completed)
        {
            lock (syncRoot)
            {
                if (!completed)
                    failed = true;

                if (depth > 0)
                    depth--;

                return depth == 0;
            }
        }

        /// <summary>
        /// Keeps the state of <paramref name="obj"/> unless it is kept already. With
        /// <paramref name="includeChildren"/> the objects in its lists (the details of an
        /// operation, its payments) are kept as well.
        /// </summary>
        internal void Snapshot(object obj, bool includeChildren)
        {
            if (obj == null)
                return;

            lock (syncRoot)
                TakeSnapshot(obj, includeChildren);
        }

        internal Dictionary<object, Dictionary<string, object>> GetSnapshots()
        {
            lock (syncRoot)
                return new Dictionary<object, Dictionary<string, object>>(snapshots, ReferenceComparer.Instance);
        }

        internal void RollbackSnapshots()
        {
            Dictionary<object, Dictionary<string, object>> taken;
            lock (syncRoot)
            {
                taken = new Dictionary<object, Dictionary<string, object>>(snapshots, ReferenceComparer.Instance);
                snapshots.Clear();
            }

            RollbackSnapshots(taken);
        }

        private void TakeSnapshot(object obj, bool includeChildren)
        {
            if (!IsSnapshotable(obj.GetType()) || snapshots.ContainsKey(obj))
                return;

            Dictionary<string, object> values = new Dictionary<string, object>();
            snapshots.Add(obj, values);

            IList list = obj as IList;
            if (list != null)
            {
                object[] items = new object[list.Count];
                list.CopyTo(items, 0);
                values.Add(ListItemsKey, items);
                if (includeChildren)
                    foreach (object item in items)
                        if (item != null)
                            TakeSnapshot(item, true);

                return;
            }

            foreach (KeyValuePair<string, FieldInfo> field in GetFields(obj.GetType()))
            {
                object value = field.Value.GetValue(obj);
                values.Add(field.Key, value);

                if (includeChildren && value is IList && !(value is Array))
                    TakeSnapshot(value, true);
            }
        }

        private static void Restore(object obj, Dictionary<string, object> values)
        {
            if (obj == null || values == null)
                return;

            IList list = obj as IList;
            if (list != null)
            {
                object itemsValue;
                object[] items = values.TryGetValue(ListItemsKey, out itemsValue) ? itemsValue as object[] : null;
                if (items == null || list.IsReadOnly || list.IsFixedSize)
                    return;

                list.Clear();
                foreach (object item in items)
                    list.Add(item);

                return;
            }

            foreach (KeyValuePair<string, FieldInfo> field in GetFields(obj.GetType()))
            {
                object value;
                if (field.Value.IsInitOnly || !values.TryGetValue(field.Key, out value))
                    continue;

                field.Value.SetValue(obj, value);
            }
        }

        private static bool IsSnapshotable(Type type)
        {
            return !type.IsValueType && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type) &&
                !typeof(DataProvider).IsAssignableFrom(type) && !type.IsArray;
        }

        /// <summary>
        /// The instance fields of <paramref name="type"/> and its bases that make up an object's
        /// state, by member name: an auto-property's field under the property's name, a field
        /// hidden by one of the same name in a derived class under "DeclaringType.name". Event
        /// handlers are not part of it.
        /// </summary>
        private static List<KeyValuePair<string, FieldInfo>> GetFields(Type type)
        {
            List<KeyValuePair<string, FieldInfo>> fields = new List<KeyValuePair<string, FieldInfo>>();
            HashSet<string> names = new HashSet<string>();

            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(field.FieldType))
                        continue;

                    string name = field.Name;
                    if (name.StartsWith("<", StringComparison.Ordinal) && name.EndsWith(">k__BackingField", StringComparison.Ordinal))
                        name = name.Substring(1, name.Length - "<>k__BackingField".Length);

                    if (!names.Add(name))
                    {
                        name = t.Name + "." + name;
                        names.Add(name);
                    }

                    fields.Add(new KeyValuePair<string, FieldInfo>(name, field));
                }
            }

            return fields;
        }

        /// <summary>
        /// Compares objects by reference, so entities that define their own equality are still
        /// told apart.
        /// </summary>
        private sealed class ReferenceComparer : IEqualityComparer<object>, IEqualityComparer<DataProvider>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();

            bool IEqualityComparer<object>.Equals(object x, object y)
            {
                return ReferenceEquals(x, y);
            }

            int IEqualityComparer<object>.GetHashCode(object obj)
            {
                return RuntimeHelpers.GetHashCode(obj);
            }

            bool IEqualityComparer<DataProvider>.Equals(DataProvider x, DataProvider y)
            {
                return ReferenceEquals(x, y);
            }

            int IEqualityComparer<DataProvider>.GetHashCode(DataProvider obj)
            {
                return RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}
