/*
 * Shows the signed-in account's licensing status, and lets the user start trials, enter license
 * codes and install licenses held in the cloud onto this device. A LicensingStatus object arrives
 * as JSON, either in the launching Intent or in the saved-instance Bundle, and is kept in the
 * status field. Refresh redraws every section from that field. Adding and installing both run on a
 * background thread with the same sequence: call the managing service's ActivateLicenseByCode,
 * write the returned license bytes to a new file, reload local licensing, and request a fresh user
 * profile. On success the UI thread then replaces status and calls Refresh again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Warehouse.Business;
using Warehouse.Business.Licensing;
using Warehouse.Data;
using Warehouse.Sync;
using Warehouse.Sync.Common;
using Helper = Warehouse.Sync.Common.Helper;
using ManageService = Warehouse.Sync.ManageService;

namespace LanviTia.Activities
{
	[Activity(Icon = "@drawable/license")]
	class Licensing : BaseActivity
	{
		/// <summary>
		/// Formats counts with a space between thousands groups and no decimals. For example, 12345
		/// with the "n" format becomes "12 345".
		/// </summary>
		private readonly NumberFormatInfo numbersFormatInfo = new NumberFormatInfo
		{
			NumberGroupSeparator = " ",
			NumberGroupSizes = new int[] { 3 },
			NumberDecimalDigits = 0
		};

		/// <summary>
		/// Current licensing state shown on the page. It is set in OnCreate, replaced after a
		/// successful add or install, and written into the saved-instance Bundle so it survives
		/// recreation.
		/// </summary>
		private LicensingStatus status;
		/// <summary>
		/// Fields carrying AndroidView are read after SetContentView, but nothing in this class
		/// assigns them.
		/// </summary>
		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private LinearLayout lilMain;
		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private TextView lblSeldaNexLicensingHeader1;
		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private TextView lblSeldaNexLicensingHeader2;
		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private TextView lblSeldaNexLicensingExplanation;
		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private Button btnStartTrial;
		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private LinearLayout lilValidUntil;
		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private TextView lblValidUntil;
		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private TextView lblValidUntilValue;
		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private ProgressBar prgValidUntil;
		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private TextView lblDatabases;
		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private TextView lblDatabasesValue;
		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private ProgressBar prgDatabases;
		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private View divRemoteWipe;
		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private LinearLayout lilRemoteWipe;
		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private TextView lblRemoteWipe;
		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private TextView lblRemoteWipeValue;
		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private TextView lblMineLorLicensingHeader;
		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private TextView lblMineLorLicensingExplanation;
		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private Button btnStartMineLorTrial;
		/// <summary>
		/// Created in code rather than in the layout and appended to lilMain. Each refresh empties
		/// it and refills it with one inflated row per cloud warehouse license.
		/// </summary>
		private LinearLayout lilMobileLicensesList;

		protected override string PageName => "Licensing";

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			// When AutoLoginUser returns true, setup stops here, so neither the views nor status
			// are initialized.
			if (AutoLoginUser()) return;
			SetContentView(Resource.Layout.ManageLicensing);
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);
			// On recreation the status comes from the Bundle written by OnSaveInstanceState, and
			// stays null if that key is missing or empty. On first launch it comes from the
			// Intent's licensingStatus extra.
			if (bundle != null)
			{
				String statuss = bundle.GetString("licensingStatus");
				if (!String.IsNullOrEmpty(statuss))
				{
					status = JsonConvert.DeserializeObject<LicensingStatus>(statuss);
				}
			}
			else
			{
				status = JsonConvert.DeserializeObject<LicensingStatus>(Intent.GetStringExtra("licensingStatus"));
			}

			Title = Translator.GetString("Licenses");
			lblSeldaNexLicensingExplanation.Text =
				Translator.GetString("SeldaNex licenses allow you to backup your information and synchronize it with other devices");
			btnStartTrial.Text = Translator.GetString("Start a free trial");
			lblValidUntil.Text = Translator.GetString("Valid Until:", "License");
			lblDatabases.Text = Translator.GetString("Synchronized databases:");
			lblRemoteWipe.Text = Translator.GetString("Remote database wipe:");
			lblMineLorLicensingHeader.Text = Translator.GetString("MineLor Licensing");
			lblMineLorLicensingExplanation.Text =
				Translator.GetString("MineLor licenses allow you to use a shared database on a server and all supported fiscal devices");
			btnStartMineLorTrial.Text = Translator.GetString("Start a free trial");

			btnStartTrial.Click += btnStartTrial_Click;
			btnStartMineLorTrial.Click += BtnStartMineLorTrialClick;
			// The list container is created once per activity instance; later refreshes only clear
			// and refill it.
			lilMobileLicensesList = new LinearLayout(this)
			{
				Orientation = Orientation.Vertical,
				LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
			};
			lilMain.AddView(lilMobileLicensesList);
			// Refresh reads status, so it has to run after status is assigned above.
			Refresh();
		}

		/// <summary>
		/// Asks for confirmation, then requests the sync-plan trial. It calls AddNewLicense with
		/// today's date, an empty code and only the first trial flag set.
		/// </summary>
		private void btnStartTrial_Click(object s, EventArgs e)
		{
			new AlertDialog.Builder(this)
				.SetMessage(
					Translator.GetString("Are you sure you want to start a free trial now? The trial period ends after one month and can be used only once!"))
				.SetNegativeButton(Translator.GetString("No"), delegate { })
				.SetPositiveButton(Translator.GetString("Yes"), delegate(object sender, DialogClickEventArgs args)
				{
					((AlertDialog)sender).Dismiss();
					AddNewLicense(DateTime.Today, String.Empty, true, false);
				}).Show();
		}

		/// <summary>
		/// Same confirmation as the other trial button, but AddNewLicense gets both flags set, so
		/// the request carries both trial keys.
		/// </summary>
		private void BtnStartMineLorTrialClick(object s, EventArgs e)
		{
			new AlertDialog.Builder(this)
				.SetMessage(
					Translator.GetString("Are you sure you want to start a free trial now? The trial period ends after one month and can be used only once!"))
				.SetNegativeButton(Translator.GetString("No"), delegate { })
				.SetPositiveButton(Translator.GetString("Yes"), delegate(object sender, DialogClickEventArgs args)
				{
					((AlertDialog)sender).Dismiss();
					AddNewLicense(DateTime.Today, String.Empty, true, true);
				}).Show();
		}

		/// <summary>
		/// Stores the current status as JSON under the key OnCreate reads. A recreated activity
		/// then shows the last fetched state rather than the original Intent extra.
		/// </summary>
		protected override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			outState.PutString("licensingStatus", JsonConvert.SerializeObject(status));
		}

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			MenuInflater.Inflate(Resource.Menu.ActivityLicensingMenu, menu);
			ComponentHelper.SetTitle(menu.FindItem(Resource.Id.mnuiAddLicense), Translator.GetString(Translator.GetString("Add License")));
			
			return base.OnCreateOptionsMenu(menu);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId)
			{
				case Android.Resource.Id.Home:
					{
						Finish();
						return true;
					}
				// Opens a dialog for a license code and a start date. It also offers a Buy button
				// that tracks the click and opens the localized purchase page in a browser.
				case Resource.Id.mnuiAddLicense:
					{
						View dlgView = LayoutInflater.Inflate(Resource.Layout.DialogValidFromCodeAndXCodeTypes, null);
						dlgView.FindViewById<TextView>(Resource.Id.lblValidFrom).Text = Translator.GetString("Valid from:", "License");
						var btnValidFrom = dlgView.FindViewById<Button>(Resource.Id.btnValidFrom);
						// The default start date is today's UTC date. The button's own text holds
						// the chosen date and is parsed back with GetDateValue, both when opening
						// the picker and when OK is pressed.
						btnValidFrom.Text = BusinessDomain.GetFormattedDate(DateTime.UtcNow.Date);
						btnValidFrom.Click += delegate
						{
							DateTime dateValue = BusinessDomain.GetDateValue(btnValidFrom.Text);
							// DatePickerDialog takes a zero-based month, hence Month - 1. The
							// picked DateTime from the event is formatted straight back into the
							// button text.
							new DatePickerDialog(this,
								delegate(object o, DatePickerDialog.DateSetEventArgs eventArgs)
									{
										btnValidFrom.Text = BusinessDomain.GetFormattedDate(eventArgs.Date);
									},
								dateValue.Year, dateValue.Month - 1, dateValue.Day).Show();
						};
						var btnBuy = dlgView.FindViewById<Button>(Resource.Id.btnBuy);
						btnBuy.Text = Translator.GetString("Buy...");
						btnBuy.Click += delegate
						{
							BusinessDomain.FeedbackProvider.TrackEvent("Licensing", "Clicked on buy license");
							Intent browserIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(Helper.GetLocalizedSeldaNexUrl("https://cloud.example/en/purchase.html")));
							StartActivity(browserIntent);
						};
						var txtLicenseCode = dlgView.FindViewById<EditText>(Resource.Id.txtLicenseCode);
						txtLicenseCode.Hint = Translator.GetString("Code");

						new AlertDialog.Builder(this)
							.SetTitle(Translator.GetString("Add License Code"))
							.SetView(dlgView)
							.SetNegativeButton(Translator.GetString("Cancel"), delegate { })
							.SetPositiveButton(Translator.GetString("OK"), delegate
							{
								DateTime validFrom = BusinessDomain.GetDateValue(btnValidFrom.Text);
								// Codes shorter than 10 characters are rejected locally with a
								// toast and no service call. The dialog still closes, as
								// AlertDialog buttons dismiss by default.
								if (txtLicenseCode.Text.Length < 10)
								{
									LongToast(Translator.GetString("Invalid license code entered! Please enter a valid license code."));
									return;
								}

								// A typed code is sent with neither trial flag set.
								AddNewLicense(validFrom, txtLicenseCode.Text, false, false);
							})
							.Show();
						return true;
					}
				default:
					return base.OnOptionsItemSelected(item);
			}
		}

		/// <summary>
		/// Redraws the whole page from status: the owner becomes the action bar subtitle, then both
		/// licensing sections are rebuilt. Status has to be non-null here.
		/// </summary>
		private void Refresh()
		{
			SupportActionBar.Subtitle = status.Owner;
			RefreshSeldaNexStatus();
			RefreshMineLorLicensingStatus();
		}

		/// <summary>
		/// Fills the sync-plan section: plan name, trial button, validity period with a progress
		/// bar, database usage, and the remote-wipe row.
		/// </summary>
		private void RefreshSeldaNexStatus()
		{
			lblSeldaNexLicensingHeader1.Text = Translator.GetString("SeldaNex License Schema:");
			lblSeldaNexLicensingHeader2.Text = status.Plan;
			// The trial button shows only for the "Free" plan, when the trial is unused and the
			// signed-in email equals the owner. Anyone viewing another owner's status never sees
			// it.
			btnStartTrial.Visibility = status.Plan == "Free" && !status.TrialUsed && SyncConfigurationBase.LoggedInUserEmail == status.Owner
				? ViewStates.Visible
				: ViewStates.Gone;

			if (status.ValidUntil.HasValue && status.ValidFrom.HasValue)
			{
				lilValidUntil.Visibility = ViewStates.Visible;
				// The variable holds the license span in hours. Progress is the hours elapsed
				// since ValidFrom, capped at that span, as a percentage. Example: a 720-hour span
				// with 180 hours elapsed gives 180*100/720 = 25; after expiry the cap keeps it at
				// 100.
				double days = (status.ValidUntil.Value - status.ValidFrom.Value).TotalHours;
				prgValidUntil.Progress =
					(int)(Math.Min((DateTime.UtcNow - status.ValidFrom.Value).TotalHours, days) * 100 / days);
				lblValidUntilValue.Text = String.Format("{0} ({1})",
					BusinessDomain.GetFormattedDate(status.ValidUntil.Value),
					Translator.ToFriendlyTimeLeftString(status.ValidUntil.Value, SyncClient.Now));
			}
			else
			{
				lilValidUntil.Visibility = ViewStates.Gone;
			}

			// Empty groups count toward the databases in use. Progress caps at 100. Example: 3
			// replicas, 1 empty group and MaxReplicas 5 give 4*100/5 = 80, shown as "4 of 5".
			var currentLicensesCount = status.CurrentReplicas + status.EmptyGroups;
			prgDatabases.Progress = (int)((double)(Math.Min(currentLicensesCount, status.MaxReplicas) * 100) / status.MaxReplicas);
			lblDatabasesValue.Text = String.Format(Translator.GetString("{0} of {1}"),
				currentLicensesCount.ToString("n", numbersFormatInfo), status.MaxReplicas.ToString("n", numbersFormatInfo));

			// The remote-wipe row and its divider appear only when AllowRemoteWipe is false, with
			// a dark red "Not available" value. When it is true, both are hidden.
			if (status.AllowRemoteWipe)
			{
				lilRemoteWipe.Visibility = ViewStates.Gone;
				divRemoteWipe.Visibility = ViewStates.Gone;
			}
			else
			{
				lilRemoteWipe.Visibility = ViewStates.Visible;
				divRemoteWipe.Visibility = ViewStates.Visible;
				lblRemoteWipeValue.Text = Translator.GetString("Not available");
				lblRemoteWipeValue.SetTextColor(Color.DarkRed);
			}
		}

		/// <summary>
		/// Rebuilds the warehouse-license list. First it compares installed license files with
		/// their cloud copies and deletes any local file whose challenge code differs. Then it
		/// inflates one row per cloud license showing validity, user, remaining activations, and
		/// either a starter warning or an Install button.
		/// </summary>
		private void RefreshMineLorLicensingStatus()
		{
			// Unlike the sync-plan trial, no plan check applies here: only an unused trial and an
			// owner match are required.
			btnStartMineLorTrial.Visibility = !status.MineLorProTrialUsed &&
											  SyncConfigurationBase.LoggedInUserEmail == status.Owner
												? ViewStates.Visible
												: ViewStates.Gone;

			// Clearing first stops rows from piling up across repeated refreshes. The first row
			// added afterwards hides its top divider.
			lilMobileLicensesList.RemoveAllViews();
			var cloudLicenses = new List<WarehouseLicenseInfo>();
			if (status.WarehouseLicenses != null)
			{
				// Cloud entries with an empty Type are skipped for both comparison and display. A
				// null list simply gives no rows.
				cloudLicenses.AddRange(status.WarehouseLicenses.Where(lic => !String.IsNullOrEmpty(lic.Type)));
			}
			var licHelper = new LicenseHelper(BusinessDomain.GetLicenseData());
			// Only installed licenses that are valid or not yet valid take part in the comparison;
			// expired ones are left alone.
			var installedLicenses = licHelper.Licenses.Where(lic =>
				lic.GetLicenseValidity() == LicenseValidity.Valid || lic.GetLicenseValidity() == LicenseValidity.NotValidYet).ToList();
			var installedAndUnusedLicenses = new List<License>();
			var licenseAdjusted = false;
			// Walks backwards so that RemoveAt(i) does not shift the indexes still to be visited.
			for (var i = installedLicenses.Count - 1; i >= 0; i--)
			{
				License lic = installedLicenses[i];
				WarehouseLicenseInfo cloudLicenseCopy = cloudLicenses.FirstOrDefault(wlic => wlic.Code == lic.Code);
				if (cloudLicenseCopy != null)
				{
					// A local copy whose challenge code differs from the cloud copy's is logged
					// and its file deleted. A failed delete is swallowed and leaves
					// licenseAdjusted unchanged, but the entry is still dropped from the list.
					// Local licenses with no cloud counterpart are neither kept nor removed.
					if (lic.ChallengeCode != cloudLicenseCopy.ChallengeCode)
					{
						try
						{
							ErrorHandling.LogError("Removing license with code: " + lic.Code + ". Expected challenge code: " +
												   cloudLicenseCopy.ChallengeCode + ". Found challenge code: " + lic.ChallengeCode, ErrorSeverity.Important);
							System.IO.File.Delete(lic.FileName);
							licenseAdjusted = true;
						}
						catch (Exception) { }

						installedLicenses.RemoveAt(i);
					}
					else
					{
						// Matching local copies are kept, and later rows with the same code hide
						// their Install button.
						installedAndUnusedLicenses.Add(lic);
					}
				}
			}

			// Local licensing state is reloaded only when a file was actually deleted.
			if (licenseAdjusted)
			{
				LicenseHelper.RefreshLicensingStatus();
			}

			foreach (WarehouseLicenseInfo cloudLicense in cloudLicenses)
			{
				View licenseLine = LayoutInflater.Inflate(Resource.Layout.LineManageLicenses, null);
				if (lilMobileLicensesList.ChildCount == 0)
				{
					licenseLine.FindViewById<View>(Resource.Id.divLicenseTop).Visibility = ViewStates.Gone;
				}
				lilMobileLicensesList.AddView(licenseLine);
				licenseLine.FindViewById<TextView>(Resource.Id.lblLicenseCode).Text = cloudLicense.Type;
				TextView lblValidityDate = licenseLine.FindViewById<TextView>(Resource.Id.lblValidityDate);
				ProgressBar prgValidUntil = licenseLine.FindViewById<ProgressBar>(Resource.Id.prgValidUntil);
				TextView lblValidityInformation = licenseLine.FindViewById<TextView>(Resource.Id.lblValidityInformation);
				var lic = cloudLicense;
				// A license whose ValidFrom lies after SyncClient.Now shows a "Valid from" label,
				// zero progress and the time until it starts. Otherwise it shows "Valid until" and
				// elapsed progress, computed as in the sync-plan section.
				var licenseNotStarted = lic.ValidFrom.HasValue && lic.ValidFrom.Value > SyncClient.Now;
				lblValidityDate.Text = licenseNotStarted ? Translator.GetString("Valid from:", "License") : Translator.GetString("Valid until:", "License");
				if (cloudLicense.ValidFrom.HasValue && cloudLicense.ValidUntil.HasValue)
				{
					if (licenseNotStarted)
					{
						prgValidUntil.Progress = 0;
						lblValidityInformation.Text = String.Format("{0} ({1})",
							BusinessDomain.GetFormattedDate(cloudLicense.ValidFrom.Value),
							Translator.ToFriendlyTimeLeftString(cloudLicense.ValidFrom.Value, SyncClient.Now));
					}
					else
					{
						double days = (cloudLicense.ValidUntil.Value - cloudLicense.ValidFrom.Value).TotalHours;
						prgValidUntil.Progress =
							(int)(Math.Min((DateTime.UtcNow - cloudLicense.ValidFrom.Value).TotalHours, days) * 100 / days);
						lblValidityInformation.Text = String.Format("{0} ({1})",
							BusinessDomain.GetFormattedDate(cloudLicense.ValidUntil.Value),
							Translator.ToFriendlyTimeLeftString(cloudLicense.ValidUntil.Value, SyncClient.Now));
					}
				}
				else
				{
					// If either date is missing, the row shows "Not started yet" and the progress
					// bar keeps its default.
					lblValidityInformation.Text = Translator.GetString("Not started yet");
				}
				TextView lblInstaller = licenseLine.FindViewById<TextView>(Resource.Id.lblInstaller);
				TextView lblInstallations = licenseLine.FindViewById<TextView>(Resource.Id.lblInstallations);
				// With a user set: more than 1 activation left is green with the count, exactly 1
				// is orange, and 0 or fewer is red. A null count hides the label but keeps its
				// space, since Invisible is used rather than Gone.
				if (!String.IsNullOrWhiteSpace(cloudLicense.User))
				{
					lblInstaller.Text = cloudLicense.User;
					if (cloudLicense.ActivationsLeft != null)
					{
						// Gives the activations label a 5-unit left margin, converted by ToPixels,
						// so it sits next to the user name.
						lblInstallations.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent) { LeftMargin = ComponentHelper.ToPixels(this, 5) };
						lblInstallations.Text = " ";
						if (cloudLicense.ActivationsLeft > 1)
						{
							lblInstallations.SetTextColor(Color.DarkGreen);
							lblInstallations.Text += String.Format(Translator.GetString("- {0} activations left"), cloudLicense.ActivationsLeft);
						}
						else if (cloudLicense.ActivationsLeft == 1)
						{
							lblInstallations.SetTextColor(Color.DarkOrange);
							lblInstallations.Text += Translator.GetString("- one activation left");
						}
						else
						{
							lblInstallations.SetTextColor(Color.DarkRed);
							lblInstallations.Text += Translator.GetString("- no activations left");
						}
					}
					else
					{
						lblInstallations.Visibility = ViewStates.Invisible;
					}
				}
				else
				{
					lblInstaller.Visibility = ViewStates.Invisible;
					lblInstallations.Visibility = ViewStates.Invisible;
				}
				Button btnInstall = licenseLine.FindViewById<Button>(Resource.Id.btnInstall);
				var licenseCode = cloudLicense.Code;
				// A row counts as installed only when a kept local copy has the same code. Such a
				// row shows the license's starter warning, if any, and no Install button. The code
				// is copied into a local variable so the lambda captures this row's value.
				License cachedLicense = installedAndUnusedLicenses.FirstOrDefault(l => l.Code == licenseCode && l.GetLicenseValidity().IsIn(LicenseValidity.Valid, LicenseValidity.Expired, LicenseValidity.NotValidYet));
				if (cachedLicense != null)
				{

					string starterWarning = cachedLicense.GetStarterWarning();
					if (!String.IsNullOrWhiteSpace(starterWarning))
					{
						var panelAlert = licenseLine.FindViewById<TextView>(Resource.Id.panelAlert);
						panelAlert.Text = starterWarning;
						panelAlert.Visibility = ViewStates.Visible;
					}
					btnInstall.Visibility = ViewStates.Gone;
				}
				else
				{
					btnInstall.Text = Translator.GetString("Install here");
					// The code goes into the button's Tag so the shared click handler can tell
					// which cloud license was tapped.
					btnInstall.Tag = cloudLicense.Code;
					btnInstall.Click += btnInstall_Clicked;
				}
			}
		}

		/// <summary>
		/// Looks the tapped license up again in the full WarehouseLicenses list by the code in the
		/// button's Tag; First throws if no entry has that code. A license with no user gets a name
		/// prompt, prefilled with the saved workstation name or "User 1". A license that already
		/// has a user is installed with a null user.
		/// </summary>
		void btnInstall_Clicked(object sender, EventArgs e)
		{
			var cloudLicenses = new List<WarehouseLicenseInfo>();
			if (status.WarehouseLicenses != null)
			{
				cloudLicenses.AddRange(status.WarehouseLicenses);
			}
			Button button = (Button)sender;
			WarehouseLicenseInfo license = cloudLicenses.First(l => l.Code == (String)button.Tag);
			if (String.IsNullOrWhiteSpace(license.User))
			{
				var input = new EditText(this) { Text = BusinessDomain.CurrentWorkstation.IsSaved ? BusinessDomain.CurrentWorkstation.Name : "User 1" };
				input.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
				{
					LeftMargin = ComponentHelper.ToPixels(this, 5),
					RightMargin = ComponentHelper.ToPixels(this, 5),
					TopMargin = ComponentHelper.ToPixels(this, 5),
					BottomMargin = ComponentHelper.ToPixels(this, 5)
				};
				var inputLayout = new LinearLayout(this) { Orientation = Orientation.Vertical };
				inputLayout.AddView(input);
				new AlertDialog.Builder(this)
					.SetTitle(Translator.GetString("Please enter a user for this license"))
					.SetView(inputLayout)
					.SetPositiveButton(Translator.GetString("OK"), delegate
					{
						// Emojis are stripped from the name, and a blank result falls back to
						// "User", so a user value is always sent from this path.
						string userInput = input.Text.FilterEmojis();
						if (String.IsNullOrWhiteSpace(userInput))
						{
							userInput = "User";
						}
						InstallLicenseWithUser(license, userInput);
					})
					.SetNegativeButton(Translator.GetString("Cancel"), delegate { })
					.Show();
			}
			else
			{
				InstallLicenseWithUser(license, null);
			}
		}

		private void InstallLicenseWithUser(WarehouseLicenseInfo license, string user)
		{
			// A non-blank challenge code marks the license as activated before. As the dialog
			// warns, the user must confirm moving it before InstallLicense runs; otherwise it
			// installs at once.
			if (!String.IsNullOrWhiteSpace(license.ChallengeCode))
			{
				new AlertDialog.Builder(this)
					.SetMessage(Translator.GetString("This license is already activated! If you install it on this device it will be removed from the device it was installed before."))
					.SetPositiveButton(Translator.GetString("Install"), delegate { InstallLicense(license, user); })
					.SetNegativeButton(Translator.GetString("Cancel"), delegate { })
					.Show();
			}
			else
			{
				InstallLicense(license, user);
			}
		}

		/// <summary>
		/// Shows a spinner that cannot be cancelled, then does the service call and the file work
		/// on a background thread. Each failure path dismisses the spinner on the UI thread and
		/// returns early, so the page keeps its previous status.
		/// </summary>
		private void InstallLicense(WarehouseLicenseInfo license, string user)
		{
			var progressDialog = new ProgressDialog(this);
			progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
			progressDialog.SetMessage(Translator.GetString("Activating license..."));
			progressDialog.SetCancelable(false);
			progressDialog.Show();
			DataHelper.FireAndForget(() =>
			{
				var asyncHelper = new AsyncHelper<ManageService.ActivateLicenseByCodeCompletedEventArgs>();
				ManageService.Manage s = asyncHelper.GetManagingInstance();
				s.ActivateLicenseByCodeCompleted += asyncHelper.CompletedHandler;
				// If the cloud challenge code already passes the hardware check here, it is reused
				// as the activation code. Otherwise a new one is generated for the license's
				// challenge code type.
				LicenseValidity check = LicenseHelper.CheckHardwareChallengeCode(license.ChallengeCode);
				String activationCode;
				if (check == LicenseValidity.Valid || check == LicenseValidity.NotValidYet)
				{
					activationCode = license.ChallengeCode;
				}
				else
				{
					activationCode = LicenseHelper.GetActivationCode(license.ChallengeCodeType);
				}
				var input = new Dictionary<String, String>
				{
					{ "Code", license.Code },
					{ "ActivationCode", activationCode },
					{ "ActivationDetails", LicenseHelper.GetActivationDescription(license.ChallengeCodeType) },
					{ "LicenseVersion", "2" }
				};
				// The User key is sent only when a name was entered. Licenses that already have a
				// user arrive here with null.
				if (!String.IsNullOrWhiteSpace(user))
				{
					input["User"] = user;
				}
				asyncHelper.Run(s.ActivateLicenseByCodeAsync, input, true);

				// The result is checked right after Run on the same background thread. Any error
				// message ends the install with a toast and no file is written.
				var error = asyncHelper.TryGetErrorMessage();
				if (error != null)
				{
					RunOnUiThread(() =>
					{
						progressDialog.Dismiss();
						LongToast(Translator.GetString("There was an error while installing the license! Please try again later."));
					});
					return;
				}

				RunOnUiThread(() =>
				{
					progressDialog.SetMessage(Translator.GetString("Installing license..."));
				});

				// The "License" entry holds the file bytes as JSON; Newtonsoft reads a byte array
				// from a base64 string. Each install writes to a fresh name from
				// GetNewLicenseFileName.
				Dictionary<String, String> output = asyncHelper.GetDescryptedResult();
				var license64 = JsonConvert.DeserializeObject<byte[]>(output["License"]);
				var fileName = LicenseHelper.GetNewLicenseFileName();
				try
				{
					System.IO.File.WriteAllBytes(fileName, license64);
				}
				catch (Exception ex)
				{
					RunOnUiThread(() =>
					{
						progressDialog.Dismiss();
						LongToast(Translator.GetString("Error while saving the license"));
					});
					ErrorHandling.LogException(ex, null, ErrorSeverity.Important);
					return;
				}
				// Reloads local license data after the new file is on disk and before the profile
				// is fetched.
				LicenseHelper.RefreshLicensingStatus();

				RunOnUiThread(() =>
				{
					progressDialog.SetMessage(Translator.GetString("Getting new licensing information..."));
				});

				// A null profile is replaced with an empty one, so the LicensingStatus read below
				// is not made on null.
				var profile = SyncHelper.RequestUserProfile(withLicensingStatus: true) ?? new UserProfileDescription();
				RunOnUiThread(() =>
				{
					progressDialog.Dismiss();
					if (profile.LicensingStatus == null)
					{
						LongToast(Translator.GetString("Error while retrieving new licensing information"));
					}
					else
					{
						// status is replaced on the UI thread, the same thread that Refresh and
						// the click handlers run on.
						status = profile.LicensingStatus;
						Refresh();
					}
				});
			});
		}

		/// <summary>
		/// Runs the same activation, save and profile-refresh sequence as InstallLicense, but the
		/// request carries only the typed code or trial flags, with no activation code, details or
		/// user. A failure at any step shows a toast and leaves status as it was.
		/// </summary>
		private void AddNewLicense(DateTime validFrom, String code, bool startFreeTrial, bool startMineLorTrial)
		{
			var progressDialog = new ProgressDialog(this);
			progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
			progressDialog.SetMessage(Translator.GetString("Adding License..."));
			progressDialog.SetCancelable(false);
			progressDialog.Show();

			Action backGroundWork = () =>
			{
				var asyncHelper = new AsyncHelper<ManageService.ActivateLicenseByCodeCompletedEventArgs>();
				ManageService.Manage s = asyncHelper.GetManagingInstance();
				s.ActivateLicenseByCodeCompleted += asyncHelper.CompletedHandler;
				var input = new Dictionary<String, String>
				{
					{ "Code", code },
					{ "LicenseVersion", "2" }
				};
				if (startFreeTrial)
				{
					// Trial flags are sent as keys with empty values; the key being present is all
					// the request carries for them.
					input["StartFreeTrial"] = String.Empty;
				}
				if (startMineLorTrial)
				{
					input["StartMineLorTrial"] = String.Empty;
				}
				asyncHelper.Run(s.ActivateLicenseByCodeAsync, input);
				var error = asyncHelper.TryGetErrorMessage();
				if (error != null)
				{
					RunOnUiThread(() =>
					{
						progressDialog.Dismiss();
						LongToast(Translator.GetString("There was an error while adding the license! Please try again later."));
					});
					return;
				}

				RunOnUiThread(() =>
				{
					progressDialog.SetMessage(Translator.GetString("Installing license..."));
				});

				Dictionary<String, String> output = asyncHelper.GetDescryptedResult();
				var license64 = JsonConvert.DeserializeObject<byte[]>(output["License"]);
				var fileName = LicenseHelper.GetNewLicenseFileName();
				try
				{
					System.IO.File.WriteAllBytes(fileName, license64);
				}
				catch (Exception ex)
				{
					RunOnUiThread(() =>
					{
						progressDialog.Dismiss();
						LongToast(Translator.GetString("Error while saving the license"));
					});
					// Unlike InstallLicense, the exception is logged without a severity argument.
					ErrorHandling.LogException(ex);
					return;
				}
				LicenseHelper.RefreshLicensingStatus();

				RunOnUiThread(() =>
				{
					progressDialog.SetMessage(Translator.GetString("Getting new licensing information..."));
				});

				var profile = SyncHelper.RequestUserProfile(withLicensingStatus: true) ?? new UserProfileDescription();
				RunOnUiThread(() =>
				{
					progressDialog.Dismiss();
					if (profile.LicensingStatus == null)
					{
						LongToast(Translator.GetString("Error while retrieving new licensing information"));
					}
					else
					{
						status = profile.LicensingStatus;
						Refresh();
					}
				});
			};

			// The work runs on a background thread, and every UI change inside it goes through
			// RunOnUiThread.
			DataHelper.FireAndForget(backGroundWork);
		}
	}
}
