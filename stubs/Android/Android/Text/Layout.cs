// Stand-in for the Android host (Mono.Android): android.text.Layout and StaticLayout, text broken into
// lines to a width (by the paint's MeasureText) and drawn line by line on a canvas (the printers'
// PDF/bitmap pages). TextPaint is the paint for text.
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Runtime;

namespace Android.Text;

[Register ("android/text/Layout", DoNotGenerateAcw = true)]
public abstract class Layout : Java.Lang.Object
{
	private protected readonly List<string> lines = new List<string> ();

	/// <summary>
	/// includePad is ignored here; Android adds font padding above the first line and below the
	/// last when it is true.
	/// </summary>
	private protected Layout (string text, TextPaint paint, int width, Alignment align, float spacingMult, float spacingAdd, bool includePad)
		: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		Text = text;
		Paint = paint;
		Width = width;
		GetAlignment = align;
		SpacingMultiplier = spacingMult;
		SpacingAdd = spacingAdd;
		foreach (var paragraph in text.Replace ("\r\n", "\n").Split ('\n'))
			Wrap (paragraph);
	}

	public string Text { get; }

	public TextPaint Paint { get; }

	public int Width { get; }

	public Alignment GetAlignment { get; }

	public float SpacingMultiplier { get; }

	public float SpacingAdd { get; }

	/// <summary>One line's height: the paint's font spacing, times the multiplier, plus the extra.</summary>
	float LineHeight {
		get {
			var fm = Paint.GetFontMetrics ();
			var spacing = fm != null ? fm.Descent - fm.Ascent : Paint.TextSize * 1.17f;
			return spacing * SpacingMultiplier + SpacingAdd;
		}
	}

	public int Height => (int) Math.Ceiling (LineHeight * lines.Count);

	public int GetLineTop (int line) => (int) (LineHeight * line);

	public int LineCount => lines.Count;

	/// <summary>A line's width without its trailing spaces.</summary>
	public float GetLineWidth (int line) => Paint.MeasureText (lines [line].TrimEnd ());

	void Wrap (string paragraph)
	{
		if (paragraph.Length == 0 || Width <= 0) {
			lines.Add (paragraph);
			return;
		}
		var rest = paragraph;
		while (rest.Length > 0) {
			if (Paint.MeasureText (rest) <= Width) {
				lines.Add (rest);
				return;
			}
			var end = 1;
			while (end < rest.Length && Paint.MeasureText (rest.Substring (0, end + 1)) <= Width)
				end++;
			var space = rest.LastIndexOf (' ', end - 1, end);
			if (space > 0 && end < rest.Length)
				end = space + 1;
			lines.Add (rest.Substring (0, end));
			rest = rest.Substring (end);
		}
	}

	/// <summary>Draws the lines at the canvas origin, each on its baseline, aligned in Width.</summary>
	public void Draw (Canvas canvas)
	{
		var fm = Paint.GetFontMetrics ();
		var ascent = fm != null ? -fm.Ascent : Paint.TextSize;
		for (int i = 0; i < lines.Count; i++) {
			var line = lines [i].TrimEnd ();
			var x = 0f;
			// Alignment is always left to right here; Android takes Normal and Opposite relative
			// to the paragraph's direction.
			if (GetAlignment != Alignment.AlignNormal) {
				var free = Width - Paint.MeasureText (line);
				x = GetAlignment == Alignment.AlignCenter ? free / 2 : free;
			}
			canvas.DrawText (line, x, GetLineTop (i) + ascent, Paint);
		}
	}

	[Register ("android/text/Layout$Alignment", DoNotGenerateAcw = true)]
	public sealed class Alignment : Java.Lang.Object
	{
		Alignment (string name) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			Name = name;
		}

		public string Name { get; }

		public static Alignment AlignNormal { get; } = new Alignment ("ALIGN_NORMAL");

		public static Alignment AlignOpposite { get; } = new Alignment ("ALIGN_OPPOSITE");

		public static Alignment AlignCenter { get; } = new Alignment ("ALIGN_CENTER");

		public override string ToString () => Name;
	}
}

[Register ("android/text/StaticLayout", DoNotGenerateAcw = true)]
public class StaticLayout : Layout
{
	StaticLayout (string text, TextPaint paint, int width, Alignment align, float spacingMult, float spacingAdd, bool includePad)
		: base (text, paint, width, align, spacingMult, spacingAdd, includePad)
	{
	}

	[Register ("android/text/StaticLayout$Builder", DoNotGenerateAcw = true)]
	public sealed class Builder : Java.Lang.Object
	{
		readonly string text;
		readonly TextPaint paint;
		readonly int width;
		Alignment alignment = Alignment.AlignNormal;
		float spacingAdd, spacingMult = 1f;
		bool includePad = true;

		Builder (string text, TextPaint paint, int width) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			this.text = text;
			this.paint = paint;
			this.width = width;
		}

		public static Builder Obtain (string source, int start, int end, TextPaint paint, int width)
		{
			return new Builder (source.Substring (start, end - start), paint, width);
		}

		public Builder SetAlignment (Alignment alignment)
		{
			this.alignment = alignment;
			return this;
		}

		public Builder SetLineSpacing (float spacingAdd, float spacingMult)
		{
			this.spacingAdd = spacingAdd;
			this.spacingMult = spacingMult;
			return this;
		}

		public Builder SetIncludePad (bool includePad)
		{
			this.includePad = includePad;
			return this;
		}

		public StaticLayout Build () => new StaticLayout (text, paint, width, alignment, spacingMult, spacingAdd, includePad);
	}
}

[Register ("android/text/TextPaint", DoNotGenerateAcw = true)]
public class TextPaint : Paint
{
	public TextPaint ()
	{
	}

	public TextPaint ([GeneratedEnum] PaintFlags flags) : base (flags)
	{
	}
}
