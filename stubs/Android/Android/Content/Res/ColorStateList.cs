// Stand-in for the Android host (Mono.Android): android.content.res.ColorStateList, colours by view
// state; the stand-in keeps the default colour.
using Android.Runtime;

namespace Android.Content.Res;

[Register ("android/content/res/ColorStateList", DoNotGenerateAcw = true)]
public class ColorStateList : Java.Lang.Object
{
	public ColorStateList (int[][] states, int[] colors)
	{
		DefaultColor = colors.Length == 0 ? 0 : colors [colors.Length - 1];
	}

	public static ColorStateList ValueOf (Android.Graphics.Color color) => new ColorStateList (new int[0][], new int[] { color });

	public int DefaultColor { get; }
}
