/*
 * Shows an Android screen where the user picks one of the profile's initialized sync groups and
 * sets replica options: read-only mode, local data only, and scheduled optimization with its
 * retention rules. OnCreate fills the labels, hooks the handlers and, on a fresh start only, fills
 * the spinners and syncs the dependent views. Choosing a group runs Load, which resets the
 * controls from a new replica and locks options the group's access level forbids. State is kept
 * across recreation through the saved spinners, the last selected group id and the serialized
 * profile. Pressing OK runs Save and returns the group id and the replica as JSON.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Warehouse.Business;
using Warehouse.Data;
using Warehouse.Sync.Common;

#endregion

namespace LanviTia.Activities
{
	[Activity(Icon = "@drawable/seldanex")]
	internal class SyncChooseGroup: BaseActivity
	{

		[AndroidView, Obfuscation(Feature = "renaming")]
		private TextView lblGroup;
		[AndroidView, Obfuscation(Feature = "renaming")]
		private Spinner spnGroup;
		[AndroidView, Obfuscation(Feature = "renaming")]
		private CheckBox chkReadOnlyMode;
		[AndroidView, Obfuscation(Feature = "renaming")]
		private TextView lblReadOnlyMode;
		[AndroidView, Obfuscation(Feature = "renaming")]
		private CheckBox chkLocalDataOnly;
		[AndroidView, Obfuscation(Feature = "renaming")]
		private TextView lblLocalDataOnly;
		[AndroidView, Obfuscation(Feature = "renaming")]
		private CheckBox chkOptimize;
		[AndroidView, Obfuscation(Feature = "renaming")]
		private LinearLayout lilOptimize;
		[AndroidView, Obfuscation(Feature = "renaming")]
		private TextView lblRunAfter;
		[AndroidView, Obfuscation(Feature = "renaming")]
		private Spinner spnRunAfter;
		[AndroidView, Obfuscation(Feature = "renaming")]
		private CheckBox chkOperationsOlderThan;
		[AndroidView, Obfuscation(Feature = "renaming")]
		private EditText txtOperationsRangeValue;
		[AndroidView, Obfuscation(Feature = "renaming")]
		private Spinner spnOperationsRangeType;
		[AndroidView, Obfuscation(Feature = "renaming")]
		private LinearLayout lilOptimizeOperations;
		[AndroidView, Obfuscation(Feature = "renaming")]
		private TextView lblOptimizeOperationsWarning;
		[AndroidView, Obfuscation(Feature = "renaming")]
		private CheckBox chkKeepUnpaidOperations;
		[AndroidView, Obfuscation(Feature = "renaming")]
		private CheckBox chkKeepOperationsBeforeEODReport;
		[AndroidView, Obfuscation(Feature = "renaming")]
		private CheckBox chkKeepOperationsWithCashReceipts;

		/// <summary>
		/// User profile taken from the intent or saved bundle; it is serialized again on save so
		/// the group list can be rebuilt.
		/// </summary>
		private UserProfileDescription profile;
		/// <summary>
		/// Only groups with an initialization timestamp; the group spinner rows follow this array's
		/// order, so a spinner position indexes straight into it.
		/// </summary>
		private GroupDescription[] groupDescriptions;
		/// <summary>
		/// Id string of the group last loaded into the controls; a repeated selection of the same
		/// id does not reload the controls and wipe the user's edits.
		/// </summary>
		private string lastSelectedGroupDescription;
		/// <summary>
		/// The 24 start hours, keyed 0 to 23, for the optimization schedule spinner.
		/// </summary>
		private List<KeyValuePair<int, string>> runAfter;
		/// <summary>
		/// Keys 0 to 3 for days, weeks, months and years; Save casts the chosen key to
		/// OptimizationPeriodType, so the keys must match that enum.
		/// </summary>
		private KeyValuePair<int, string>[] rangeType;

		#region Overrides

		protected override string PageName => "SeldaNex Choose Group";

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.SyncChooseGroup);

			Title = Translator.GetString("SeldaNex Groups");

			lblGroup.Text = Translator.GetString("Group:");

			profile = ComponentHelper.DeserializeUserProfile(Intent, bundle);
			// Groups never initialized are left out, so they cannot be picked.
			groupDescriptions = profile.Groups.Where(d => d.InitializationTimestamp != null).ToArray();

			Dictionary<GroupAccessLevel, string> accessLevels = AccessDescription.GetAllAccessLevels().ToDictionary(k => k.Key, v => v.Value);

			// Each spinner row has the group id as its key and a label such as "Main (Manager)",
			// which joins the name with the translated access level.
			var groupNames = groupDescriptions
				.Select(d => new KeyValuePair<string, string>(
					d.Id.ToString(),
					d.Name + " (" + accessLevels[d.Access] + ")"))
				.ToList();
			// Handlers are attached before the early return so they also work on a recreated
			// activity.
			spnGroup.ItemSelected += SpnGroupOnItemSelected;

			chkReadOnlyMode.Text = Translator.GetString("Read only mode");
			chkReadOnlyMode.CheckedChange += OnChkReadOnlyModeOnCheckedChange;

			lblReadOnlyMode.Text = Translator.GetString("Any changes made from this database will be removed by SeldaNex");

			chkLocalDataOnly.Text = Translator.GetString("Local operations only");
			chkLocalDataOnly.CheckedChange += OnChkLocalDataOnlyOnCheckedChange;

			lblLocalDataOnly.Text = Translator.GetString("Only operations made from locations managed by this database will be left in the database");

			chkOptimize.Text = Translator.GetString("Optimize operations in this database");
			chkOptimize.CheckedChange += OnChkOptimizeOnCheckedChange;

			lblRunAfter.Text = Translator.GetString("optimize every day after:");

			runAfter = new List<KeyValuePair<int, string>>();
			for (int n = 0; n < 24; n++)
			{
				// PadLeft gives two-digit labels, e.g. n = 7 becomes "07:00".
				runAfter.Add(new KeyValuePair<int, string>(n, n.ToString().PadLeft(2, '0') + ":00"));
			}

			chkOperationsOlderThan.Text = Translator.GetString("operations older than:");
			chkOperationsOlderThan.CheckedChange += OnChkOperationsOlderThanOnCheckedChange;

			rangeType = new[]
				{
					new KeyValuePair<int, string>(0, Translator.GetString("days")),
					new KeyValuePair<int, string>(1, Translator.GetString("weeks")),
					new KeyValuePair<int, string>(2, Translator.GetString("months")),
					new KeyValuePair<int, string>(3, Translator.GetString("years"))
				};

			lblOptimizeOperationsWarning.Text = Translator.GetString("This functionality optimizes the operations only in this database! No information in other databases is changed during the optimization.");

			chkKeepUnpaidOperations.Text = Translator.GetString("Keep unpaid documents");
			chkKeepOperationsBeforeEODReport.Text = Translator.GetString("Keep documents not included in a manager End of Day report");
			chkKeepOperationsWithCashReceipts.Text = Translator.GetString("Keep documents with issued cash receipts");

			// On recreation the spinners and check states come back through
			// OnRestoreInstanceState, so loading defaults here would overwrite them.
			if (bundle != null)
			{
				return;
			}

			ComponentHelper.Load(spnGroup, this, groupNames, "Key", "Value", null);
			ComponentHelper.Load(spnRunAfter, this, runAfter, "Key", "Value", null);
			ComponentHelper.Load(spnOperationsRangeType, this, rangeType, "Key", "Value", null);

			// Setting Checked fires CheckedChange only when the value changes, so these direct
			// calls sync the dependent views even when Load leaves a box unchanged.
			OnChkReadOnlyModeOnCheckedChange(null, null);
			OnChkLocalDataOnlyOnCheckedChange(null, null);
			SpnGroupOnItemSelected(null, null);
			OnChkOptimizeOnCheckedChange(null, null);
			OnChkOperationsOlderThanOnCheckedChange(null, null);
		}

		private void OnChkReadOnlyModeOnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs args)
		{
			// The warning label is shown only while read-only mode is checked.
			lblReadOnlyMode.Visibility = (chkReadOnlyMode.Checked ? ViewStates.Visible : ViewStates.Gone);
		}

		private void OnChkLocalDataOnlyOnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs args)
		{
			lblLocalDataOnly.Visibility = (chkLocalDataOnly.Checked ? ViewStates.Visible : ViewStates.Gone);
		}

		private void OnChkOptimizeOnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			lilOptimize.Visibility = (chkOptimize.Checked ? ViewStates.Visible : ViewStates.Gone);
		}

		private void OnChkOperationsOlderThanOnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs args)
		{
			// The range field and unit spinner are only editable while the age filter is on; Save
			// still reads them either way.
			lilOptimizeOperations.Visibility = (chkOperationsOlderThan.Checked ? ViewStates.Visible : ViewStates.Gone);
			txtOperationsRangeValue.Enabled = chkOperationsOlderThan.Checked;
			spnOperationsRangeType.Enabled = chkOperationsOlderThan.Checked;
		}

		protected override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			// The group is saved as a spinner selection plus the id of the last loaded group; both
			// are needed to restore without a reload.
			ComponentHelper.SaveState(spnGroup, outState, "spnGroup");
			outState.PutString("lastSelectedGroupDescription", lastSelectedGroupDescription);
			ComponentHelper.SaveState(spnRunAfter, outState, "spnRunAfter");
			ComponentHelper.SaveState(spnOperationsRangeType, outState, "spnOperationsRangeType");
			ComponentHelper.Serialize(profile, outState);
		}

		protected override void OnRestoreInstanceState(Bundle savedInstanceState)
		{
			base.OnRestoreInstanceState(savedInstanceState);

			// Restoring the group selection before lastSelectedGroupDescription lets the later
			// ItemSelected event see the same id and skip Load, which would reset the restored
			// checks.
			ComponentHelper.LoadState(spnGroup, savedInstanceState, "spnGroup", this);
			lastSelectedGroupDescription = savedInstanceState.GetString("lastSelectedGroupDescription");
			// Enabled state and optimizer visibility are rebuilt from the group's access level;
			// this handles a null result when no group matches.
			ReapplyGroupRestrictions(groupDescriptions?.FirstOrDefault(d => d.Id.ToString() == lastSelectedGroupDescription));
			OnChkReadOnlyModeOnCheckedChange(null, null);
			OnChkLocalDataOnlyOnCheckedChange(null, null);
			OnChkOptimizeOnCheckedChange(null, null);
			// Run-after and range spinners are restored after their containers' visibility is set.
			ComponentHelper.LoadState(spnRunAfter, savedInstanceState, "spnRunAfter", this);
			OnChkOperationsOlderThanOnCheckedChange(null, null);
			ComponentHelper.LoadState(spnOperationsRangeType, savedInstanceState, "spnOperationsRangeType", this);
		}

		private void SpnGroupOnItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			// Programmatic calls pass null args, so they act on the first group; nothing is loaded
			// if the profile has no initialized groups.
			int position = e?.Position ?? 0;
			// Guards against an empty group array, where the default position 0 would be out of
			// range.
			if (position < 0 || position >= groupDescriptions.Length)
			{
				return;
			}
			GroupDescription description = groupDescriptions[position];
			string current = description.Id.ToString();
			if (lastSelectedGroupDescription == current)
			{
				return;
			}
			lastSelectedGroupDescription = current;
			// A new ReplicaDescription carries only OptimizeAvailable, taken from whether the
			// group has an enabled database optimizer service; if its Id is Guid.Empty, Load
			// applies the access-level defaults.
			Load(description, new ReplicaDescription
				{
					OptimizeAvailable = description?.Services?.FirstOrDefault(s => s.Type == ServiceType.DatabaseOptimizer)?.IsEnabled == true
				});
		}

		private void ReapplyGroupRestrictions(GroupDescription description)
		{
			// Nothing is changed when the saved id no longer matches a group.
			if (description == null)
			{
				return;
			}
			chkOptimize.Visibility = description.Services?.FirstOrDefault(s => s.Type == ServiceType.DatabaseOptimizer)?.IsEnabled == true ? ViewStates.Visible : ViewStates.Gone;
			// Unlike Load, writable levels leave the restored checks alone; restricted levels
			// force and lock them again.
			switch (description.Access)
			{
				case GroupAccessLevel.Administrator:
				case GroupAccessLevel.Manager:
				case GroupAccessLevel.ReadWrite:
					break;
				case GroupAccessLevel.LocalDataOnly:
					chkLocalDataOnly.Checked = true;
					chkLocalDataOnly.Enabled = false;
					break;
				case GroupAccessLevel.ReadOnlyLocalDataOnly:
					chkReadOnlyMode.Checked = true;
					chkReadOnlyMode.Enabled = false;
					chkLocalDataOnly.Checked = true;
					chkLocalDataOnly.Enabled = false;
					break;
				default:
					chkReadOnlyMode.Checked = true;
					chkReadOnlyMode.Enabled = false;
					break;
			}
		}

		private void Load(GroupDescription groupDescription, ReplicaDescription replica)
		{
			// Both boxes are re-enabled first because a previously loaded group may have locked
			// them.
			chkReadOnlyMode.Checked = replica.Mode == ReplicationMode.ReadOnly;
			chkReadOnlyMode.Enabled = true;
			chkLocalDataOnly.Checked = replica.LocalDataOnly;
			chkLocalDataOnly.Enabled = true;

			chkOptimize.Visibility = replica.OptimizeAvailable ? ViewStates.Visible : ViewStates.Gone;
			// Optimize can only be on when the group offers it, even if the replica says
			// otherwise.
			chkOptimize.Checked = replica.Optimize && replica.OptimizeAvailable;
			// Selects the row whose hour key equals OptimizeRunAfter, e.g. 3 selects "03:00".
			spnRunAfter.SetSelection(runAfter.IndexOf(p => p.Key == replica.OptimizeRunAfter));
			chkOperationsOlderThan.Checked = replica.OptimizeOperations;
			txtOperationsRangeValue.Text = replica.OptimizeDeletionPeriod.ToString();
			spnOperationsRangeType.SetSelection(rangeType.IndexOf(p => p.Key == (int)replica.OptimizePeriodType));

			chkKeepUnpaidOperations.Checked = replica.OptimizeKeepUnpaidOperations;
			chkKeepOperationsBeforeEODReport.Checked = replica.OptimizeKeepOperationsBeforeManagerEndOfDayReport;
			chkKeepOperationsWithCashReceipts.Checked = replica.OptimizeKeepOperationsWithCashReceipts;

			// A replica with a real Id keeps its own settings; the defaults below are only for a
			// new one.
			if (replica.Id != Guid.Empty)
			{
				return;
			}
			// Defaults by access level, e.g. a LocalDataOnly group gets read-only cleared and
			// local data only checked and locked.
			switch (groupDescription.Access)
			{
				case GroupAccessLevel.Administrator:
				case GroupAccessLevel.Manager:
				case GroupAccessLevel.ReadWrite:
					chkReadOnlyMode.Checked = false;
					chkLocalDataOnly.Checked = false;
					break;
				case GroupAccessLevel.LocalDataOnly:
					chkReadOnlyMode.Checked = false;
					chkLocalDataOnly.Checked = true;
					chkLocalDataOnly.Enabled = false;
					break;
				case GroupAccessLevel.ReadOnlyLocalDataOnly:
					chkReadOnlyMode.Checked = true;
					chkReadOnlyMode.Enabled = false;
					chkLocalDataOnly.Checked = true;
					chkLocalDataOnly.Enabled = false;
					break;
				default:
					chkReadOnlyMode.Checked = true;
					chkReadOnlyMode.Enabled = false;
					break;
			}

			// New replicas default to deleting operations older than 1 year (key 3).
			txtOperationsRangeValue.Text = "1";
			spnOperationsRangeType.SetSelection(rangeType.IndexOf(p => p.Key == 3));
		}

		private void Save(ReplicaDescription replica)
		{
			replica.Mode = chkReadOnlyMode.Checked ? ReplicationMode.ReadOnly : ReplicationMode.FullSync;
			replica.LocalDataOnly = chkLocalDataOnly.Checked;
			// A box hidden because the group has no enabled optimizer is never saved as on, even
			// if it was checked earlier.
			replica.Optimize = chkOptimize.Checked && chkOptimize.Visibility == ViewStates.Visible;
			// The selected value is the row key, the hour 0 to 23.
			replica.OptimizeRunAfter = Convert.ToInt32(ComponentHelper.GetSelectedValue(spnRunAfter));
			replica.OptimizeOperations = chkOperationsOlderThan.Checked;
			// Blank or non-numeric text leaves OptimizeDeletionPeriod at the ReplicaDescription
			// default rather than failing.
			if (!string.IsNullOrWhiteSpace(txtOperationsRangeValue.Text) && int.TryParse(txtOperationsRangeValue.Text, out int value))
			{
				replica.OptimizeDeletionPeriod = value;
			}
			replica.OptimizePeriodType = (OptimizationPeriodType)Convert.ToInt32(ComponentHelper.GetSelectedValue(spnOperationsRangeType));
			replica.OptimizeKeepUnpaidOperations = chkKeepUnpaidOperations.Checked;
			replica.OptimizeKeepOperationsBeforeManagerEndOfDayReport = chkKeepOperationsBeforeEODReport.Checked;
			replica.OptimizeKeepOperationsWithCashReceipts = chkKeepOperationsWithCashReceipts.Checked;
		}

		#endregion

		#region Menu Options

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			MenuInflater.Inflate(Resource.Menu.SyncChooseGroup, menu);
			ComponentHelper.SetTitle(menu.FindItem(Resource.Id.menu_ok), Translator.GetString("Save"));
			return base.OnCreateOptionsMenu(menu);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId)
			{
				case Resource.Id.menu_ok:
					Intent data = new Intent();
					// The selected key is the group id string set when the spinner rows were
					// built.
					data.PutExtra("groupId", (string)ComponentHelper.GetSelectedValue(spnGroup));
					ReplicaDescription replicaDescription = new ReplicaDescription();
					Save(replicaDescription);
					// The replica is returned as JSON under "replicaDescription" with the group
					// id, for the activity that started this one to read.
					string json = JsonConvert.SerializeObject(replicaDescription);
					data.PutExtra("replicaDescription", json);
					SetResult(Result.Ok, data);

					Finish();
					break;
			}
			return base.OnOptionsItemSelected(item);
		}
		#endregion
	}
}
