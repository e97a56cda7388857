/*
 * A BluetoothGattCallback with four empty virtual hooks that do nothing unless a subclass
 * overrides them.
 */
using Android.Bluetooth;

internal class GattCallbackHandler : BluetoothGattCallback
{
    public virtual void OnConnectionChanged()
    {
    }

    public virtual void OnServicesFound()
    {
    }

    public virtual void OnCharacteristicRead()
    {
    }

    public virtual void OnCharacteristicWrite2()
    {
    }
}
