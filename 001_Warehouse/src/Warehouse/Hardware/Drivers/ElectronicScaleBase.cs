using System.Collections.Generic;
using Warehouse.Business.Devices;
using Warehouse.Data;

namespace Warehouse.Hardware.Drivers
{
    /// <summary>
    /// An electronic scale on a serial line: a driver sends its weight request and parses the
    /// reply in GetWeight.
    /// </summary>
    public abstract class ElectronicScaleBase<TCon> : ConnectorHost<TCon>, IElectronicScaleController where TCon : DeviceConnector, new()
    {
        private HashSet<DeviceCommands> scaleCommands;

        public override HashSet<DeviceCommands> SupportedCommands
        {
            get
            {
                // The set is built once on first use and advertises only the weight request.
                return scaleCommands ?? (scaleCommands = new HashSet<DeviceCommands>
                {
                    DeviceCommands.ElectronicScaleGetWeightId
                });
            }
        }

        public override void Connect(ConnectParametersCollection parameters)
        {
            // The connector gets its settings before the base class connects it.
            Connector.ConfigureFromParameters(parameters);
            base.Connect(parameters);
        }

        public override void GetStatus()
        {
        }

        /// <summary>
        /// The reply format depends on the scale, so each driver overrides this.
        /// </summary>
        public override void GetWeight(out double weight)
        {
            throw new System.NotSupportedException();
        }
    }
}
