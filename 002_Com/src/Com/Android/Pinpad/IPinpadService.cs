/*
 * Declares the C# side of the Java interface com/android/pinpad/IPinpadService, with the same
 * member shapes as the fiscal interface but bound to Com.Android.Pinpad.IPinpadServiceInvoker.
 * Every Register attribute gives the Java method name, its JNI signature and a connector string
 * pointing at a handler on that invoker in the Android.Hardware.External assembly. OpenDevice
 * takes and returns a nullable ParcelFileDescriptor, matching its
 * (Landroid/os/ParcelFileDescriptor;)Landroid/os/ParcelFileDescriptor; signature, and TurnOn has
 * signature ()V. Because it extends Android.OS.IInterface, implementers also expose AsBinder.
 */
using System;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Java.Interop;
using Java.Lang;
using System.Security;

namespace Com.Android.Pinpad
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='com.android.pinpad']/interface[@name='IPinpadService']"
    [Register("com/android/pinpad/IPinpadService", "", "Com.Android.Pinpad.IPinpadServiceInvoker")]
    public interface IPinpadService : global::Android.OS.IInterface
    {
        // Metadata.xml XPath field reference: path="/api/package[@name='com.android.pinpad']/interface[@name='IPinpadService']/field[@name='information']"
        string Information
        {
            // Read-only property backed by Java getInformation; ()Ljava/lang/String; means it
            // takes nothing and yields a Java string, surfaced here as a C# string.
            [Register("getInformation", "()Ljava/lang/String;", "GetGetInformationHandler:Com.Android.Pinpad.IPinpadServiceInvoker, Android.Hardware.External")]
            get;
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.android.pinpad']/interface[@name='IPinpadService']/field[@name='status']"
        int Status
        {
            [Register("getStatus", "()I", "GetGetStatusHandler:Com.Android.Pinpad.IPinpadServiceInvoker, Android.Hardware.External")]
            get;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.android.pinpad']/interface[@name='IPinpadService']/method[@name='openDevice' and count(parameter)=1 and parameter[1][@type='android.os.ParcelFileDescriptor']]"
        [Register("openDevice", "(Landroid/os/ParcelFileDescriptor;)Landroid/os/ParcelFileDescriptor;", "GetOpenDevice_Landroid_os_ParcelFileDescriptor_Handler:Com.Android.Pinpad.IPinpadServiceInvoker, Android.Hardware.External")]
        global::Android.OS.ParcelFileDescriptor? OpenDevice(global::Android.OS.ParcelFileDescriptor? p0);

        // Metadata.xml XPath method reference: path="/api/package[@name='com.android.pinpad']/interface[@name='IPinpadService']/method[@name='turnOn' and count(parameter)=0]"
        [Register("turnOn", "()V", "GetTurnOnHandler:Com.Android.Pinpad.IPinpadServiceInvoker, Android.Hardware.External")]
        void TurnOn();

    }
}
