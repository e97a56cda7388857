// Stand-in for the Android host (Mono.Android): android.app.DatePickerDialog, a date chooser. Its
// positive button reports the picker's date (the initial one unless the host changed it) to the handler.
using System;
using Android.Content;
using Android.Runtime;
using Android.Widget;

namespace Android.App;

[Register ("android/app/DatePickerDialog", DoNotGenerateAcw = true)]
public class DatePickerDialog : AlertDialog
{
	public DatePickerDialog (Context context, EventHandler<DateSetEventArgs>? callBack, int year, int monthOfYear, int dayOfMonth) : base (context)
	{
		DatePicker = new DatePicker (context);
		DatePicker.UpdateDate (year, monthOfYear, dayOfMonth);
		SetView (DatePicker);
		SetButton ((int) DialogButtonType.Positive, "OK", (s, e) => callBack?.Invoke (this, new DateSetEventArgs (DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth)));
		SetButton ((int) DialogButtonType.Negative, "Cancel", null);
	}

	protected DatePickerDialog (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
		DatePicker = new DatePicker (Context);
	}

	public DatePicker DatePicker { get; }

	public class DateSetEventArgs : EventArgs
	{
		public DateSetEventArgs (int year, int monthOfYear, int dayOfMonth)
		{
			Year = year;
			MonthOfYear = monthOfYear;
			DayOfMonth = dayOfMonth;
		}

		public int Year { get; }

		/// <summary>0-based, as Android's.</summary>
		public int MonthOfYear { get; }

		public int DayOfMonth { get; }

		public DateTime Date => new DateTime (Year, MonthOfYear + 1, DayOfMonth);
	}
}
