namespace Warehouse.Business.Devices
{
    /// <summary>
    /// The header of a fiscal receipt: the operator number registered in the device and the
    /// cashier's name.
    /// </summary>
    public class ReceiptHeader
    {
        public int OperatorNumber { get; set; }

        public string Cashier { get; set; }
    }
}
