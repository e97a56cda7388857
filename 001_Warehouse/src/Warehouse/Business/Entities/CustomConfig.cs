using System.Collections.Generic;
using System.IO;
using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Warehouse.Data;

using System.Threading;

namespace Warehouse.Business.Entities
{
	public partial class CustomConfig
	{
		// hidden members
		long _deleted_Id;
		string _deleted_Category;
		string _deleted_Profile;
		string _deleted_Key;
		string _deleted_SubKey;
		string _deleted_Format;
		long? _deleted_UserId;
		long? _deleted_WorkstationId;
		byte[] _deleted_Data;
		static DateTime _deleted_LastRefreshRequest;
		public static DateTime LastRefreshRequest
		{
			get { return _deleted_LastRefreshRequest;}
			set { _deleted_LastRefreshRequest = value;}
		}

		// constructors

		static CustomConfig()
		{
			LastRefreshRequest = DateTime.MinValue;
		}

		public CustomConfig()
		{
		}

		// properties
		[DbColumnAttribute(DataField.mwcfg_ConfigId)]
		public long Id
		{
			get { return _deleted_Id; }
			set { _deleted_Id = value; }
		}

		[DbColumnAttribute(DataField.mwcfg_Category, 45)]
		public string Category
		{
			get { return _deleted_Category; }
			set { _deleted_Category = value; }
		}

		[DbColumnAttribute(DataField.mwcfg_Profile, 45)]
		public string Profile
		{
			get { return _deleted_Profile; }
			set { _deleted_Profile = value; }
		}

		[DbColumnAttribute(DataField.mwcfg_Key, 45)]
		public string Key
		{
			get { return _deleted_Key; }
			set { _deleted_Key = value; }
		}

		[DbColumnAttribute(DataField.mwcfg_SubKey, 255)]
		public string SubKey
		{
			get { return _deleted_SubKey; }
			set { _deleted_SubKey = value; }
		}

		[DbColumnAttribute(DataField.mwcfg_Format, 45)]
		public string Format
		{
			get { return _deleted_Format; }
			set { _deleted_Format = value; }
		}

		[DbColumnAttribute(DataField.mwcfg_UserId)]
		public long? UserId
		{
			get { return _deleted_UserId; }
			set { _deleted_UserId = value; }
		}

		[DbColumnAttribute(DataField.mwcfg_WorkstationId)]
		public long? WorkstationId
		{
			get { return _deleted_WorkstationId; }
			set { _deleted_WorkstationId = value; }
		}

		[DbColumnAttribute(DataField.mwcfg_Data)]
		public byte[] Data
		{
			get { return _deleted_Data; }
			set { _deleted_Data = value; }
		}

		// public methods

		public void CommitChanges()
		{
			BusinessDomain.DataAccessProvider.AddUpdateCustomConfigRaw(this);
		}

		public T GetJsonData<T>(EventHandler<Newtonsoft.Json.Serialization.ErrorEventArgs> onError = null,
			IList<JsonConverter> converters = null)
		{
			// Any exception other than a deserialization failure, including the rethrow from the
			// decoding step, ends up as a DbConnectionLostException.
			try
			{
				string s;

				try
				{
					s = Encoding.UTF8.GetString(Data);
				}
				catch (Exception ex)
				{
					throw new Exception("/ConfInfo: " + BitConverter.ToString(Data), ex);
				}

				try
				{
					// TypeNameHandling.Auto must match the setting used in SetJsonData and the
					// static CommitChanges. Otherwise the $type hints written for derived types
					// are not honoured when reading back.
					return JsonConvert.DeserializeObject<T>(s,
						new JsonSerializerSettings
						{
							TypeNameHandling = TypeNameHandling.Auto,
							Error = onError,
							Converters = converters
						}
					);
				}
				catch (Exception ex)
				{
					// Malformed JSON is logged and gives default(T) instead of throwing, so
					// callers must handle null.
					ErrorHandling.LogException(new Exception("/ConfInfo: " + s, ex), null, ErrorSeverity.Error);
					return default(T);
				}
			}
			catch (Exception ex)
			{
				// most likely caused by server issues
				ErrorHandling.LogException(ex, null, ErrorSeverity.FatalError);
				throw new DbConnectionLostException(ex);
			}
		}

		public void SetJsonData(object value)
		{
			string json = JsonConvert.SerializeObject(value,
				new JsonSerializerSettings
				{
					TypeNameHandling = TypeNameHandling.Auto,
				}
			);

			this.Data = Encoding.UTF8.GetBytes(json);
		}

		public string GetStringData()
		{
			if (Data == null)
				return string.Empty;

			return Encoding.UTF8.GetString(Data);
		}

		public void SetStringData(string data)
		{
			this.Data = Encoding.UTF8.GetBytes(data);
		}

		public XDocument GetXmlData()
		{
			return XDocument.Parse(Encoding.UTF8.GetString(Data));
		}

