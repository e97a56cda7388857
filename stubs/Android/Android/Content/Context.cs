// Stand-in for the Android host (Mono.Android): android.content.Context, the app's view of the system
// (files, system services, broadcasts, starting activities and services). A plain class here
// (abstract in Android), so any Java object handed in as a Context can be wrapped and managed
// subclasses (ContextWrapper, Activity, Application, Service) get its behaviour.
// Settings and hooks:
//   LANVITIA_FILES_DIR (environment)     the folder FilesDir stands for; default <temp>/lanvitia/files.
//                                        shared preferences are kept in its folder shared_prefs.
//   LANVITIA_ASSETS_DIR (environment)    the app's assets (Assets); none by default.
//   LANVITIA_EXTERNAL_DIR (environment)  the external storage root (GetExternalFilesDir, Environment);
//                                        default <temp>/lanvitia/external.
//   Context.HostPackageName              the package name (set by the host from the manifest).
//   Context.HostApplication              the Application object (ApplicationContext).
//   Context.RegisterSystemService        a factory for a system service the host supplies (e.g. the
//                                        UI host's "layout_inflater", "window", "notification").
//   Context.StartActivityHook / StartServiceHook  how the host starts components.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;

namespace Android.Content;

[Register ("android/content/Context", DoNotGenerateAcw = true)]
public class Context : Java.Lang.Object
{
	public const string InputMethodService = "input_method";
	public const string LayoutInflaterService = "layout_inflater";
	public const string NotificationService = "notification";
	public const string PowerService = "power";
	public const string TelephonyService = "phone";
	public const string UsbService = "usb";
	public const string WifiService = "wifi";
	public const string WindowService = "window";

	static readonly object gate = new object ();
	static readonly Dictionary<string, Func<Context, Java.Lang.Object?>> serviceFactories = new Dictionary<string, Func<Context, Java.Lang.Object?>> ();
	static readonly List<(Context owner, BroadcastReceiver receiver, IntentFilter filter)> receivers = new List<(Context, BroadcastReceiver, IntentFilter)> ();
	static Java.Lang.Object? usbManager, powerManager, telephonyManager;

	public Context ()
	{
	}

