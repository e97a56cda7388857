// Stand-in for the Android host (Mono.Android): android.graphics.Paint, how Canvas draws (colour,
// fill/stroke, stroke width, text size, typeface, alignment, flags). Text is measured with a plain
// model of a sans/mono font: each character advances 0.6 × TextSize; ascent/descent are those of
// DejaVu Sans (the font Canvas draws with on this host).
using System;
using Android.Runtime;

namespace Android.Graphics;

[Register ("android/graphics/Paint", DoNotGenerateAcw = true)]
public class Paint : Java.Lang.Object
{
	const float CharAdvance = 0.6f;

	public Paint ()
	{
	}

	public Paint (PaintFlags flags)
	{
		Flags = flags;
	}

	public Paint (Paint paint)
	{
		Set (paint);
	}

	public void Set (Paint src)
	{
		Color = src.Color;
		PaintStyle = src.PaintStyle;
		StrokeWidth = src.StrokeWidth;
		TextSize = src.TextSize;
		Typeface = src.Typeface;
		TextAlign = src.TextAlign;
		Flags = src.Flags;
		ColorFilter = src.ColorFilter;
	}

	public Color Color { get; set; } = Color.Black;

	public int Alpha {
		get => Color.A;
		set => Color = new Color (Color.R, Color.G, Color.B, (byte) value);
	}

	/// <summary>Stand-in: the style SetStyle chose.</summary>
	public Style PaintStyle { get; set; } = Style.Fill;

	public void SetStyle (Style? style) => PaintStyle = style ?? Style.Fill;

	public float StrokeWidth { get; set; }

	public float TextSize { get; set; } = 12f;

	public Typeface? Typeface { get; set; }

	public Typeface? SetTypeface (Typeface? typeface)
	{
		Typeface = typeface;
		return typeface;
	}

	public Align TextAlign { get; set; } = Align.Left;

	public PaintFlags Flags { get; set; }

	public ColorFilter? ColorFilter { get; set; }

	public bool UnderlineText {
		get => (Flags & PaintFlags.UnderlineText) != 0;
		set => Flags = value ? Flags | PaintFlags.UnderlineText : Flags & ~PaintFlags.UnderlineText;
	}

	public bool StrikeThruText {
		get => (Flags & PaintFlags.StrikeThruText) != 0;
		set => Flags = value ? Flags | PaintFlags.StrikeThruText : Flags & ~PaintFlags.StrikeThruText;
	}

	public bool FakeBoldText {
		get => (Flags & PaintFlags.FakeBoldText) != 0;
		set => Flags = value ? Flags | PaintFlags.FakeBoldText : Flags & ~PaintFlags.FakeBoldText;
	}

	/// <summary>
	/// Android throws IllegalArgumentException for null text; this stub measures null as zero
	/// width.
	/// </summary>
	public float MeasureText (string? text) => (text?.Length ?? 0) * CharAdvance * TextSize;

	/// <summary>
	/// The text is ignored and start/end are not checked; Android throws for null text or a range
	/// outside it.
	/// </summary>
	public float MeasureText (string? text, int start, int end) => (end - start) * CharAdvance * TextSize;

	public float MeasureText (char[] text, int index, int count) => count * CharAdvance * TextSize;

	public FontMetrics GetFontMetrics () => new FontMetrics {
		Top = -1.056f * TextSize,
		Ascent = -0.928f * TextSize,
		Descent = 0.236f * TextSize,
		Bottom = 0.271f * TextSize,
		Leading = 0f,
	};

	public enum Style
	{
		Fill = 0,
		Stroke = 1,
		FillAndStroke = 2,
	}

	public enum Align
	{
		Left = 0,
		Center = 1,
		Right = 2,
	}

	[Register ("android/graphics/Paint$FontMetrics", DoNotGenerateAcw = true)]
	public class FontMetrics : Java.Lang.Object
	{
		public float Top;
		public float Ascent;
		public float Descent;
		public float Bottom;
		public float Leading;
	}
}

[Flags]
public enum PaintFlags
{
	AntiAlias = 0x1,
	FilterBitmap = 0x2,
	Dither = 0x4,
	UnderlineText = 0x8,
	StrikeThruText = 0x10,
	FakeBoldText = 0x20,
	LinearText = 0x40,
	SubpixelText = 0x80,
}
