// Stand-in for the Android host (Mono.Android): android.graphics.Point, Rect and RectF.
using Android.Runtime;

namespace Android.Graphics;

[Register ("android/graphics/Point", DoNotGenerateAcw = true)]
public class Point : Java.Lang.Object
{
	public int X;
	public int Y;

	public Point ()
	{
	}

	public Point (int x, int y)
	{
		X = x;
		Y = y;
	}

	public void Set (int x, int y)
	{
		X = x;
		Y = y;
	}
}

[Register ("android/graphics/Rect", DoNotGenerateAcw = true)]
public sealed class Rect : Java.Lang.Object
{
	public int Left;
	public int Top;
	public int Right;
	public int Bottom;

	public Rect ()
	{
	}

	public Rect (int left, int top, int right, int bottom)
	{
		Left = left;
		Top = top;
		Right = right;
		Bottom = bottom;
	}

	public int Width () => Right - Left;

	public int Height () => Bottom - Top;

	public bool Contains (int x, int y) => Left < Right && Top < Bottom && x >= Left && x < Right && y >= Top && y < Bottom;
}

[Register ("android/graphics/RectF", DoNotGenerateAcw = true)]
public class RectF : Java.Lang.Object
{
	public float Left;
	public float Top;
	public float Right;
	public float Bottom;

	public RectF ()
	{
	}

	public RectF (float left, float top, float right, float bottom)
	{
		Left = left;
		Top = top;
		Right = right;
		Bottom = bottom;
	}

	public float Width () => Right - Left;

	public float Height () => Bottom - Top;
}
