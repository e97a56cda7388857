// Stand-in for the Android host (Mono.Android): android.graphics.pdf.PdfDocument, a PDF made of
// pages drawn on a Canvas. Each page is drawn into a bitmap at 2 pixels a point; WriteTo writes a
// PDF 1.4 file with one image a page and, over it, the page's text as an invisible text layer
// (so the text can be searched and extracted; characters outside Latin-1 are written as '?').
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using Android.Runtime;
using SD = System.Drawing;

namespace Android.Graphics.Pdf;

[Register ("android/graphics/pdf/PdfDocument", DoNotGenerateAcw = true)]
public class PdfDocument : Java.Lang.Object
{
	const float PixelsPerPoint = 2f;
	readonly List<Page> pages = new List<Page> ();
	Page? current;
	bool closed;

	public PdfDocument ()
	{
	}

	public IList<PageInfo> Pages => pages.ConvertAll (p => p.Info);

	public Page StartPage (PageInfo pageInfo)
	{
		if (closed)
			throw new Java.Lang.IllegalStateException ("document is closed!");
		if (current != null)
			throw new Java.Lang.IllegalStateException ("Previous page not finished!");
		// A null pageInfo fails here with a NullReferenceException from the Page constructor;
		// Android throws IllegalArgumentException instead.
		return current = new Page (pageInfo);
	}

	public void FinishPage (Page page)
	{
		// Android also throws IllegalStateException here once the document is closed; this stub
		// does not check that.
		if (page != current)
			throw new Java.Lang.IllegalStateException ("invalid page");
		pages.Add (page);
		current = null;
	}

	public void Close ()
	{
		closed = true;
		foreach (var page in pages)
			page.Bitmap.Recycle ();
	}

	public void WriteTo (Stream? output)
	{
		if (output == null)
			throw new Java.Lang.IllegalArgumentException ("out cannot be null!");
		if (closed)
			throw new Java.Lang.IllegalStateException ("document is closed!");
		// Android also throws IllegalStateException while a started page is unfinished; this stub
		// writes only the finished pages and ignores the open one.
		new Writer (output).Write (pages);
	}

	[Register ("android/graphics/pdf/PdfDocument$Page", DoNotGenerateAcw = true)]
	public sealed class Page : Java.Lang.Object
	{
		internal Page (PageInfo info)
		{
			Info = info;
			Bitmap = Bitmap.CreateBitmap ((int) Math.Ceiling (info.PageWidth * PixelsPerPoint), (int) Math.Ceiling (info.PageHeight * PixelsPerPoint), Bitmap.Config.Argb8888);
			Bitmap.EraseColor (unchecked ((int) 0xffffffff));
			Canvas = new Canvas (Bitmap, PixelsPerPoint);
		}

		public PageInfo Info { get; }

		public Canvas Canvas { get; }

		internal Bitmap Bitmap { get; }
	}

	[Register ("android/graphics/pdf/PdfDocument$PageInfo", DoNotGenerateAcw = true)]
	public sealed class PageInfo : Java.Lang.Object
	{
		PageInfo (int pageWidth, int pageHeight, int pageNumber)
		{
			PageWidth = pageWidth;
			PageHeight = pageHeight;
			PageNumber = pageNumber;
		}

		public int PageWidth { get; }

		public int PageHeight { get; }

		public int PageNumber { get; }

		[Register ("android/graphics/pdf/PdfDocument$PageInfo$Builder", DoNotGenerateAcw = true)]
		public sealed class Builder : Java.Lang.Object
		{
			readonly int width, height, number;

			public Builder (int pageWidth, int pageHeight, int pageNumber)
			{
				if (pageWidth <= 0 || pageHeight <= 0)
					throw new Java.Lang.IllegalArgumentException ("page width and height must be positive");
				width = pageWidth;
				height = pageHeight;
				// Android also rejects a negative page number with IllegalArgumentException; this
				// stub keeps it.
				number = pageNumber;
			}

			public PageInfo Create () => new PageInfo (width, height, number);
		}
	}

	/// <summary>The PDF file: catalog, page tree, and per page a page object, its content and its image.</summary>
	sealed class Writer
	{
		readonly Stream output;
		readonly List<long> offsets = new List<long> ();
		long position;

		internal Writer (Stream output)
		{
			this.output = output;
		}

		void Raw (byte[] bytes)
		{
			output.Write (bytes, 0, bytes.Length);
			position += bytes.Length;
		}

		void Raw (string text) => Raw (Encoding.ASCII.GetBytes (text));

		void Object (int number, string body, byte[]? stream = null)
		{
			while (offsets.Count < number)
				offsets.Add (0);
			offsets [number - 1] = position;
			Raw ($"{number} 0 obj\n{body}\n");
			if (stream != null) {
				Raw ("stream\n");
				Raw (stream);
				Raw ("\nendstream\n");
			}
			Raw ("endobj\n");
		}

