/*
 * Exposes the Java class com/bradeto/decoder/Decoder to managed code: each public method and
 * property getter packs its arguments, calls the Java method with the same JNI name and signature
 * through the shared _members table, and converts arrays and object handles on the way in and out.
 * Each virtual member is paired with a static n_ callback and a lazily cached delegate, and the
 * Register attribute names the handler that supplies that delegate. Through that callback, a Java
 * call on an instance whose managed type overrides the member reaches the managed override. The
 * only state is static (_members and the cached delegates), so all instances share it. Instances
 * come either from the public constructor, which creates a new Java object, or from the protected
 * one, which wraps an existing Java reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Bradeto.Decoder {

	/// <summary>
	/// Binds this managed type to the Java class by its JNI name; DoNotGenerateAcw tells the
	/// Android build not to emit a Java wrapper class for it, so the Java class must already exist
	/// under that name at run time.
	/// </summary>
	[global::Android.Runtime.Register ("com/bradeto/decoder/Decoder", DoNotGenerateAcw=true)]
	public class Decoder : global::Java.Lang.Object {
		/// <summary>
		/// JNI class handle taken from _members; it is owned by _members, so callers use it but
		/// must not delete it.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// The base Java.Lang.Object looks methods up through this property; returning the static
		/// table means every instance shares one cache of method IDs.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// With ThresholdType, marks this class as the binding boundary, so the runtime can tell an
		/// instance of Decoder itself from an instance of a managed subclass.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when a Java reference already exists; transfer says whether this wrapper takes over
		/// that reference or leaves it with the caller.
		/// </summary>
		protected Decoder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		/// <summary>
		/// Built once per type; it resolves and caches method IDs keyed by the __id strings below,
		/// so each __id must match its Java name and signature exactly or the lookup fails at call
		/// time.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/bradeto/decoder/Decoder", typeof (Decoder));

		[Register (".ctor", "()V", "")]
		public unsafe Decoder () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// JNI signature of the no-argument Java constructor.
			const string __id = "()V";

			// A non-zero handle means a Java peer is already bound, for example by a subclass
			// constructor, so creation is skipped rather than binding this instance to a second
			// Java object.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// The runtime type is passed so that, for a managed subclass, the Java object is
			// allocated for that subclass's Java type rather than for Decoder.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// TransferLocalRef lets the wrapper take over the local reference returned by
			// StartCreateInstance; the base keeps a lasting reference and releases the local one.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java constructor on the object just allocated; it comes after SetHandle
			// because it acts on this peer's handle.
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Callback for getAimID, null until first requested and then shared by all instances.
		/// </summary>
		static Delegate? cb_getAimID;
#pragma warning disable 0169
		/// <summary>
		/// Reached by the name given in AimID's Register attribute; it builds the delegate on first
		/// use and returns the cached one afterwards. The same pattern repeats for every
		/// Get...Handler below.
		/// </summary>
		static Delegate GetGetAimIDHandler ()
		{
			if (cb_getAimID == null)
				cb_getAimID = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_B) n_GetAimID);
			return cb_getAimID;
		}

		/// <summary>
		/// Entry point from Java. DoNotTransfer finds or creates the managed wrapper without taking
		/// ownership of native__this, which stays with the Java caller; reading the virtual AimID
		/// then reaches any managed override.
		/// </summary>
		static sbyte n_GetAimID (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Bradeto.Decoder.Decoder __this = global::Java.Lang.Object.GetObject<global::Com.Bradeto.Decoder.Decoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.AimID;
		}
#pragma warning restore 0169

		/// <summary>
		/// Java byte is signed, so the value is an sbyte in the range -128 to 127.
		/// </summary>
		public virtual unsafe sbyte AimID {
			[Register ("getAimID", "()B", "GetGetAimIDHandler")]
			get {
				const string __id = "getAimID.()B";
				// No arguments, so null is passed. The call is virtual for a plain Decoder; for a
				// subclass it goes non-virtually to the Java method, so an override calling base
				// does not loop back into itself.
				var __rm = _members.InstanceMethods.InvokeVirtualSByteMethod (__id, this, null);
				return __rm;
			}
		}

		static Delegate? cb_getAimModifier;
#pragma warning disable 0169
		static Delegate GetGetAimModifierHandler ()
		{
			if (cb_getAimModifier == null)
				cb_getAimModifier = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_B) n_GetAimModifier);
			return cb_getAimModifier;
		}

		static sbyte n_GetAimModifier (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Bradeto.Decoder.Decoder __this = global::Java.Lang.Object.GetObject<global::Com.Bradeto.Decoder.Decoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Same Java-to-managed path as n_GetAimID, ending in the AimModifier getter.
			return __this.AimModifier;
		}
#pragma warning restore 0169

		/// <summary>
		/// Maps Java getAimModifier with signature ()B to a signed byte, in the same way as AimID.
		/// </summary>
		public virtual unsafe sbyte AimModifier {
			[Register ("getAimModifier", "()B", "GetGetAimModifierHandler")]
			get {
				const string __id = "getAimModifier.()B";
				var __rm = _members.InstanceMethods.InvokeVirtualSByteMethod (__id, this, null);
				return __rm;
			}
		}

		static Delegate? cb_getCodeID;
#pragma warning disable 0169
		static Delegate GetGetCodeIDHandler ()
		{
			if (cb_getCodeID == null)
				cb_getCodeID = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_B) n_GetCodeID);
			return cb_getCodeID;
		}

		static sbyte n_GetCodeID (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Bradeto.Decoder.Decoder __this = global::Java.Lang.Object.GetObject<global::Com.Bradeto.Decoder.Decoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Same Java-to-managed path, ending in the CodeID getter.
			return __this.CodeID;
		}
#pragma warning restore 0169

		/// <summary>
		/// Reads Java getCodeID, signature ()B, as an sbyte; values above 127 on the Java side
		/// cannot occur because Java bytes are signed too.
		/// </summary>
		public virtual unsafe sbyte CodeID {
			[Register ("getCodeID", "()B", "GetGetCodeIDHandler")]
			get {
				const string __id = "getCodeID.()B";
				var __rm = _members.InstanceMethods.InvokeVirtualSByteMethod (__id, this, null);
				return __rm;
			}
		}

		static Delegate? cb_getEngineType;
#pragma warning disable 0169
		static Delegate GetGetEngineTypeHandler ()
		{
			if (cb_getEngineType == null)
				cb_getEngineType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetEngineType);
			return cb_getEngineType;
		}

		static int n_GetEngineType (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Bradeto.Decoder.Decoder __this = global::Java.Lang.Object.GetObject<global::Com.Bradeto.Decoder.Decoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.EngineType;
		}
#pragma warning restore 0169

		/// <summary>
		/// Java int maps directly to Int32, so no range conversion happens.
		/// </summary>
		public virtual unsafe int EngineType {
			[Register ("getEngineType", "()I", "GetGetEngineTypeHandler")]
			get {
				const string __id = "getEngineType.()I";
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate? cb_getImageHeight;
#pragma warning disable 0169
		static Delegate GetGetImageHeightHandler ()
		{
			if (cb_getImageHeight == null)
				cb_getImageHeight = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetImageHeight);
			return cb_getImageHeight;
		}

		static int n_GetImageHeight (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Bradeto.Decoder.Decoder __this = global::Java.Lang.Object.GetObject<global::Com.Bradeto.Decoder.Decoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ImageHeight;
		}
#pragma warning restore 0169

		/// <summary>
		/// Forwards to Java getImageHeight; the int comes back unchanged.
		/// </summary>
		public virtual unsafe int ImageHeight {
			[Register ("getImageHeight", "()I", "GetGetImageHeightHandler")]
			get {
				const string __id = "getImageHeight.()I";
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate? cb_getImageWidth;
#pragma warning disable 0169
		static Delegate GetGetImageWidthHandler ()
		{
			if (cb_getImageWidth == null)
				cb_getImageWidth = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetImageWidth);
			return cb_getImageWidth;
		}

		static int n_GetImageWidth (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Bradeto.Decoder.Decoder __this = global::Java.Lang.Object.GetObject<global::Com.Bradeto.Decoder.Decoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ImageWidth;
		}
#pragma warning restore 0169

		/// <summary>
		/// Forwards to Java getImageWidth; the int comes back unchanged.
		/// </summary>
		public virtual unsafe int ImageWidth {
			[Register ("getImageWidth", "()I", "GetGetImageWidthHandler")]
			get {
				const string __id = "getImageWidth.()I";
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate? cb_getLength;
#pragma warning disable 0169
		static Delegate GetGetLengthHandler ()
		{
			if (cb_getLength == null)
				cb_getLength = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetLength);
			return cb_getLength;
		}

		static int n_GetLength (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Bradeto.Decoder.Decoder __this = global::Java.Lang.Object.GetObject<global::Com.Bradeto.Decoder.Decoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Length;
		}
#pragma warning restore 0169

		/// <summary>
		/// Forwards to Java getLength; the int comes back unchanged.
		/// </summary>
		public virtual unsafe int Length {
			[Register ("getLength", "()I", "GetGetLengthHandler")]
			get {
				const string __id = "getLength.()I";
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate? cb_InitDecoderEngine_II;
#pragma warning disable 0169
		static Delegate GetInitDecoderEngine_IIHandler ()
		{
			if (cb_InitDecoderEngine_II == null)
				cb_InitDecoderEngine_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPII_I) n_InitDecoderEngine_II);
			return cb_InitDecoderEngine_II;
		}

		static int n_InitDecoderEngine_II (IntPtr jnienv, IntPtr native__this, int p0, int p1)
		{
			global::Com.Bradeto.Decoder.Decoder __this = global::Java.Lang.Object.GetObject<global::Com.Bradeto.Decoder.Decoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Both ints pass through unchanged, and the override's return value goes back to the
			// Java caller.
			return __this.InitDecoderEngine (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature (II)I: two Java ints in, one Java int out.
		/// </summary>
		[Register ("InitDecoderEngine", "(II)I", "GetInitDecoderEngine_IIHandler")]
		public virtual unsafe int InitDecoderEngine (int p0, int p1)
		{
			const string __id = "InitDecoderEngine.(II)I";
			// The argument block lives on the stack only for this call; its slots must follow the
			// order of the Java parameters.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (p0);
			__args [1] = new JniArgumentValue (p1);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

		static Delegate? cb_RunDecodeImage_arrayBLcom_bradeto_decoder_DecodeResult_II;
#pragma warning disable 0169
		static Delegate GetRunDecodeImage_arrayBLcom_bradeto_decoder_DecodeResult_IIHandler ()
		{
			if (cb_RunDecodeImage_arrayBLcom_bradeto_decoder_DecodeResult_II == null)
				cb_RunDecodeImage_arrayBLcom_bradeto_decoder_DecodeResult_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLII_V) n_RunDecodeImage_arrayBLcom_bradeto_decoder_DecodeResult_II);
			return cb_RunDecodeImage_arrayBLcom_bradeto_decoder_DecodeResult_II;
		}

		static void n_RunDecodeImage_arrayBLcom_bradeto_decoder_DecodeResult_II (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, int p2, int p3)
		{
			global::Com.Bradeto.Decoder.Decoder __this = global::Java.Lang.Object.GetObject<global::Com.Bradeto.Decoder.Decoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Makes a managed copy of the Java array and wraps the Java result object; neither
			// reference is owned here, since both belong to the Java caller.
			byte[]? p0 = (byte[]?) global::Android.Runtime.JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			global::Com.Bradeto.Decoder.DecodeResult? p1 = global::Java.Lang.Object.GetObject<global::Com.Bradeto.Decoder.DecodeResult> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.RunDecodeImage (p0, p1, p2, p3);
			// Copies the managed array back into the Java array, so bytes written by a managed
			// override reach the Java caller; a null array has nothing to copy.
			if (p0 != null)
				global::Android.Runtime.JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature ([BLcom/bradeto/decoder/DecodeResult;II)V: a byte array, a DecodeResult object
		/// and two ints, with no return value.
		/// </summary>
		[Register ("RunDecodeImage", "([BLcom/bradeto/decoder/DecodeResult;II)V", "GetRunDecodeImage_arrayBLcom_bradeto_decoder_DecodeResult_IIHandler")]
		public virtual unsafe void RunDecodeImage (byte[]? p0, global::Com.Bradeto.Decoder.DecodeResult? p1, int p2, int p3)
		{
			const string __id = "RunDecodeImage.([BLcom/bradeto/decoder/DecodeResult;II)V";
			// The Java side cannot use the managed array directly, so its contents are copied into
			// a new Java array whose local reference this method owns.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_p0);
				// A null DecodeResult is passed to Java as a null reference; otherwise the
				// existing Java handle of the wrapper is used.
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				__args [2] = new JniArgumentValue (p2);
				__args [3] = new JniArgumentValue (p3);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Runs even when the Java call throws. Java's writes are copied back into the
				// caller's array, and the local reference is then deleted so repeated calls do not
				// use up the local reference table.
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				// Keeps both managed objects reachable until the Java call has returned, so p1
				// cannot be collected and its Java handle released while Java still uses it.
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

		static Delegate? cb_connectToDecoder;
#pragma warning disable 0169
		static Delegate GetConnectToDecoderHandler ()
		{
			if (cb_connectToDecoder == null)
				cb_connectToDecoder = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ConnectToDecoder);
			return cb_connectToDecoder;
		}

		static void n_ConnectToDecoder (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Bradeto.Decoder.Decoder __this = global::Java.Lang.Object.GetObject<global::Com.Bradeto.Decoder.Decoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// No arguments and no result, so the callback only forwards to the virtual method.
			__this.ConnectToDecoder ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature ()V; forwards with no arguments.
		/// </summary>
		[Register ("connectToDecoder", "()V", "GetConnectToDecoderHandler")]
		public virtual unsafe void ConnectToDecoder ()
		{
			const string __id = "connectToDecoder.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate? cb_disableSymbology_I;
#pragma warning disable 0169
		static Delegate GetDisableSymbology_IHandler ()
		{
			if (cb_disableSymbology_I == null)
				cb_disableSymbology_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_DisableSymbology_I);
			return cb_disableSymbology_I;
		}

		static void n_DisableSymbology_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Bradeto.Decoder.Decoder __this = global::Java.Lang.Object.GetObject<global::Com.Bradeto.Decoder.Decoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The int from Java is passed on unchanged.
			__this.DisableSymbology (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature (I)V; the single int is passed through a one-slot argument block.
		/// </summary>
		[Register ("disableSymbology", "(I)V", "GetDisableSymbology_IHandler")]
		public virtual unsafe void DisableSymbology (int p0)
		{
			const string __id = "disableSymbology.(I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate? cb_disconnectFromDecoder;
#pragma warning disable 0169
		static Delegate GetDisconnectFromDecoderHandler ()
		{
			if (cb_disconnectFromDecoder == null)
				cb_disconnectFromDecoder = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_DisconnectFromDecoder);
			return cb_disconnectFromDecoder;
		}

		static void n_DisconnectFromDecoder (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Bradeto.Decoder.Decoder __this = global::Java.Lang.Object.GetObject<global::Com.Bradeto.Decoder.Decoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DisconnectFromDecoder ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature ()V; forwards with no arguments.
		/// </summary>
		[Register ("disconnectFromDecoder", "()V", "GetDisconnectFromDecoderHandler")]
		public virtual unsafe void DisconnectFromDecoder ()
		{
			const string __id = "disconnectFromDecoder.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate? cb_enableSymbology_I;
#pragma warning disable 0169
		static Delegate GetEnableSymbology_IHandler ()
		{
			if (cb_enableSymbology_I == null)
				cb_enableSymbology_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_EnableSymbology_I);
			return cb_enableSymbology_I;
		}

		static void n_EnableSymbology_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Bradeto.Decoder.Decoder __this = global::Java.Lang.Object.GetObject<global::Com.Bradeto.Decoder.Decoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.EnableSymbology (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature (I)V; forwards the int unchanged.
		/// </summary>
		[Register ("enableSymbology", "(I)V", "GetEnableSymbology_IHandler")]
		public virtual unsafe void EnableSymbology (int p0)
		{
			const string __id = "enableSymbology.(I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate? cb_getBarcodeByteData;
#pragma warning disable 0169
		static Delegate GetGetBarcodeByteDataHandler ()
		{
			if (cb_getBarcodeByteData == null)
				cb_getBarcodeByteData = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetBarcodeByteData);
			return cb_getBarcodeByteData;
		}

		static IntPtr n_GetBarcodeByteData (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Bradeto.Decoder.Decoder __this = global::Java.Lang.Object.GetObject<global::Com.Bradeto.Decoder.Decoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed override's array is copied into a new Java array, and its reference is
			// returned to the Java caller.
			return global::Android.Runtime.JNIEnv.NewArray (__this.GetBarcodeByteData ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature ()[B: returns a Java byte array.
		/// </summary>
		[Register ("getBarcodeByteData", "()[B", "GetGetBarcodeByteDataHandler")]
		public virtual unsafe byte[] GetBarcodeByteData ()
		{
			const string __id = "getBarcodeByteData.()[B";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// TransferLocalRef copies the Java array into a new managed byte[] and releases the
			// local reference; each call yields a fresh copy, so changes to it do not reach Java.
			return (byte[]) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		static Delegate? cb_getLastImage;
#pragma warning disable 0169
		static Delegate GetGetLastImageHandler ()
		{
			if (cb_getLastImage == null)
				cb_getLastImage = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetLastImage);
			return cb_getLastImage;
		}

		static IntPtr n_GetLastImage (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Bradeto.Decoder.Decoder __this = global::Java.Lang.Object.GetObject<global::Com.Bradeto.Decoder.Decoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the managed result into a new Java array for the Java caller, in the same way
			// as n_GetBarcodeByteData.
			return global::Android.Runtime.JNIEnv.NewArray (__this.GetLastImage ());
		}
#pragma warning restore 0169

		[Register ("getLastImage", "()[B", "GetGetLastImageHandler")]
		public virtual unsafe byte[] GetLastImage ()
		{
			const string __id = "getLastImage.()[B";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// Same conversion as GetBarcodeByteData: a fresh managed copy, with the local
			// reference released.
			return (byte[]) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		static Delegate? cb_setDecodeAttemptLimit_I;
#pragma warning disable 0169
		static Delegate GetSetDecodeAttemptLimit_IHandler ()
		{
			if (cb_setDecodeAttemptLimit_I == null)
				cb_setDecodeAttemptLimit_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetDecodeAttemptLimit_I);
			return cb_setDecodeAttemptLimit_I;
		}

		static void n_SetDecodeAttemptLimit_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Bradeto.Decoder.Decoder __this = global::Java.Lang.Object.GetObject<global::Com.Bradeto.Decoder.Decoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetDecodeAttemptLimit (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature (I)V; forwards the int unchanged.
		/// </summary>
		[Register ("setDecodeAttemptLimit", "(I)V", "GetSetDecodeAttemptLimit_IHandler")]
		public virtual unsafe void SetDecodeAttemptLimit (int p0)
		{
			const string __id = "setDecodeAttemptLimit.(I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate? cb_setDecodeSearchLimit_I;
#pragma warning disable 0169
		static Delegate GetSetDecodeSearchLimit_IHandler ()
		{
			if (cb_setDecodeSearchLimit_I == null)
				cb_setDecodeSearchLimit_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetDecodeSearchLimit_I);
			return cb_setDecodeSearchLimit_I;
		}

		static void n_SetDecodeSearchLimit_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Bradeto.Decoder.Decoder __this = global::Java.Lang.Object.GetObject<global::Com.Bradeto.Decoder.Decoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetDecodeSearchLimit (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature (I)V; forwards the int unchanged.
		/// </summary>
		[Register ("setDecodeSearchLimit", "(I)V", "GetSetDecodeSearchLimit_IHandler")]
		public virtual unsafe void SetDecodeSearchLimit (int p0)
		{
			const string __id = "setDecodeSearchLimit.(I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate? cb_setSymbologyDefaults_I;
#pragma warning disable 0169
		static Delegate GetSetSymbologyDefaults_IHandler ()
		{
			if (cb_setSymbologyDefaults_I == null)
				cb_setSymbologyDefaults_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetSymbologyDefaults_I);
			return cb_setSymbologyDefaults_I;
		}

		static void n_SetSymbologyDefaults_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Bradeto.Decoder.Decoder __this = global::Java.Lang.Object.GetObject<global::Com.Bradeto.Decoder.Decoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetSymbologyDefaults (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature (I)V; forwards the int unchanged.
		/// </summary>
		[Register ("setSymbologyDefaults", "(I)V", "GetSetSymbologyDefaults_IHandler")]
		public virtual unsafe void SetSymbologyDefaults (int p0)
		{
			const string __id = "setSymbologyDefaults.(I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate? cb_startScanning;
#pragma warning disable 0169
		static Delegate GetStartScanningHandler ()
		{
			if (cb_startScanning == null)
				cb_startScanning = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_StartScanning);
			return cb_startScanning;
		}

		static int n_StartScanning (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Bradeto.Decoder.Decoder __this = global::Java.Lang.Object.GetObject<global::Com.Bradeto.Decoder.Decoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The int returned by the override goes back to Java unchanged.
			return __this.StartScanning ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature ()I: no arguments and an int result, returned to the caller without any
		/// checks.
		/// </summary>
		[Register ("startScanning", "()I", "GetStartScanningHandler")]
		public virtual unsafe int StartScanning ()
		{
			const string __id = "startScanning.()I";
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			return __rm;
		}

		static Delegate? cb_stopScanning;
#pragma warning disable 0169
		static Delegate GetStopScanningHandler ()
		{
			if (cb_stopScanning == null)
				cb_stopScanning = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_StopScanning);
			return cb_stopScanning;
		}

		static int n_StopScanning (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Bradeto.Decoder.Decoder __this = global::Java.Lang.Object.GetObject<global::Com.Bradeto.Decoder.Decoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.StopScanning ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature ()I; the int result is returned without any checks.
		/// </summary>
		[Register ("stopScanning", "()I", "GetStopScanningHandler")]
		public virtual unsafe int StopScanning ()
		{
			const string __id = "stopScanning.()I";
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			return __rm;
		}

		static Delegate? cb_waitForDecode_I;
#pragma warning disable 0169
		static Delegate GetWaitForDecode_IHandler ()
		{
			if (cb_waitForDecode_I == null)
				cb_waitForDecode_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_WaitForDecode_I);
			return cb_waitForDecode_I;
		}

		/// <summary>
		/// The int from Java is passed on unchanged to the virtual WaitForDecode.
		/// </summary>
		static void n_WaitForDecode_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Bradeto.Decoder.Decoder __this = global::Java.Lang.Object.GetObject<global::Com.Bradeto.Decoder.Decoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.WaitForDecode (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature (I)V; the int is passed through a one-slot argument block, and nothing is
		/// returned.
		/// </summary>
		[Register ("waitForDecode", "(I)V", "GetWaitForDecode_IHandler")]
		public virtual unsafe void WaitForDecode (int p0)
		{
			const string __id = "waitForDecode.(I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}
	}
}
