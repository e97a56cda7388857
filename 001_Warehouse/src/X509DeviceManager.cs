using System.Collections.Generic;
using System;
using System.Security.Cryptography.X509Certificates;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Android.Business.Entities;

/// <summary>
/// Android implementation of Device Manager.  Extends
/// the base to read the device driver metadata.
/// </summary>
internal sealed class X509DeviceManager : DeviceManagerBase
{
    /// <summary>
    /// Initializes a new instance of the device manager.
    /// </summary>
    public X509DeviceManager()
    {
    }

    /// <summary>
    /// Gets all driver types.
    /// </summary>
    /// <returns></returns>
    protected override Type[] GetAllDriverTypes()
    {
        return Mono.Addins.ExtensionAttribute.GetAllTypes(GetType().Assembly, "/Warehouse/Business/Drivers");
    }

    /// <summary>
    /// Gets all drivers.
    /// </summary>
    /// <returns></returns>
    protected override List<DriverInfo> GetAllDrivers()
    {
        List<DriverInfo> drivers = base.GetAllDrivers();
        foreach (var driver in drivers)
        {
            // Only the presence of the attribute key matters; its value is not read.
            if (driver.Attributes.ContainsKey("isVatVendor"))
            {
                foreach (var device in driver.SupportedDevices)
                {
                    // Mark the devices of VAT vendor drivers.
                    if (!device.Model.EndsWith("Vat"))
                    {
                        device.Model += "Vat";
                    }
                }
            }
        }

        return drivers;
    }

    /// <summary>
    /// Tries the find installed X509 certificate.
    /// </summary>
    /// <param name="findCert">The find certificate.</param>
    /// <param name="assignCert">The assign certificate.</param>
    /// <returns></returns>
    public override bool TryFindInstalledX509Certificate(Predicate<X509Certificate2> findCert, 
        Action<X509Certificate2> assignCert)
    {
        // The first persisted certificate accepted by the predicate wins; the search stops there,
        // and assignCert is never called when nothing matches.
        var persisted = X509PersistableCert.GetAll();
        foreach (var item in persisted)
        {
            if (findCert(item.Certificate))
            {
                assignCert(item.Certificate);
                return true;
            }
        }
        return false;
    }
}