		static string Num (float value) => value.ToString ("0.###", CultureInfo.InvariantCulture);

		internal void Write (List<Page> pages)
		{
			Raw ("%PDF-1.4\n%\u00e2\u00e3\u00cf\u00d3\n");
			// 1 catalog, 2 page tree, 3 font; then 3 objects a page: page, content, image.
			var kids = new StringBuilder ();
			for (int i = 0; i < pages.Count; i++)
				kids.Append (4 + i * 3).Append (" 0 R ");
			Object (1, "<< /Type /Catalog /Pages 2 0 R >>");
			Object (2, $"<< /Type /Pages /Kids [{kids}] /Count {pages.Count} >>");
			Object (3, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
			for (int i = 0; i < pages.Count; i++) {
				var page = pages [i];
				int n = 4 + i * 3;
				float w = page.Info.PageWidth, h = page.Info.PageHeight;
				Object (n, $"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {Num (w)} {Num (h)}] /Contents {n + 1} 0 R /Resources << /Font << /F1 3 0 R >> /XObject << /Im1 {n + 2} 0 R >> >> >>");
				var content = Zlib (Encoding.GetEncoding (28591).GetBytes (Content (page, w, h)));
				Object (n + 1, $"<< /Length {content.Length} /Filter /FlateDecode >>", content);
				var image = Zlib (Rgb (page.Bitmap));
				Object (n + 2, $"<< /Type /XObject /Subtype /Image /Width {page.Bitmap.Width} /Height {page.Bitmap.Height} /ColorSpace /DeviceRGB /BitsPerComponent 8 /Length {image.Length} /Filter /FlateDecode >>", image);
			}
			long xref = position;
			Raw ($"xref\n0 {offsets.Count + 1}\n0000000000 65535 f \n");
			foreach (var offset in offsets)
				Raw (offset.ToString ("D10", CultureInfo.InvariantCulture) + " 00000 n \n");
			Raw ($"trailer\n<< /Size {offsets.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
			output.Flush ();
		}

		static string Content (Page page, float w, float h)
		{
			var text = new StringBuilder ();
			text.Append ($"q {Num (w)} 0 0 {Num (h)} 0 0 cm /Im1 Do Q\n");
			foreach (var (s, x, y, size) in page.Canvas.DrawnText) {
				var escaped = new StringBuilder ();
				foreach (var c in s)
					escaped.Append (c == '(' || c == ')' || c == '\\' ? "\\" + c : c < 32 || c > 255 ? "?" : c.ToString ());
				text.Append ($"BT 3 Tr /F1 {Num (size)} Tf 1 0 0 1 {Num (x)} {Num (h - y)} Tm ({escaped}) Tj ET\n");
			}
			return text.ToString ();
		}

		static byte[] Rgb (Bitmap bitmap)
		{
			var image = bitmap.Image!;
			var rect = new SD.Rectangle (0, 0, image.Width, image.Height);
			var data = image.LockBits (rect, SD.Imaging.ImageLockMode.ReadOnly, SD.Imaging.PixelFormat.Format32bppArgb);
			try {
				var row = new byte [data.Stride];
				var rgb = new byte [image.Width * image.Height * 3];
				for (int y = 0; y < image.Height; y++) {
					System.Runtime.InteropServices.Marshal.Copy (data.Scan0 + y * data.Stride, row, 0, data.Stride);
					for (int x = 0; x < image.Width; x++) {
						// BGRA in memory; a transparent pixel is white paper.
						int a = row [x * 4 + 3], o = (y * image.Width + x) * 3;
						rgb [o] = (byte) ((row [x * 4 + 2] * a + 255 * (255 - a)) / 255);
						rgb [o + 1] = (byte) ((row [x * 4 + 1] * a + 255 * (255 - a)) / 255);
						rgb [o + 2] = (byte) ((row [x * 4] * a + 255 * (255 - a)) / 255);
					}
				}
				return rgb;
			} finally {
				image.UnlockBits (data);
			}
		}

		/// <summary>zlib format (RFC 1950), which /FlateDecode reads: header, deflate data, Adler-32.</summary>
		static byte[] Zlib (byte[] data)
		{
			using var result = new MemoryStream ();
			result.WriteByte (0x78);
			result.WriteByte (0x9c);
			using (var deflate = new DeflateStream (result, CompressionLevel.Optimal, leaveOpen: true))
				deflate.Write (data, 0, data.Length);
			uint a = 1, b = 0;
			foreach (var d in data) {
				a = (a + d) % 65521;
				b = (b + a) % 65521;
			}
			var adler = (b << 16) | a;
			result.WriteByte ((byte) (adler >> 24));
			result.WriteByte ((byte) (adler >> 16));
			result.WriteByte ((byte) (adler >> 8));
			result.WriteByte ((byte) adler);
			return result.ToArray ();
		}
	}
}
