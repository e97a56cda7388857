// Stand-in for the Android host (Mono.Android): a managed object that wraps a Java object.
namespace Java.Interop;

public interface IJavaPeerable
{
	JniObjectReference PeerReference { get; }
}