		// public static methods
		public static void CommitChanges<T>(T[] configs, string category, string profile,
			string key = null, long? userId = null, long? workstationId = null)
			where T : XmlEntityBase<T>
		{
			string json = JsonConvert.SerializeObject(configs,
				new JsonSerializerSettings
				{
					TypeNameHandling = TypeNameHandling.Auto,
				}
			);
			byte[] buffer = Encoding.UTF8.GetBytes(json);
			BusinessDomain.DataAccessProvider.AddUpdateCustomConfig(
				category, profile, key, userId, workstationId, buffer);
		}

		/// <summary>
		/// Delete custom config
		/// </summary>
		public static void Delete(string category, string profile, string key = null, long? userId = null, long? workstationId = null)
		{
			ErrorHandling.LogError(
				"Custom config deleted: category=" + (category ?? "<null>") +
				",profile=" + (profile ?? "<null>") +
				",key=" + (key ?? "<null>") +
				",userId=" + (userId?.ToString() ?? "<null>") +
				",workstationId=" + (workstationId?.ToString() ?? "<null>")
				, ErrorSeverity.Warning);

			BusinessDomain.DataAccessProvider.DeleteCustomConfig(category, profile, key, userId, workstationId);
		}

		/// <summary>
		/// Delete custom config
		/// </summary>
		public static void Delete(long id)
		{
			ErrorHandling.LogError(
				$"Custom config deleted: id={id}"
				, ErrorSeverity.Warning);

			BusinessDomain.DataAccessProvider.DeleteCustomConfig(id);
		}

		/// <summary>
		/// returns a list of matching custom configs. Empty list if nothing found.
		/// </summary>
		public static List<CustomConfig> Get(string category, string profile, string key, string subKey,
			long? userId, long? workstationId, bool allowMultiple)
		{
			var result = BusinessDomain.DataAccessProvider.GetCustomConfig<CustomConfig>(
				category, profile, key, subKey, userId, workstationId);

			if (result.Count == 0)
				return new List<CustomConfig>();

			if (result.Count > 1 && !allowMultiple)
			{
				// Keeps the row with the largest Data (null counts as 0) and deletes the rest from
				// the database for good. With lengths 10, 40 and 0, the 40-byte row is kept and
				// the other two are deleted.
				result = result.OrderByDescending(c => c.Data?.Length ?? 0).ToList();

				var ok = result[0];

				// Walks backwards so RemoveAt never shifts an index still to be visited. Stopping
				// at i > 0 spares the kept row at index 0.
				for (int i = result.Count - 1; i > 0; i--)
				{
					var r = result[i];

					ErrorHandling.LogError(
						"WC deleted: category="+(category ?? "<null>")+
						",profile="+(profile ?? "<null>")+
						",key="+(key ?? "<null>")+
						",subKey="+(subKey ?? "<null>")+
						",userId=" + (userId?.ToString() ?? "<null>") +
						",workstationId=" + (workstationId?.ToString() ?? "<null>") +
						",deleting id=" + r.Id+
						",category=" + (r.Category ?? "<null>") +
						",profile=" + (r.Profile ?? "<null>") +
						",key=" + (r.Key ?? "<null>") +
						",subKey=" + (r.SubKey ?? "<null>") +
						",userId=" + (r.UserId?.ToString() ?? "<null>") +
						",workstationId=" + (r.WorkstationId?.ToString() ?? "<null>") +
						",length=" + (r.Data?.Length.ToString() ?? "<null>") +
						",keeping id=" + ok.Id +
						",category=" + (ok.Category ?? "<null>") +
						",profile=" + (ok.Profile ?? "<null>") +
						",key=" + (ok.Key ?? "<null>") +
						",subKey=" + (ok.SubKey ?? "<null>") +
						",userId=" + (ok.UserId?.ToString() ?? "<null>") +
						",workstationId=" + (ok.WorkstationId?.ToString() ?? "<null>") +
						",length=" + (ok.Data?.Length.ToString() ?? "<null>")
						, ErrorSeverity.Warning);

					Delete(r.Id);
					result.RemoveAt(i);
				}
			}

			return result;
		}

		/// <summary>
		/// fetch a single entity, if any values are null they count as a wildcard
		/// </summary>
		public static T[] Get<T>(string category, string profile, string key, long? userId, long? workstationId, bool allowMultiple)
			where T : XmlEntityBase<T>
		{
			// Passes an empty sub key rather than null.
			var configs = Get(category, profile, key, string.Empty, userId, workstationId, allowMultiple);

			if (configs.Count == 0)
				return new T[0];

			return configs[0].GetJsonData<T[]>
			(
				onError: (ss, ee) =>
				{
					if (ee.CurrentObject is ColorSetting && ee.ErrorContext.Error.Message.StartsWith("DisplayColor"))
						ee.ErrorContext.Handled = true;
				},
				converters: new List<JsonConverter> {
					new DbFieldByNameJsonReader(),
					new ColorSettingJsonConverter()
				}
			) ?? new T[0];
		}

