// Stand-in for the Android host (Mono.Android): android.content.ServiceConnection, the callback
// given to the SDKs that bind to a system service.
using Android.Runtime;

namespace Android.Content;

[Register ("android/content/ServiceConnection", "", "Android.Content.IServiceConnectionInvoker")]
public interface IServiceConnection : IJavaObject
{
}
