// Stand-in for the Android host (Mono.Android): android.graphics.PorterDuff blending modes and the
// colour filters made from them (a drawable's tint).
using Android.Runtime;

namespace Android.Graphics;

public class PorterDuff : Java.Lang.Object
{
	public enum Mode
	{
		Clear,
		Src,
		Dst,
		SrcOver,
		DstOver,
		SrcIn,
		DstIn,
		SrcOut,
		DstOut,
		SrcAtop,
		DstAtop,
		Xor,
		Darken,
		Lighten,
		Multiply,
		Screen,
		Add,
		Overlay,
	}
}

[Register ("android/graphics/ColorFilter", DoNotGenerateAcw = true)]
public class ColorFilter : Java.Lang.Object
{
}

[Register ("android/graphics/PorterDuffColorFilter", DoNotGenerateAcw = true)]
public class PorterDuffColorFilter : ColorFilter
{
	public PorterDuffColorFilter (Color color, PorterDuff.Mode mode)
	{
		Color = color;
		Mode = mode;
	}

	public Color Color { get; }

	public PorterDuff.Mode Mode { get; }
}
