// Stand-in for the Android host (Mono.Android): the Java side of the vendor SDKs. Each Java object,
// and each Java class (one per class name, for static members), is a JavaStandIn. It behaves as an
// idle device: every method call, constructor and static field read that reaches it is recorded in
// Calls, and it answers nothing (void, 0, false, null) unless a handler was registered for the
// class the member is looked up on (the binding's Java class) and the member id, e.g.
//   JavaStandIn.Register ("com/android/fiscal/FiscalManager", "getStatus.()I", args => 1);
using System;
using System.Collections.Generic;

namespace Java.Interop;

public sealed class JavaStandIn
{
	static readonly object gate = new object ();
	static readonly Dictionary<string, JavaStandIn> classes = new Dictionary<string, JavaStandIn> ();
	static readonly Dictionary<(string, string), Func<object?[], object?>> handlers = new Dictionary<(string, string), Func<object?[], object?>> ();
	static readonly List<JavaCall> calls = new List<JavaCall> ();

	/// <summary>
	/// A new Java object of the class (JNI name, e.g. "com/android/fiscal/FiscalSocket"). A handler
	/// returns one where the SDK hands out an object; the binding then wraps it in its managed type.
	/// </summary>
	public JavaStandIn (string javaClass)
	{
		JavaClass = javaClass;
	}

	public string JavaClass { get; }

	/// <summary>The managed wrapper bound to this Java object, if any.</summary>
	public Java.Lang.Object? Peer { get; internal set; }

	/// <summary>
	/// Answers calls to memberId ("name.(signature)", "&lt;init&gt;.(signature)" for a constructor,
	/// "NAME.Ltype;" for a static field) on the class and its objects. The handler gets the
	/// arguments (numbers, bool, char, string, arrays, managed peers or JavaStandIn objects; arrays
	/// are the Java arrays, so writing into them reaches the caller's output buffers) and returns the
	/// result: a number/bool/char, or a string, array, List, Stream, managed peer or JavaStandIn.
	/// </summary>
	public static void Register (string javaClass, string memberId, Func<object?[], object?> handler)
	{
		lock (gate)
			handlers [(javaClass, memberId)] = handler;
	}

	/// <summary>Every call made so far, oldest first.</summary>
	public static IReadOnlyList<JavaCall> Calls {
		get {
			lock (gate)
				return calls.ToArray ();
		}
	}

	/// <summary>Forgets the recorded calls and the handlers.</summary>
	public static void Reset ()
	{
		lock (gate) {
			calls.Clear ();
			handlers.Clear ();
		}
	}

	/// <summary>The object that stands for the class itself.</summary>
	internal static JavaStandIn ClassOf (string javaClass)
	{
		lock (gate) {
			if (!classes.TryGetValue (javaClass, out var standIn))
				classes [javaClass] = standIn = new JavaStandIn (javaClass);
			return standIn;
		}
	}

	internal static unsafe object? CallStatic (string javaClass, string memberId, JniArgumentValue* args)
	{
		return Invoke (javaClass, null, memberId, JniArgumentValue.Decode (memberId, args));
	}

	/// <summary>A call on the object behind self, of a member looked up on javaClass.</summary>
	internal static unsafe object? CallInstance (string javaClass, IntPtr self, string memberId, JniArgumentValue* args)
	{
		var instance = (JavaStandIn) JniHandles.Get (self)!;
		return Invoke (javaClass, instance, memberId, JniArgumentValue.Decode (memberId, args));
	}

	static object? Invoke (string javaClass, JavaStandIn? instance, string memberId, object?[] arguments)
	{
		Func<object?[], object?>? handler;
		lock (gate) {
			calls.Add (new JavaCall (javaClass, memberId, instance, arguments));
			handlers.TryGetValue ((javaClass, memberId), out handler);
		}
		return handler?.Invoke (arguments);
	}
}

/// <summary>One recorded call on the Java side.</summary>
public sealed class JavaCall
{
	internal JavaCall (string javaClass, string memberId, JavaStandIn? instance, object?[] arguments)
	{
		JavaClass = javaClass;
		MemberId = memberId;
		Instance = instance;
		Arguments = arguments;
	}

	public string JavaClass { get; }
	public string MemberId { get; }
	/// <summary>The Java object called; null for static methods and fields.</summary>
	public JavaStandIn? Instance { get; }
	public object?[] Arguments { get; }
}
