// Stand-in for the Android host (Mono.Android): android.widget.ImageView (a picture: the resource or
// bitmap last set is kept), ProgressBar and SeekBar (values kept; the host moves a seek bar by setting
// Progress, which raises ProgressChanged), and DatePicker (a date kept as set).
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;

namespace Android.Widget;

[Register ("android/widget/ImageView", DoNotGenerateAcw = true)]
public class ImageView : View
{
	public ImageView (Context? context) : base (context)
	{
	}

	protected ImageView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	/// <summary>Stand-in: the drawable resource last set, or 0.</summary>
	public int ImageResource { get; private set; }

	public Bitmap? ImageBitmap { get; private set; }

	public Drawable? Drawable { get; private set; }

	/// <summary>Stand-in: the colour filter last set (Color.ToArgb), or null.</summary>
	public int? ColorFilterArgb { get; private set; }

	public void SetImageResource (int resId)
	{
		ImageResource = resId;
		ImageBitmap = null;
		Drawable = null;
	}

	public void SetImageBitmap (Bitmap? bm)
	{
		ImageBitmap = bm;
		ImageResource = 0;
		Drawable = null;
	}

	/// <summary>
	/// The mode is ignored and only the colour kept; Android applies the filter with that mode.
	/// </summary>
	public void SetColorFilter (Color color, PorterDuff.Mode? mode) => ColorFilterArgb = color.ToArgb ();

	public void SetColorFilter (Color color) => ColorFilterArgb = color.ToArgb ();

	public void ClearColorFilter () => ColorFilterArgb = null;
}

[Register ("android/widget/ProgressBar", DoNotGenerateAcw = true)]
public class ProgressBar : View
{
	int progress;

	public ProgressBar (Context? context) : base (context)
	{
	}

	protected ProgressBar (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public bool Indeterminate { get; set; }

	public Drawable? IndeterminateDrawable { get; set; } = new ColorDrawable (Color.Transparent);

	/// <summary>
	/// Setting Max here neither lowers Progress nor raises Max to Min, as Android's setMax does.
	/// </summary>
	public int Max { get; set; } = 100;

	public int Min { get; set; }

	public virtual int Progress {
		get => progress;
		set => SetProgressValue (value, false);
	}

	private protected virtual void SetProgressValue (int value, bool fromUser)
	{
		progress = Math.Max (Min, Math.Min (Max, value));
	}
}

[Register ("android/widget/SeekBar", DoNotGenerateAcw = true)]
public class SeekBar : ProgressBar
{
	public SeekBar (Context? context) : base (context)
	{
		Focusable = true;
	}

	protected SeekBar (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public event EventHandler<ProgressChangedEventArgs>? ProgressChanged;

	private protected override void SetProgressValue (int value, bool fromUser)
	{
		var old = Progress;
		base.SetProgressValue (value, fromUser);
		if (Progress != old)
			ProgressChanged?.Invoke (this, new ProgressChangedEventArgs (this, Progress, fromUser));
	}

	public class ProgressChangedEventArgs : EventArgs
	{
		public ProgressChangedEventArgs (SeekBar seekBar, int progress, bool fromUser)
		{
			SeekBar = seekBar;
			Progress = progress;
			FromUser = fromUser;
		}

		public SeekBar SeekBar { get; }

		public int Progress { get; }

		public bool FromUser { get; }
	}
}

[Register ("android/widget/DatePicker", DoNotGenerateAcw = true)]
public class DatePicker : FrameLayout
{
	public DatePicker (Context? context) : base (context)
	{
		var today = DateTime.Today;
		UpdateDate (today.Year, today.Month - 1, today.Day);
	}

	protected DatePicker (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public int Year { get; private set; }

	/// <summary>0-based, as Android's.</summary>
	public int Month { get; private set; }

	public int DayOfMonth { get; private set; }

	public DateTime DateTime => new DateTime (Year, Month + 1, DayOfMonth);

	public void UpdateDate (int year, int month, int dayOfMonth)
	{
		Year = year;
		Month = month;
		DayOfMonth = dayOfMonth;
	}
}
