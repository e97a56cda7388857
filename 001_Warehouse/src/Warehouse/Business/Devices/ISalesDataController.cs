using Warehouse.Business.Operations;

namespace Warehouse.Business.Devices
{
    /// <summary>
    /// A sales data controller that records the sales the fiscal authority needs.
    /// </summary>
    public interface ISalesDataController : IConnectableDevice
    {
        void PrintCashReceipt (Sale sale);
    }
}
