using System;
using Warehouse.Business.Geometry;
using Warehouse.Component;

namespace Warehouse.Component.Documenting
{
    /// <summary>
    /// The surface a document is drawn on (a printer page, a canvas): clipping, lines,
    /// rectangles, text and images, in document units scaled by DrawingScaleX/Y.
    /// </summary>
    public interface IDrawingProvider
    {
        double DrawingScaleX { get; set; }

        double DrawingScaleY { get; set; }

        void SaveClip();

        void RestoreClip();

        void IntersectClip(RectangleD newClip);

        IBitmap CreateBitmap();

        void DrawLine(double x1, double y1, double x2, double y2, double thickness, ColorD color);

        void DrawInsetRectangle(double x, double y, double width, double height, double border, ColorD color);

        void FillRectangle(double x, double y, double width, double height, ColorD color);

        void DrawString(RectangleD layout, string text, ColorD color, ObjectFont font, TextTrimming trimming, HorizontalAlignment hAlign, bool wrap, bool clip);

        void DrawImage(IBitmap image, RectangleD layout, RectangleD imagePart, AntiAliasing antiAliasing = AntiAliasing.SubPixel);

        void DrawSurface(object surface, RectangleD layout, SizeD imagePart, Interpolation interpolation);

        SizeD MeasureString(string text, ObjectFont font, double? width);
    }
}
