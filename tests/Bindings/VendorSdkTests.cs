using System.IO;
using System.Linq;
using Com.Android.Fiscal;
using Java.Interop;
using Xunit;

namespace Tests.Bindings
{
    /// <summary>The vendor SDK bindings (002_Com, 003_Com) reach the recording stand-in of the Android host.</summary>
    // JavaStandIn is global and the device tests (Database collection) use it too, so the two never run at once.
    [Collection("Database")]
    public class VendorSdkTests
    {
        [Fact]
        public void FiscalModuleIsOpenedThroughTheBindingAndItsStreamsCarryBytes()
        {
            JavaStandIn.Reset();
            var written = new MemoryStream();
            JavaStandIn.Register("com/android/fiscal/FiscalManager", "getInstance.(Landroid/content/Context;)Lcom/android/fiscal/FiscalManager;",
                args => new JavaStandIn("com/android/fiscal/FiscalManager"));
            JavaStandIn.Register("com/android/fiscal/FiscalManager", "openDevice.()Lcom/android/fiscal/FiscalSocket;",
                args => new JavaStandIn("com/android/fiscal/FiscalSocket"));
            JavaStandIn.Register("com/android/fiscal/FiscalSocket", "getOutputStream.()Ljava/io/OutputStream;", args => written);

            var manager = FiscalManager.GetInstance(null);
            Assert.Equal(FiscalManager.StatusOff, manager.Status);
            manager.TurnOn();
            var socket = manager.OpenDevice();
            socket.OutputStream.Write(new byte[] { 2, 0x30, 3 }, 0, 3);

            Assert.Equal(new byte[] { 2, 0x30, 3 }, written.ToArray());
            Assert.Equal(new[] { "getInstance.(Landroid/content/Context;)Lcom/android/fiscal/FiscalManager;", "getStatus.()I", "turnOn.()V",
                "openDevice.()Lcom/android/fiscal/FiscalSocket;", "getOutputStream.()Ljava/io/OutputStream;" },
                JavaStandIn.Calls.Select(c => c.MemberId).ToArray());
        }
    }
}
