using System;

namespace Warehouse.Business
{
	/// <summary>
	/// Exception thrown when an object fails type check against the DB
	/// </summary>
	public class DBFormatException : Exception
	{
		/// <summary>
		/// Empty constructor
		/// </summary>
		public DBFormatException() : base("Database format error") { }

		/// <summary>
		/// Constructor with inner exception
		/// </summary>
		/// <param name="innerException"></param>
		public DBFormatException(Exception innerException) : base("Database format error", innerException) { }

	}

	/// <summary>
	/// Exception thrown when an db version is incorrect or needs upgrade
	/// </summary>
	public class DBVersionException : Exception
	{
		/// <summary>
		/// Both version strings are kept as given and only shown in Message, so any format the
		/// provider and database use is accepted.
		/// </summary>
		string dbProviderVer;
		string dbVer;
		bool upgradeable;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="providerVer"></param>
		/// <param name="databaseVer"></param>
		public DBVersionException(string providerVer, string databaseVer)
		{
			// Upgradeable is never set here; it stays false until a caller assigns it after
			// deciding whether an upgrade is possible.
			this.dbProviderVer = providerVer;
			this.dbVer = databaseVer;
		}

		/// <summary>
		/// Provider version
		/// </summary>
		public string ProviderVersion
		{
			get { return dbProviderVer; }
			set { dbProviderVer = value; }
		}

		/// <summary>
		/// Database Version
		/// </summary>
		public string DatabaseVersion
		{
			get { return dbVer; }
			set { dbVer = value; }
		}

		/// <summary>
		/// Gets/sets Upgradeable
		/// </summary>
		public bool Upgradeable
		{
			get { return upgradeable; }
			set { upgradeable = value; }
		}

		/// <summary>
		/// Message
		/// </summary>
		public override string Message
		{
			// Built on each read, so changes to the version properties or Upgradeable after
			// construction show up in the message.
			get
			{
				return $"Database version mismatch: database at version {dbVer} but software at version {dbProviderVer} (Upgrade possible:{upgradeable})";
			}
		}

	}
}
