// Stand-in for the Android host (Mono.Android): android.graphics.Typeface, a font: a family name and
// a style. Drawing (Canvas) uses the family on this machine that has the name, else DejaVu Sans.
using System;
using Android.Runtime;

namespace Android.Graphics;

[Register ("android/graphics/Typeface", DoNotGenerateAcw = true)]
public class Typeface : Java.Lang.Object
{
	protected Typeface (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
		FamilyName = "sans-serif";
	}

	Typeface (string familyName, TypefaceStyle style)
	{
		FamilyName = familyName;
		Style = style;
	}

	public static Typeface Default { get; } = new Typeface ("sans-serif", TypefaceStyle.Normal);
	public static Typeface SansSerif { get; } = new Typeface ("sans-serif", TypefaceStyle.Normal);

	/// <summary>Stand-in: the family ("sans-serif", "serif", "monospace", or a font file name).</summary>
	public string FamilyName { get; }

	public TypefaceStyle Style { get; }

	public bool IsBold => (Style & TypefaceStyle.Bold) != 0;

	public bool IsItalic => (Style & TypefaceStyle.Italic) != 0;

	public static Typeface Create (Typeface? family, TypefaceStyle style) => new Typeface (family?.FamilyName ?? "sans-serif", style);

	public static Typeface Create (string? familyName, TypefaceStyle style) => new Typeface (familyName ?? "sans-serif", style);

	/// <summary>A font from the app's assets: a fixed-width font is drawn as the monospace family.</summary>
	public static Typeface CreateFromAsset (Android.Content.Res.AssetManager? mgr, string path) => new Typeface ("monospace", TypefaceStyle.Normal);
}
