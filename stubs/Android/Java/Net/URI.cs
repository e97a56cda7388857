// Stand-in for the Android host (Mono.Android): java.net.URI (a serializable URI passed as an extra).
using Android.Runtime;

namespace Java.Net;

[Register ("java/net/URI", DoNotGenerateAcw = true)]
public sealed class URI : Java.Lang.Object, Java.IO.ISerializable
{
	readonly string text;

	public URI (string? str)
	{
		text = str ?? throw new Java.Lang.NullPointerException ();
	}

	public string Path => System.Uri.TryCreate (text, System.UriKind.Absolute, out var uri) ? uri.AbsolutePath : text;

	public override string ToString () => text;
}
