// Stand-in for the Android host (Mono.Android): android.view.KeyEvent (a key pressed or released) and
// the key codes the app and the host use.
using System;
using Android.Runtime;

namespace Android.Views;

[Register ("android/view/KeyEvent", DoNotGenerateAcw = true)]
public class KeyEvent : Java.Lang.Object
{
	public KeyEvent ([GeneratedEnum] KeyEventActions action, [GeneratedEnum] Keycode code) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		Action = action;
		KeyCode = code;
		EventTime = DownTime = Environment.TickCount;
	}

	public KeyEventActions Action { get; }

	public Keycode KeyCode { get; }

	public long DownTime { get; }

	public long EventTime { get; }

	public override string ToString () => $"KeyEvent {{ action={Action}, keyCode={KeyCode} }}";
}

public enum KeyEventActions
{
	Down = 0,
	Up = 1,
	Multiple = 2,
}

public enum Keycode
{
	Unknown = 0,
	Home = 3,
	Back = 4,
	Num0 = 7,
	Num1 = 8,
	Num2 = 9,
	Num3 = 10,
	Num4 = 11,
	Num5 = 12,
	Num6 = 13,
	Num7 = 14,
	Num8 = 15,
	Num9 = 16,
	Star = 17,
	Pound = 18,
	DpadUp = 19,
	DpadDown = 20,
	DpadLeft = 21,
	DpadRight = 22,
	DpadCenter = 23,
	A = 29,
	Z = 54,
	Comma = 55,
	Period = 56,
	Tab = 61,
	Space = 62,
	Enter = 66,
	Del = 67,
	Minus = 69,
	Plus = 81,
	Menu = 82,
	Search = 84,
	Escape = 111,
	ForwardDel = 112,
	NumpadEnter = 160,
}

/// <summary>android.view.MotionEvent: a touch at a point.</summary>
[Register ("android/view/MotionEvent", DoNotGenerateAcw = true)]
public class MotionEvent : Java.Lang.Object
{
	readonly float x, y;

	public MotionEvent (MotionEventActions action, float x, float y) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		Action = action;
		this.x = x;
		this.y = y;
	}

	public static MotionEvent Obtain (long downTime, long eventTime, [GeneratedEnum] MotionEventActions action, float x, float y, int metaState)
	{
		return new MotionEvent (action, x, y);
	}

	public MotionEventActions Action { get; }

	public MotionEventActions ActionMasked => Action & MotionEventActions.Mask;

	public float GetX () => x;

	public float GetY () => y;

	/// <summary>
	/// Same as GetX here; Android gives screen coordinates, while GetX is relative to the view.
	/// </summary>
	public float RawX => x;

	public float RawY => y;

	public void Recycle ()
	{
	}
}

[Flags]
public enum MotionEventActions
{
	Down = 0,
	Up = 1,
	Move = 2,
	Cancel = 3,
	Outside = 4,
	Mask = 255,
}
