// Stand-in for the Android host (Mono.Android): android.os.Parcelable, an object that can travel in a
// Bundle or Intent. There is one process here, so a parcelable travels as the object itself.
using Android.Runtime;

namespace Android.OS;

public interface IParcelable : IJavaObject
{
}
