/*
 * Implements the document drawing interface on an Android canvas, turning document coordinates
 * into canvas pixels by multiplying by DrawingScaleX and DrawingScaleY. When a scale is above 1,
 * positions and sizes are snapped to whole pixels so edges land on pixel boundaries. Constructing
 * an instance stores it in the static DocumentHelper.DrawingProvider, and Dispose clears that
 * slot, so the most recently built provider is the one found there. Text is laid out with
 * StaticLayout and sized by display density. MeasureString divides its results back by that
 * density.
 */
namespace LanviTia.Component.Printing
{
    using System;
    using System.IO;
    using Warehouse.Business;
    using Warehouse.Business.Geometry;
    using Warehouse.Component;
    using Warehouse.Component.Documenting;

    class DrawingProviderAndroid : IDrawingProvider, IDisposable
    {
        /// <summary>
        /// The caller owns this canvas. Clip save/restore and every draw call act on it directly.
        /// </summary>
        private readonly Android.Graphics.Canvas canvas;
        /// <summary>
        /// These factors convert document units to canvas pixels. Both start at 1 and only affect
        /// calls made after they are set.
        /// </summary>
        public double DrawingScaleX
        {
            get { return this.drawingScaleX; }

            set { this.drawingScaleX = value; }
        }
        private double drawingScaleX = 1;

        public double DrawingScaleY
        {
            get { return this.drawingScaleY; }

            set { this.drawingScaleY = value; }
        }
        private double drawingScaleY = 1;

        public DrawingProviderAndroid(Android.Graphics.Canvas canvas)
        {
            this.canvas = canvas;
            DocumentHelper.DrawingProvider = this;
        }

        /// <summary>
        /// SaveClip and RestoreClip map onto canvas Save and Restore, so calls must be paired and
        /// properly nested.
        /// </summary>
        public void SaveClip()
        {
            this.canvas.Save();
        }

        public void RestoreClip()
        {
            this.canvas.Restore();
        }

        /// <summary>
        /// Flooring the start and ceiling the extent keeps the clip from shrinking. For example, X
        /// 2.3 and Width 1.2 at scale 2 give rx 4.6→4 and rw 2.4→3, a right edge of 7. ClipRect
        /// intersects with the current clip, so clips only narrow until RestoreClip.
        /// </summary>
        public void IntersectClip(RectangleD newClip)
        {
            var rx = newClip.X * this.drawingScaleX;
            var rw = newClip.Width * this.drawingScaleX;
            if (this.drawingScaleX > 1.0)
            {
                rx = Math.Floor(rx);
                rw = Math.Ceiling(rw);
            }
            var ry = newClip.Y * this.drawingScaleY;
            var rh = newClip.Height * this.drawingScaleY;
            if (this.drawingScaleY > 1.0)
            {
                ry = Math.Floor(ry);
                rh = Math.Ceiling(rh);
            }
            this.canvas.ClipRect((float)rx, (float)ry, (float)(rx + rw), (float)(ry + rh));
        }

        public IBitmap CreateBitmap()
        {
            return new AndroidBitmap();
        }

        /// <summary>
        /// Endpoints are rounded to whole pixels when scaled up. The stroke width uses only the
        /// horizontal scale, even for vertical lines.
        /// </summary>
        public void DrawLine(double x1, double y1, double x2, double y2, double thickness, ColorD color)
        {
            x1 *= this.drawingScaleX;
            x2 *= this.drawingScaleX;
            if (this.drawingScaleX > 1.0)
            {
                x1 = Math.Round(x1);
                x2 = Math.Round(x2);
            }
            y1 *= this.drawingScaleY;
            y2 *= this.drawingScaleY;
            if (this.drawingScaleY > 1.0)
            {
                y1 = Math.Round(y1);
                y2 = Math.Round(y2);
            }
            var paint = new Android.Graphics.Paint {Color = ComponentHelper.ToAndroidColor(color), StrokeWidth = (float)(thickness * this.drawingScaleX)};
            this.canvas.DrawLine((float)x1, (float)y1, (float)x2, (float)y2, paint);
        }

