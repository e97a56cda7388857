// Stand-in for the Android host (Mono.Android): android.widget.TextView (a label) and EditText (a text
// box). The text, hint, colours and style are kept as set; setting Text raises TextChanged as typing
// does, so the host's "type" command is a plain Text assignment.
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Views;

namespace Android.Widget;

[Register ("android/widget/TextView", DoNotGenerateAcw = true)]
public class TextView : View
{
	string text = string.Empty;

	public TextView (Context? context) : base (context)
	{
	}

	protected TextView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public virtual string? Text {
		get => text;
		set => SetTextValue (value ?? string.Empty);
	}

	public Java.Lang.ICharSequence? TextFormatted {
		get => new Java.Lang.String (text);
		set => SetTextValue (value?.ToString () ?? string.Empty);
	}

	void SetTextValue (string value)
	{
		var old = text;
		// Setting the same text raises no events here; Android notifies its text watchers on every
		// setText.
		if (old == value)
			return;
		BeforeTextChanged?.Invoke (this, new TextChangedEventArgs (new Java.Lang.String (old), 0, old.Length, value.Length));
		text = value;
		OnTextSet (value);
		TextChanged?.Invoke (this, new TextChangedEventArgs (new Java.Lang.String (value), 0, old.Length, value.Length));
		AfterTextChanged?.Invoke (this, new AfterTextChangedEventArgs (null));
	}

	private protected virtual void OnTextSet (string value)
	{
	}

	public void SetText (string? text, BufferType type) => Text = text;

	public void SetText (int resid) => Text = Context.GetString (resid);

	public void SetText (Java.Lang.ICharSequence? text, BufferType type) => TextFormatted = text;

	public int Length () => text.Length;

	public event EventHandler<TextChangedEventArgs>? TextChanged;

	public event EventHandler<TextChangedEventArgs>? BeforeTextChanged;

	public event EventHandler<AfterTextChangedEventArgs>? AfterTextChanged;

	public string? Hint { get; set; }

	public string? Error { get; set; }

	public void SetError (string? error, Drawable? icon) => Error = error;

	public virtual InputTypes InputType { get; set; }

	public GravityFlags Gravity { get; set; }

	public PaintFlags PaintFlags { get; set; }

	public Typeface? Typeface { get; set; }

	public TypefaceStyle TypefaceStyle { get; private set; }

	public float TextSize { get; set; } = 14f;

	/// <summary>Stand-in: the text colour last set (Color.ToArgb), or null.</summary>
	public int? TextColorArgb { get; private set; }

	/// <summary>Stand-in: the style given to SetTextAppearance, or 0.</summary>
	public int TextAppearance { get; private set; }

	public void SetTextColor (Color color) => TextColorArgb = color.ToArgb ();

	public void SetTextColor (Android.Content.Res.ColorStateList? colors) => TextColorArgb = colors?.DefaultColor;

	/// <summary>
	/// The unit is ignored and the size kept as given; Android converts it to pixels by the unit.
	/// </summary>
	public void SetTextSize ([GeneratedEnum] Android.Util.ComplexUnitType unit, float size) => TextSize = size;

	public void SetTypeface (Typeface? tf) => Typeface = tf;

	public void SetTypeface (Typeface? tf, [GeneratedEnum] TypefaceStyle style)
	{
		Typeface = tf;
		TypefaceStyle = style;
	}

	public void SetTextAppearance (int resId) => TextAppearance = resId;

	public void SetTextAppearance (Context? context, int resId) => TextAppearance = resId;

	public int MinHeight { get; private set; }

	public int MinWidth { get; private set; }

	public void SetMinHeight (int minPixels) => MinHeight = minPixels;

	public void SetMinWidth (int minPixels) => MinWidth = minPixels;

	public void SetLineSpacing (float add, float mult)
	{
	}

	/// <summary>Stand-in: the drawables (resource ids) set around the text: left, top, right, bottom.</summary>
	public int[] CompoundDrawableResources { get; } = new int [4];

	public Drawable?[] CompoundDrawables { get; } = new Drawable? [4];

	public void SetCompoundDrawablesWithIntrinsicBounds (int left, int top, int right, int bottom)
	{
		CompoundDrawableResources [0] = left;
		CompoundDrawableResources [1] = top;
		CompoundDrawableResources [2] = right;
		CompoundDrawableResources [3] = bottom;
		Array.Clear (CompoundDrawables, 0, 4);
	}

	public void SetCompoundDrawablesWithIntrinsicBounds (Drawable? left, Drawable? top, Drawable? right, Drawable? bottom)
	{
		CompoundDrawables [0] = left;
		CompoundDrawables [1] = top;
		CompoundDrawables [2] = right;
		CompoundDrawables [3] = bottom;
		Array.Clear (CompoundDrawableResources, 0, 4);
	}

	public override string ToString () => base.ToString () + " \"" + text + "\"";

	public enum BufferType
	{
		Normal = 0,
		Spannable = 1,
		Editable = 2,
	}
}

[Register ("android/widget/EditText", DoNotGenerateAcw = true)]
public class EditText : TextView
{
	public EditText (Context? context) : base (context)
	{
		Focusable = true;
		FocusableInTouchMode = true;
		Clickable = true;
	}

	protected EditText (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
		Focusable = true;
		FocusableInTouchMode = true;
	}

	public int SelectionStart { get; private set; }

	public int SelectionEnd { get; private set; }

	private protected override void OnTextSet (string value)
	{
		// The cursor goes to the end here; Android leaves it at the start after setText.
		SelectionStart = SelectionEnd = value.Length;
	}

	public void SetSelection (int index) => SetSelection (index, index);

	public void SetSelection (int start, int stop)
	{
		var length = Text?.Length ?? 0;
		if (start < 0 || start > length || stop < 0 || stop > length)
			throw new IndexOutOfRangeException ($"setSpan ({start} ... {stop}) ends beyond length {length}");
		SelectionStart = start;
		SelectionEnd = stop;
	}
}
