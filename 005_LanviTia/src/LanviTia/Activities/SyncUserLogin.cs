/*
 * Login screen that exchanges an e-mail and password for a sync access token through the Manage
 * web service. The login runs as a background action. When the server answers that a confirmation
 * code is required or was invalid, the user is prompted and the request is repeated with the code.
 * On success the token, e-mail and user info are stored, the app configuration is saved and the
 * activity finishes with Result.Ok. The two other buttons open account creation in a browser and
 * send a password-reset request.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Text;
using Android.Content;
using Android.Net;

using Warehouse.Data;

using Warehouse.Sync;
using Warehouse.Sync.ManageService;

using Warehouse.Business;

namespace LanviTia.Activities
{
	[Activity(Icon="@drawable/seldanex", WindowSoftInputMode=SoftInput.AdjustResize)]
	class SyncUserLogin: BaseActivity
	{
		[AndroidView, Obfuscation(Feature = "renaming")]
		TextView txtSyncEmail;
		[AndroidView, Obfuscation(Feature = "renaming")]
		TextView txtSyncPassword;
		[AndroidView, Obfuscation(Feature = "renaming")]
		Button btnLogin;
		[AndroidView, Obfuscation(Feature = "renaming")]
		Button btnCreateLogin;
		[AndroidView, Obfuscation(Feature = "renaming")]
		Button btnForgotPassword;

		protected override string PageName
		{
			get { return "SeldaNex Login"; }
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// A saved logged-in user gets the navigated layout; otherwise the plain content view
			// is used.
			if (Warehouse.Business.BusinessDomain.LoggedInUser.IsSaved)
				SetNavigatedContentView(Resource.Layout.SyncUserLogin);
			else
				SetContentView(Resource.Layout.SyncUserLogin);

			Title = "SeldaNex";

			// Prefilled with the last e-mail that logged in successfully.
			txtSyncEmail.Text = SyncConfiguration.Addin.ICLastEmail;
			txtSyncPassword.Hint = Translator.GetString("Password");
			btnLogin.Text = Translator.GetString("Login");
			btnLogin.Click += btnLogin_Click;
			btnCreateLogin.Text = Translator.GetString("Create new account");
			btnCreateLogin.Click += btnCreateLogin_Click;
			btnForgotPassword.Text = Translator.GetString("I forgot my password");
			btnForgotPassword.Click += btnForgotPassword_Click;
		}

		void btnLogin_Click(object sender, EventArgs eventArgs)
		{
			ApplicationDomain.InvokeBackgroundAction(delegate
			{
				bool inputNeeded = false;
				string confirmationCode = null;

				// Each pass builds a fresh helper and Manage instance and subscribes its
				// completion handler. The loop repeats only while a confirmation-code prompt sets
				// inputNeeded.
				do
				{
					AsyncHelper<ReqestAccessTokenCompletedEventArgs> asyncHelper = new AsyncHelper<ReqestAccessTokenCompletedEventArgs>();
					Manage manage = asyncHelper.GetManagingInstance();
					manage.ReqestAccessTokenCompleted += asyncHelper.CompletedHandler;

					// The e-mail is trimmed, but the password is sent exactly as typed.
					string email = txtSyncEmail.Text.Trim();
					Dictionary<string, string> request = new Dictionary<string, string>
					{
						{ "Email", email },
						{ "Password", txtSyncPassword.Text }
					};

					// The code is sent only after the server has asked for one.
					if (confirmationCode != null)
						request.Add("ConfirmationCode", confirmationCode);

					asyncHelper.Run(manage.ReqestAccessTokenAsync, request, true);

					string erMessage = asyncHelper.TryGetErrorMessage();
					// Success needs both no error flag and no error message.
					if (!asyncHelper.Error && erMessage == null)
					{
						Dictionary<string, string> result = asyncHelper.GetDescryptedResult();
						SyncConfiguration.Addin.ICAccessToken = result["AccessToken"];
						SyncConfiguration.Addin.ICLastEmail = email;
						SyncConfigurationBase.SetLoginUserInfo(result);
						// The configuration is saved before the activity finishes, so the caller
						// sees the stored token.
						BusinessDomain.AppConfiguration.Save();
						ApplicationDomain.HideBackgroundActionDialog();
						SetResult(Result.Ok);
						Finish();
						return;
					}
					else
					{
						// Any failure clears the stored token.
						SyncConfiguration.Addin.ICAccessToken = String.Empty;
						switch (erMessage)
						{
							case "ConfirmationCodeRequired":
								// The helper updates the code and inputNeeded through ref
								// parameters. A false return ends the attempt and hides the
								// progress dialog.
								if (!SyncHelper.ShowConfirmationCodeMessage(ref confirmationCode, ref inputNeeded))
								{
									ApplicationDomain.HideBackgroundActionDialog();
									return;
								}

								break;

							case "InvalidConfirmationCode":
								// A wrong code leads to a retry prompt, with the same cancel path.
								if (!SyncHelper.ShowConfirmationCodeRetryMessage(ref confirmationCode, ref inputNeeded))
								{
									ApplicationDomain.HideBackgroundActionDialog();
									return;
								}
								break;

							// Other errors clear inputNeeded, so the loop stops after the toast.
							default:
								inputNeeded = false;
								// The dialog hide and the toast are posted to the UI thread
								// because this code runs in the background action.
								RunOnUiThread(() =>
								{
									ApplicationDomain.HideBackgroundActionDialog();
									LongToast(Translator.GetString("Login failed! Please check your e-mail and password."));
								});
								break;
						}
					}
				}
				while (inputNeeded);
			}, Translator.GetString("Logging in..."));
		}

		void btnCreateLogin_Click(object sender, EventArgs e)
		{
			// The current access token is passed as the t query parameter.
			string uri = String.Format(@"https://cloud-accounts.example/account/login.aspx?ReturnUrl=%2faccount%2fpos%2feditlogin.aspx&t={0}", SyncConfiguration.Addin.ICAccessToken);
			StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri)));
		}

		void btnForgotPassword_Click(object sender, EventArgs e)
		{
			EditText input = new EditText(this);
			input.Hint = Translator.GetString("Your email");
			input.InputType = InputTypes.TextVariationEmailAddress;
			// The margins are converted with ToPixels, so they scale with screen density.
			input.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent) { LeftMargin = this.ToPixels(5), RightMargin = this.ToPixels(5), TopMargin = this.ToPixels(5), BottomMargin = this.ToPixels(5) };

			LinearLayout ll = new LinearLayout(this);
			ll.Orientation = Orientation.Vertical;
			ll.AddView(input);

			new AlertDialog.Builder(this)
				.SetTitle(Translator.GetString("Reset Forgotten Password"))
				.SetView(ll)
				.SetPositiveButton(Translator.GetString("OK"), (s, a) =>
				{
					// The text is read on the UI thread, before the background work starts.
					string email = input.Text;

					DataHelper.FireAndForget(delegate
					{
						// Only empty or whitespace input is rejected here; the e-mail format is
						// not checked.
						if (String.IsNullOrWhiteSpace(email))
						{
							LongToast(Translator.GetString("Invalid e-mail address!"));
							return;
						}

						AsyncHelper<ResetRegistrationPasswordCompletedEventArgs> asyncHelper = new AsyncHelper<ResetRegistrationPasswordCompletedEventArgs>();
						Manage manage = asyncHelper.GetManagingInstance();
						manage.ResetRegistrationPasswordCompleted += asyncHelper.CompletedHandler;

						// The result is read right after Run, in the same way as in the login
						// loop.
						asyncHelper.Run(manage.ResetRegistrationPasswordAsync, new Dictionary<string, string> { { "Email", email } }, true);

						string erMessage = asyncHelper.TryGetErrorMessage();
						if (!asyncHelper.Error && erMessage == null)
						{
							LongToast(Translator.GetString("The password reset was successfull! Please check your e-mail for the new password."));
						}
						else
						{
							// An unknown e-mail gets its own message; any other failure gets a
							// generic try-again message.
							if (erMessage == "InvalidUserEmail")
								LongToast(Translator.GetString("The password reset failed! No user with such e-mail address exists in SeldaNex."));
							else if (asyncHelper.Error || erMessage != null)
								LongToast(Translator.GetString("The password reset failed! Please try again later."));
						}
					});
				})
				.SetNegativeButton(Translator.GetString("Cancel"), (s, a) => { })
				.Show();
		}
	}
}
