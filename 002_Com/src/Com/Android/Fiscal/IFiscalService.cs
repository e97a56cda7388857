/*
 * Declares the C# side of the Java interface com/android/fiscal/IFiscalService, letting managed
 * code call that service through Java interop. Each member's Register attribute pairs a Java
 * method name with its JNI signature and a connector naming a handler on
 * Com.Android.Fiscal.IFiscalServiceInvoker in the Android.Hardware.External assembly. Callers read
 * Information and Status, pass a nullable ParcelFileDescriptor to OpenDevice and get a nullable
 * one back, and call TurnOn, which takes no arguments and returns nothing. Extending
 * Android.OS.IInterface means implementers must also supply AsBinder.
 */
using System;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Java.Interop;
using Java.Lang;
using System.Security;

namespace Com.Android.Fiscal
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='com.android.fiscal']/interface[@name='IFiscalService']"
    [Register("com/android/fiscal/IFiscalService", "", "Com.Android.Fiscal.IFiscalServiceInvoker")]
    public interface IFiscalService : global::Android.OS.IInterface
    {
        // Metadata.xml XPath field reference: path="/api/package[@name='com.android.fiscal']/interface[@name='IFiscalService']/field[@name='information']"
        string Information
        {
            // Binds the getter to Java getInformation; the signature ()Ljava/lang/String; means no
            // arguments and a java.lang.String result, exposed here as a C# string.
            [Register("getInformation", "()Ljava/lang/String;", "GetGetInformationHandler:Com.Android.Fiscal.IFiscalServiceInvoker, Android.Hardware.External")]
            get;
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.android.fiscal']/interface[@name='IFiscalService']/field[@name='status']"
        int Status
        {
            [Register("getStatus", "()I", "GetGetStatusHandler:Com.Android.Fiscal.IFiscalServiceInvoker, Android.Hardware.External")]
            get;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.android.fiscal']/interface[@name='IFiscalService']/method[@name='openDevice' and count(parameter)=1 and parameter[1][@type='android.os.ParcelFileDescriptor']]"
        [Register("openDevice", "(Landroid/os/ParcelFileDescriptor;)Landroid/os/ParcelFileDescriptor;", "GetOpenDevice_Landroid_os_ParcelFileDescriptor_Handler:Com.Android.Fiscal.IFiscalServiceInvoker, Android.Hardware.External")]
        global::Android.OS.ParcelFileDescriptor? OpenDevice(global::Android.OS.ParcelFileDescriptor? p0);

        // Metadata.xml XPath method reference: path="/api/package[@name='com.android.fiscal']/interface[@name='IFiscalService']/method[@name='turnOn' and count(parameter)=0]"
        [Register("turnOn", "()V", "GetTurnOnHandler:Com.Android.Fiscal.IFiscalServiceInvoker, Android.Hardware.External")]
        void TurnOn();

    }
}
