// Stand-in for the Android host (Mono.Android): android.content.res.Resources, the app's resource
// values and the screen's configuration and metrics. Strings come from the host: the hook
// Resources.StringLookup (set by whoever reads the app's values/strings.xml) maps an id to its text;
// an id it does not know raises NotFoundException, as on Android. Colours likewise (ColorLookup);
// a drawable the host does not supply (DrawableLookup) is a blank placeholder. The screen is a
// portrait phone at density 1 (mdpi).
using System;
using Android.Runtime;
using Android.Util;

namespace Android.Content.Res;

[Register ("android/content/res/Resources", DoNotGenerateAcw = true)]
public class Resources : Java.Lang.Object
{
	public static Resources System { get; } = new Resources ();

	/// <summary>Stand-in: the text of a string resource id, or null if the id is not a string.</summary>
	public static Func<int, string?>? StringLookup { get; set; }

	/// <summary>Stand-in: the ARGB value of a colour resource id, or null if the id is not a colour.</summary>
	public static Func<int, int?>? ColorLookup { get; set; }

	/// <summary>Stand-in: the drawable of a resource id; without one, a blank placeholder (the art is missing).</summary>
	public static Func<int, Android.Graphics.Drawables.Drawable?>? DrawableLookup { get; set; }

	Resources ()
	{
	}

	public Configuration Configuration { get; } = new Configuration ();

	public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics ();

	public string GetString (int id)
	{
		return StringLookup?.Invoke (id) ?? throw new NotFoundException ("String resource ID #0x" + id.ToString ("x"));
	}

	public Android.Graphics.Color GetColor (int id)
	{
		return new Android.Graphics.Color (ColorLookup?.Invoke (id) ?? throw new NotFoundException ("Color resource ID #0x" + id.ToString ("x")));
	}

	public Android.Graphics.Drawables.Drawable GetDrawable (int id)
	{
		return DrawableLookup?.Invoke (id) ?? new Android.Graphics.Drawables.ColorDrawable (Android.Graphics.Color.Transparent);
	}

	public class NotFoundException : Java.Lang.RuntimeException
	{
		public NotFoundException ()
		{
		}

		public NotFoundException (string? message) : base (message)
		{
		}
	}
}
