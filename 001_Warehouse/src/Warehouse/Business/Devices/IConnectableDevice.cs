using System.Collections.Generic;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.Business.Devices
{
    /// <summary>
    /// A driver instance the device manager connects for a saved device. Devices that share a
    /// port share one instance; ReferenceCount counts the holders.
    /// </summary>
    public interface IConnectableDevice
    {
        /// <summary>The saved device the driver works for; its settings are used on Connect.</summary>
        Device Owner { get; set; }

        int ReferenceCount { get; set; }

        ErrorState LastErrorState { get; }

        HashSet<DeviceCommands> SupportedCommands { get; }

        /// <summary>Connects with the settings of <see cref="Owner"/>.</summary>
        void Connect ();

        void Connect (ConnectParametersCollection parameters);

        void Disconnect ();

        /// <summary>Lets the driver remove its own data before the device is deleted.</summary>
        void Delete ();

        void Delete (ConnectParametersCollection parameters);

        SerializableDictionary<string, object> GetAttributes ();

        void GetStatus ();

        void Ping ();

        bool CheckHasFiscalMemory ();
    }
}
