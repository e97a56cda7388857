namespace Warehouse.Business.Devices
{
    /// <summary>
    /// Names of the operation properties the device manager reads and writes when an order is
    /// turned into a sale.
    /// </summary>
    public static class PropertyNamesConstants
    {
        public const string MainOrderLocation = "MainOrderLocation";
        public const string MainOrderDate = "MainOrderDate";
        public const string MainOrderDateTime = "MainOrderDateTime";
        public const string ForkedOrderCode = "ForkedOrderCode";
        public const string MainOrderObjectWorkstationName = "MainOrderObjectWorkstationName";
        public const string _POINTS_URI = "_POINTS_URI";
        public const string _POINTS_REDEEM_URI = "_POINTS_REDEEM_URI";
    }
}
