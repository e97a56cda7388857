using System;

namespace Warehouse.Business.Devices
{
    /// <summary>
    /// The connector of drivers that carry no bytes themselves: they talk to a vendor SDK, a web
    /// service or the database. It is always connected, sends nothing and never receives.
    /// </summary>
    public class EmptyDeviceConnector : DeviceConnector
    {
        private bool connected;

        public override bool IsConnected
        {
            get { return connected; }
        }

        public override int BytesToRead
        {
            get { return 0; }
        }

        public override int ReadTimeout { get; set; }

        public override int WriteTimeout { get; set; }

        public override void Connect ()
        {
            connected = true;
        }

        public override void Disconnect ()
        {
            connected = false;
        }

        public override bool SendMessage (params byte [] data)
        {
            return true;
        }

        public override byte ReceiveByte ()
        {
            throw new TimeoutException ();
        }
    }
}
