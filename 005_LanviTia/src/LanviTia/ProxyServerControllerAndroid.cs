/*
 * Android controller for the REST proxy adapter; Configure installs an instance as that adapter's
 * controller.
 */
using Android.Content;
using Warehouse;
using Warehouse.Sync;

namespace LanviTia
{
    class ProxyServerControllerAndroid : ProxyServerControllerBase
    {
        #region Public static methods

        public static void Configure()
        {
            AdapterProxyServerRest.Controller = new ProxyServerControllerAndroid();
        }
        #endregion

        #region Overridden methods

        public override void OnWipeCompleted()
        {
            // After a wipe, opens the login screen from the current activity, or does nothing
            // without one.
            ApplicationDomain.CurrentActivity?.StartActivity(intent: ComponentHelper.DoLogin(ApplicationDomain.CurrentActivity));
        }
        #endregion
    }
}
