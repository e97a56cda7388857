// Stand-in for the Android host (Mono.Android): the buttons of android.widget: Button, ImageButton,
// CompoundButton (a two-state button: CheckBox, RadioButton) and
// CheckedTextView. A tap (PerformClick) on a compound button toggles it and raises CheckedChange.
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;

namespace Android.Widget;

[Register ("android/widget/Button", DoNotGenerateAcw = true)]
public class Button : TextView
{
	public Button (Context? context) : base (context)
	{
		Clickable = true;
		Focusable = true;
		// A fixed light grey here; Android takes a button's background from the theme.
		Background = new ColorDrawable (Color.LightGray);
	}

	protected Button (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
		Clickable = true;
		Focusable = true;
	}
}

[Register ("android/widget/CompoundButton", DoNotGenerateAcw = true)]
public abstract class CompoundButton : Button, ICheckable
{
	bool isChecked;
	bool broadcasting;

	protected CompoundButton (Context? context) : base (context)
	{
		Background = null;
	}

	protected CompoundButton (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public virtual bool Checked {
		get => isChecked;
		set {
			if (isChecked == value)
				return;
			isChecked = value;
			if (broadcasting)
				return;
			broadcasting = true;
			try {
				CheckedChange?.Invoke (this, new CheckedChangeEventArgs (value));
				OnCheckedChanged (value);
			} finally {
				broadcasting = false;
			}
		}
	}

	public event EventHandler<CheckedChangeEventArgs>? CheckedChange;

	private protected virtual void OnCheckedChanged (bool isChecked)
	{
	}

	public virtual void Toggle () => Checked = !Checked;

	private protected override void OnPerformClick () => Toggle ();

	public class CheckedChangeEventArgs : EventArgs
	{
		public CheckedChangeEventArgs (bool isChecked)
		{
			IsChecked = isChecked;
		}

		public bool IsChecked { get; }
	}
}

[Register ("android/widget/CheckBox", DoNotGenerateAcw = true)]
public class CheckBox : CompoundButton
{
	public CheckBox (Context? context) : base (context)
	{
	}

	protected CheckBox (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}
}

[Register ("android/widget/RadioButton", DoNotGenerateAcw = true)]
public class RadioButton : CompoundButton
{
	public RadioButton (Context? context) : base (context)
	{
	}

	protected RadioButton (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	/// <summary>A tap checks a radio button; it does not uncheck it.</summary>
	public override void Toggle ()
	{
		if (!Checked)
			Checked = true;
	}

	private protected override void OnCheckedChanged (bool isChecked)
	{
		if (isChecked && Parent is RadioGroup group)
			group.Check (Id);
	}
}

[Register ("android/widget/ImageButton", DoNotGenerateAcw = true)]
public class ImageButton : ImageView
{
	public ImageButton (Context? context) : base (context)
	{
		Clickable = true;
		Focusable = true;
	}

	protected ImageButton (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}
}

/// <summary>A text with a check mark (list rows of a choice list). A tap does not toggle it by itself.</summary>
[Register ("android/widget/CheckedTextView", DoNotGenerateAcw = true)]
public class CheckedTextView : TextView, ICheckable
{
	public CheckedTextView (Context? context) : base (context)
	{
	}

	protected CheckedTextView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public bool Checked { get; set; }

	public void Toggle () => Checked = !Checked;
}

public interface ICheckable
{
	bool Checked { get; set; }

	void Toggle ();
}

[Register ("android/widget/RadioGroup", DoNotGenerateAcw = true)]
public class RadioGroup : LinearLayout
{
	bool checking;

	public RadioGroup (Context? context) : base (context)
	{
	}

	protected RadioGroup (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public int CheckedRadioButtonId { get; private set; } = NoId;

	public event EventHandler<CheckedChangeEventArgs>? CheckedChange;

	/// <summary>Checks the radio button with the id and unchecks the others.</summary>
	public void Check (int id)
	{
		if (checking)
			return;
		checking = true;
		try {
			foreach (var child in Children)
				if (child is RadioButton radio)
					radio.Checked = radio.Id == id && id != NoId;
			if (CheckedRadioButtonId != id) {
				CheckedRadioButtonId = id;
				CheckedChange?.Invoke (this, new CheckedChangeEventArgs (id));
			}
		} finally {
			checking = false;
		}
	}

	public override void OnViewAdded (View? child)
	{
		base.OnViewAdded (child);
		if (child is RadioButton { Checked: true } radio)
			Check (radio.Id);
	}

	public class CheckedChangeEventArgs : EventArgs
	{
		public CheckedChangeEventArgs (int checkedId)
		{
			CheckedId = checkedId;
		}

		public int CheckedId { get; }
	}
}
