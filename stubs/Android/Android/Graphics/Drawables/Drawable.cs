// Stand-in for the Android host (Mono.Android): android.graphics.drawable.Drawable and the kinds the
// code makes (a colour, a bitmap, an inset). Drawables are not drawn on this host's text screen;
// they keep what they were made from and their tint (colour filter).
using Android.Runtime;

namespace Android.Graphics.Drawables;

[Register ("android/graphics/drawable/Drawable", DoNotGenerateAcw = true)]
public abstract class Drawable : Java.Lang.Object
{
	public ColorFilter? ColorFilter { get; set; }

	public void SetColorFilter (Color color, PorterDuff.Mode mode) => ColorFilter = new PorterDuffColorFilter (color, mode);

	public void SetColorFilter (ColorFilter? colorFilter) => ColorFilter = colorFilter;

	public void ClearColorFilter () => ColorFilter = null;
}

[Register ("android/graphics/drawable/ColorDrawable", DoNotGenerateAcw = true)]
public class ColorDrawable : Drawable
{
	public ColorDrawable (Color color)
	{
		Color = color;
	}

	public Color Color { get; set; }
}

[Register ("android/graphics/drawable/BitmapDrawable", DoNotGenerateAcw = true)]
public class BitmapDrawable : Drawable
{
	public BitmapDrawable (Bitmap? bitmap)
	{
		Bitmap = bitmap;
	}

	public Bitmap? Bitmap { get; }
}

[Register ("android/graphics/drawable/InsetDrawable", DoNotGenerateAcw = true)]
public class InsetDrawable : Drawable
{
	public InsetDrawable (Drawable? drawable, int inset)
	{
		Drawable = drawable;
		Inset = inset;
	}

	public Drawable? Drawable { get; }

	/// <summary>Stand-in: the inset on each side.</summary>
	public int Inset { get; }
}
