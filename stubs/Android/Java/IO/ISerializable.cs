// Stand-in for the Android host (Mono.Android): java.io.Serializable, an object that can travel in a
// Bundle or Intent (as the object itself; there is one process here).
using Android.Runtime;

namespace Java.IO;

public interface ISerializable : IJavaObject
{
}
