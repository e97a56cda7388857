// Stand-in for the Android host (Mono.Android + support library v4): android.support.v4.content.FileProvider,
// which shares an app file with other apps as a content:// URI under the provider's authority.
using Android.Content;
using Android.Runtime;

namespace Android.Support.V4.Content;

[Register ("android/support/v4/content/FileProvider", DoNotGenerateAcw = true)]
public class FileProvider : Java.Lang.Object
{
	/// <summary>content://authority/root/absolute-path (the "root-path" mapping), escaped as a URI path.</summary>
	public static Android.Net.Uri GetUriForFile (Context context, string authority, Java.IO.File file)
	{
		var path = file.AbsolutePath.Replace ('\\', '/').TrimStart ('/');
		var segments = path.Split ('/');
		for (int i = 0; i < segments.Length; i++)
			segments [i] = System.Uri.EscapeDataString (segments [i]);
		return Android.Net.Uri.Parse ("content://" + authority + "/root/" + string.Join ("/", segments));
	}
}
