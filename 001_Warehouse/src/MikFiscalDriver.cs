/*
 * Configures a receipt printer reached through a Bluetooth connector and registers it as a
 * Mono.Addins driver extension. It advertises the base printer's commands except OpenDrawer, along
 * with a fixed set of capability attributes. Connect applies connector, driver, encoding and print
 * settings from the parameters, then opens the link and hands over to base.Connect.
 */
using Warehouse.Data;

[Mono.Addins.Extension("/Warehouse/Business/Drivers")]
internal sealed class MikFiscalDriver : PosPrinterDriverBase<BluetoothPrinterConnector>
{
	private System.Collections.Generic.HashSet<Warehouse.Data.DeviceCommands> supportedCommands;

	public override Warehouse.Business.Devices.DeviceInfo[] GetSupportedDevices() 
	{
		return new[] { new Warehouse.Business.Devices.DeviceInfo(StringTable.GetString2(-1981895667)) };
	}

	public override System.Collections.Generic.HashSet<Warehouse.Data.DeviceCommands> SupportedCommands
	{
		get
		{
			if (supportedCommands == null)
			{
				// The base set is copied on first access, so removing OpenDrawer leaves the base
				// collection untouched. The result is cached for later calls.
				supportedCommands = new System.Collections.Generic.HashSet<Warehouse.Data.DeviceCommands>(base.SupportedCommands);
				supportedCommands.Remove(DeviceCommands.OpenDrawer);
			}
			return supportedCommands;
		}
	}

	public override Warehouse.Data.SerializableDictionary<string, object> GetAttributes()
	{
		// A new dictionary is built on every call. The commented entries declare check support and
		// set the default code page, plus 36 characters per line for escape-sequence printing.
		var attributes = new Warehouse.Data.SerializableDictionary<string, object>
		{
			//Устройство поддерживает работу с чеками.
			{ "isCheckPrinter", true },
			
			//Устройство может распечатать чек без выемки денег и выдачи сданных.
			{ "supportsCheckWithoutMoneyWithdrawal", true },
			
			//Кодировка, используемая по умолчанию
			{ "defaultEncoding", DOS_MIK_CODE_PAGE },

			//Печатающее устройство поддерживает форматирование печати с помощью control-кодов.
			{ "supportsPrintingEscapeSequences", true },
			
			//Максимальное количество символов в строке, при печати с помощью control-кодов.
			{ "MaxCharPerLineEscape", 36 },			

			{ StringTable.GetString2(-1981895186), true },
			{ StringTable.GetString2(-1981895220), 0 },
			{ StringTable.GetString2(-1981895241), true },
			{ StringTable.GetString2(-1981895288), true },
			{ StringTable.GetString2(-1981895317), true },
			{ StringTable.GetString2(-1981895359), StringTable.GetString2(-1981895388) },
			{ StringTable.GetString2(-1981897372), true },
			{ StringTable.GetString2(-1981897351), false },
			{ StringTable.GetString2(-1981897391), true },
			{ StringTable.GetString2(-1981897715), true },
			{ StringTable.GetString2(-1981897420), true },
			{ StringTable.GetString2(-1981897462), true }
			
		};

		return attributes;
	}

	public override void Connect(Warehouse.Business.Devices.ConnectParametersCollection connectParameters)
	{
		if (!Connector.IsConnected)
		{
			// All settings are applied before Connector.Connect, so the link opens with them. When
			// the connector is already connected, this whole block is skipped.
			Connector.ConfigureFromParameters(connectParameters);
			ApplyDriverSettings(connectParameters);
			SetEncoding(connectParameters);
			ApplyPrintSettings(connectParameters);
			try
			{
				try
				{
					Connector.Connect();
				}
				catch (System.Exception ex) when (ex is System.IO.IOException || ex is System.UnauthorizedAccessException)
				{
					// I/O and access failures become a HardwareErrorException. Any failure,
					// wrapped or not, causes a disconnect and is rethrown, so base.Connect is not
					// reached.
					throw new Warehouse.Business.Devices.HardwareErrorException(new Warehouse.Business.Devices.ErrorState(StringTable.GetString2(-1981895957), Warehouse.Business.Devices.HardwareErrorSeverity.Error), ex);
				}
			}
			catch (System.Exception)
			{
				this.Disconnect();
				throw;
			}
		}
		// This runs on every call, including when the connector was already connected.
		base.Connect(connectParameters);
	}
}
