using System;

namespace Warehouse.Business.Devices
{
    public interface ICardReaderController : IConnectableDevice
    {
        event EventHandler<CardReadArgs> CardRecognized;

        void EnableCardReading ();

        void DisableCardReading ();

        void ReEnableCardReading ();
    }
}
