namespace Warehouse.Business.Entities
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Data;

    public class ConfigEntry
    {
        private long m_id = -1;
        private string m_key = string.Empty;
        private long m_userId = -1;
        private string m_value = string.Empty;
        private long? m_workstationId;
        private int? m_intValue;
        private long? m_longValue;
        private double? m_doubleValue;
        private bool? m_booleanValue;
        private DateTime? m_dateValue;

        public ConfigEntry() { }

        [DbColumn(DataField.ConfigurationID)]
        public long Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        [DbColumn(DataField.ConfigurationKey, 1000)]
        public string Key
        {
            get { return m_key; }
            set { m_key = value; }
        }

        [DbColumn("UserID")]
        public long UserId
        {
            get { return m_userId; }
            set { m_userId = value; }
        }

        [DbColumn(DataField.ConfigurationWorkstationID)]
        public long? WorkstationId
        {
            get { return m_workstationId; }
            set { m_workstationId = value; }
        }

        [DbColumn(DataField.ConfigurationValue, 3000)]
        public string Value
        {
            get { return m_value; }
            set
            {
                m_value = value;
                m_intValue = null;
                m_longValue = null;
                m_doubleValue = null;
                m_booleanValue = null;
                m_dateValue = null;
            }
        }

        public int? IntValue
        {
            get
            {
                int value;

                // The parsed number is kept after the first successful read, so later reads return
                // it without parsing Value again. Text that does not parse gives null, and the
                // next read tries again.
                if (m_intValue == null && int.TryParse(m_value, out value))
                {
                    m_intValue = value;
                }

                return m_intValue;
            }
            set
            {
                // Equal to the cached value means Value is left as it is. Otherwise Value is
                // rewritten in invariant culture so it reads back the same on any device.
                if (value == m_intValue)
                    return;

                m_value = (value != null) ? value.Value.ToString(CultureInfo.InvariantCulture) : string.Empty;
                m_intValue = value;
            }
        }


        public long? LongValue
        {
            get
            {
                long value;

                if (m_longValue == null && long.TryParse(m_value, out value))
                {
                    m_longValue = value;
                }

                return m_longValue;
            }
            set
            {
                if (value == m_longValue)
                    return;

                m_value = (value != null) ? value.Value.ToString(CultureInfo.InvariantCulture) : string.Empty;
                m_longValue = value;
            }
        }


        public double? DoubleValue
        {
            get
            {
                double value;

                // Any number style in invariant culture is accepted, so "1.5" parses the same
                // whatever the device's culture.
                if (m_doubleValue == null && double.TryParse(m_value, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                {
                    m_doubleValue = value;
                }

                return m_doubleValue;
            }
            set
            {
                if (value == m_doubleValue)
                    return;

                m_value = (value != null) ? value.Value.ToString(CultureInfo.InvariantCulture) : string.Empty;
                m_doubleValue = value;
            }
        }

        public bool? BoolValue
        {
            get
            {
                // The words "true" and "false" are read as such; otherwise reads through IntValue,
                // so any nonzero integer reads as true, while zero, empty text or other text reads
                // as false. The result is kept, so this getter never returns null.
                bool parsed;
                return m_booleanValue ?? (m_booleanValue = bool.TryParse(m_value, out parsed) ? parsed : IntValue.GetValueOrDefault() != 0);
            }
            set
            {
                if (value == m_booleanValue)
                    return;

                // Stores true as -1 and false as 0 through IntValue, so Value and the cached
                // integer change with it. Null clears Value to empty.
                IntValue = value == null ? (int?)null : (value.Value ? -1 : 0);
                m_booleanValue = value;
            }
        }

        public DateTime? DateValue
        {
            get
            {
                DateTime value;

                if (m_dateValue == null && (DateTime.TryParseExact(m_value, "yyyyMMdd HHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out value) || DateTime.TryParse(m_value, out value)))
                {
                    m_dateValue = value;
                }

                return m_dateValue;
            }

            set
            {
                if (m_dateValue == value)
                    return;

                // Null clears Value to empty text.
                m_value = (value != null) ? value.Value.ToString("yyyyMMdd HHmmss", CultureInfo.InvariantCulture) : string.Empty;
                m_dateValue = value;
            }
        }

        /// <summary>
        /// Saves this entry and returns it, so calls can be chained.
        /// </summary>
        public ConfigEntry CommitChanges()
        {
            BusinessDomain.DataAccessProvider.AddUpdateConfiguration(this);
            return this;
        }

        public static void Delete(string key = null, long? userId = null)
        {
            BusinessDomain.DataAccessProvider.DeleteConfiguration(key, userId);
        }

        public static void Delete(long entryId)
        {
            BusinessDomain.DataAccessProvider.DeleteConfiguration(entryId);
        }

        /// <summary>
        /// Sets a new value for a setting
        /// </summary>
        /// <param name="key">Setting key</param>
        /// <param name="value">New setting value</param>
        /// <param name="userId">User ID related to setting</param>
        /// <param name="workstationId">Workstation ID related to setting</param>
        /// <param name="cache">Keep Cache items if needed so you can avoid reading from disk several times</param>
        /// <returns>True on Success. False if value unchanged.</returns>
        public static bool SaveValue(string key, string value, long? userId = null, long? workstationId = null, List<ConfigEntry> cache = null)
        {
            string localKey = key;
            long? localUserId = userId;
            long? localWorkstation = workstationId;

            // A non-empty cache replaces the database read. A null user or workstation matches any
            // entry for the key, and an empty cache falls back to GetByName.
            var config = (cache != null && cache.Count > 0) ? cache.FirstOrDefault(c => c.m_key == localKey && (!localUserId.HasValue || c.m_userId == localUserId) && (!localWorkstation.HasValue || c.WorkstationId == localWorkstation)) : GetByName(localKey, localUserId, localWorkstation);

            if (config == null)
            {
                config = new ConfigEntry
                {
                    Key = localKey,
                    UserId = localUserId ?? -1,
                    WorkstationId = localWorkstation
                };
            }
            else if (config.Value == value)
                return false;

            config.Value = value;
            config.CommitChanges();
            return true;
        }

        /// <summary>
        /// Sets a new value for a setting
        /// </summary>
        /// <param name="key">Setting key</param>
        /// <param name="value">New setting value</param>
        /// <param name="userId">User ID related to setting</param>
        /// <param name="workstationId">Workstation ID related to setting</param>
        /// <returns>True on Success. False if value unchanged.</returns>
        public static bool SaveValue(string key, double value, long? userId = null, long? workstationId = null)
        {
            return SaveValue(key, value.ToString(CultureInfo.InvariantCulture), userId, workstationId);
        }

        /// <summary>
        /// Sets a new value for a setting
        /// </summary>
        /// <param name="key">Setting key</param>
        /// <param name="value">New setting value</param>
        /// <param name="userId">User ID related to setting</param>
        /// <param name="workstationId">Workstation ID related to setting</param>
        /// <returns>True on Success. False if value unchanged.</returns>
        public static bool SaveValue(string key, long value, long? userId = null, long? workstationId = null)
        {
            return SaveValue(key, value.ToString(CultureInfo.InvariantCulture), userId, workstationId);
        }

        /// <summary>
        /// Sets a new value for a setting
        /// </summary>
        /// <typeparam name="T">Enum type, implicetly guessed</typeparam>
        /// <param name="key">Setting key</param>
        /// <param name="value">New setting value</param>
        /// <param name="userId">User ID related to setting</param>
        /// <param name="workstationId">Workstation ID related to setting</param>
        /// <returns>True on Success. False if value unchanged.</returns>
        public static bool SaveEnumValue<T>(string key, T value, long? userId = null, long? workstationId = null) where T : struct
        {
            // Stores the enum's underlying integer as text, which GetEnumValue reads back through
            // IntValue.
            return SaveValue(key, Convert.ToInt32(value).ToString(), userId, workstationId);
        }

        /// <summary>
        /// Sets a new value for a setting
        /// </summary>
        /// <param name="key">Setting key</param>
        /// <param name="value">New setting value</param>
        /// <param name="userId">User ID related to setting</param>
        /// <param name="workstationId">Workstation ID related to setting</param>
        /// <returns>True on Success. False if value unchanged.</returns>
        public static bool SaveValue(string key, bool value, long? userId = null, long? workstationId = null)
        {
            // Saved as the words "true" and "false", not as the -1 and 0 that BoolValue writes.
            return SaveValue(key, value ? "true" : "false", userId, workstationId);
        }

        public static List<ConfigEntry> GetAllByPrefix(string keyPrefix = null, long? userId = null, long? workstationId = null)
        {
            // A null prefix is treated as an empty prefix.
            return BusinessDomain.DataAccessProvider.GetConfigurationByKeyPrefix<ConfigEntry>(keyPrefix ?? string.Empty, userId, workstationId);
        }

        public static ConfigEntry GetByName(string keyName, long? userId = null, long? workstationId = null)
        {
            var dataProvider = BusinessDomain.DataAccessProvider;

            // A missing data provider is reported as a lost connection rather than as "no
            // setting".
            if (dataProvider == null)
                throw new DbConnectionLostException();

            var configs = dataProvider.GetConfigurationByKey<ConfigEntry>(keyName, userId, workstationId);

            if (configs.Count == 0)
                return null;

            // Keeps only the entry with the lowest id and deletes the rest from the database. For
            // example, ids 5, 9 and 12 delete 12 and 9 and return 5.
            if (configs.Count > 1)
            {
                configs = configs.OrderBy(x => x.m_id).ToList();

                for (var i = configs.Count - 1; i > 0; i--)
                {
                    dataProvider.DeleteConfiguration(configs[i].m_id);
                }
            }

            return configs[0];
        }

        public static string GetStringValue(string keyName, long? userId = null, long? workstationId = null, string defaultValue = null)
        {
            var config = GetByName(keyName, userId, workstationId);

            return config?.Value ?? defaultValue;
        }

        public static long GetLongValue(string keyName, long? userId = null, long? workstationId = null, long defaultValue = -1)
        {
            var config = GetByName(keyName, userId, workstationId);

            // The default is used both when the key is missing and when its text is not a whole
            // number.
            return config == null ? defaultValue : config.LongValue ?? defaultValue;
        }

        public static double GetDoubleValue(string keyName, long? userId = null, long? workstationId = null, double defaultValue = -1)
        {
            var config = GetByName(keyName, userId, workstationId);

            return config == null ? defaultValue : config.DoubleValue ?? defaultValue;
        }

        /// <summary>
        /// Gets this instance enum value.
        /// </summary>
        /// <typeparam name="T">Enum type, implicetly guessed</typeparam>
        public T GetEnumValue<T>(T defaultValue = default(T)) where T : struct
        {
            if (!typeof(T).IsEnum)
                throw new ArgumentException("T must be an enumerated type");

            var value = IntValue;

            if (value == null)
                return defaultValue;

            // Any integer is converted, including one with no named member in T.
            return (T)Enum.ToObject(typeof(T), value);
        }

        /// <summary>
        /// Gets  enum value.
        /// </summary>
        /// <typeparam name="T">Enum type, implicetly guessed</typeparam>
        public static T GetEnumValue<T>(string keyName, long? userId = null, long? workstationId = null, T defaultValue = default(T)) where T : struct
        {
            if (!typeof(T).IsEnum)
                throw new ArgumentException("T must be an enumerated type");

            var config = GetByName(keyName, userId, workstationId);

            return config == null ? defaultValue : config.GetEnumValue(defaultValue);
        }

        public static bool GetBoolValue(string keyName, long? userId = null, long? workstationId = null, bool defaultValue = false)
        {
            var config = GetByName(keyName, userId, workstationId);

            // BoolValue never returns null, so the default applies only when the key is missing.
            return config == null ? defaultValue : config.BoolValue ?? defaultValue;
        }

        public override string ToString()
        {
            // A missing workstation is shown as -1.
            return $"{{{m_id}, {m_userId}, {WorkstationId ?? -1}, {m_key}, {m_value}}}";
        }
    }
}
