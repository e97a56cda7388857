// Stand-in for the Android host (Mono.Android): android.content.res.TypedArray, theme attribute
// values from Context.ObtainStyledAttributes. The stand-in has no themes: every attribute is
// missing, so each getter returns its default.
using Android.Runtime;

namespace Android.Content.Res;

[Register ("android/content/res/TypedArray", DoNotGenerateAcw = true)]
public class TypedArray : Java.Lang.Object
{
	readonly int[] attrs;

	internal TypedArray (int[] attrs)
	{
		this.attrs = attrs;
	}

	public int Length () => attrs.Length;

	public bool HasValue (int index) => false;

	public Android.Graphics.Color GetColor (int index, int defValue) => new Android.Graphics.Color (defValue);

	public int GetInt (int index, int defValue) => defValue;

	public bool GetBoolean (int index, bool defValue) => defValue;

	public string? GetString (int index) => null;

	public void Recycle ()
	{
	}
}