	protected Context (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	/// <summary>Stand-in: the package name the host runs (from the manifest).</summary>
	public static string HostPackageName { get; set; } = "lanvitia";

	/// <summary>Stand-in: the running Application, which ApplicationContext gives.</summary>
	public static Context? HostApplication { get; set; }

	/// <summary>Stand-in: starts the activity an Intent names (set by the UI host).</summary>
	public static Action<Context, Intent, Bundle?>? StartActivityHook { get; set; }

	/// <summary>Stand-in: starts (or delivers a start command to) the service an Intent names.</summary>
	public static Func<Context, Intent, ComponentName?>? StartServiceHook { get; set; }

	/// <summary>Stand-in: the host supplies the system service called name (a factory per call).</summary>
	public static void RegisterSystemService (string name, Func<Context, Java.Lang.Object?> factory)
	{
		lock (gate)
			serviceFactories [name] = factory;
	}

	internal static string DataRoot (string variable, string folder)
	{
		var path = System.Environment.GetEnvironmentVariable (variable);
		if (string.IsNullOrEmpty (path))
			path = Path.Combine (Path.GetTempPath (), "lanvitia", folder);
		Directory.CreateDirectory (path);
		return Path.GetFullPath (path);
	}

	public virtual string PackageName => HostPackageName;

	public virtual Context ApplicationContext => HostApplication ?? this;

	public virtual PackageManager PackageManager => PackageManager.Instance;

	public virtual ContentResolver ContentResolver => ContentResolver.Instance;

	public virtual Resources Resources => Resources.System;

	public virtual AssetManager Assets => AssetManager.Instance;

	/// <summary>The app's private folder (setting LANVITIA_FILES_DIR).</summary>
	public virtual Java.IO.File FilesDir => new Java.IO.File (DataRoot ("LANVITIA_FILES_DIR", "files"));

	/// <summary>A folder inside FilesDir.</summary>
	internal string Subfolder (string name) => Directory.CreateDirectory (Path.Combine (FilesDir.AbsolutePath, name)).FullName;

	/// <summary>The app's folder on external storage (setting LANVITIA_EXTERNAL_DIR), by type.</summary>
	public virtual Java.IO.File? GetExternalFilesDir (string? type)
	{
		var path = Path.Combine (DataRoot ("LANVITIA_EXTERNAL_DIR", "external"), "Android", "data", PackageName, "files");
		if (!string.IsNullOrEmpty (type))
			path = Path.Combine (path, type);
		Directory.CreateDirectory (path);
		return new Java.IO.File (path);
	}

	/// <summary>The app's cache folders on external storage: one (on the LANVITIA_EXTERNAL_DIR storage).</summary>
	public virtual Java.IO.File[] GetExternalCacheDirs ()
	{
		var path = Path.Combine (DataRoot ("LANVITIA_EXTERNAL_DIR", "external"), "Android", "data", PackageName, "cache");
		Directory.CreateDirectory (path);
		return new[] { new Java.IO.File (path) };
	}

	/// <summary>
	/// The system service called name: what the host registered, else the stand-ins of this phone
	/// (USB, power, telephony managers); null for services the phone lacks (Wi-Fi, Bluetooth, NFC).
	/// </summary>
	public virtual Java.Lang.Object? GetSystemService (string name)
	{
		Func<Context, Java.Lang.Object?>? factory;
		lock (gate)
			serviceFactories.TryGetValue (name, out factory);
		if (factory != null)
			return factory (this);
		lock (gate) {
			switch (name) {
			case UsbService:
				return usbManager ??= new Android.Hardware.Usb.UsbManager ();
			case PowerService:
				return powerManager ??= new PowerManager ();
			case TelephonyService:
				return telephonyManager ??= new Android.Telephony.TelephonyManager ();
			case WifiService:
				return PackageManager.HasFeature (PackageManager.FeatureWifi) ? new Android.Net.Wifi.WifiManager () : null;
			}
		}
		return null;
	}

	public virtual void StartActivity (Intent intent)
	{
		StartActivity (intent, null);
	}

	/// <summary>Xamarin's shorthand for StartActivity (new Intent (this, type)).</summary>
	public virtual void StartActivity (Type type)
	{
		StartActivity (new Intent (this, type));
	}

	public virtual void StartActivity (Intent intent, Bundle? options)
	{
		var hook = StartActivityHook ?? throw new ActivityNotFoundException ("No activity host to start " + intent);
		hook (this, intent, options);
	}

	public virtual ComponentName? StartService (Intent service)
	{
		return StartServiceHook?.Invoke (this, service);
	}

	public virtual ComponentName? StartForegroundService (Intent service)
	{
		return StartService (service);
	}

	/// <summary>Registers the receiver for broadcasts that the filter matches; returns null (no sticky intents).</summary>
	public virtual Intent? RegisterReceiver (BroadcastReceiver? receiver, IntentFilter? filter)
	{
		if (receiver != null && filter != null)
			lock (gate)
				receivers.Add ((this, receiver, filter));
		return null;
	}

	public virtual void UnregisterReceiver (BroadcastReceiver? receiver)
	{
		lock (gate) {
			if (receivers.RemoveAll (r => r.receiver == receiver) == 0)
				throw new Java.Lang.IllegalArgumentException ("Receiver not registered: " + receiver);
		}
	}

	/// <summary>Delivers the intent to every registered receiver whose filter matches it, in order, on this thread.</summary>
	public virtual void SendBroadcast (Intent? intent)
	{
		if (intent == null)
			return;
		List<(Context owner, BroadcastReceiver receiver, IntentFilter filter)> targets;
		lock (gate)
			targets = receivers.FindAll (r => r.filter.Matches (intent));
		foreach (var target in targets)
			target.receiver.OnReceive (target.owner, intent);
	}

	/// <summary>The app holds every permission it asks for on this host.</summary>
	public virtual Permission CheckSelfPermission (string permission)
	{
		return Permission.Granted;
	}

	public virtual void GrantUriPermission (string? toPackage, Android.Net.Uri? uri, ActivityFlags modeFlags)
	{
	}

	public virtual string GetString (int resId)
	{
		return Resources.GetString (resId);
	}

	/// <summary>Theme attributes: the stand-in has no themes, so each value is missing (see TypedArray).</summary>
	public TypedArray ObtainStyledAttributes (int resid, int[] attrs)
	{
		return new TypedArray (attrs);
	}

	public TypedArray ObtainStyledAttributes (int[] attrs)
	{
		return new TypedArray (attrs);
	}

	public virtual ISharedPreferences GetSharedPreferences (string? name, FileCreationMode mode)
	{
		return SharedPreferences.Open (Path.Combine (Subfolder ("shared_prefs"), (name ?? "null") + ".xml"));
	}
}
