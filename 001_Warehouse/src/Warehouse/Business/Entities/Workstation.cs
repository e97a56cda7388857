/*
 * Manages workstation records: it saves, looks up, validates and deletes them through
 * BusinessDomain.DataAccessProvider, and mirrors each result into a shared static cache. It also
 * remembers which workstation is current for each database. It does this with a local setting
 * whose key is built from the data provider's connection details plus the database name, and it
 * moves entries from an older key format to the current one. It can match workstations to this
 * machine by the physical addresses of its network interfaces. CommitChanges, SetAsCurrent and
 * AssignCurrentNetworkInterfaces change state; AssignCurrentNetworkInterfaces leaves this
 * instance's Nics unsaved until CommitChanges is called.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Warehouse.Business.Entities
{
	public partial class Workstation: ICacheableEntity<Workstation>, IPersistableEntity<Workstation>
	{
		private const string singleColon = ":";

		public Workstation()
		{

		}

		private static readonly CacheEntityCollection<Workstation> cache = new CacheEntityCollection<Workstation>();

		[DbColumn(933)]
        public long Id { get; set; } = -1;
		[DbColumn(934, 255)]
		public string Code { get; set; } = string.Empty;
		[DbColumn(935, 255)]
		public string Name { get; set; } = string.Empty;
		[DbColumn(936, 1000)]
		public string Nics { get; set; } = string.Empty;
		[DbColumn(937)]
		public long GroupId { get; set; } = 1;

		/// <summary>
		/// Raw stored flag: -1 means deleted, 0 means not deleted, and any other value read through
		/// DeletedDb also reads as not deleted.
		/// </summary>
		private int _deleted;
		public bool Deleted { get => _deleted == -1; set => _deleted = value ? -1 : 0; }
		[DbColumn(938)]
		public int DeletedDb { get => _deleted; set => _deleted = value; }

		/// <summary>
		/// Requires a positive Id, so an unsaved instance (Id -1) is never current even if the
		/// current workstation also has Id -1.
		/// </summary>
		public bool IsCurrent { get => Id > 0 && Id == BusinessDomain.CurrentWorkstation.Id; }

		public bool IsSaved { get => Id > 0; }

		public static CacheEntityCollection<Workstation> Cache { get => cache; }

		public Workstation CommitChanges()
		{
			//AutoGenerate Code if no code defined 
			if (BusinessDomain.AppConfiguration.AutoGenerateWorkstationCodes && string.IsNullOrWhiteSpace(Code))
			{
				AutoGenerateCode();
			}

			// Taken before the save call, so the log entry says "Added" or "Updated" according to
			// the Id the instance had beforehand.
			bool savingNew = Id < 0;
			BusinessDomain.DataAccessProvider.AddUpdateWorkstation(this);
			ApplicationLogEntry.AddNew(savingNew
				? string.Format(Translator.GetString("Workstation {0} Added."), Name)
				: string.Format(Translator.GetString("Workstation {0} Updated."), Name));

			// The caller gets back whatever the cache's Set returns, not necessarily this
			// instance.
			return cache.Set(this);
		}

		public void SetAsCurrent()
		{
			Android.Business.AndroidConfigurationHolder appConfig = Warehouse.Business.BusinessDomain.AppConfiguration;
			// The key is the connection-specific prefix followed by the database name, so each
			// server, user and database combination keeps its own current workstation.
			appConfig.SetLocalSetting(
				GetLocalSettingsEntryPrefixForWorkstation()
				+ appConfig.DbDatabase,
				Id.ToString(CultureInfo.InvariantCulture));
			appConfig.SaveLocalSettings();

			// update static member
			BusinessDomain.CurrentWorkstation = this;
		}

		public static Workstation GetCurrent()
		{
			Android.Business.AndroidConfigurationHolder appConfig = BusinessDomain.AppConfiguration;
			// The current key format is tried first. If it exists but the cache has no matching
			// id, null is returned without looking at the legacy key.
			if (appConfig.TryGetLocalSetting(GetLocalSettingsEntryPrefixForWorkstation() + appConfig.DbDatabase, out long id))
			{
				return cache.GetById(id);
			}
			else if (appConfig.TryGetLocalSetting(GetLegacyLocalSettingsEntryPrefixForWorkstation() + appConfig.DbDatabase, out id))
			{
				Workstation result = cache.GetById(id);
				// The legacy key is migrated only when it resolves to a cached workstation;
				// otherwise it is left as is and null is returned.
				if (result != null)
				{
					// convert the Legacy identification to the current one
					appConfig.RemoveLocalSetting(GetLegacyLocalSettingsEntryPrefixForWorkstation() + appConfig.DbDatabase);
					appConfig.SetLocalSetting(GetLocalSettingsEntryPrefixForWorkstation() + appConfig.DbDatabase, id.ToString(CultureInfo.InvariantCulture));
					appConfig.SaveLocalSettings();
				}

				return result;
			}
			else
			{
				return null;
			}
		}

		public static void ResetCurrent()
		{
			Android.Business.AndroidConfigurationHolder appConfig = BusinessDomain.AppConfiguration;
			appConfig.RemoveLocalSetting(GetLocalSettingsEntryPrefixForWorkstation() + appConfig.DbDatabase);
			appConfig.SaveLocalSettings();
		}

		public static void CleanupUnusedSettings(string[] allDatabases)
		{
			Android.Business.AndroidConfigurationHolder appConfig = BusinessDomain.AppConfiguration;

			// Database names still in use; settings for any other database are removed.
			HashSet<string> usedDatabases = new HashSet<string>(allDatabases);

			string prefix = GetLegacyLocalSettingsEntryPrefixForWorkstation();
			foreach (var entry in appConfig.GetAllLocalSettingsWithPrefix(prefix))
			{
				string database = entry.Key.Substring(prefix.Length);
				// Keys in the current format also start with the non-server legacy prefix
				// "CurrentWorkstation:". Their remainder, such as "T:S::U:db", contains colons, so
				// this check skips them here. They are handled in the second pass.
				if (!database.Contains(singleColon))
				{
					if (!usedDatabases.Contains(database))
					{
						appConfig.RemoveLocalSetting(entry.Key);
					}
				}
			}

			prefix = GetLocalSettingsEntryPrefixForWorkstation();
			foreach (var entry in appConfig.GetAllLocalSettingsWithPrefix(prefix))
			{
				string database = entry.Key.Substring(prefix.Length);
				if (!database.Contains(singleColon))
				{
					if (!usedDatabases.Contains(database))
					{
						appConfig.RemoveLocalSetting(entry.Key);
					}
				}
			}

			appConfig.SaveLocalSettings();
		}

		private static string GetLegacyLocalSettingsEntryPrefixForWorkstation()
		{
			DataProvider dp = Warehouse.Business.BusinessDomain.DataAccessProvider;
			// Without a server the prefix is "CurrentWorkstation:". With server S it is
			// "CurrentWorkstation:S:".
			if (!dp.UsesServer)
				return "CurrentWorkstation:";
			else
				return "CurrentWorkstation:" + dp.Server + singleColon;
		}

		/// <summary>
		/// Builds the key prefix under which the current workstation is stored in the local settings.
		/// </summary>
		/// <returns></returns>
		private static string GetLocalSettingsEntryPrefixForWorkstation()
		{
			DataProvider dp = Warehouse.Business.BusinessDomain.DataAccessProvider;
			// The separators are appended even when a part is omitted, so the positions stay
			// fixed. For example, type T, server S, no port and user U give
			// "CurrentWorkstation:T:S::U:".
			StringBuilder key = new StringBuilder("CurrentWorkstation:");
			key.Append(dp.TypeName);
			key.Append(':');
			if (dp.UsesServer)
				key.Append(dp.Server);
			key.Append(':');
			if (dp.UsesServerPort)
				key.Append(dp.ServerPort);
			key.Append(':');
			if (dp.UsesUser)
				key.Append(dp.User);
			key.Append(':');
			return key.ToString();
		}

		public void AutoGenerateCode()
		{
			string pattern = BusinessDomain.AppConfiguration.WorkstationCodePattern;
			long nextValue = BusinessDomain.DataAccessProvider.GetMaxCodeValue(
				DbTable.Workstations,
				pattern);
			// A negative result leaves Code unchanged. For example, a maximum of 41 becomes 42,
			// and that value is formatted with the configured pattern.
			if (nextValue >= 0)
			{
				++nextValue;
				Code = CodeGenerator.GenerateCode(pattern, nextValue);
			}
		}

		public static DeletePermission CanDelete(long workstationId)
		{
			// The current workstation is refused before the data provider is asked at all.
			if (workstationId == BusinessDomain.CurrentWorkstation.Id)
			{
				return DeletePermission.DeletingCurrentNotAllowed;
			}
			else
			{
				return BusinessDomain.DataAccessProvider.CanDeleteWorkstation(workstationId);
			}
		}

		public static void Delete(long workstationId)
		{
			BusinessDomain.DataAccessProvider.DeleteWorkstation(workstationId);
			// Removed from the cache only after the database delete call returns.
			cache.Remove(workstationId);
		}

		public static IManageableListModel<Workstation> GetAll(long? groupId = null)
		{
			return BusinessDomain.DataAccessProvider.GetAllWorkstations<Workstation>(groupId);
		}

		public static Workstation GetById(long workstationId)
		{
			Workstation w = BusinessDomain.DataAccessProvider.GetWorkstationById<Workstation>(workstationId);
			// Each lookup puts what it fetched into the cache before returning it; the second
			// argument to Set is false here.
			cache.Set(w, false);
			return w;
		}

		public static Workstation GetByName(string workstationName)
		{
			Workstation w = BusinessDomain.DataAccessProvider.GetWorkstationByName<Workstation>(workstationName);
			cache.Set(w, false);
			return w;
		}

		public static Workstation GetByCode(string workstationCode)
		{
			Workstation w = BusinessDomain.DataAccessProvider.GetWorkstationByCode<Workstation>(workstationCode);
			cache.Set(w, false);
			return w;
		}

		public static LazyListModel<Workstation> GetByNetworkInterface(string workstationNic)
		{
			return BusinessDomain.DataAccessProvider.GetWorkstationsByNic<Workstation>(workstationNic);
		}

		public static Workstation GetByNetworkInterface()
		{
			try
			{
				// Interfaces without a physical address give an empty string and are dropped. The
				// array is taken inside the try so that enumeration errors are caught too.
				var macs = NetworkInterface.GetAllNetworkInterfaces().Select(nic => nic.GetPhysicalAddress().ToString()).Where(adr => !string.IsNullOrWhiteSpace(adr));

				foreach (var mac in macs.ToArray())
				{
					// Interfaces are tried in the order GetAllNetworkInterfaces returns them, and
					// the first address that matches any workstation wins.
					var workstation = GetByNetworkInterface(mac).FirstOrDefault();
					if (workstation != null)
					{
						return workstation;
					}
				}
			}
			catch (System.Exception)
			{
				// Any failure while reading interfaces or querying workstations is reported as no
				// match.
				return null;
			}

			return null;
		}

		public static KeyValuePair<long, string>[] GetAllFilters()
		{
			// The first entry is the "All" filter with id -1, followed by each workstation's id
			// and name.
			List<KeyValuePair<long, string>> result = new List<KeyValuePair<long, string>>() { new KeyValuePair<long, string>(-1, Translator.GetString("All")) };

			result.AddRange(GetAll().Select(w => new KeyValuePair<long, string>(w.Id, w.Name)));

			return result.ToArray();
		}

		public void AssignCurrentNetworkInterfaces()
		{
			try
			{
				var nics = NetworkInterface.GetAllNetworkInterfaces().Select(nic => nic.GetPhysicalAddress().ToString()).Where(adr => !string.IsNullOrWhiteSpace(adr)).ToArray();

				// Nics is a comma-separated list of addresses; empty segments are ignored.
				List<string> ownNics = string.IsNullOrWhiteSpace(Nics) ? new List<string>() : Nics.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();

				foreach (var nic in nics)
				{
					// Each local address is added once. For example, Nics "A,B" with local
					// addresses B and C becomes "A,B,C".
					if(!ownNics.Contains(nic))
					{
						ownNics.Add(nic);
					}
					// remove the current nics from all other workstations
					Workstation[] otherWorkstations = GetByNetworkInterface(nic).ToArray();
					foreach( var workstation in otherWorkstations)
					{
						if(workstation.Id != Id)
						{
							List<string> otherNics = string.IsNullOrWhiteSpace(workstation.Nics) ? new List<string>() : workstation.Nics.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();

							// Every local address is removed from the other workstation, not just
							// the one being matched. For example, "C,D" becomes "D", and it is
							// committed right away.
							otherNics.RemoveAll(r => nics.Any(n => n == r));

							workstation.Nics = String.Join(",", otherNics);

							workstation.CommitChanges();
						}
					}
				}

				// Only this instance's field is updated here; the caller has to commit it. If an
				// exception occurs before this point, Nics stays unchanged, while other
				// workstations already committed keep their changes.
				Nics = String.Join(",", ownNics);
				
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Each problem is reported through callback. A false return from the callback stops
		/// validation and returns false, while true continues to the next check.
		/// </summary>
		/// <summary>Validate without a state object (as the app calls it).</summary>
		public bool Validate(ValidateCallback callback)
		{
			// Passes a null state object, which is carried into every ValidationErrorArgs.
			return Validate(callback, null);
		}

		public bool Validate(ValidateCallback callback, StateHolder state)
		{
			// Throws ArgumentNullException when no callback is given.
			if (callback == null)
			{
				throw new ArgumentNullException("callback");
			}

			if (string.IsNullOrEmpty(Name))
			{
				if (!callback(new ValidationErrorArgs(Translator.GetString("The workstation must have a name."),
					ErrorSeverity.Error, (int)ErrorCodes.NameEmpty, state, null)))
				{
					return false;
				}
			}

			// The name lookup runs even when the name is empty and that error was already
			// reported.
			Workstation checkWorkstation = GetByName(Name);
			if (checkWorkstation != null && checkWorkstation.Id != Id)
			{
				if (!callback(new ValidationErrorArgs(string.Format(Translator.GetString("There is already a workstation named '{0}'."),
					Name), ErrorSeverity.Warning, (int)ErrorCodes.NameInUse, state, checkWorkstation)))
				{
					return false;
				}
			}

			// Code uniqueness is checked only when a code is set, but the pattern checks below
			// also run on an empty code.
			if (!string.IsNullOrEmpty(Code))
			{
				checkWorkstation = GetByCode(Code);
				if (checkWorkstation != null && checkWorkstation.Id != Id)
				{
						if (!callback(new ValidationErrorArgs(string.Format(Translator.GetString("There is already a workstation with code '{0}'."),
						Code), ErrorSeverity.Warning, (int)ErrorCodes.CodeInUse, state, checkWorkstation)))
					{
						return false;
					}
				}
			}

			if(BusinessDomain.AppConfiguration.ValidateWorkstationCodes)
			{
				// The error pattern is checked before the warning pattern, and a failure of one
				// does not skip the other.
				if(!CodeGenerator.CodeMatchesValidationPattern(Code, BusinessDomain.AppConfiguration.ErrorWorkstationCodePattern))
				{
					if(!callback(new ValidationErrorArgs(
						Translator.GetString("The workstation code from configuration does not match."),
						ErrorSeverity.Error, (int)ErrorCodes.InvalidCode, state, null)))
					{
						return false;
					}
				}
				if(!CodeGenerator.CodeMatchesValidationPattern(Code, BusinessDomain.AppConfiguration.WarnWorkstationCodePattern))
				{
					if(!callback(new ValidationErrorArgs(
						Translator.GetString("The workstation code from configuration does not fit."),
						ErrorSeverity.Warning, (int)ErrorCodes.BadCodeWarning, state, null)))
					{
						return false;
					}
				}
			}

            // Reached only when every earlier callback asked to continue; true means no callback
            // stopped validation.
            if (Deleted && IsCurrent)
            {
                if (!callback(new ValidationErrorArgs(Translator.GetString("You can NOT delete the workstation if it is the current!."),
                    ErrorSeverity.Error, (int)ErrorCodes.DeletingCurrent, state, null)))
                {
                    return false;
                }
            }

            return true;
		}

        /// <summary>
        /// The values are cast to int in ValidationErrorArgs and number from 0 in declaration
        /// order, so reordering them changes the reported codes.
        /// </summary>
        public enum ErrorCodes
        {
            NameEmpty,
            NameInUse,
            CodeInUse,
            InvalidCode,
            BadCodeWarning,
            DeletingCurrent,
        }

		#region IEntityUtils<Workstation> Members

		public Workstation GetEntityById(long entityId)
		{
			return Workstation.GetById(entityId);
		}

		public Workstation GetEntityByCode(string entityCode)
		{
			return Workstation.GetByCode(entityCode);
		}

		public Workstation GetEntityByName(string entityName)
		{
			return Workstation.GetByName(entityName);
		}

		public IEnumerable<Workstation> GetAllEntities()
		{
			return Workstation.GetAll();
		}

		#endregion

		#region ICloneable Members

		public object Clone()
		{
			// Shallow copy: all fields are copied as they stand, which suits this type since its
			// fields are values and strings.
			return this.MemberwiseClone();
		}

		#endregion
	}
}
