// Stand-in for the Android host (Mono.Android + support library v4): ActivityCompat, the version-safe
// permission helpers (the stand-in phone grants every permission asked for).
using System;
using Android.Content;
using Android.Content.PM;

namespace Android.Support.V4.App;

public class ActivityCompat : Android.Support.V4.Content.ContextCompat
{
	protected ActivityCompat ()
	{
	}

	public static void RequestPermissions (Android.App.Activity activity, string[] permissions, int requestCode) => activity.RequestPermissions (permissions, requestCode);

	public static bool ShouldShowRequestPermissionRationale (Android.App.Activity activity, string permission) => false;

	public static void FinishAffinity (Android.App.Activity activity)
	{
		foreach (var a in Android.App.ActivityThread.Activities)
			a.Finish ();
	}
}
