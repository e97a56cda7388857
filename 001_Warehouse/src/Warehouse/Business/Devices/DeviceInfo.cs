namespace Warehouse.Business.Devices
{
    /// <summary>
    /// A device model a driver supports, named by make and model.
    /// </summary>
    public class DeviceInfo
    {
        /// <summary>
        /// A device known by its make only.
        /// </summary>
        public DeviceInfo(string make)
            : this(make, string.Empty)
        {
        }

        public DeviceInfo(string make, string model)
        {
            Make = make;
            Model = model;
        }

        public string Make { get; set; }

        public string Model { get; set; }

        /// <summary>The number of the last receipt the device printed, when it was read.</summary>
        public string LastReceiptId { get; set; }

        public override string ToString()
        {
            return Make + " " + Model;
        }
    }
}
