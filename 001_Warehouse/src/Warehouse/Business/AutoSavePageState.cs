using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;

namespace Warehouse.Business
{
    /// <summary>
    /// A class representing a "snapshot" of the state of an active page within the application.
    /// </summary>
    public class AutoSavePageState
    {
        /// <summary>
        /// Text last read from or written to the autosave file; SetAllCurrent compares against it
        /// to skip writes that would change nothing.
        /// </summary>
        private static string lastSerialized;
        /// <summary>
        /// Null means not loaded yet; InvalidateCache sets it back to null so the next LoadAll
        /// rereads the file.
        /// </summary>
        private static AutoSavePageState[] cachedStates;

        /// <summary>
        /// TypeNameHandling.All writes the type names, so Operation subclasses come back as their
        /// concrete types.
        /// </summary>
        private static readonly JsonSerializerSettings serializerSettings =
            new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All };

        private static readonly object fileLock = new object();

        public Guid Id { get; set; }

        public string ServerTypeName { get; set; }
        public string Server { get; set; }
        public uint ServerPort { get; set; }
        public string ServerUser { get; set; }
        public string Database { get; set; }

        public long UserId { get; set; }
        public DateTime? Timestamp { get; set; }

        public string ClassName { get; set; }
        public Operation Operation { get; set; }
        public bool OperationIsDirty { get; set; }
        public bool IsReadOnly { get; set; }

        public static object FileLock => fileLock;
        
        /// <summary>
        /// Reads the file once and caches it; a missing file or any read or parse failure (which is
        /// logged) yields an empty array, never null.
        /// </summary>
        private static AutoSavePageState[] LoadAll()
        {
            if (cachedStates == null)
            {
                if (File.Exists(StoragePaths.AutosaveFile))
                {
                    try
                    {
                        lock (FileLock)
                        {
                            // Only the file read is under the lock; parsing happens outside it.
                            lastSerialized = File.ReadAllText(StoragePaths.AutosaveFile);
                        }
                        // A file holding JSON null deserializes to null, which becomes the empty
                        // array below.
                        cachedStates = JsonConvert.DeserializeObject<AutoSavePageState[]>(lastSerialized, serializerSettings);
                        if (cachedStates != null)
                        {
                            foreach (AutoSavePageState state in cachedStates)
                            {
                                if (state.Id == Guid.Empty)
                                {
                                    // NOTE: Repair empty IDs.
                                    state.Id = Guid.NewGuid();
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorHandling.LogException(ex, null, ErrorSeverity.Error);
                    }
                }
                if (cachedStates == null)
                {
                    cachedStates = Array.Empty<AutoSavePageState>();
                }
            }
            return cachedStates;
        }

        /// <summary>
        /// Gets the state information for all active pages for the current data provider and user.
        /// </summary>
        public static AutoSavePageState[] GetAllCurrent()
        {
            var dataProvider = BusinessDomain.DataAccessProvider;
            var loggedInUser = BusinessDomain.LoggedInUser;
            // An incomplete connection (a field the provider uses that is blank, or a port of 0)
            // returns no states, so nothing is matched against it.
            if (dataProvider == null || !loggedInUser.IsSaved
                || (dataProvider.UsesServer && string.IsNullOrWhiteSpace(dataProvider.Server))
                || (dataProvider.UsesServerPort && dataProvider.ServerPort == 0)
                || (dataProvider.UsesUser && string.IsNullOrWhiteSpace(dataProvider.User))
                || (dataProvider.UsesDatabase && string.IsNullOrWhiteSpace(dataProvider.Database))
            )
            {
                // NOTE: No valid data provider or logged in user.
                return Array.Empty<AutoSavePageState>();
            }
            // Each connection field is compared only when the provider uses it, so unused fields
            // never exclude a state.
            var results = LoadAll().Where(state => state.UserId == loggedInUser.Id && state.ServerTypeName == dataProvider.TypeName);
            if (dataProvider.UsesServer)
            {
                results = results.Where(state => state.Server == dataProvider.Server);
            }
            if (dataProvider.UsesServerPort)
            {
                results = results.Where(state => state.ServerPort == dataProvider.ServerPort);
            }
            if (dataProvider.UsesUser)
            {
                results = results.Where(state => state.ServerUser == dataProvider.User);
            }
            if (dataProvider.UsesDatabase)
            {
                results = results.Where(state => state.Database == dataProvider.Database);
            }
            return results.ToArray();
        }

        /// <summary>
        /// Sets the state information for all active pages for the current data provider and user.
        /// </summary>
        public static void SetAllCurrent(params AutoSavePageState[] states)
        {
            var dataProvider = BusinessDomain.DataAccessProvider;
            var user = BusinessDomain.LoggedInUser;
            if (dataProvider == null || !user.IsSaved)
            {
                // NOTE: No valid data provider or logged in user.
                return;
            }
            // The passed states are changed in place to carry the current connection and user, so
            // GetAllCurrent matches them on the next read.
            foreach (var state in states)
            {
                if (dataProvider.UsesServer)
                {
                    state.Server = dataProvider.Server;
                }
                if (dataProvider.UsesServerPort)
                {
                    state.ServerPort = dataProvider.ServerPort;
                }
                if (dataProvider.UsesUser)
                {
                    state.ServerUser = dataProvider.User;
                }
                if (dataProvider.UsesDatabase)
                {
                    state.Database = dataProvider.Database;
                }
                state.UserId = user.Id;
                state.ServerTypeName = dataProvider.TypeName;
            }
            // Timestamps carry over by position, and only when the page at the same index has the
            // same ClassName; otherwise a state keeps its own timestamp or gets now below.
            var filtered = GetAllCurrent();
            for (int index = 0; index < filtered.Length && index < states.Length; index++)
            {
                if (states[index].ClassName == filtered[index].ClassName)
                {
                    states[index].Timestamp = filtered[index].Timestamp;
                }
            }
            var now = DateTime.Now;
            // Except and Union use reference equality, so the current user's old states are
            // replaced by the given ones and all other states are kept. The filter fills in
            // missing timestamps and Ids and drops anything 7 days old or more; a state stamped 8
            // days ago is dropped.
            cachedStates = LoadAll().Except(filtered).Union(states).Where(state =>
                {
                    if (!state.Timestamp.HasValue)
                    {
                        state.Timestamp = now;
                    }
                    if (state.Id == Guid.Empty)
                    {
                        state.Id = Guid.NewGuid();
                    }
                    return state.Timestamp.Value.AddDays(7) > now;
                }).ToArray();
            // Up to five attempts, counting down from 4 to 0.
            for (int attempts = 4; attempts >= 0; attempts--)
            {
                try
                {
                    string serialized = JsonConvert.SerializeObject(cachedStates, serializerSettings);
                    if (serialized == lastSerialized)
                    {
                        break;
                    }
                    lastSerialized = serialized;
                    lock (FileLock)
                    {
                        File.WriteAllText(StoragePaths.AutosaveFile, lastSerialized);
                    }
                    break;
                }
                catch (InvalidOperationException ex)
                {
                    // NOTE: Eat exceptions of this type until the last attempt
                    if (attempts == 0)
                    {
                        ErrorHandling.LogException(ex, null, ErrorSeverity.Error);
                    }
                    continue;
                }
                catch (Exception ex)
                {
                    // Any other exception is logged once and not retried.
                    ErrorHandling.LogException(ex, null, ErrorSeverity.Error);
                }
                break;
            }
        }

        /// <summary>
        /// Forces the next LoadAll to reread the file.
        /// </summary>
        public static void InvalidateCache()
        {
            cachedStates = null;
        }
    }
}
