using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Warehouse.Sync.Common.RsGe;
using Xunit;

namespace Tests.Sync
{
    /// <summary>Waybills go through RsGeConnector to the rs.ge stand-in (stubs/RsGe) that the RsGeServiceUrl setting points at.</summary>
    [Collection("Database")]
    public class RsGeWaybillTests
    {
        [Fact]
        public void SentWaybillIsReadBackAndAWrongPasswordGetsTheServicesError()
        {
            // Binding to port 0 lets the system pick a free port. The listener stops so that the
            // server can take that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // This walks up from the test's output directory to the folder that holds stubs.
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs")))
                dir = dir.Parent;
            // --user registers seller with password pw, the login the connector uses below.
            var start = new ProcessStartInfo("mono", Path.Combine(dir.FullName, "stubs/RsGe/bin/Debug/net48/RsGeServer.exe") + " --port " + port + " --user seller:pw:206322102")
            { UseShellExecute = false, RedirectStandardOutput = true };
            using (var server = Process.Start(start))
            {
                try
                {
                    // Reading the first output line waits until the server listens, so no request
                    // goes out before then.
                    Assert.Contains("listening", server.StandardOutput.ReadLine());
                    RsGeConfiguration.Addin.RsGeServiceUrl = "http://127.0.0.1:" + port + "/WayBillService/WayBillService.asmx";

                    var connector = new RsGeConnector("seller", "pw", 0, 0);
                    Assert.True(connector.CheckUserAndPassword());
                    var waybill = new RsGeWaybillDescription
                    {
                        Type = "2",
                        Status = "1",
                        BuyerTin = "204567890",
                        BuyerName = "Buyer LLC",
                        StartAddress = "Tbilisi",
                        EndAddress = "Batumi",
                        DriverTin = "01001012345",
                        DriverName = "Driver",
                        DriverCarNumber = "AA123BB",
                        Total = 12.5m,
                        Details = new[] { new RsGeWaybillDetailDescription { ItemName = "Coffee", ItemUnit = "pcs", Quantity = 5, Price = 2.5m, Total = 12.5m, RsGeVatType = "0" } }
                    };
                    string error;
                    Assert.True(connector.SendWaybill(waybill, out error));

                    // Each test run starts a new server process, so the one waybill sent is the
                    // only one listed.
                    var sent = Assert.Single(connector.GetAllSentWaybills(null, null, null, null, null, null, null));
                    Assert.Equal("204567890", sent.BuyerTin);
                    Assert.Equal(12.5m, sent.Total);
                    var line = Assert.Single(connector.GetWaybillById(sent.Id).Details);
                    // The quantity of 5 comes back as the decimal 5m.
                    Assert.Equal(new object[] { "Coffee", "pcs", 5m }, new object[] { line.ItemName, line.ItemUnit, line.Quantity });
                    Assert.Equal(sent.Id, connector.GetWaybillByNumber(sent.Number).Id);

                    Assert.False(new RsGeConnector("seller", "wrong", 0, 0).SendWaybill(waybill, out error));
                    Assert.Equal("The service user or password is wrong.", error);
                }
                finally
                {
                    // Killing the server in finally keeps the process from outliving a failed
                    // test. The using block then disposes the Process.
                    server.Kill();
                }
            }
        }
    }
}
