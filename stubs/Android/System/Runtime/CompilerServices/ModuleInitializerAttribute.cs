// Stand-in for the Android host (Mono.Android): the attribute net48 lacks that marks a method the
// compiler runs when the assembly loads (C# 9 module initializers). The loopback device settings
// (Android.Bluetooth.BluetoothLoopback, Android.Hardware.Usb.UsbLoopback) are read this way.
namespace System.Runtime.CompilerServices;

[AttributeUsage (AttributeTargets.Method, Inherited = false)]
sealed class ModuleInitializerAttribute : Attribute
{
}