		/// <summary>
		/// returns an existing config or new if not found
		/// </summary>
		public static CustomConfig GetOrNew(string category, string profile, string key, string subKey,
			long? userId, long? workstationId, string format, bool allowMultiple)
		{
			var result = CollectionHelpers.FirstItemOrDefault(Get(category, profile, key, subKey, userId, workstationId, allowMultiple));
			
			// The new instance is not stored. Its Id stays 0 and Data stays null until
			// CommitChanges is called.
			if(result == null)
			{
				result = new CustomConfig();
				result.Category = category;
				result.Profile = profile;
				result.Key = key;
				result.SubKey = subKey;
				result.UserId = userId;
				result.WorkstationId = workstationId;
				result.Format = format;
			}

			return result;
		}

		public static string[] GetAllProfiles(string category)
		{
			return BusinessDomain.DataAccessProvider.GetAllCustomConfigProfiles(category);
		}

		public static DateTime GetLastRefreshRequest(string category)
		{
			DateTime result;

			if (!_refreshReq.TryGetValue(category, out result))
			{
				result = DateTime.MinValue;
			}

			// Returns the later of the global request time and the per-category one. A category
			// never enqueued falls back to DateTime.MinValue, unless the global value is later.
			if (LastRefreshRequest > result)
				return LastRefreshRequest;

			return result;
		}

		public static void EnqueueRefreshRequest(string category)
		{
			// Stamped with local time, so values are compared with other DateTime.Now readings.
			_refreshReq[category] = DateTime.Now;
		}

		static readonly Dictionary<string, DateTime> _refreshReq = new Dictionary<string, DateTime>();

	}

	public class DataCachingContext : IDisposable
	{
		private static DataCachingContext _contextNoThreading = null;
		private static bool _cachePerThread = false;
		private readonly Dictionary<Type, object> _cache = new Dictionary<Type, object>();
		private readonly Dictionary<string, object> _objectCache = new Dictionary<string, object>();
		private static readonly Dictionary<int, DataCachingContext> ContextPerThread = new Dictionary<int, DataCachingContext>();

		/// <summary>
		/// Registers itself for the current thread even when CachePerThread is off. This replaces
		/// any context already registered for that thread.
		/// </summary>
		public DataCachingContext()
		{
			int id = Thread.CurrentThread.ManagedThreadId;

			lock (ContextPerThread)
			{
				ContextPerThread[id] = this;
			}
		}

		public static DataCachingContext Current
		{
			get
			{
				if(!_cachePerThread)
					return _contextNoThreading ?? (_contextNoThreading = new DataCachingContext());

				lock (ContextPerThread)
				{
					if(ContextPerThread.TryGetValue(Thread.CurrentThread.ManagedThreadId, out DataCachingContext result))
						return result;

					// The constructor has already registered the new context for this thread, so
					// later reads on the same thread return it.
					return new DataCachingContext();
				}
			}
			set
			{
				if (!_cachePerThread)
				{
					_contextNoThreading = value;
					return;
				}

				lock (ContextPerThread)
				{
					ContextPerThread[Thread.CurrentThread.ManagedThreadId] = value;
				}
			}
		}

		public static bool CachePerThread
		{
			get { return _cachePerThread; }
			set { _cachePerThread = value; }
		}

		/// <summary>
		/// Collections are keyed by TVal alone. Asking for the same TVal with a different TKey
		/// makes the cast throw InvalidCastException.
		/// </summary>
		public Dictionary<TKey, CacheEntry<TVal>> GetCollection<TKey, TVal>()
			where TVal : class, new()
		{
			lock (_cache)
			{
				if (_cache.TryGetValue(typeof(TVal), out object result))
					return (Dictionary<TKey, CacheEntry<TVal>>)result;

				var newResult = new Dictionary<TKey, CacheEntry<TVal>>();
				_cache[typeof(TVal)] = newResult;
				return newResult;
			}
		}

		public T GetObject<T>(string key) where T : class
		{
			object value;
			lock (_objectCache)
			{
				if (!_objectCache.TryGetValue(key, out value))
					return null;
			}
				
			// The cast happens outside the lock. A stored value of another type throws
			// InvalidCastException; a missing key returns null.
			return (T)value;
		}

		public T SetObject<T>(string key, T value)
		{
			lock (_objectCache)
			{
				_objectCache[key] = value;
			}
			return value;
		}

		public CacheRefreshChecker GetCacheRefreshChecker(string objectKey)
		{
			// The prefix keeps refresh checkers apart from other object-cache keys.
			var fullKey = "//CRC//" + objectKey;

			// Holding the lock across the lookup and the insert means two threads cannot create
			// separate checkers for one key. Monitor locks are re-entrant, so the nested locks in
			// GetObject and SetObject do not block.
			lock (_objectCache)
			{
				var result = GetObject<CacheRefreshChecker>(fullKey);
				if(result == null)
				{
					result = new CacheRefreshChecker(objectKey);
					SetObject<CacheRefreshChecker>(fullKey, result);
				}
				return result;
			}
		}

		public void Dispose()
		{
			int id = Thread.CurrentThread.ManagedThreadId;

			lock (ContextPerThread)
			{
				// Removes whatever context is registered for the calling thread, not necessarily
				// this instance. The non-threaded shared context is left unchanged.
				ContextPerThread.Remove(id);
			}
		}
	}
}
