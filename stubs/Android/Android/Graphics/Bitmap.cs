// Stand-in for the Android host (Mono.Android): android.graphics.Bitmap, an ARGB image held in a
// System.Drawing bitmap (libgdiplus on Mono), so it can be drawn on by Canvas, scaled, encoded
// (Compress) and decoded (BitmapFactory). A Bitmap a Java SDK hands out (handle constructor) has no
// pixels: 0×0.
using System;
using System.IO;
using Android.Runtime;
using SD = System.Drawing;

namespace Android.Graphics;

[Register ("android/graphics/Bitmap", DoNotGenerateAcw = true)]
public sealed class Bitmap : Java.Lang.Object
{
	SD.Bitmap? image;

	internal Bitmap (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	internal Bitmap (SD.Bitmap image, Config config)
	{
		this.image = image;
		BitmapConfig = config;
	}

	/// <summary>Stand-in: the pixels (null once recycled or for a Java-side bitmap).</summary>
	internal SD.Bitmap? Image => image;

	Config BitmapConfig { get; } = Config.Argb8888;

	public int Width => image?.Width ?? 0;

	public int Height => image?.Height ?? 0;

	SD.Bitmap Pixels => image ?? throw new Java.Lang.IllegalStateException ("Can't call on a recycled bitmap");

	public static Bitmap CreateBitmap (int width, int height, Config? config)
	{
		if (width <= 0 || height <= 0)
			throw new Java.Lang.IllegalArgumentException ("width and height must be > 0");
		var image = new SD.Bitmap (width, height, SD.Imaging.PixelFormat.Format32bppArgb);
		if (config == Config.Rgb565)
			using (var g = SD.Graphics.FromImage (image))
				g.Clear (SD.Color.Black);
		return new Bitmap (image, config ?? Config.Argb8888);
	}

	public static Bitmap CreateBitmap (int width, int height, Config? config, bool hasAlpha)
	{
		var bitmap = CreateBitmap (width, height, config);
		if (!hasAlpha)
			using (var g = SD.Graphics.FromImage (bitmap.Pixels))
				g.Clear (SD.Color.Black);
		return bitmap;
	}

	public static Bitmap CreateBitmap (Bitmap src) => new Bitmap ((SD.Bitmap) src.Pixels.Clone (), src.BitmapConfig);

	public static Bitmap CreateScaledBitmap (Bitmap src, int dstWidth, int dstHeight, bool filter)
	{
		var image = new SD.Bitmap (dstWidth, dstHeight, SD.Imaging.PixelFormat.Format32bppArgb);
		using (var g = SD.Graphics.FromImage (image)) {
			g.InterpolationMode = filter ? SD.Drawing2D.InterpolationMode.HighQualityBilinear : SD.Drawing2D.InterpolationMode.NearestNeighbor;
			g.PixelOffsetMode = SD.Drawing2D.PixelOffsetMode.Half;
			g.DrawImage (src.Pixels, new SD.Rectangle (0, 0, dstWidth, dstHeight));
		}
		return new Bitmap (image, src.BitmapConfig);
	}

	public void SetPixel (int x, int y, int color) => Pixels.SetPixel (x, y, SD.Color.FromArgb (color));

	public void EraseColor (int color)
	{
		using var g = SD.Graphics.FromImage (Pixels);
		g.Clear (SD.Color.FromArgb (color));
	}

	/// <summary>Writes the image to the stream as PNG or JPEG (WEBP is written as PNG).</summary>
	public bool Compress (CompressFormat? format, int quality, Stream? stream)
	{
		if (stream == null)
			throw new Java.Lang.NullPointerException ("stream");
		if (format == CompressFormat.Jpeg) {
			var codec = Array.Find (SD.Imaging.ImageCodecInfo.GetImageEncoders (), c => c.FormatID == SD.Imaging.ImageFormat.Jpeg.Guid);
			var parameters = new SD.Imaging.EncoderParameters (1);
			parameters.Param [0] = new SD.Imaging.EncoderParameter (SD.Imaging.Encoder.Quality, (long) quality);
			Pixels.Save (stream, codec, parameters);
		} else {
			Pixels.Save (stream, SD.Imaging.ImageFormat.Png);
		}
		return true;
	}

	public void Recycle ()
	{
		image?.Dispose ();
		image = null;
	}

	protected override void Dispose (bool disposing)
	{
		if (disposing)
			Recycle ();
	}

	public enum Config
	{
		Alpha8,
		Rgb565,
		Argb4444,
		Argb8888,
	}

	public enum CompressFormat
	{
		Jpeg,
		Png,
		Webp,
	}
}

/// <summary>android.graphics.BitmapFactory: decodes PNG, JPEG, BMP and GIF images; undecodable data gives null, as on Android.</summary>
public static class BitmapFactory
{
	public static Bitmap? DecodeByteArray (byte[]? data, int offset, int length)
	{
		if (data == null)
			return null;
		return DecodeStream (new MemoryStream (data, offset, length, false));
	}

	public static Bitmap? DecodeStream (Stream? stream)
	{
		if (stream == null)
			return null;
		try {
			using var decoded = SD.Image.FromStream (stream);
			var image = new SD.Bitmap (decoded.Width, decoded.Height, SD.Imaging.PixelFormat.Format32bppArgb);
			using (var g = SD.Graphics.FromImage (image))
				g.DrawImage (decoded, new SD.Rectangle (0, 0, decoded.Width, decoded.Height));
			return new Bitmap (image, Bitmap.Config.Argb8888);
		} catch (ArgumentException) {
			return null;
		} catch (OutOfMemoryException) {
			return null;
		}
	}
}
