// Stand-in for the Android host (Mono.Android): android.net.Uri, an immutable URI (web addresses, and
// file:// URIs for documents, which ContentResolver opens as files on this machine).
using System;
using Android.Runtime;

namespace Android.Net;

[Register ("android/net/Uri", DoNotGenerateAcw = true)]
public sealed class Uri : Java.Lang.Object, Android.OS.IParcelable
{
	readonly string text;

	Uri (string text)
	{
		this.text = text;
	}

	public static Uri Parse (string? uriString)
	{
		return new Uri (uriString ?? throw new Java.Lang.NullPointerException ("uriString"));
	}

	public static Uri FromFile (Java.IO.File file)
	{
		return new Uri (new System.Uri (file.AbsolutePath).AbsoluteUri);
	}

	System.Uri? Parsed => System.Uri.TryCreate (text, UriKind.Absolute, out var uri) ? uri : null;

	public string? Scheme {
		get {
			int colon = text.IndexOf (':');
			return colon > 0 && text.IndexOf ('/') is int slash && (slash < 0 || colon < slash) ? text.Substring (0, colon) : null;
		}
	}

	public string? Path => Parsed is System.Uri uri ? (uri.IsFile ? uri.LocalPath : System.Uri.UnescapeDataString (uri.AbsolutePath)) : text;

	public string? Host => Parsed?.Host;

	public override string ToString () => text;

	public override bool Equals (object? obj) => obj is Uri other && other.text == text;

	public override int GetHashCode () => text.GetHashCode ();
}
