/*
 * Error codes exchanged as plain strings rather than an enum, so they can be written and compared
 * as text. Each constant's value spells its own name, except NoError, whose value is OK. These are
 * const fields, so their text is copied at compile time into every assembly that uses them, and
 * changing a value means rebuilding all callers.
 */
namespace Warehouse.Sync.Common
{
	public static class SyncError
	{
		/// <summary>
		/// Success is the text OK, not NoError, so code checking a result should compare with this
		/// constant rather than with the word NoError.
		/// </summary>
		public const string NoError                  = "OK";
		/// <summary>
		/// String comparison with == is ordinal and case-sensitive, so a code that differs only in
		/// letter case matches no constant here.
		/// </summary>
		public const string NoSessionToken           = "NoSessionToken";
		public const string InvalidSessionToken      = "InvalidSessionToken";
		public const string InvalidAccessToken       = "InvalidAccessToken";
		public const string InvalidTimeStamp         = "InvalidTimeStamp";
		public const string InvalidUser              = "InvalidUser";
		public const string InvalidLoggedInUser      = "InvalidLoggedInUser";
		public const string NoUserEmail              = "NoUserEmail";
		public const string InvalidUserEmail         = "InvalidUserEmail";
		public const string InvalidAccessLevel       = "InvalidAccessLevel";
		public const string AccessDenied             = "AccessDenied";
		public const string UserAlreadyInGroup       = "UserAlreadyInGroup";
		public const string UserNotInGroup           = "UserNotInGroup";
		public const string EmailInUse               = "EmailInUse";
		public const string NoUserFirstName          = "NoUserFirstName";
		public const string NoUserLastName           = "NoUserLastName";
		public const string NoCompany                = "NoCompany";
		public const string NoPassword               = "NoPassword";
		public const string WeakPassword             = "WeakPassword";
		public const string ConfirmationCodeRequired = "ConfirmationCodeRequired";
		public const string InvalidConfirmationCode  = "InvalidConfirmationCode";
		public const string NoTimeStamp              = "NoTimeStamp";
		public const string NoReplicaId              = "NoReplicaId";
		public const string InvalidReplicaId         = "InvalidReplicaId";
		public const string ReplicaWithoutGroup      = "ReplicaWithoutGroup";
		public const string ReplicaWithoutOwner      = "ReplicaWithoutOwner";
		public const string InvalidReplicaName       = "InvalidReplicaName";
		public const string InvalidReplicationMode   = "InvalidReplicationMode";
		public const string SynchronizationDisabled  = "SynchronizationDisabled";
		public const string InvalidGroupId           = "InvalidGroupId";
		public const string GroupNotInitialized      = "GroupNotInitialized";
		public const string InvalidGroupName         = "InvalidGroupName";
		public const string GroupNameInUse           = "GroupNameInUse";
		public const string InvalidServiceType       = "InvalidServiceType";
		public const string InvalidServiceState      = "InvalidServiceState";
		public const string InvalidService           = "InvalidService";
		public const string InvalidMachine           = "InvalidMachine";
		public const string MachineIdInUse           = "MachineIdInUse";
		public const string InvalidPartner           = "InvalidPartner";
		/// <summary>
		/// Only names and values are defined here; nothing in this class maps a code to a message,
		/// status or exception type.
		/// </summary>
		public const string InvalidOperation         = "InvalidOperation";
		public const string InvalidWebStore          = "InvalidWebStore";
		public const string WebStoreCommunicationThrottled = "WebStoreCommunicationThrottled";
		public const string InvalidDocumentId              = "InvalidDocumentId";
		public const string InvalidParameter         = "InvalidParameter";
		public const string IncompatibleSettings     = "IncompatibleSettings";
		public const string NoBasicLicenseToUpgrade  = "NoBasicLicenseToUpgrade";
		public const string NoProLicenseToUpgrade    = "NoProLicenseToUpgrade";
		public const string LicenseAlreadyAdded      = "LicenseAlreadyAdded";
		/// <summary>
		/// This text matches the OptimizationResultType member of the same name, so Enum.Parse of
		/// this string gives that member and the member's ToString gives this string.
		/// </summary>
		public const string LicenseLimitationReached = "LicenseLimitationReached";
		public const string TrialAlreadyStarted      = "TrialAlreadyStarted";
		public const string InvalidLicenseType       = "InvalidLicenseType";
		public const string InvalidLicenseCode       = "InvalidLicenseCode";
		public const string ScheduledDeprovision     = "ScheduledDeprovision";
		public const string LastSyncCountMismatch    = "LastSyncCountMismatch";
        public const string OldClientSchema          = "OldClientSchema";
        /// <summary>
        /// Value and name share this exact spelling, so any text compared with it must be spelled
        /// the same way.
        /// </summary>
        public const string ClientUpdateRquired      = "ClientUpdateRquired";
        public const string NoCode                   = "NoCode";
        public const string ActivationTimeout        = "ActivationTimeout";
        public const string ActivationError          = "ActivationError";
        public const string UnknownPriceListError    = "UnknownPriceListError";
        public const string PriceListMismatchError   = "PriceListMismatchError";
		public const string SyncMethodNotAllowed     = "SyncMethodNotAllowed";
		public const string NoQuery                  = "NoQuery";
		public const string NoMatchFound             = "NoMatchFound";
        /// <summary>
        /// New codes can be added anywhere in the list, because string constants carry no
        /// position-based number the way enum members do.
        /// </summary>
        public const string HubRedirect              = "HubRedirect";
    }
}
