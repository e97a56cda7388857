/*
 * Loads and saves settings held in public fields and properties that carry a
 * ConfigurationMemberAttribute, both on the provider itself and on every registered addin, found
 * by reflection. Members with an empty DbKey live in a local store that subclasses implement
 * through the abstract methods; members with a DbKey live as ConfigEntry rows in the database,
 * either global or per workstation. InitialLoad must run first so the local store is read before
 * LocalLoad resolves values; DatabaseLoad later fills the database-backed members and raises
 * DatabaseConfigurationLoaded. Values are strings on both sides: SerializeValue writes them and
 * SetMember parses them back, encrypting and decrypting the same way, and SyncRoot guards whole
 * load and save passes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.Business
{
    public abstract class ConfigurationProvider : ConfigurationBase
    {
        /// <summary>
        /// Lock taken by LoadSettings and Save for a whole pass over the provider and its addins,
        /// and exposed through SyncRoot.
        /// </summary>
        private readonly object m_cs = new object();
        /// <summary>
        /// Addin holders keyed by type; each load and save pass walks them after the provider
        /// itself, so their members go through the same reflection rules.
        /// </summary>
        private readonly Dictionary<Type, IConfigurationAddin> m_addins = new Dictionary<Type, IConfigurationAddin>();

        protected string configFileName;
        /// <summary>
        /// Static, so shared by all provider instances; keyed by a member's local key, and takes
        /// priority over the attribute's DefaultValue whenever no stored value is used.
        /// </summary>
        private static readonly Dictionary<string, string> customDefaults = new Dictionary<string, string>();
        public event EventHandler DatabaseConfigurationLoaded;
        /// <summary>
        /// Stays at DateTime.MinValue until InitialLoad sets it, so TimeSinceInitialLoad is very
        /// large before then.
        /// </summary>
        private DateTime initialLoadTime;

        protected ConfigurationProvider()
        {
        }

        public static Dictionary<string, string> CustomDefaults
        {
            get { return ConfigurationProvider.customDefaults; }
        }

        public object SyncRoot
        {
            get { return m_cs; }
        }

        public TimeSpan TimeSinceInitialLoad
        {
            get { return DateTime.Now - initialLoadTime; }
        }

        public Dictionary<Type, IConfigurationAddin> Addins
        {
            get { return m_addins; }
        }

        protected abstract void LoadConfigSettings();

        public abstract KeyValuePair<string, string>[] GetAllLocalSettingsWithPrefix(string prefix);

        protected abstract bool TryGetSetting(string key, out string value);

        public abstract void RemoveLocalSetting(string key);

        public abstract void SaveLocalSettings();

        public void InitialLoad()
        {
            // The subclass must read its store first, because LocalLoad resolves each local member
            // through TryGetSetting.
            LoadConfigSettings();
            LocalLoad();

            initialLoadTime = DateTime.Now;
        }

        public void LocalLoad()
        {
            // Local pass: only members with an empty DbKey are resolved and no database rows are
            // read.
            LoadSettings(true, BusinessDomain.CurrentWorkstation);
        }

        /// <summary>
        /// Does the reload from the database.
        /// WorkstationConfigSpecific settings will be relative to the specified workstation.
        /// </summary>
        /// <param name="workstation">Workstation to use for WorkstationConfigSpecific settings.
        /// If null (default) it will use the current workstation.
        /// </param>
        public void DatabaseLoad(Workstation workstation = null)
        {
            if (workstation == null) workstation = BusinessDomain.CurrentWorkstation;

            // Database pass: only members that have a DbKey are resolved; the event is raised
            // after every holder has been loaded.
            LoadSettings(false, workstation);

            OnDatabaseConfigurationLoaded();
        }

        private void LoadSettings(bool localOnly, Workstation workstation)
        {
            lock (this.SyncRoot)
            {
                // A fresh map per pass, passed by ref so the database is queried once, by the
                // first holder, and the same rows are reused for every addin.
                Dictionary<string, ConfigEntry> dbEntries = new Dictionary<string, ConfigEntry>();
                LoadSettings(this, localOnly, ref dbEntries, workstation);

                foreach (KeyValuePair<Type, IConfigurationAddin> addin in m_addins)
                {
                    LoadSettings(addin.Value, localOnly, ref dbEntries, workstation);
                }
            }
        }

        /// <summary>
        /// Resolves every applicable member of one holder to a value, assigns it, writes missing
        /// database defaults at once and, when any local value was missing or migrated, saves the
        /// local store at the end.
        /// </summary>
        private void LoadSettings(object configHolder, bool localOnly, ref Dictionary<string, ConfigEntry> dbEntries, Workstation workstation)
        {
            bool saveLocal = false;
            bool isDbConnected = BusinessDomain.IsDatabaseConnected;

            if (dbEntries == null) dbEntries = new Dictionary<string, ConfigEntry>();

            // Reads the database only on a database pass, while connected and while the shared map
            // is still empty.
            bool loadFromDb = (dbEntries.Count == 0) & isDbConnected && (!localOnly);
            if (loadFromDb)
            {
                List<ConfigEntry> duplicates = new List<ConfigEntry>();
                // Global rows in Id order, so for a repeated key the lowest Id is kept and every
                // later row is queued for deletion.
                foreach (ConfigEntry entry in
                    ConfigEntry.GetAllByPrefix(null, -1, null)
                               .OrderBy(e => e.Id))
                {
                    if (dbEntries.ContainsKey(entry.Key))
                        duplicates.Add(entry);
                    else
                        dbEntries[entry.Key] = entry;
                }

                // Workstation rows are read after the global ones so they replace a global entry
                // with the same key; only a replaced row of the same workstation joins the
                // duplicates and is deleted, the global row stays for the other workstations.
                if (workstation.IsSaved)
                {
                    foreach (ConfigEntry entry in
                        ConfigEntry.GetAllByPrefix(null, -1, workstation.Id)
                               .OrderBy(e => e.Id))
                    {
                        ConfigEntry existing;
                        if (dbEntries.TryGetValue(entry.Key, out existing) && existing.WorkstationId == entry.WorkstationId)
                        {
                            duplicates.Add(existing);
                        }

                        dbEntries[entry.Key] = entry;
                    }
                }

                // Cleanup duplicates
                foreach (ConfigEntry entry in duplicates)
                {
                    ConfigEntry.Delete(entry.Id);
                }

                // Once the extra rows are deleted, the row that now stands for each affected key
                // is committed again, once per key.
                foreach (string key in duplicates.Select(e => e.Key)
                                                 .Distinct())
                {
                    dbEntries[key].CommitChanges();
                }
            }

            // Null when the holder does not derive from ConfigurationBase; such holders have no
            // dirty tracking and the DirtyProperties calls below are skipped.
            ConfigurationBase config = configHolder as ConfigurationBase;

            // Only public instance fields and writable properties are considered; read-only
            // properties and other member kinds are skipped.
            foreach (MemberInfo member in configHolder.GetType()
                                                      .GetMembers(BindingFlags.Instance | BindingFlags.Public))
            {
                Type memberType;
                switch (member.MemberType)
                {
                    case MemberTypes.Field:
                        memberType = ((FieldInfo)member).FieldType;
                        break;
                    case MemberTypes.Property:
                        PropertyInfo property = (PropertyInfo)member;
                        if (!property.CanWrite) continue;
                        memberType = property.PropertyType;
                        break;
                    default:
                        continue;
                }

                ConfigurationMemberAttribute attrib = null;
                // The first ConfigurationMemberAttribute found is used; members without one are
                // skipped by the check below.
                foreach (object customAttribute in member.GetCustomAttributes(true))
                {
                    attrib = customAttribute as ConfigurationMemberAttribute;
                    if (attrib != null) break;
                }

                // A member takes part only when it has a DefaultValue and its kind matches the
                // pass: an empty DbKey on the local pass, a set DbKey on the database pass.
                bool applies = attrib?.DefaultValue != null && string.IsNullOrEmpty(attrib.DbKey) == localOnly;
                if (applies)
                {
                    string value = null;
                    bool saveDefault = false;
                    bool saveDbDefault = false;
                    // The local key is also the lookup key for customDefaults, for database-backed
                    // members too.
                    string localKey = attrib.GetLocalKey(member);

                    if (string.IsNullOrEmpty(attrib.DbKey))
                    {
                        // Local setting, so need to ensure we have a value for it
                        if (!TryGetSetting(localKey, out value))
                        {
                            saveDefault = true; // need to save the default
                        }
                    }
                    else if (isDbConnected)
                    {
                        // Check if we're trying to migrate a local setting to the database
                        if (attrib.MigrateToDb && TryGetSetting(localKey, out value))
                        {
                            // Found local setting to migrate to DB
                            RemoveLocalSetting(localKey);
                            // The migrated value stays in the local holder and is marked dirty
                            // below, but the later local save leaves DbKey members unwritten and
                            // still dirty, so it is written to the database by a later Save(true).
                            saveDefault = true;

                            // Fall through to the DB case, which will over-ride what was found locally with what is in the DB, if anything.
                        }

                        // Check if we have a non-default value stored.
                        if (dbEntries.TryGetValue(attrib.DbKey, out ConfigEntry dbEntry))
                        {
                            value = dbEntry.Value;
                        }
                        else
                        {
                            // Doesn't exist already, so the value has to be stored in the database.
                            saveDbDefault = true;
                        }
                    }

                    // Nothing stored anywhere: a custom default wins over the attribute's
                    // DefaultValue, e.g. customDefaults["X"] = "5" beats DefaultValue "1".
                    if (value == null)
                    {
                        if (!customDefaults.TryGetValue(localKey, out value))
                        {
                            value = attrib.DefaultValue;
                        }

                        attrib = null; // don't decrypt the default value
                    }

                    // Set the value
                    try
                    {
                        // A value that cannot be parsed for the member's type, such as "abc" for a
                        // boolean, throws here and the catch falls back to the default value
                        // without decryption.
                        SetMember(configHolder, member, memberType, value, attrib);
                    }
                    catch (Exception)
                    {
                        if (!customDefaults.TryGetValue(localKey, out value))
                        {
                            value = attrib.DefaultValue;
                        }

                        SetMember(configHolder, member, memberType, value, null);
                    }

                    if (saveDbDefault)
                    {
                        // The dirty flag is added after SetMember because SetMember clears it, and
                        // SaveMember skips members of ConfigurationBase holders that are not
                        // dirty.
                        config?.DirtyProperties.Add(member.Name);
                        // Save the database value
                        SaveMember(configHolder, member, saveConfigToDb: true, cache: null, workstation: workstation);
                    }

                    if (saveDefault)
                    {
                        // Prepare local config save
                        config?.DirtyProperties.Add(member.Name);
                        // Local writes are deferred so the local store is written once per holder
                        // rather than once per member.
                        saveLocal = true;
                    }
                }
            }

            if (!saveLocal) return; // nothing else to write

            // Save the local config provider settings
            SaveSettings(configHolder, saveToDb: false, cache: new List<ConfigEntry>(), workstation: workstation);
            SaveLocalSettings();
        }

        protected abstract void SetSetting(string key, string valueString);

        /// <summary>
        /// Decrypts the string when the attribute asks for it, converts it to the member's type by
        /// the lowercased CLR type name, assigns it and then clears the member's dirty flag;
        /// passing attrib null skips decryption.
        /// </summary>
        protected static void SetMember(object configHolder, MemberInfo member, Type type, string value, ConfigurationMemberAttribute attrib)
        {
            if (value == null) throw new ArgumentNullException("value");
            string typeName = type.Name.ToLowerInvariant();
            if (attrib != null && attrib.Encrypted && !string.IsNullOrEmpty(value))
            {
                // On Windows only KeyFile is used; elsewhere UnixKeyFile when it is non-blank,
                // otherwise KeyFile, matching SerializeValue.
                string keyFile = (PlatformHelper.Platform == PlatformTypes.Windows ? attrib.KeyFile : (string.IsNullOrWhiteSpace(attrib.UnixKeyFile) ? attrib.KeyFile : attrib.UnixKeyFile));
                if (string.IsNullOrEmpty(keyFile))
                    value = Encryption.DecryptString(value);
                else
                    try
                    {
                        value = Encryption.DecryptString(value, keyFile);
                    }
                    catch (Exception e)
                    {
                        // A failure with the key file is logged and decryption is retried without
                        // it, so a value encrypted with no key file still loads.
                        ErrorHandling.LogException(e, null, ErrorSeverity.Error);
                        value = Encryption.DecryptString(value);
                    }
            }

            if (typeName == "string")
                SetValue(configHolder, member, value);
            else if (typeName == "boolean")
                SetValue(configHolder, member, Convert.ToBoolean(value));
            else if (typeName == "datetime")
            {
                DateTime dt;
                try
                {
                    // Blank or unparseable dates become DateTime.MinValue instead of throwing.
                    dt = (string.IsNullOrWhiteSpace(value) ? DateTime.MinValue : Convert.ToDateTime(value));
                }
                catch (FormatException)
                {
                    dt = DateTime.MinValue;
                }
                SetValue(configHolder, member, dt);
            }
            else if (typeName == "decimal")
                SetValue(configHolder, member, Convert.ToDecimal(value, CultureInfo.InvariantCulture));
            else if (typeName == "single")
                SetValue(configHolder, member, Convert.ToSingle(value, CultureInfo.InvariantCulture));
            else if (typeName == "double")
                SetValue(configHolder, member, Convert.ToDouble(value, CultureInfo.InvariantCulture));
            else if (typeName.StartsWith("int"))
                SetValue(configHolder, member, Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
            else if (typeName.StartsWith("long"))
                SetValue(configHolder, member, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            else if (typeName.StartsWith("uint"))
                SetValue(configHolder, member, Convert.ChangeType(value, type));
            else if (typeName.StartsWith("ulong"))
                SetValue(configHolder, member, Convert.ToUInt64(value));
            else if (type.IsEnum)
                SetValue(configHolder, member, Enum.Parse(type, value));

            // Reached even when no type branch matched, so the dirty flag is cleared although the
            // member kept its old value.
            ConfigurationBase config = configHolder as ConfigurationBase;
            config?.DirtyProperties.Remove(member.Name);
        }

        private static void SetValue(object configHolder, MemberInfo member, object value)
        {
            // Properties are tried before fields; a member that is neither is ignored.
            PropertyInfo property = member as PropertyInfo;
            if (property != null)
            {
                property.SetValue(configHolder, value, null);
                return;
            }

            FieldInfo field = member as FieldInfo;
            if (field != null)
            {
                field.SetValue(configHolder, value);
            }
        }

        /// <summary>
        /// Saves the settings locally only (as Save(false)); Save(true) also writes them to the database.
        /// </summary>
        public void Save()
        {
            Save(false);
        }

        /// <summary>
        /// One cache list is shared by the provider and all addins, so SaveSettings reads the
        /// database rows only for the first holder; the local store is saved once at the end in
        /// both modes.
        /// </summary>
        public void Save(bool saveToDb, Workstation workstation = null)
        {
            if (workstation == null) workstation = BusinessDomain.CurrentWorkstation;
            lock (SyncRoot)
            {
                List<ConfigEntry> cache = new List<ConfigEntry>();
                SaveSettings(this, saveToDb: saveToDb, cache: cache, workstation: workstation);
                foreach (KeyValuePair<Type, IConfigurationAddin> addin in m_addins)
                {
                    SaveSettings(addin.Value, saveToDb: saveToDb, cache: cache, workstation: workstation);
                }
                SaveLocalSettings();
            }
        }
        
        /// <summary>
        /// Hands every public instance member of the holder to SaveMember, which filters out
        /// members without the attribute, members that are not dirty and database members when not
        /// writing to the database.
        /// </summary>
        protected virtual void SaveSettings(object configHolder, bool saveToDb, List<ConfigEntry> cache, Workstation workstation)
        {
            // Asking for a database save while disconnected quietly falls back to writing local
            // members only.
            bool writeToDb = BusinessDomain.IsDatabaseConnected && saveToDb;

            // Fills the cache only while it is empty, with global rows plus, for a saved
            // workstation, that workstation's rows.
            if (writeToDb && cache.Count == 0)
            {
                cache.AddRange(ConfigEntry.GetAllByPrefix(null, -1, null));
                if (workstation.IsSaved)
                {
                    cache.AddRange(ConfigEntry.GetAllByPrefix(null, -1, workstation.Id));
                }
            }

            foreach (MemberInfo member in configHolder.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public))
            {
                SaveMember(configHolder, member, writeToDb, cache, workstation);
            }
        }

        /// <summary>
        /// Saves one member named by a lambda such as () =&gt; Foo; a body that is not a plain
        /// member access fails the cast with an InvalidCastException.
        /// </summary>
        public void SaveSetting<T>(System.Linq.Expressions.Expression<Func<T>> prop, object configurationHolder = null)
        {
            MemberInfo member = ((System.Linq.Expressions.MemberExpression)prop.Body).Member;
            ConfigurationMemberAttribute attrib = member.GetCustomAttributes(true).OfType<ConfigurationMemberAttribute>().FirstOrDefault();
            string valueString;
            // A missing attribute also lands here, but TryGetMemberValue then returns false and
            // nothing is saved.
            if (string.IsNullOrWhiteSpace(attrib?.DbKey))
            {
                if (TryGetMemberValue(configurationHolder ?? this, member, out attrib, out valueString))
                {
                    // The local key used here is the member name, while SaveMember writes under
                    // attrib.GetLocalKey(member).
                    SetSetting(member.Name, valueString);
                    SaveLocalSettings();
                }
            }
            else if (BusinessDomain.IsDatabaseConnected)
            {
                // SaveMember still skips a ConfigurationBase holder's member unless its name is in
                // DirtyProperties.
                SaveMember(configurationHolder ?? this, member, saveConfigToDb: true, cache: null, workstation: BusinessDomain.CurrentWorkstation);
            }
        }

        /// <summary>
        /// Rereads one database-backed member from its single row and assigns it, using the same
        /// fallback to custom default and DefaultValue as the full load; nothing happens when
        /// disconnected or when the member has no DbKey.
        /// </summary>
        public void ReloadDatabaseSetting<T>(System.Linq.Expressions.Expression<Func<T>> prop, object configurationHolder = null)
        {
            if (!BusinessDomain.IsDatabaseConnected) return;
            MemberInfo member = ((System.Linq.Expressions.MemberExpression)prop.Body).Member;
            ConfigurationMemberAttribute attrib = member.GetCustomAttributes(true).OfType<ConfigurationMemberAttribute>().FirstOrDefault();
            if (string.IsNullOrWhiteSpace(attrib?.DbKey)) return;

            Type type;
            switch (member.MemberType)
            {
                case MemberTypes.Field:
                    type = ((FieldInfo)member).FieldType;
                    break;
                case MemberTypes.Property:
                    PropertyInfo property = (PropertyInfo)member;
                    if (!property.CanWrite) return;
                    type = property.PropertyType;
                    break;
                default:
                    return;
            }

            if (configurationHolder == null) configurationHolder = this;
            // Per-workstation members read the current workstation's row; others read the global
            // row with workstation id null.
            string value = ConfigEntry.GetByName(attrib.DbKey,
                                                 -1,
                                                 (attrib.PerWorkstation ? (long?)BusinessDomain.CurrentWorkstation.Id : null))?.Value;
            string localKey = attrib.GetLocalKey(member);
            if (value == null)
            {
                if (!customDefaults.TryGetValue(localKey, out value))
                {
                    value = attrib.DefaultValue;
                }

                attrib = null; // don't decrypt the default value
            }

            try
            {
                SetMember(configurationHolder, member, type, value, attrib);
            }
            catch (Exception)
            {
                if (!customDefaults.TryGetValue(localKey, out value))
                {
                    if (attrib != null)
                    {
                        value = attrib.DefaultValue;
                    }
                }

                SetMember(configurationHolder, member, type, value, null);
            }
        }

        /// <summary>
        /// Finds a member by name and returns the serialized value.
        /// </summary>
        /// <param name="name">Name of the property or field to retrieve the value of.</param>
        /// <returns>If found and serializable, it will return the value as a string. Otherwise returns null.</returns>
        public string GetConfigurationValue(string name)
        {
            // Returns the first matching public field or property that has the attribute; an
            // encrypted member yields its encrypted text, as SerializeValue produces it.
            foreach (MemberInfo member in GetType().GetMember(name, MemberTypes.Field | MemberTypes.Property, BindingFlags.Instance | BindingFlags.Public))
            {
                string valueString;
                ConfigurationMemberAttribute attrib;
                if (TryGetMemberValue(this, member, out attrib, out valueString))
                {
                    return valueString;
                }
            }

            return null;
        }

        /// <summary>
        /// Reads a current-workstation row and converts it to T; when no row exists, a matching
        /// local setting is moved into the database and removed from the local store.
        /// </summary>
        public bool TryGetWorkstationSetting<T>(string key, out T value)
        {
            value = default(T);
            ConfigEntry entry = ConfigEntry.GetByName(key,
                                                      -1,
                                                      BusinessDomain.CurrentWorkstation.Id);
            if (entry != null)
            {
                try
                {
                    // Values are converted with the invariant culture, as SerializeValue writes them.
                    value = (T)Convert.ChangeType(entry.Value, typeof(T), CultureInfo.InvariantCulture);
                    return true;
                }
                catch (Exception)
                {
                    // A row that exists but cannot be converted returns false and does not fall
                    // back to the local setting.
                    return false;
                }
            }
            else if (TryGetLocalSetting(key, out value))
            {
                // Migration order: the database row is written before the local key is removed and
                // the local store is saved.
                SaveWorkstationSetting(key, value);
                RemoveLocalSetting(key);
                SaveLocalSettings();
                return true;
            }

            return false;
        }

        public static void SaveWorkstationSetting(string key, object value)
        {
            string valueString = SerializeValue(new ConfigurationMemberAttribute(string.Empty), value);
            ConfigEntry.SaveValue(key,
                                  valueString,
                                  -1,
                                  BusinessDomain.CurrentWorkstation.Id,
                                  null);
        }

        /// <summary>
        /// Reads a raw string from the subclass store and converts it with the invariant culture; a
        /// missing key or failed conversion returns false with value left at default(T).
        /// </summary>
        public bool TryGetLocalSetting<T>(string key, out T value)
        {
            string stored;
            value = default(T);
            if (!TryGetSetting(key, out stored))
            {
                return false;
            }

            try
            {
                value = (T)Convert.ChangeType(stored, typeof(T), CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Updates only the in-memory local store under the member name; nothing is persisted until
        /// SaveLocalSettings runs, for example through Save.
        /// </summary>
        public void SetLocalSetting<T>(System.Linq.Expressions.Expression<Func<T>> prop, object configurationHolder = null)
        {
            MemberInfo member = ((System.Linq.Expressions.MemberExpression)prop.Body).Member;
            ConfigurationMemberAttribute attrib;
            string valueString;
            if (TryGetMemberValue(configurationHolder ?? this, member, out attrib, out valueString))
            {
                SetSetting(member.Name, valueString);
            }
        }

        public void SetLocalSetting(string key, object value)
        {
            string valueString = SerializeValue(new ConfigurationMemberAttribute(string.Empty), value);
            SetSetting(key, valueString);
        }

        /// <summary>
        /// User rows are looked up by the logged-in user's id with no workstation.
        /// </summary>
        public static bool TryGetUserSetting<T>(string key, out T value)
        {
            value = default(T);
            ConfigEntry entry = ConfigEntry.GetByName(key,
                                                      BusinessDomain.LoggedInUser.Id,
                                                      null);
            if (entry == null) return false;
            try
            {
                value = (T)Convert.ChangeType(entry.Value, typeof(T), CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Creates the row for the logged-in user when none exists and skips the commit when the
        /// serialized value is unchanged.
        /// </summary>
        public static void SetUserSetting(string key, object value)
        {
            string valueString = SerializeValue(new ConfigurationMemberAttribute(string.Empty), value);
            ConfigEntry entry = ConfigEntry.GetByName(key,
                                                      BusinessDomain.LoggedInUser.Id,
                                                      null)
                                ?? new ConfigEntry { Key = key, UserId = BusinessDomain.LoggedInUser.Id };
            if (entry.Value == valueString) return; // no need to save the value

            entry.Value = valueString;
            entry.CommitChanges();
        }

        /// <summary>
        /// Returns false when the member has no attribute, is an unreadable property or is neither
        /// field nor property; otherwise serializes its current value, encrypted when the attribute
        /// asks.
        /// </summary>
        private bool TryGetMemberValue(object configHolder, MemberInfo member, out ConfigurationMemberAttribute attrib, out string valueString)
        {
            valueString = null;
            attrib = member.GetCustomAttributes(true).OfType<ConfigurationMemberAttribute>().FirstOrDefault();
            if (attrib == null) return false;

            object rawValue;
            switch (member.MemberType)
            {
                case MemberTypes.Field:
                    rawValue = ((FieldInfo)member).GetValue(configHolder);
                    break;
                case MemberTypes.Property:
                    PropertyInfo property = (PropertyInfo)member;
                    if (!property.CanRead) return false;
                    rawValue = property.GetValue(configHolder, null);
                    break;
                default:
                    return false;
            }

            valueString = SerializeValue(attrib, rawValue);
            return true;
        }

        /// <summary>
        /// Turns a value into the string form SetMember parses: null becomes empty, dates use the
        /// round-trip "o" format and numbers use the invariant culture, so "1.5" reads back the
        /// same under any locale.
        /// </summary>
        private static string SerializeValue(ConfigurationMemberAttribute attrib, object value)
        {
            string text;
            if (value == null)
            {
                text = string.Empty;
            }
            else if (value is DateTime)
            {
                text = ((DateTime)value).ToString("o");
            }
            else if (value is double)
            {
                text = ((double)value).ToString(CultureInfo.InvariantCulture);
            }
            else if (value is int)
            {
                text = ((int)value).ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                // Decimal, float and long are written with the invariant culture, as SetMember
                // reads them back.
                text = Convert.ToString(value, CultureInfo.InvariantCulture);
            }

            if (!attrib.Encrypted) return text;

            // The key file is chosen as SetMember chooses it: on non-Windows platforms UnixKeyFile
            // when it is set, otherwise KeyFile.
            string keyFile = (PlatformHelper.Platform == PlatformTypes.Windows ? attrib.KeyFile : (string.IsNullOrWhiteSpace(attrib.UnixKeyFile) ? attrib.KeyFile : attrib.UnixKeyFile));
            string encrypted;
            if (string.IsNullOrEmpty(keyFile))
            {
                encrypted = Encryption.EncryptString(text);
            }
            else
            {
                try
                {
                    encrypted = Encryption.EncryptString(text, keyFile);
                }
                catch (Exception ex)
                {
                    // As in SetMember, a key-file failure is logged and the value is encrypted
                    // without the key file.
                    ErrorHandling.LogException(ex, null, ErrorSeverity.Error);
                    encrypted = Encryption.EncryptString(text);
                }
            }
            return encrypted;
        }

        /// <summary>
        /// Writes one dirty member either to the local store or, when allowed, to its database row,
        /// then clears its dirty flag unless it is a database member saved locally.
        /// </summary>
        protected virtual void SaveMember(object configHolder, MemberInfo member, bool saveConfigToDb, List<ConfigEntry> cache, Workstation workstation)
        {
            ConfigurationBase config = configHolder as ConfigurationBase;
            // Holders not derived from ConfigurationBase have no dirty set, so every attributed
            // member of theirs is written.
            if (config != null && !config.DirtyProperties.Contains(member.Name))
            {
                return;
            }

            string valueString;
            ConfigurationMemberAttribute attrib;
            if (TryGetMemberValue(configHolder, member, out attrib, out valueString))
            {
                // Members marked Obsolete are never written, but their dirty flag is still cleared
                // below.
                bool isObsolete = member.GetCustomAttributes(true).OfType<ObsoleteAttribute>().Any();
                if (!isObsolete)
                {
                    if (string.IsNullOrEmpty(attrib.DbKey))
                    {
                        SetSetting(attrib.GetLocalKey(member), valueString);
                    }
                    else if (saveConfigToDb)
                    {
                        // skip when no workstation was specified
                        if (!attrib.PerWorkstation || workstation.IsSaved)
                        {
                            ConfigEntry.SaveValue(attrib.DbKey,
                                                  valueString,
                                                  -1,
                                                  (attrib.PerWorkstation ? (long?)workstation.Id : null),
                                                  cache);
                        }
                    }
                }

                // A DbKey member that was not written because saveConfigToDb is false stays dirty,
                // so a later save to the database writes it.
                if (isObsolete || saveConfigToDb || string.IsNullOrEmpty(attrib.DbKey))
                    config?.DirtyProperties.Remove(member.Name);
            }
        }

        /// <summary>
        /// Raised by DatabaseLoad after every holder has been loaded; handlers run on the calling
        /// thread after the lock has been released.
        /// </summary>
        public void OnDatabaseConfigurationLoaded()
        {
            DatabaseConfigurationLoaded?.Invoke(this, EventArgs.Empty);
        }
    }
}
