/*
 * Stores the Android app's settings in the default shared preferences and builds every
 * configuration add-in found at startup. The constructor scans all loaded assemblies for classes
 * that implement IConfigurationAddin and creates each one. Each public instance property marked
 * with ConfigurationMemberAttribute gets its declared default through
 * ConfigurationProvider.SetMember, and the add-in is then registered in Addins under its type. The
 * attributed properties here write through the base class's SetValueConfig or SetClassConfig using
 * a literal key. Reads go through TryGetSetting, and writes and removals build up in one shared
 * editor that only reaches storage when SaveLocalSettings commits it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using Android.Content;
using Android.Net.Wifi;
using Android.Preferences;
using Warehouse.Business;
using Warehouse.Data;

namespace Android.Business
{
	public class AndroidConfigurationHolder : ConfigurationHolderBase
	{
		/// <summary>
		/// Stays null until LoadConfigSettings runs, and every read, edit and prefix-lookup method
		/// dereferences it, so LoadConfigSettings must be called first.
		/// </summary>
		private ISharedPreferences preferences;
		/// <summary>
		/// Created lazily by the first SetSetting or RemoveLocalSetting call and never reset, so
		/// changes made after a commit go into the same editor and wait for the next
		/// SaveLocalSettings.
		/// </summary>
		private ISharedPreferencesEditor editor;
		private long loggedUid;
		private EntityView locationsEntityView;
		private EntityView partnersEntityView;
		private bool navigationDrawerOpenedManually;
		private string rsGeLastDriverName;
		private string rsGeLastDriverId;
		private string rsGeLastVehicleId;
		private string rsGeLastMainWaybill;
		private bool autoReconnectWiFi;
		private bool fullScreen;
		private bool showScanBarcodeInLocations;
		private bool showScanBarcodeInPartners;
		private bool showScanBarcodeInOperations;
		private bool showScanBarcodeInPriceChecker;
		private bool askForQuantityWhenBarcodeIsScannedInOperations;
		private bool navigationDrawerOpenedOnStartup;
		/// <summary>
		/// These two flags are static, so every holder instance shares them for the life of the
		/// process, and none of them is persisted.
		/// </summary>
		private static bool paymentProcessorLicenseLimitationWarningDisplayed;
		private static bool hotelLinkLicenseLimitationWarningDisplayed;
		private readonly Context context;

		public AndroidConfigurationHolder(Context context)
		{
			this.context = context;
			Type addinInterfaceType = typeof(IConfigurationAddin);
			// Matches any class type in any loaded assembly that is assignable to
			// IConfigurationAddin, so Activator.CreateInstance below needs a public parameterless
			// constructor on each match.
			foreach (Type type in from addinType in AppDomain.CurrentDomain.GetAssemblies()
				.SelectMany((assembly) => assembly.GetTypes())
				where addinInterfaceType.IsAssignableFrom(addinType) && addinType.IsClass
				select addinType)
			{
				IConfigurationAddin configurationAddin = (IConfigurationAddin)Activator.CreateInstance(type);
				foreach (System.Reflection.PropertyInfo propertyInfo in type.GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
				{
					// Attributes are searched with inherit set to true, and only the first
					// ConfigurationMemberAttribute is used. Properties without one are left at
					// whatever the add-in's constructor set.
					ConfigurationMemberAttribute configurationMemberAttribute = (from p in propertyInfo.GetCustomAttributes(typeof(ConfigurationMemberAttribute), true).OfType<ConfigurationMemberAttribute>()
						select p).FirstOrDefault<ConfigurationMemberAttribute>();
					if (configurationMemberAttribute != null)
					{
						ConfigurationProvider.SetMember(configurationAddin, propertyInfo, propertyInfo.PropertyType, configurationMemberAttribute.DefaultValue, configurationMemberAttribute);
					}
				}
				// The indexer assigns rather than adds, so a type seen again replaces the earlier
				// instance instead of throwing.
				this.Addins[type] = configurationAddin;
			}
		}
		[ConfigurationMember("-1")]
		public long LoggedUID
		{
			get
			{
				return this.loggedUid;
			}
			set
			{
				this.SetValueConfig<long>(ref this.loggedUid, value, "LoggedUID");
			}
		}
		[ConfigurationMember("0")]
		public EntityView LocationsEntityView
		{
			get
			{
				return this.locationsEntityView;
			}
			set
			{
				this.SetValueConfig<EntityView>(ref this.locationsEntityView, value, "LocationsEntityView");
			}
		}
		[ConfigurationMember("0")]
		public EntityView PartnersEntityView
		{
			get
			{
				return this.partnersEntityView;
			}
			set
			{
				this.SetValueConfig<EntityView>(ref this.partnersEntityView, value, "PartnersEntityView");
			}
		}
		[ConfigurationMember("false")]
		public bool NavigationDrawerOpenedManually
		{
			get
			{
				return this.navigationDrawerOpenedManually;
			}
			set
			{
				// The stored key is "NavigationDrawerOpened", not the property name, so anything
				// that reads this setting by key must use that text.
				this.SetValueConfig<bool>(ref this.navigationDrawerOpenedManually, value, "NavigationDrawerOpened");
			}
		}
		[ConfigurationMember("", DbKey = "RsGeLastDriverName", MigrateToDb = true, PerWorkstation = true)]
		public string RsGeLastDriverName
		{
			get
			{
				return this.rsGeLastDriverName;
			}
			set
			{
				// String settings go through SetClassConfig, while the bool, long and EntityView
				// settings in this class use SetValueConfig.
				this.SetClassConfig<string>(ref this.rsGeLastDriverName, value, "RsGeLastDriverName");
			}
		}
		[ConfigurationMember("", DbKey = "RsGeLastDriverID", MigrateToDb = true, PerWorkstation = true)]
		public string RsGeLastDriverId
		{
			get
			{
				return this.rsGeLastDriverId;
			}
			set
			{
				this.SetClassConfig<string>(ref this.rsGeLastDriverId, value, "RsGeLastDriverID");
			}
		}
		[ConfigurationMember("", DbKey = "RsGeLastVehicleID", MigrateToDb = true, PerWorkstation = true)]
		public string RsGeLastVehicleId
		{
			get
			{
				return this.rsGeLastVehicleId;
			}
			set
			{
				this.SetClassConfig<string>(ref this.rsGeLastVehicleId, value, "RsGeLastVehicleID");
			}
		}
		[ConfigurationMember("")]
		public string RsGeLastMainWybill
		{
			get
			{
				return this.rsGeLastMainWaybill;
			}
			set
			{
				// The key text matches the property's spelling, not the field's. If the literal
				// changes, values already stored under the old key are no longer found.
				this.SetClassConfig<string>(ref this.rsGeLastMainWaybill, value, "RsGeLastMainWybill");
			}
		}
		[ConfigurationMember("true", DbKey = "AutoReconnectWiFi", PerWorkstation = true)]
		public bool AutoReconnectWiFi
		{
			get
			{
				return this.autoReconnectWiFi;
			}
			set
			{
				this.SetValueConfig<bool>(ref this.autoReconnectWiFi, value, "AutoReconnectWiFi");
			}
		}
		[ConfigurationMember("true")]
		public bool FullScreen
		{
			get
			{
				return this.fullScreen;
			}
			set
			{
				this.SetValueConfig<bool>(ref this.fullScreen, value, "FullScreen");
			}
		}
		[ConfigurationMember("true", DbKey = "ShowScanBarcodeInLocations", PerWorkstation = true)]
		public bool ShowScanBarcodeInLocations
		{
			get
			{
				return this.showScanBarcodeInLocations;
			}
			set
			{
				this.SetValueConfig<bool>(ref this.showScanBarcodeInLocations, value, "ShowScanBarcodeInLocations");
			}
		}
		[ConfigurationMember("true", DbKey = "ShowScanBarcodeInPartners", PerWorkstation = true)]
		public bool ShowScanBarcodeInPartners
		{
			get
			{
				return this.showScanBarcodeInPartners;
			}
			set
			{
				this.SetValueConfig<bool>(ref this.showScanBarcodeInPartners, value, "ShowScanBarcodeInPartners");
			}
		}
		[ConfigurationMember("true", DbKey = "ShowScanBarcodeInOperations", PerWorkstation = true)]
		public bool ShowScanBarcodeInOperations
		{
			get
			{
				return this.showScanBarcodeInOperations;
			}
			set
			{
				this.SetValueConfig<bool>(ref this.showScanBarcodeInOperations, value, "ShowScanBarcodeInOperations");
			}
		}
		[ConfigurationMember("false", DbKey = "ShowScanBarcodeInPriceChecker", PerWorkstation = true)]
		public bool ShowScanBarcodeInPriceChecker
		{
			get
			{
				return this.showScanBarcodeInPriceChecker;
			}
			set
			{
				this.SetValueConfig<bool>(ref this.showScanBarcodeInPriceChecker, value, "ShowScanBarcodeInPriceChecker");
			}
		}
		[ConfigurationMember("false", DbKey = "AskForQuantityWhenBarcodeIsScannedInOperations", PerWorkstation = true)]
		public bool AskForQuantityWhenBarcodeIsScannedInOperations
		{
			get
			{
				return this.askForQuantityWhenBarcodeIsScannedInOperations;
			}
			set
			{
				this.SetValueConfig<bool>(ref this.askForQuantityWhenBarcodeIsScannedInOperations, value, "AskForQuantityWhenBarcodeIsScannedInOperations");
			}
		}
		/// <summary>
		/// This property has no ConfigurationMember attribute and its setter writes only the field,
		/// so the value is kept in memory and never stored.
		/// </summary>
		public bool NavigationDrawerOpenedOnStartup
		{
			get
			{
				return this.navigationDrawerOpenedOnStartup;
			}
			set
			{
				this.navigationDrawerOpenedOnStartup = value;
			}
		}
		public static bool PaymentProcessorLicenseLimitationWarningDisplayed
		{
			get
			{
				return AndroidConfigurationHolder.paymentProcessorLicenseLimitationWarningDisplayed;
			}
			set
			{
				AndroidConfigurationHolder.paymentProcessorLicenseLimitationWarningDisplayed = value;
			}
		}
		public static bool HotelLinkLicenseLimitationWarningDisplayed
		{
			get
			{
				return AndroidConfigurationHolder.hotelLinkLicenseLimitationWarningDisplayed;
			}
			set
			{
				AndroidConfigurationHolder.hotelLinkLicenseLimitationWarningDisplayed = value;
			}
		}

		public Context Context
		{
			get
			{
				return this.context;
			}
		}

		protected override void LoadConfigSettings()
		{
			this.preferences = PreferenceManager.GetDefaultSharedPreferences(this.context);
		}

		public override KeyValuePair<string, string>[] GetAllLocalSettingsWithPrefix(string prefix)
		{
			// Any stored value that is not a string becomes null through the "as string" cast, so
			// callers can get pairs with null values for non-string preferences.
			return (from pair in this.preferences.All
				where pair.Key.StartsWith(prefix)
				select new KeyValuePair<string, string>(pair.Key, pair.Value as string)).ToArray<KeyValuePair<string, string>>();
		}

		protected override bool TryGetSetting(string key, out string value)
		{
			// Contains is checked first so that a missing key returns false and is kept apart from
			// a key stored with a value.
			if (!this.preferences.Contains(key))
			{
				value = null;
				return false;
			}
			// The null default is never used here, because the key is known to exist at this
			// point.
			value = this.preferences.GetString(key, null);
			return true;
		}

		protected override void SetSetting(string key, string valueString)
		{
			if (this.editor == null)
			{
				this.editor = this.preferences.Edit();
			}
			this.editor.PutString(key, valueString);
		}

		public override void RemoveLocalSetting(string key)
		{
			if (this.editor == null)
			{
				this.editor = this.preferences.Edit();
			}
			this.editor.Remove(key);
		}

		/// <summary>
		/// If nothing was set or removed since construction, the editor is still null and nothing
		/// is written. Commit applies every pending change that was gathered in the editor.
		/// </summary>
		public override void SaveLocalSettings()
		{
			if (this.editor != null)
			{
				this.editor.Commit();
			}
		}
	}
}
