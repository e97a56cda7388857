// Stand-in for the Android host (Mono.Android): Android.Graphics.Color, Xamarin's ARGB colour value
// (a struct; converts to and from the packed int Android uses), with the named colours the code uses.
using System;

namespace Android.Graphics;

public struct Color : IEquatable<Color>
{
	readonly int argb;

	public Color (int argb)
	{
		this.argb = argb;
	}

	public Color (byte r, byte g, byte b) : this (r, g, b, (byte) 255)
	{
	}

	public Color (byte r, byte g, byte b, byte a)
	{
		argb = (a << 24) | (r << 16) | (g << 8) | b;
	}

	public Color (int r, int g, int b) : this ((byte) r, (byte) g, (byte) b)
	{
	}

	public Color (int r, int g, int b, int a) : this ((byte) r, (byte) g, (byte) b, (byte) a)
	{
	}

	public byte A => (byte) (argb >> 24);
	public byte R => (byte) (argb >> 16);
	public byte G => (byte) (argb >> 8);
	public byte B => (byte) argb;

	public int ToArgb () => argb;


	public static implicit operator int (Color color) => color.argb;

	public static bool operator == (Color left, Color right) => left.argb == right.argb;
	public static bool operator != (Color left, Color right) => left.argb != right.argb;

	public bool Equals (Color other) => argb == other.argb;
	public override bool Equals (object? obj) => obj is Color other && Equals (other);
	public override int GetHashCode () => argb;
	public override string ToString () => $"Color [A={A}, R={R}, G={G}, B={B}]";

	static Color Named (uint argb) => new Color (unchecked ((int) argb));

	public static Color Transparent => Named (0x00000000);
	public static Color Black => Named (0xff000000);
	public static Color White => Named (0xffffffff);
	public static Color Red => Named (0xffff0000);
	public static Color Green => Named (0xff008000);
	public static Color Blue => Named (0xff0000ff);
	public static Color Gray => Named (0xff808080);
	public static Color LightGray => Named (0xffd3d3d3);
	public static Color DarkRed => Named (0xff8b0000);
	public static Color DarkGreen => Named (0xff006400);
	public static Color DarkOrange => Named (0xffff8c00);
}
