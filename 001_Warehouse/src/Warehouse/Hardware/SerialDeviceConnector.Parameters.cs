namespace Warehouse.Hardware
{
    using System;
    using System.IO.Ports;
    using Warehouse.Business.Devices;

    public partial class SerialDeviceConnector
    {
        /// <summary>
        /// Takes the port name, the speed and the handshake from the device settings.
        /// </summary>
        public override void ConfigureFromParameters(ConnectParametersCollection parameters)
        {
            SetPortName(parameters);
            object value;
            if (parameters.TryGetValue(ConnectParameters.BaudRate, out value) && value != null)
                BaudRate = Convert.ToInt32(value);
            if (parameters.TryGetValue(ConnectParameters.Handshaking, out value) && value != null)
                Handshake = (Handshake)Convert.ToInt32(value);
        }
    }
}
