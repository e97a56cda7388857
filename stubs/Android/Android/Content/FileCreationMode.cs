// Stand-in for the Android host (Mono.Android): the mode of GetSharedPreferences/OpenFileOutput.
using System;

namespace Android.Content;

[Flags]
public enum FileCreationMode
{
	Private = 0,
	Append = 0x8000,
}
