// Stand-in for the Android host (Mono.Android): android.content.Intent flags (Intent.Flags, AddFlags).
using System;

namespace Android.Content;

[Flags]
public enum ActivityFlags
{
	GrantReadUriPermission = 0x1,
	GrantWriteUriPermission = 0x2,
	NoHistory = 0x40000000,
	SingleTop = 0x20000000,
	NewTask = 0x10000000,
	ClearTop = 0x04000000,
	ClearTask = 0x00008000,
	ReorderToFront = 0x00020000,
}
