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

	public event EventHandler<EditorActionEventArgs>? EditorAction;

	/// <summary>Stand-in: the keyboard's action key (Done, Go …) pressed in this box.</summary>
	public bool OnEditorAction (Android.Views.InputMethods.ImeAction actionCode)
	{
		if (EditorAction == null)
			return false;
		var args = new EditorActionEventArgs (true, actionCode, null);
		EditorAction (this, args);
		return args.Handled;
	}

	public string? Hint { get; set; }

	public Java.Lang.ICharSequence? HintFormatted {
		get => Hint == null ? null : new Java.Lang.String (Hint);
		set => Hint = value?.ToString ();
	}

	public void SetHint (int resid) => Hint = Context.GetString (resid);

	public string? Error { get; set; }

	public void SetError (string? error, Drawable? icon) => Error = error;

	public virtual InputTypes InputType { get; set; }

	public Android.Views.InputMethods.ImeAction ImeOptions { get; set; }

	public GravityFlags Gravity { get; set; }

	public PaintFlags PaintFlags { get; set; }

	public Typeface? Typeface { get; set; }

	public TypefaceStyle TypefaceStyle { get; private set; }

	public float TextSize { get; set; } = 14f;

	/// <summary>Stand-in: the text colour last set (Color.ToArgb), or null.</summary>
	public int? TextColorArgb { get; private set; }

	/// <summary>Stand-in: the style given to SetTextAppearance, or 0.</summary>
	public int TextAppearance { get; private set; }

	public int MaxLines { get; set; } = int.MaxValue;

	public bool SingleLine { get; private set; }

	public TextUtils.TruncateAt? Ellipsize { get; set; }

	public Android.Text.Method.IMovementMethod? MovementMethod { get; set; }

	public Android.Text.Method.ITransformationMethod? TransformationMethod { get; set; }

	public void SetTextColor (Color color) => TextColorArgb = color.ToArgb ();

	public void SetTextColor (Android.Content.Res.ColorStateList? colors) => TextColorArgb = colors?.DefaultColor;

	public void SetHintTextColor (Color color)
	{
	}

	public void SetTextSize ([GeneratedEnum] Android.Util.ComplexUnitType unit, float size) => TextSize = size;

	public void SetTypeface (Typeface? tf) => Typeface = tf;

	public void SetTypeface (Typeface? tf, [GeneratedEnum] TypefaceStyle style)
	{
		Typeface = tf;
		TypefaceStyle = style;
	}

	public void SetTextAppearance (int resId) => TextAppearance = resId;

	public void SetTextAppearance (Context? context, int resId) => TextAppearance = resId;

	public void SetSingleLine () => SetSingleLine (true);

	public void SetSingleLine (bool singleLine)
	{
		SingleLine = singleLine;
		MaxLines = singleLine ? 1 : int.MaxValue;
	}

	public void SetMaxLines (int maxLines) => MaxLines = maxLines;

	public void SetLines (int lines) => MaxLines = lines;

	public void SetMinLines (int minLines)
	{
	}

	public int MinHeight { get; private set; }

	public int MinWidth { get; private set; }

	public void SetMinHeight (int minPixels) => MinHeight = minPixels;

	public void SetMinWidth (int minPixels) => MinWidth = minPixels;

	public void SetIncludeFontPadding (bool includepad)
	{
	}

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

	public void SetCompoundDrawables (Drawable? left, Drawable? top, Drawable? right, Drawable? bottom) => SetCompoundDrawablesWithIntrinsicBounds (left, top, right, bottom);

	public void AddTextChangedListener (ITextWatcher watcher)
	{
		BeforeTextChanged += (s, e) => watcher.BeforeTextChanged (e.Text, e.Start, e.BeforeCount, e.AfterCount);
		TextChanged += (s, e) => watcher.OnTextChanged (e.Text, e.Start, e.BeforeCount, e.AfterCount);
		AfterTextChanged += (s, e) => watcher.AfterTextChanged (e.Editable);
	}

	public override string ToString () => base.ToString () + " \"" + text + "\"";

	public enum BufferType
	{
		Normal = 0,
		Spannable = 1,
		Editable = 2,
	}

	public class EditorActionEventArgs : EventArgs
	{
		public EditorActionEventArgs (bool handled, Android.Views.InputMethods.ImeAction actionId, KeyEvent? e)
		{
			Handled = handled;
			ActionId = actionId;
			Event = e;
		}

		public bool Handled { get; set; }

		public Android.Views.InputMethods.ImeAction ActionId { get; }

		public KeyEvent? Event { get; }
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

	public void SelectAll () => SetSelection (0, Text?.Length ?? 0);
}
