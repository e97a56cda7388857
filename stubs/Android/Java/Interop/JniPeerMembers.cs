// Stand-in for the Android host (Mono.Android): how a binding reaches the members of its Java
// class. Every method call, constructor and static field read is recorded by JavaStandIn under this
// class's name and answered by the handler registered for it, if any (see JavaStandIn). Virtual and
// abstract calls are the same thing for a stand-in.
using System;

namespace Java.Interop;

public class JniPeerMembers
{
	public JniPeerMembers (string jniPeerTypeName, Type managedPeerType)
	{
		JniPeerType = new JniType (jniPeerTypeName);
		ManagedPeerType = managedPeerType;
		InstanceMethods = new JniInstanceMethods (jniPeerTypeName);
		StaticMethods = new JniStaticMethods (jniPeerTypeName);
		StaticFields = new JniStaticFields (jniPeerTypeName);
	}

	public JniType JniPeerType { get; }
	public Type ManagedPeerType { get; }
	public JniInstanceMethods InstanceMethods { get; }
	public JniStaticMethods StaticMethods { get; }
	public JniStaticFields StaticFields { get; }

	public sealed unsafe class JniInstanceMethods
	{
		readonly string javaClass;

		internal JniInstanceMethods (string javaClass)
		{
			this.javaClass = javaClass;
		}

		/// <summary>Makes the Java object (of this class, also for a managed subclass).</summary>
		public JniObjectReference StartCreateInstance (string constructorSignature, Type declaringType)
		{
			return new JniObjectReference (JniHandles.NewRef (new JavaStandIn (javaClass)));
		}

		public JniObjectReference StartCreateInstance (string constructorSignature, Type declaringType, JniArgumentValue* parameters)
			=> StartCreateInstance (constructorSignature, declaringType);

		/// <summary>Runs the Java constructor: recorded as "&lt;init&gt;.(signature)".</summary>
		public void FinishCreateInstance (string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters)
		{
			JavaStandIn.CallInstance (javaClass, self.PeerReference.Handle, "<init>." + constructorSignature, parameters);
		}

		/// <summary>
		/// Any member id is accepted here, even one the Java class lacks, where Java.Interop's
		/// lookup throws.
		/// </summary>
		public void InvokeVirtualVoidMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
			=> JavaStandIn.CallInstance (javaClass, self.PeerReference.Handle, encodedMember, parameters);

		public bool InvokeVirtualBooleanMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
			=> JniHandles.ToPrimitive<bool> (JavaStandIn.CallInstance (javaClass, self.PeerReference.Handle, encodedMember, parameters));

		public sbyte InvokeVirtualSByteMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
			=> JniHandles.ToPrimitive<sbyte> (JavaStandIn.CallInstance (javaClass, self.PeerReference.Handle, encodedMember, parameters));

		public int InvokeVirtualInt32Method (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
			=> JniHandles.ToPrimitive<int> (JavaStandIn.CallInstance (javaClass, self.PeerReference.Handle, encodedMember, parameters));

		public JniObjectReference InvokeVirtualObjectMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
			=> JniHandles.ToLocalRef (JavaStandIn.CallInstance (javaClass, self.PeerReference.Handle, encodedMember, parameters));

		public void InvokeAbstractVoidMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
			=> JavaStandIn.CallInstance (javaClass, self.PeerReference.Handle, encodedMember, parameters);

		public bool InvokeAbstractBooleanMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
			=> JniHandles.ToPrimitive<bool> (JavaStandIn.CallInstance (javaClass, self.PeerReference.Handle, encodedMember, parameters));

		public char InvokeAbstractCharMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
			=> JniHandles.ToPrimitive<char> (JavaStandIn.CallInstance (javaClass, self.PeerReference.Handle, encodedMember, parameters));

		public int InvokeAbstractInt32Method (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
			=> JniHandles.ToPrimitive<int> (JavaStandIn.CallInstance (javaClass, self.PeerReference.Handle, encodedMember, parameters));
	}

	public sealed unsafe class JniStaticMethods
	{
		readonly string javaClass;

		internal JniStaticMethods (string javaClass)
		{
			this.javaClass = javaClass;
		}

		public void InvokeVoidMethod (string encodedMember, JniArgumentValue* parameters)
			=> JavaStandIn.CallStatic (javaClass, encodedMember, parameters);

		public bool InvokeBooleanMethod (string encodedMember, JniArgumentValue* parameters)
			=> JniHandles.ToPrimitive<bool> (JavaStandIn.CallStatic (javaClass, encodedMember, parameters));

		public sbyte InvokeSByteMethod (string encodedMember, JniArgumentValue* parameters)
			=> JniHandles.ToPrimitive<sbyte> (JavaStandIn.CallStatic (javaClass, encodedMember, parameters));

		public int InvokeInt32Method (string encodedMember, JniArgumentValue* parameters)
			=> JniHandles.ToPrimitive<int> (JavaStandIn.CallStatic (javaClass, encodedMember, parameters));

		public JniObjectReference InvokeObjectMethod (string encodedMember, JniArgumentValue* parameters)
			=> JniHandles.ToLocalRef (JavaStandIn.CallStatic (javaClass, encodedMember, parameters));
	}

	public sealed unsafe class JniStaticFields
	{
		readonly string javaClass;

		internal JniStaticFields (string javaClass)
		{
			this.javaClass = javaClass;
		}

		/// <summary>A static field read, recorded as "NAME.Ltype;".</summary>
		public JniObjectReference GetObjectValue (string encodedMember)
			=> JniHandles.ToLocalRef (JavaStandIn.CallStatic (javaClass, encodedMember, null));
	}
}

/// <summary>A Java class: its reference points at the class's JavaStandIn.</summary>
public sealed class JniType
{
	internal JniType (string javaClass)
	{
		PeerReference = new JniObjectReference (JniHandles.NewRef (JavaStandIn.ClassOf (javaClass)));
	}

	public JniObjectReference PeerReference { get; }
}
