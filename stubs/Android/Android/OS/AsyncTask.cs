// Stand-in for the Android host (Mono.Android): android.os.AsyncTask, named by the code (a using
// alias) but not used; only the type exists.
using Android.Runtime;

namespace Android.OS;

[Register ("android/os/AsyncTask", DoNotGenerateAcw = true)]
public abstract class AsyncTask : Java.Lang.Object
{
}
