// Stand-in for the Android host (Mono.Android): android.content.pm.PackageManager, which answers
// which hardware features this phone has. By default none of Wi-Fi, Bluetooth, USB host, NFC,
// camera or telephony: the setting LANVITIA_SYSTEM_FEATURES (a comma-separated list of feature
// names such as "android.hardware.usb.host,android.hardware.bluetooth") or PackageManager.Features
// (the device stand-ins' hook) adds them.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Content.PM;

[Register ("android/content/pm/PackageManager", DoNotGenerateAcw = true)]
public class PackageManager : Java.Lang.Object
{
	public const string FeatureUsbHost = "android.hardware.usb.host";
	public const string FeatureWifi = "android.hardware.wifi";

	internal static readonly PackageManager Instance = new PackageManager ();

	/// <summary>Stand-in: the features this phone has (initially those in LANVITIA_SYSTEM_FEATURES).</summary>
	public static ISet<string> Features { get; } = new HashSet<string> (
		(System.Environment.GetEnvironmentVariable ("LANVITIA_SYSTEM_FEATURES") ?? string.Empty)
			.Split (new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries));

	PackageManager ()
	{
	}

	internal static bool HasFeature (string name)
	{
		lock (Features)
			return Features.Contains (name);
	}

	public virtual bool HasSystemFeature (string? name) => name != null && HasFeature (name);
}
