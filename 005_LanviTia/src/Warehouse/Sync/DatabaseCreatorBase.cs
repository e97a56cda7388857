/*
 * Creates a local database that is registered as a new replica in a remote group and filled from
 * it. Create first loops until a group has a free replica slot: it logs in, reads the user profile
 * and lets the subclass pick the group and replica settings. When the group's licence limit is
 * reached, it either deletes the group's only replica or opens the management window. It then asks
 * the service to add the replica, creates the database unless the current one is reused, and
 * provisions it with the returned id settings and replica id. Finally it starts the sync client
 * and downloads the data. Subclasses supply the progress display, error display, prompts,
 * provisioning and download.
 */
using System;
using System.Collections.Generic;
using Warehouse.Business;
using Warehouse.Sync.Common;
using Warehouse.Sync.ManageService;

namespace Warehouse.Sync
{
	internal abstract class DatabaseCreatorBase
	{
		public string Type
		{
			get { return Translator.GetString("Restore from SeldaNex"); }
		}

		public string Description
		{
			get
			{
				return Translator.
					GetString("Create a new database, which will be restored from SeldaNex. " +
					          "SeldaNex will keep that database in sync with the rest of the databases in the same group.");
			}
		}

		/// <summary>
		/// Sent to the service as "IsMobile"; subclasses override it to register a mobile replica.
		/// </summary>
		protected virtual bool IsMobile
		{
			get { return false; }
		}

		protected abstract void CloseProgress();

		protected abstract void Prepare();

		protected abstract void CreateDB(string databaseName);

		protected abstract void ShowError();

		protected abstract void ShowError(string message);

		protected abstract void StartProgress();

		protected abstract void AddPulseHandler(AsyncHelper<AddReplicaCompletedEventArgs> helper);

		protected abstract void Finish(bool ready);

		protected abstract void GetGroupAndReplicaDescription(UserProfileDescription profile,
		                                                      out GroupDescription groupDescription,
		                                                      out ReplicaDescription replicaDescription);

		protected abstract bool ShowLicenseMessage(string message);

