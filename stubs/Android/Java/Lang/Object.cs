// Stand-in for the Android host (Mono.Android): java.lang.Object, the base of every managed
// wrapper ("peer") of a Java object. A peer holds its own handle to the Java object (a JavaStandIn
// in the handle table) and is bound to it, so one Java object has one peer.
using System;
using System.Reflection;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang;

[Register ("java/lang/Object", DoNotGenerateAcw = true)]
public class Object : IJavaObject, IJavaPeerable
{
	static readonly JniPeerMembers _members = new XAPeerMembers ("java/lang/Object", typeof (Object));

	/// <summary>A new Java object of the class in JniPeerMembers; its constructor is recorded as "&lt;init&gt;.()V".</summary>
	public unsafe Object ()
	{
		var reference = JniPeerMembers.InstanceMethods.StartCreateInstance ("()V", GetType ());
		SetHandle (reference.Handle, JniHandleOwnership.TransferLocalRef);
		JniPeerMembers.InstanceMethods.FinishCreateInstance ("()V", this, null);
	}

	public Object (IntPtr handle, JniHandleOwnership transfer)
	{
		SetHandle (handle, transfer);
	}

	public IntPtr Handle { get; private set; }

	/// <summary>The Java class of the object: here, its managed type (see Class).</summary>
	public Class Class => Class.Of (this);

	/// <summary>An int where a Java object is wanted is a java.lang.Integer.</summary>
	public static implicit operator Object (int value) => new Integer (value);

	/// <summary>A long where a Java object is wanted is a java.lang.Long.</summary>
	public static implicit operator Object (long value) => new Long (value);

	/// <summary>A string where a Java object is wanted is a java.lang.String (null stays null).</summary>
	public static implicit operator Object? (string? value) => value == null ? null : new String (value);

	/// <summary>A bool where a Java object is wanted is a java.lang.Boolean.</summary>
	public static implicit operator Object (bool value) => new Boolean (value);

	/// <summary>The bool of a boxed java.lang.Boolean (InvalidCastException for other objects).</summary>
	public static explicit operator bool (Object value) => value is Boolean b ? b.Value
		: throw new InvalidCastException ($"{value?.GetType ().FullName ?? "null"} is not a java.lang.Boolean");

	/// <summary>The int of a boxed java.lang.Integer or java.lang.Long (InvalidCastException for other objects).</summary>
	public static explicit operator int (Object value) => value switch {
		Integer i => i.Value,
		Long l => checked ((int) l.Value),
		_ => throw new InvalidCastException ($"{value?.GetType ().FullName ?? "null"} is not a java.lang.Integer"),
	};

	/// <summary>The long of a boxed java.lang.Long or java.lang.Integer (InvalidCastException for other objects).</summary>
	public static explicit operator long (Object value) => value switch {
		Long l => l.Value,
		Integer i => i.Value,
		_ => throw new InvalidCastException ($"{value?.GetType ().FullName ?? "null"} is not a java.lang.Long"),
	};

	/// <summary>The text of a java.lang.String (any other object: its ToString); null stays null.</summary>
	public static explicit operator string? (Object? value) => value?.ToString ();

	public JniObjectReference PeerReference => new JniObjectReference (Handle);

	public virtual JniPeerMembers JniPeerMembers => _members;

	protected virtual IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

	protected virtual Type ThresholdType => _members.ManagedPeerType;

	/// <summary>Binds this peer to the Java object: a borrowed handle is copied, a transferred one is kept.</summary>
	protected void SetHandle (IntPtr value, JniHandleOwnership transfer)
	{
		Handle = transfer == JniHandleOwnership.DoNotTransfer ? JNIEnv.NewGlobalRef (value) : value;
		if (JniHandles.Get (Handle) is JavaStandIn java && java.Peer == null)
			java.Peer = this;
	}

	public void Dispose ()
	{
		Dispose (true);
		if (JniHandles.Get (Handle) is JavaStandIn java && java.Peer == this)
			java.Peer = null;
		JNIEnv.DeleteGlobalRef (Handle);
		Handle = IntPtr.Zero;
	}

	protected virtual void Dispose (bool disposing)
	{
	}

	public static T? GetObject<T> (IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
	{
		return (T?) GetObject (handle, transfer, typeof (T));
	}

	public static T? GetObject<T> (IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
	{
		return GetObject<T> (handle, transfer);
	}

	/// <summary>
	/// The peer of the Java object behind handle: its bound peer if that is of the type, else a new
	/// wrapper made through the type's (IntPtr, JniHandleOwnership) constructor; an interface or
	/// abstract class is wrapped by its generated Invoker ("IFooInvoker" beside "IFoo").
	/// </summary>
	internal static IJavaObject? GetObject (IntPtr handle, JniHandleOwnership transfer, Type type)
	{
		if (handle == IntPtr.Zero)
			return null;
		var java = (JavaStandIn) JniHandles.Get (handle)!;
		if (java.Peer != null && type.IsInstanceOfType (java.Peer)) {
			if (transfer != JniHandleOwnership.DoNotTransfer)
				JniHandles.Delete (handle);
			return java.Peer;
		}
		var wrapper = type.IsInterface || type.IsAbstract ? type.Assembly.GetType (type.FullName + "Invoker", throwOnError: true)! : type;
		return (IJavaObject) Activator.CreateInstance (wrapper, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { handle, transfer }, null);
	}
}
