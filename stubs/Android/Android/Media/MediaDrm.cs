// Stand-in for the Android host (Mono.Android): android.media.MediaDrm. This phone supports no DRM
// scheme: the constructor throws UnsupportedSchemeException, as Android does for an unknown scheme.
using System;
using Android.Runtime;

namespace Android.Media;

[Register ("android/media/MediaDrm", DoNotGenerateAcw = true)]
public sealed class MediaDrm : Java.Lang.Object
{
	public const string PropertyDeviceUniqueId = "deviceUniqueId";

	public MediaDrm (Java.Util.UUID uuid)
	{
		throw new UnsupportedSchemeException ("Failed to instantiate drm object.");
	}

	public byte[] GetPropertyByteArray (string propertyName) => throw new Java.Lang.IllegalStateException ();

	public void Close ()
	{
	}

	public void Release ()
	{
	}
}

public class UnsupportedSchemeException : MediaDrmException
{
	public UnsupportedSchemeException (string? message) : base (message)
	{
	}
}

public class MediaDrmException : Java.Lang.Exception
{
	public MediaDrmException (string? message) : base (message)
	{
	}
}