		/// <summary>
		/// Returns false when the user declines or a step fails before provisioning. Returns true
		/// once Finish has run, even if the download failed; Finish receives the real outcome.
		/// </summary>
		public bool Create(string databaseName, bool useCurrentDatabase)
		{
			GroupDescription groupDescription = null;
			ReplicaDescription replicaDescription = null;
			// The loop repeats through continue when deletion fails or management is not opened,
			// or when the refreshed group still has no free slot. It exits through break once a
			// slot is free.
			do
			{
				if (!SyncHelper.TryLogin())
					return false;

				UserProfileDescription profile = GetUserProfile();

				// Reset on every pass so a choice from an earlier pass cannot get past the null
				// check below.
				groupDescription = null;
				replicaDescription = null;
				// A null profile or null Groups leaves both descriptions null, so Create returns
				// false just below.
				if (profile != null && profile.Groups != null)
				{
					if (profile.Groups.Length == 0)
					{
						ShowError(Translator.GetString("You don't have access to any SeldaNex groups!"));

						SyncConfiguration.Addin.ICAccessToken = string.Empty;
						return false;
					}

					GetGroupAndReplicaDescription(profile, out groupDescription, out replicaDescription);
				}

				if (groupDescription == null || replicaDescription == null)
					return false;

				// Support users skip the licence check; for example, CurrentReplicas 3 with
				// MaxReplicas 3 counts as full.
				if (!SyncConfigurationBase.IsSupportUser &&
				    groupDescription.LicensingStatus.CurrentReplicas >= groupDescription.LicensingStatus.MaxReplicas)
				{
					// Offered only when the group holds exactly one replica, so deleting it frees
					// the slot for the new database.
					if (groupDescription.Replicas.Length == 1 &&
					    ShowLicenseMessage(
						                string.Format(Translator.GetString(
						                	"Do you want to restore the information from database \"{0}\" and replace it with the current database in SeldaNex?"),
						                              groupDescription.Replicas[0].Name)))
					{
						object progress = SyncHelper.StartGenericProgress();
						// Deletion uses the long managing timeout, and each pulse from the helper
						// advances the generic progress.
						AsyncHelper<DeleteReplicaCompletedEventArgs> helper =
							new AsyncHelper<DeleteReplicaCompletedEventArgs> { Timeout = SyncConfiguration.Addin.ICManagingDefaultLongTimeout };
						var service = helper.GetManagingInstance();
						service.DeleteReplicaCompleted += helper.CompletedHandler;
						helper.Pulse += (s, args) => { SyncHelper.Pulse(progress); };
						helper.Run(service.DeleteReplicaAsync, new Dictionary<string, string> { { "ReplicaId", groupDescription.Replicas[0].Id.ToString() } });
						SyncHelper.CloseProgress(progress);

						// A transport error and an error message in the result both count as
						// failure; continue restarts the loop from login.
						if (helper.Error || helper.TryGetErrorMessage() != null)
						{
							SyncHelper.ShowErrorMessage(helper.TimeoutError
							                            	? Translator.GetString(
							                            		"The database removal took longer than expected! Please try again later.")
							                            	: Translator.GetString("The database removal failed!"));
							continue;
						}
					}
					else
					{
						// When the current database is reused, the management window is not
						// offered and Create stops.
						if (useCurrentDatabase)
						{
							SyncHelper.ShowErrorMessage(
							                            Translator.GetString("The maximum number of databases in that group is reached!"));
							return false;
						}

						if (!ShowLicenseMessage(
						                        Translator.GetString(
						                        	"The maximum number of databases in that group is reached! Do you want to open the management window?")))
							return false;

						// A false result from OpenManagement restarts the loop from login.
						if (!SyncHelper.OpenManagement(false, false))
							continue;
					}

					// Re-reads only this group to see whether a slot was freed; if the profile
					// does not return exactly one group, or the group is still full, the loop runs
					// again.
					profile = SyncHelper.RequestUserProfile(groupDescription.Id, false, false, true);
					if (profile != null && profile.Groups != null && profile.Groups.Length == 1)
					{
						groupDescription = profile.Groups[0];
						if (groupDescription.LicensingStatus.CurrentReplicas < groupDescription.LicensingStatus.MaxReplicas)
							break;
					}
				}
				else
					break;
			}
			while (true);

			bool result = false;

			try
			{
				StartProgress();

				// Unlike the deletion helper, no Timeout is set here, so the helper's default
				// applies.
				AsyncHelper<AddReplicaCompletedEventArgs> helper = new AsyncHelper<AddReplicaCompletedEventArgs>();
				var service = helper.GetManagingInstance();
				service.AddReplicaCompleted += helper.CompletedHandler;

				AddPulseHandler(helper);

				// Every value is sent as a string; booleans and enums go through ToString.
				helper.Run(service.AddReplicaAsync,
				           new Dictionary<string, string>
				           {
				           	{ "Replica", databaseName },
				           	{ "GroupId", groupDescription.Id.ToString() },
				           	{ "IsMobile", IsMobile.ToString() },
				           	{ "Mode", replicaDescription.Mode.ToString() },
				           	{ "LocalDataOnly", replicaDescription.LocalDataOnly.ToString() },
				           	{ "Optimize", replicaDescription.Optimize.ToString() },
				           	{ "OptimizeRunAfter", replicaDescription.OptimizeRunAfter.ToString() },
				           	{ "OptimizeOperations", replicaDescription.OptimizeOperations.ToString() },
				           	{ "OptimizeDeletionPeriod", replicaDescription.OptimizeDeletionPeriod.ToString() },
				           	{ "OptimizePeriodType", replicaDescription.OptimizePeriodType.ToString() },
				           	{ "OptimizeKeepUnpaidOperations", replicaDescription.OptimizeKeepUnpaidOperations.ToString() },
				           	{
				           		"OptimizeKeepOperationsBeforeManagerEndOfDayReport",
				           		replicaDescription.OptimizeKeepOperationsBeforeManagerEndOfDayReport.ToString()
				           	},
                            {
                                "OptimizeKeepOperationsWithCashReceipts",
                                replicaDescription.OptimizeKeepOperationsWithCashReceipts.ToString()
                            }
				           });

				// A null result and an "Error" key in the decrypted result both end Create with
				// false after the generic error.
				if (helper.Result == null)
				{
					ShowError();
					return false;
				}

				Dictionary<string, string> serviceResult = helper.GetDescryptedResult();
				string errorMessage;
				if (serviceResult.TryGetValue("Error", out errorMessage))
				{
					ShowError();
					return false;
				}

				// When useCurrentDatabase is true, the existing database is provisioned in place.
				if (!useCurrentDatabase)
					CreateDB(databaseName);

				IClientManagingAdapter adapter = SyncHelper.GetSyncAdapter();
				int idOffset;
				// The indexer throws if "IdOffset", "IdStep" or "ReplicaId" is missing. An
				// unparsable value falls back to the default, so "abc" gives an offset of 1 and a
				// step of 100.
				if (!int.TryParse(serviceResult["IdOffset"], out idOffset))
					idOffset = 1;
				int idStep;
				if (!int.TryParse(serviceResult["IdStep"], out idStep))
					idStep = 100;
				bool useBigIds = false;
				// "UseBigIds" is optional; when it is absent or unparsable, the value stays false.
				if (serviceResult.ContainsKey("UseBigIds"))
					bool.TryParse(serviceResult["UseBigIds"], out useBigIds);
				Guid replicaId;
				// An unparsable value leaves replicaId at its default value.
				Guid.TryParse(serviceResult["ReplicaId"], out replicaId);

				// Prepare runs before Provision, and both run before the sync client starts.
				Prepare();
				Provision(adapter, idOffset, idStep, useBigIds, replicaId);

				SyncClient.Start();
				var status = SyncClient.GetStatus();
				// Data is downloaded only when the client has a replica id, is not disconnected
				// and is neither authorizing nor without access; otherwise the result stays false.
				switch (status)
				{
					case SyncClientStatus.Disconnected:
					case SyncClientStatus.ReplicaIdNotSet:
						break;
					default:
						if (status != SyncClientStatus.Authorizing && status != SyncClientStatus.NoAccess)
						{
							result = Download();
							// Pending operations are processed only after a successful download.
							if (result)
								SyncClient.EnablePendingOperationsProcessing();
						}
						break;
				}
			}
			finally
			{
				// Runs on the early returns above and on exceptions, so the progress display is
				// always closed.
				CloseProgress();
			}

			// Not reached on the early returns inside the try, so Finish runs only after
			// provisioning has been attempted.
			Finish(result);

			return true;
		}

		protected abstract void Provision(IClientManagingAdapter adapter, int idOffset, int idStep, bool useBigIds, Guid replicaId);

		protected abstract bool Download();

		/// <summary>
		/// Stands apart from Create and hands the conversion and its progress callback to the sync
		/// adapter.
		/// </summary>
		public void ConvertToBigIds(Action<double> onProgress, Warehouse.Data.SQL.DataProvider dProvider)
		{
			IClientManagingAdapter adapter = SyncHelper.GetSyncAdapter();
			adapter.ConvertToBigIds(onProgress, dProvider);
		}

		/// <summary>
		/// The default asks for the profile without a group id, unlike the group-specific refresh
		/// inside Create; subclasses may override it.
		/// </summary>
		protected virtual UserProfileDescription GetUserProfile()
		{
			return SyncHelper.RequestUserProfile(null, false, false, true);
		}
	}
}
