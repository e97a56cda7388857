/*
 * Holds per-workstation print server settings as a configuration add-in, along with static license
 * state shared by all instances. Each setter stores its value through a base helper, keyed by a
 * string-table entry. The attributes supply the defaults "false", "1" and "3" and the database
 * keys. Addin looks up the registered instance by type in the application configuration.
 */
using Mono.Addins;
using Warehouse.Business;

[Extension("/Warehouse/Business/Config")]
internal sealed class PrintServerConfiguration : ConfigurationBase, IConfigurationAddin
{
	private static LicenseConsumer consumer;
	private static bool licenseLimitationWarningDisplayed;
	private bool printServerEnabled;
	private string printServerLogicalAddress;
	private int printServerPollInterval;
	public static PrintServerConfiguration Addin => (PrintServerConfiguration)BusinessDomain.AppConfiguration.Addins[typeof(PrintServerConfiguration)];

	/// <summary>
	/// The license consumer is fetched on first access and cached in the static field for later
	/// calls.
	/// </summary>
	public static LicenseConsumer Consumer => consumer ?? (consumer = Warehouse.Business.BusinessDomain.GetLicenseConsumer<LicenseConsumer>());

	/// <summary>
	/// This is a plain static flag with no base helper involved, unlike the instance settings
	/// below.
	/// </summary>
	public static bool LicenseLimitationWarningDisplayed
	{
		get
		{
			return licenseLimitationWarningDisplayed;
		}
		set
		{
			licenseLimitationWarningDisplayed = value;
		}
	}

	[ConfigurationMember("false", MigrateToDb = true, DbKey = "PrintServerEnabled", PerWorkstation = true)]
	public bool PrintServerEnabled
	{
		get
		{
			return printServerEnabled;
		}
		set
		{
			// The bool and int settings go through SetValueConfig, while the string setting uses
			// SetClassConfig.
			SetValueConfig(ref printServerEnabled, value, StringTable.GetString2(-1982037146));
		}
	}

	[ConfigurationMember("1", MigrateToDb = true, DbKey = "PrintServerLogicalAddress", PerWorkstation = true)]
	public string PrintServerLogicalAddress
	{
		get
		{
			return printServerLogicalAddress;
		}
		set
		{
			SetClassConfig(ref printServerLogicalAddress, value, StringTable.GetString2(-1982037123));
		}
	}

	[ConfigurationMember("3", MigrateToDb = true, DbKey = "PrintServerPollInterval", PerWorkstation = true)]
	public int PrintServerPollInterval
	{
		get
		{
			return printServerPollInterval;
		}
		set
		{
			SetValueConfig(ref printServerPollInterval, value, StringTable.GetString2(-1982037155));
		}
	}
}
