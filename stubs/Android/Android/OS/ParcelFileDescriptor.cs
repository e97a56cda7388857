// Stand-in for the Android host (Mono.Android): android.os.ParcelFileDescriptor, the device file an
// AIDL service opens, or a document ContentResolver.OpenFileDescriptor opens (a file on this machine).
using System;
using Android.Runtime;

namespace Android.OS;

[Register ("android/os/ParcelFileDescriptor", DoNotGenerateAcw = true)]
public class ParcelFileDescriptor : Java.Lang.Object
{
	Java.IO.FileDescriptor? fileDescriptor;

	protected ParcelFileDescriptor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	internal ParcelFileDescriptor (Java.IO.FileDescriptor fileDescriptor)
	{
		this.fileDescriptor = fileDescriptor;
	}

	public Java.IO.FileDescriptor? FileDescriptor => fileDescriptor;

	public void Close ()
	{
	}
}