        /// <summary>
        /// Android centres a stroke on the rectangle's edge, so the rectangle is moved inward by
        /// half the border to keep the whole stroke inside the given area.
        /// </summary>
        public void DrawInsetRectangle(double x, double y, double width, double height, double border, ColorD color)
        {
            x *= this.drawingScaleX;
            width *= this.drawingScaleX;
            if (this.drawingScaleX > 1.0)
            {
                x = Math.Round(x);
                width = Math.Floor(width);
            }
            y *= this.drawingScaleY;
            height *= this.drawingScaleY;
            if (this.drawingScaleY > 1.0)
            {
                y = Math.Round(y);
                height = Math.Floor(height);
            }

            // For example, border 2 at scale 1 with x 10 and width 50 gives borderOff 1, x 11 and
            // width 48. The strokes then span 10..12 on the left and 58..60 on the right, filling
            // exactly 10..60.
            border *= this.drawingScaleX;
            double borderOff = border / 2.0;
            x += borderOff;
            y += borderOff;
            width -= 2 * borderOff;
            height -= 2 * borderOff;

            // For an odd whole-pixel border, each size above 1 is trimmed by one more pixel. A
            // non-integer border skips this step.
            if (border % 2 == 1)
            {
                if (width > 1)
                {
                    width -= 1.0;
                }
                if (height > 1)
                {
                    height -= 1.0;
                }
            }
            var paint = new Android.Graphics.Paint
            {
                Color = ComponentHelper.ToAndroidColor(color),
                StrokeWidth = (float)border
            };
            paint.SetStyle(Android.Graphics.Paint.Style.Stroke);
            this.canvas.DrawRect((float)x, (float)(y), (float)(x + width), (float)(y + height), paint);
        }

        /// <summary>
        /// Snapping matches the outer box of DrawInsetRectangle: position rounded and size floored
        /// when scaled up.
        /// </summary>
        public void FillRectangle(double x, double y, double width, double height, ColorD color)
        {
            x *= this.drawingScaleX;
            width *= this.drawingScaleX;
            if (this.drawingScaleX > 1.0)
            {
                x = Math.Round(x);
                width = Math.Floor(width);
            }
            y *= this.drawingScaleY;
            height *= this.drawingScaleY;
            if (this.drawingScaleY > 1.0)
            {
                y = Math.Round(y);
                height = Math.Floor(height);
            }
            var paint = new Android.Graphics.Paint { Color = ComponentHelper.ToAndroidColor(color)};
            paint.SetStyle(Android.Graphics.Paint.Style.Fill);
            this.canvas.DrawRect((float)x, (float)y, (float)(x + width), (float)(y + height), paint);
        }

        /// <summary>
        /// The origin is ceiled and the size floored so the text box stays inside the layout
        /// rectangle. Font size is multiplied by screen density, not by the drawing scale.
        /// </summary>
        public void DrawString(RectangleD layout, string text, ColorD color, ObjectFont font, TextTrimming trimming, HorizontalAlignment hAlign, bool wrap, bool clip)
        {
            var density = ApplicationDomain.CurrentActivity.Resources.DisplayMetrics.Density;
            var x = Math.Ceiling(layout.X * this.drawingScaleX);
            var y = Math.Ceiling(layout.Y * this.drawingScaleY);
            var w = Math.Floor(layout.Width * this.drawingScaleX);
            var h = Math.Floor(layout.Height * this.drawingScaleY);
            var paint = new Android.Text.TextPaint
                    {
                        Color = ComponentHelper.ToAndroidColor(color),
                        TextAlign = ComponentHelper.ToPaintAlign(hAlign),
                        TextSize = (font.Size * density)
                    };
            paint.SetStyle(Android.Graphics.Paint.Style.Fill);
            // Bold and italic flags map to one of the four typeface styles. Both flags set gives
            // BoldItalic.
            Android.Graphics.TypefaceStyle style;
            if (font.Bold && font.Italic)
            {
                style = Android.Graphics.TypefaceStyle.BoldItalic;
            }
            else if (font.Bold)
            {
                style = Android.Graphics.TypefaceStyle.Bold;
            }
            else if (font.Italic)
            {
                style = Android.Graphics.TypefaceStyle.Italic;
            }
            else
            {
                style = Android.Graphics.TypefaceStyle.Normal;
            }
            // An empty or whitespace-only font name falls back to the sans-serif family in the
            // chosen style.
            paint.SetTypeface(string.IsNullOrWhiteSpace(font.Name) ? Android.Graphics.Typeface.Create(Android.Graphics.Typeface.SansSerif, style) : Android.Graphics.Typeface.Create(font.Name, style));
            paint.UnderlineText = font.Underline;
            // Text wraps at the floored width w. A StaticLayout draws at its own origin, which is
            // why the canvas is translated below.
            var layoutReq = Android.Text.StaticLayout.Builder
                .Obtain(text, 0, text.Length, paint, (int)w)
                .SetAlignment(ComponentHelper.ToLayoutAlignment(hAlign))
                .SetLineSpacing(0, 1f)
                .SetIncludePad(false)
                .Build();
            // Save and Restore confine both the optional clip and the translate to this call.
            this.canvas.Save();
            if (clip)
            {
                // The clip is set before the translate, so it is given in canvas coordinates
                // covering the text's position, width and height.
                this.canvas.ClipRect((float) x, (float) y, (float) (x + w), (float) (y + h));
            }
            this.canvas.Translate((float)x, (float)y);
            layoutReq.Draw(this.canvas);
            this.canvas.Restore();
        }

