// Stand-in for the Android host (Mono.Android): android.graphics.Canvas, which draws into a Bitmap
// (a PdfDocument page is a bitmap too) through System.Drawing: transforms (Translate, Scale),
// Save/Restore, ClipRect, lines, rectangles, text and bitmaps. Text is drawn with DejaVu Sans (or
// DejaVu Sans Mono for a monospace typeface) at the paint's TextSize in pixels, baseline at y.
// Each DrawText is also kept in DrawnText (text, origin and size in canvas units, after the transform).
using System;
using System.Collections.Generic;
using Android.Runtime;
using SD = System.Drawing;

namespace Android.Graphics;

[Register ("android/graphics/Canvas", DoNotGenerateAcw = true)]
public class Canvas : Java.Lang.Object
{
	SD.Graphics? graphics;
	readonly Stack<SD.Drawing2D.GraphicsState> saved = new Stack<SD.Drawing2D.GraphicsState> ();
	readonly List<(string text, float x, float y, float size)> drawnText = new List<(string, float, float, float)> ();

	public Canvas ()
	{
	}

	public Canvas (Bitmap bitmap)
	{
		SetBitmap (bitmap);
	}

	/// <summary>Stand-in: canvas units to bitmap pixels (a PDF page is drawn at 2 pixels a point).</summary>
	internal float BaseScale { get; private set; } = 1f;

	internal Canvas (Bitmap bitmap, float baseScale)
	{
		SetBitmap (bitmap);
		BaseScale = baseScale;
		graphics?.ScaleTransform (baseScale, baseScale);
	}

	public void SetBitmap (Bitmap? bitmap)
	{
		graphics?.Dispose ();
		graphics = null;
		Bitmap = bitmap;
		if (bitmap?.Image == null)
			return;
		graphics = SD.Graphics.FromImage (bitmap.Image);
		graphics.SmoothingMode = SD.Drawing2D.SmoothingMode.AntiAlias;
		graphics.TextRenderingHint = SD.Text.TextRenderingHint.AntiAliasGridFit;
	}

	/// <summary>Stand-in: the bitmap drawn into (null when none).</summary>
	public Bitmap? Bitmap { get; private set; }

	/// <summary>Stand-in: every text drawn, with its origin and text size in canvas units (after the transform).</summary>
	public IReadOnlyList<(string text, float x, float y, float size)> DrawnText => drawnText;

	public int Width => (int) ((Bitmap?.Width ?? 0) / BaseScale);

	public int Height => (int) ((Bitmap?.Height ?? 0) / BaseScale);

	public int Save ()
	{
		if (graphics != null)
			saved.Push (graphics.Save ());
		return saved.Count;
	}

	public void Restore ()
	{
		if (graphics == null)
			return;
		if (saved.Count == 0)
			throw new Java.Lang.IllegalStateException ("Underflow in restore");
		graphics.Restore (saved.Pop ());
	}

	public void Translate (float dx, float dy) => graphics?.TranslateTransform (dx, dy);

	public void Scale (float sx, float sy) => graphics?.ScaleTransform (sx, sy);

	public bool ClipRect (float left, float top, float right, float bottom)
	{
		graphics?.IntersectClip (new SD.RectangleF (left, top, right - left, bottom - top));
		return graphics == null || !graphics.IsClipEmpty;
	}

	public bool ClipRect (int left, int top, int right, int bottom) => ClipRect ((float) left, top, right, bottom);

	public bool ClipRect (Rect rect) => ClipRect ((float) rect.Left, rect.Top, rect.Right, rect.Bottom);

	static SD.Color ColorOf (Paint? paint) => SD.Color.FromArgb (paint?.Color.ToArgb () ?? unchecked ((int) 0xff000000));

	SD.Pen PenOf (Paint paint) => new SD.Pen (ColorOf (paint), paint.StrokeWidth <= 0 ? 1f / Math.Max (0.0001f, ScaleOf ()) : paint.StrokeWidth);

	float ScaleOf () => graphics == null ? 1f : Math.Abs (graphics.Transform.Elements [0]) / BaseScale;

	public void DrawLine (float startX, float startY, float stopX, float stopY, Paint paint)
	{
		using var pen = PenOf (paint);
		graphics?.DrawLine (pen, startX, startY, stopX, stopY);
	}

