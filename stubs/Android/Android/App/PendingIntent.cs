// Stand-in for the Android host (Mono.Android): android.app.PendingIntent, an intent kept to be sent
// later on the app's behalf (a notification tap, a USB permission answer). Send starts or
// broadcasts it as its kind says.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.App;

[Register ("android/app/PendingIntent", DoNotGenerateAcw = true)]
public sealed class PendingIntent : Java.Lang.Object
{
	enum Kind
	{
		Activity,
		Broadcast,
		Service,
	}

	readonly Kind kind;

	PendingIntent (Context context, int requestCode, Intent intent, PendingIntentFlags flags, Kind kind) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		Context = context;
		RequestCode = requestCode;
		Intent = intent;
		Flags = flags;
		this.kind = kind;
	}

	public Context Context { get; }

	public int RequestCode { get; }

	/// <summary>Stand-in: the intent it sends.</summary>
	public Intent Intent { get; }

	public PendingIntentFlags Flags { get; }

	public string CreatorPackage => Context.PackageName;

	public static PendingIntent GetActivity (Context context, int requestCode, Intent intent, [GeneratedEnum] PendingIntentFlags flags)
		=> new PendingIntent (context, requestCode, intent, flags, Kind.Activity);

	public static PendingIntent GetBroadcast (Context context, int requestCode, Intent intent, [GeneratedEnum] PendingIntentFlags flags)
		=> new PendingIntent (context, requestCode, intent, flags, Kind.Broadcast);

	public static PendingIntent GetService (Context context, int requestCode, Intent intent, [GeneratedEnum] PendingIntentFlags flags)
		=> new PendingIntent (context, requestCode, intent, flags, Kind.Service);

	/// <summary>Sends the intent (with the extra intent's extras added, if given).</summary>
	public void Send (Context? context = null, Result code = Result.Ok, Intent? fillIn = null)
	{
		var intent = new Intent (Intent);
		if (fillIn?.Extras is { } extras)
			intent.PutExtras (extras);
		switch (kind) {
		case Kind.Activity:
			Context.StartActivity (intent);
			break;
		case Kind.Broadcast:
			Context.SendBroadcast (intent);
			break;
		case Kind.Service:
			Context.StartService (intent);
			break;
		}
	}

	public void Cancel ()
	{
	}
}

[Flags]
public enum PendingIntentFlags
{
	OneShot = 1073741824,
	NoCreate = 536870912,
	CancelCurrent = 268435456,
	UpdateCurrent = 134217728,
	Immutable = 67108864,
	Mutable = 33554432,
}
