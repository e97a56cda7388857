using System;
using System.Collections.Generic;
using System.Reflection;

namespace Warehouse.Data
{
    /// <summary>
    /// The limits of one [DbColumn] property of an entity type. Caches use it to cut a saved
    /// entity's texts to the length their columns hold, so the cached entity matches the stored one.
    /// </summary>
    public class DbColumnManager
    {
        private static readonly Dictionary<Type, DbColumnManager[]> managers = new Dictionary<Type, DbColumnManager[]>();

        private readonly PropertyInfo property;
        private readonly DbColumnAttribute attribute;

        public DbColumnManager(PropertyInfo property, DbColumnAttribute attribute)
        {
            if (property == null)
                throw new ArgumentNullException(nameof(property));
            if (attribute == null)
                throw new ArgumentNullException(nameof(attribute));

            this.property = property;
            this.attribute = attribute;
        }

        public PropertyInfo Property
        {
            get { return property; }
        }

        public DbField DbField
        {
            get { return attribute.DbField; }
        }

        public int? MaxLength
        {
            get { return attribute.MaxLength; }
        }

        /// <summary>
        /// Cuts the property's text on <paramref name="entity"/> to the column's length.
        /// </summary>
        public void CorrectMaxLength(object entity)
        {
            if (entity == null || attribute.MaxLength == null || property.PropertyType != typeof(string) ||
                !property.CanRead || !property.CanWrite || !property.DeclaringType.IsInstanceOfType(entity))
                return;

            string value = (string)property.GetValue(entity, null);
            if (value != null && value.Length > attribute.MaxLength.Value)
                property.SetValue(entity, value.Substring(0, Math.Max(0, attribute.MaxLength.Value)), null);
        }

        /// <summary>
        /// One manager for each [DbColumn] property of <paramref name="type"/>.
        /// </summary>
        public static DbColumnManager[] GetManagers(Type type)
        {
            if (type == null)
                return new DbColumnManager[0];

            lock (managers)
            {
                DbColumnManager[] result;
                if (managers.TryGetValue(type, out result))
                    return result;

                List<DbColumnManager> list = new List<DbColumnManager>();
                foreach (PropertyInfo prop in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (prop.GetIndexParameters().Length > 0)
                        continue;

                    DbColumnAttribute attr = (DbColumnAttribute)Attribute.GetCustomAttribute(prop, typeof(DbColumnAttribute), true);
                    if (attr != null)
                        list.Add(new DbColumnManager(prop, attr));
                }

                result = list.ToArray();
                managers[type] = result;
                return result;
            }
        }
    }
}