        /// <summary>
        /// The destination is scaled like other shapes, and a zero-width or zero-height result
        /// draws nothing. imagePart is in bitmap pixels and is not scaled. The image must wrap an
        /// Android bitmap, because InternalObject is cast directly.
        /// </summary>
        public void DrawImage(IBitmap image, RectangleD layout, RectangleD imagePart, AntiAliasing antiAliasing = AntiAliasing.SubPixel)
        {
            var dstRect = ComponentHelper.ToRect(layout, this.drawingScaleX, this.drawingScaleY);
            if (dstRect.Width() == 0 || dstRect.Height() == 0)
            {
                return;
            }

            var bitmapToPrint = (Android.Graphics.Bitmap)image.InternalObject;

            var srcRect = ComponentHelper.ToRect(imagePart, 1.0, 1.0);
            this.canvas.DrawBitmap(bitmapToPrint, srcRect, dstRect, null);
        }

        public void DrawSurface(object surface, RectangleD layout, SizeD imagePart, Interpolation interpolation)
        {
        }

        /// <summary>
        /// Font size and wrap width are multiplied by density, and the results are divided back, so
        /// the size comes out in density-independent units. A null, zero or negative width fails
        /// the &gt; 0 test, so the layout gets int.MaxValue as its width and does not wrap.
        /// </summary>
        public SizeD MeasureString(string text, ObjectFont font, double? width)
        {
            var density = ApplicationDomain.CurrentActivity.Resources.DisplayMetrics.Density;
            var paint = new Android.Text.TextPaint {TextSize = (font.Size*density)};
            paint.SetStyle(Android.Graphics.Paint.Style.Fill);
            Android.Graphics.TypefaceStyle style;
            if (font.Bold && font.Italic)
            {
                style = Android.Graphics.TypefaceStyle.BoldItalic;
            }
            else if (font.Bold)
            {
                style = Android.Graphics.TypefaceStyle.Bold;
            }
            else if (font.Italic)
            {
                style = Android.Graphics.TypefaceStyle.Italic;
            }
            else
            {
                style = Android.Graphics.TypefaceStyle.Normal;
            }
            paint.SetTypeface(string.IsNullOrWhiteSpace(font.Name) ? Android.Graphics.Typeface.Create(Android.Graphics.Typeface.SansSerif, style) : Android.Graphics.Typeface.Create(font.Name, style));
            paint.UnderlineText = font.Underline;
            var layoutReq = Android.Text.StaticLayout.Builder
                .Obtain(text, 0, text.Length, paint, (int) (width > 0 ? width.Value*density : int.MaxValue))
                .SetLineSpacing(0, 1f)
                .SetIncludePad(false)
                .Build();
            double measuredWidth = layoutReq.Width;
            // With no wrap width, the layout's width is the huge requested value, so the widest
            // line is measured instead. For example, lines of 120 and 90 px at density 2 give a
            // width of 60.
            if (!(width > 0))
            {
                measuredWidth = 0;
                for (int i = 0; i < layoutReq.LineCount; i++)
                    measuredWidth = Math.Max(measuredWidth, layoutReq.GetLineWidth(i));
            }
            return new SizeD(measuredWidth/density, layoutReq.Height/density);
        }

        #region IDisposable Implementation

        /// <summary>
        /// Clears the static provider slot even if another provider has replaced this one since.
        /// The canvas itself is not released.
        /// </summary>
        public void Dispose()
        {
            DocumentHelper.DrawingProvider = null;
        }

        #endregion
    }
}
