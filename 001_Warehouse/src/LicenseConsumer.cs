/*
 * Registers a license consumer whose status depends only on whether LicenseProvider returns a pro
 * license. The lookup runs in the constructor and again on each Reinit call. Status reports
 * Licensed while a license is held and Free otherwise.
 */
using System.Text;
using System.IO.Ports;
using Mono.Addins;
using Warehouse.Business;
using Warehouse.Business.Licensing;
using Warehouse.Business.Devices;
using Warehouse.Data;
using Warehouse.Hardware;

#region License consumers
// *********************************************************

[Extension("/Warehouse/Business/LicenseConsumer")]
public sealed class LicenseConsumer : ILicenseConsumer
{
	License _license;

	/// <summary>
	/// Returns the instance that BusinessDomain supplies for this consumer type.
	/// </summary>
	public static LicenseConsumer Current => BusinessDomain.GetLicenseConsumer<LicenseConsumer> ();

	public LicenseConsumer()
	{
		Reinit();
	}

	public string Name
	{
		get { return "SDInfoDriver"; }
	}

	public string Description
	{
		get { return Translator.GetString("SDInfoDriver"); }
	}

	public string LicenseType
	{
		get { return "SDInfoDriver"; }
	}

	public LicenseConsumerStatus Status
	{
		get
		{
			if (_license != null)
			{
				return LicenseConsumerStatus.Licensed;
			}

			return LicenseConsumerStatus.Free;
		}
	}

	public void Reinit()
	{
		// Ищем лицензию для компонента

		_license = new LicenseProvider().GetProLicense();
	}
}
#endregion