	public void DrawRect (float left, float top, float right, float bottom, Paint paint)
	{
		if (graphics == null)
			return;
		var rect = SD.RectangleF.FromLTRB (Math.Min (left, right), Math.Min (top, bottom), Math.Max (left, right), Math.Max (top, bottom));
		if (paint.PaintStyle != Paint.Style.Stroke)
			using (var brush = new SD.SolidBrush (ColorOf (paint)))
				graphics.FillRectangle (brush, rect);
		if (paint.PaintStyle != Paint.Style.Fill)
			using (var pen = PenOf (paint))
				graphics.DrawRectangle (pen, rect.X, rect.Y, rect.Width, rect.Height);
	}

	public void DrawRect (Rect r, Paint paint) => DrawRect (r.Left, r.Top, r.Right, r.Bottom, paint);

	public void DrawRect (RectF r, Paint paint) => DrawRect (r.Left, r.Top, r.Right, r.Bottom, paint);

	public void DrawBitmap (Bitmap bitmap, float left, float top, Paint? paint)
	{
		// All DrawBitmap overloads ignore the paint, so its alpha and colour filter have no effect
		// here, unlike on Android.
		if (bitmap.Image != null)
			graphics?.DrawImage (bitmap.Image, left, top, bitmap.Width, bitmap.Height);
	}

	public void DrawBitmap (Bitmap bitmap, Rect? src, Rect dst, Paint? paint)
	{
		if (bitmap.Image == null || graphics == null)
			return;
		var from = src == null ? new SD.Rectangle (0, 0, bitmap.Width, bitmap.Height) : new SD.Rectangle (src.Left, src.Top, src.Width (), src.Height ());
		graphics.DrawImage (bitmap.Image, new SD.Rectangle (dst.Left, dst.Top, dst.Width (), dst.Height ()), from, SD.GraphicsUnit.Pixel);
	}

	public void DrawBitmap (Bitmap bitmap, Rect? src, RectF dst, Paint? paint)
	{
		if (bitmap.Image == null || graphics == null)
			return;
		var from = src == null ? new SD.RectangleF (0, 0, bitmap.Width, bitmap.Height) : new SD.RectangleF (src.Left, src.Top, src.Width (), src.Height ());
		graphics.DrawImage (bitmap.Image, new SD.RectangleF (dst.Left, dst.Top, dst.Width (), dst.Height ()), from, SD.GraphicsUnit.Pixel);
	}

	/// <summary>The text with its baseline at y, aligned on x by the paint's TextAlign.</summary>
	public void DrawText (string text, float x, float y, Paint paint)
	{
		if (graphics != null) {
			var points = new[] { new SD.PointF (x, y) };
			graphics.Transform.TransformPoints (points);
			var scale = (float) Math.Sqrt (Math.Abs (graphics.Transform.Elements [0] * graphics.Transform.Elements [3])) / BaseScale;
			drawnText.Add ((text, points [0].X / BaseScale, points [0].Y / BaseScale, paint.TextSize * scale));
		} else {
			drawnText.Add ((text, x, y, paint.TextSize));
		}
		if (graphics == null || text.Length == 0 || paint.TextSize <= 0)
			return;
		var typeface = paint.Typeface;
		var family = typeface?.FamilyName == "monospace" ? "DejaVu Sans Mono" : typeface?.FamilyName == "serif" ? "DejaVu Serif" : "DejaVu Sans";
		var style = SD.FontStyle.Regular;
		if (typeface?.IsBold == true || paint.FakeBoldText)
			style |= SD.FontStyle.Bold;
		if (typeface?.IsItalic == true)
			style |= SD.FontStyle.Italic;
		if (paint.UnderlineText)
			style |= SD.FontStyle.Underline;
		if (paint.StrikeThruText)
			style |= SD.FontStyle.Strikeout;
		using var font = new SD.Font (family, paint.TextSize, style, SD.GraphicsUnit.Pixel);
		using var brush = new SD.SolidBrush (ColorOf (paint));
		var width = paint.MeasureText (text);
		var left = paint.TextAlign == Paint.Align.Center ? x - width / 2 : paint.TextAlign == Paint.Align.Right ? x - width : x;
		var ascent = font.FontFamily.GetCellAscent (style) * font.Size / font.FontFamily.GetEmHeight (style);
		graphics.DrawString (text, font, brush, left, y - ascent, SD.StringFormat.GenericTypographic);
	}

	protected override void Dispose (bool disposing)
	{
		if (disposing) {
			graphics?.Dispose ();
			graphics = null;
		}
	}
}
