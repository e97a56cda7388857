using System;
using System.Collections.Generic;

namespace Warehouse.Business.Devices
{
    /// <summary>
    /// The settings a driver connects with, keyed by the <see cref="ConnectParameters"/> names.
    /// </summary>
    public class ConnectParametersCollection : Dictionary<string, object>
    {
        public ConnectParametersCollection()
        {
        }

        public ConnectParametersCollection(IDictionary<string, object> values)
            : base(values)
        {
        }

        /// <summary>
        /// Gets the value under the key converted to T, or the default when the key is missing or
        /// holds null.
        /// </summary>
        public T GetValue<T>(string key, T defaultValue = default(T))
        {
            object value;
            if (!TryGetValue(key, out value) || value == null)
                return defaultValue;

            if (value is T)
                return (T)value;

            Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (target.IsEnum)
                return (T)Enum.ToObject(target, Convert.ToInt32(value));

            return (T)Convert.ChangeType(value, target);
        }
    }
}
