// Stand-in for the Android host (Mono.Android): the text types of android.text the widgets use: text
// change arguments, IEditable, SpannableStringBuilder (text with style spans, kept as
// plain text plus the spans) and InputTypes.
using System;
using System.Collections.Generic;
using System.Text;
using Android.Runtime;

namespace Android.Text;

public class TextChangedEventArgs : EventArgs
{
	public TextChangedEventArgs (Java.Lang.ICharSequence? text, int start, int beforeCount, int afterCount)
	{
		Text = text;
		Start = start;
		BeforeCount = beforeCount;
		AfterCount = afterCount;
	}

	public Java.Lang.ICharSequence? Text { get; }

	public int Start { get; }

	public int BeforeCount { get; }

	public int AfterCount { get; }
}

public class AfterTextChangedEventArgs : EventArgs
{
	public AfterTextChangedEventArgs (IEditable? editable)
	{
		Editable = editable;
	}

	public IEditable? Editable { get; }
}

public interface IEditable : Java.Lang.ICharSequence
{
}

public interface ISpannable : Java.Lang.ICharSequence
{
	void SetSpan (Java.Lang.Object? what, int start, int end, [GeneratedEnum] SpanTypes flags);
}

[Flags]
public enum SpanTypes
{
	ExclusiveExclusive = 33,
	ExclusiveInclusive = 34,
	InclusiveExclusive = 17,
	InclusiveInclusive = 18,
}

/// <summary>android.text.SpannableStringBuilder: text built piece by piece, with style spans kept aside.</summary>
[Register ("android/text/SpannableStringBuilder", DoNotGenerateAcw = true)]
public class SpannableStringBuilder : Java.Lang.Object, IEditable, ISpannable
{
	readonly StringBuilder text;
	readonly List<(Java.Lang.Object? what, int start, int end, SpanTypes flags)> spans = new List<(Java.Lang.Object?, int, int, SpanTypes)> ();

	public SpannableStringBuilder () : this (string.Empty)
	{
	}

	public SpannableStringBuilder (string? text) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		this.text = new StringBuilder (text ?? string.Empty);
	}

	public SpannableStringBuilder (Java.Lang.ICharSequence? text) : this (text?.ToString ())
	{
	}

	public SpannableStringBuilder Append (string? text)
	{
		this.text.Append (text);
		return this;
	}

	public SpannableStringBuilder Append (Java.Lang.ICharSequence? text) => Append (text?.ToString ());

	public SpannableStringBuilder Append (char text)
	{
		this.text.Append (text);
		return this;
	}

	public void SetSpan (Java.Lang.Object? what, int start, int end, [GeneratedEnum] SpanTypes flags)
	{
		if (start < 0 || end > text.Length || start > end)
			throw new IndexOutOfRangeException ($"setSpan ({start} ... {end}) ends beyond length {text.Length}");
		// Setting the same object again adds a second entry here; Android moves the span it
		// already holds.
		spans.Add ((what, start, end, flags));
	}

	public int Length () => text.Length;

	public char CharAt (int index) => text [index];

	public override string ToString () => text.ToString ();
}

[Flags]
public enum InputTypes
{
	Null = 0,
	ClassText = 1,
	ClassNumber = 2,
	ClassPhone = 3,
	ClassDatetime = 4,
	NumberFlagSigned = 4096,
	NumberFlagDecimal = 8192,
	TextFlagCapCharacters = 4096,
	TextFlagCapWords = 8192,
	TextFlagCapSentences = 16384,
	TextFlagAutoCorrect = 32768,
	TextFlagMultiLine = 131072,
	TextFlagNoSuggestions = 524288,
	TextVariationUri = 16,
	TextVariationEmailAddress = 32,
	TextVariationPersonName = 96,
	TextVariationPostalAddress = 112,
	TextVariationPassword = 128,
	TextVariationVisiblePassword = 144,
	NumberVariationPassword = 16,
	DatetimeVariationDate = 16,
	DatetimeVariationTime = 32,
}
