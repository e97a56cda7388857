namespace Warehouse.Business.Devices
{
    public interface ICashDrawerController : IConnectableDevice
    {
        void OpenCashDrawer ();
    }
}
