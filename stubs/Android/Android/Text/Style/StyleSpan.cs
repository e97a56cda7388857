// Stand-in for the Android host (Mono.Android): android.text.style spans, the styles a
// SpannableStringBuilder keeps for a piece of text (bold/italic, colour, size).
using System;
using Android.Graphics;
using Android.Runtime;

namespace Android.Text.Style;

[Register ("android/text/style/CharacterStyle", DoNotGenerateAcw = true)]
public abstract class CharacterStyle : Java.Lang.Object
{
	protected CharacterStyle () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
	}
}

[Register ("android/text/style/StyleSpan", DoNotGenerateAcw = true)]
public class StyleSpan : CharacterStyle
{
	public StyleSpan ([GeneratedEnum] TypefaceStyle style)
	{
		Style = style;
	}

	public TypefaceStyle Style { get; }
}
