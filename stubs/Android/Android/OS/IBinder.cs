// Stand-in for the Android host (Mono.Android): android.os.IBinder, the handle a bound service gives
// its clients.
using Android.Runtime;

namespace Android.OS;

public interface IBinder : IJavaObject
{
}
