/*
 * Drives a fiscal receipt printer through a tab-separated text command protocol, extending
 * IclPrinterBase with commands for opening receipts, selling items, subtotals, payment, closing,
 * cancelling, barcodes and status. A receipt runs in order: an Open method starts data logging and
 * zeroes balance, AddItem and SubTotal change balance, Payment caps non-cash amounts by it, and
 * CloseFiscal settles any remainder, records the document number and stops logging. Each command
 * goes through SendMessage, after which the reply text in receivedArguments is split and read.
 * lastFiscalReceiptNumber links CloseFiscal, GetLastDocumentNumber and CancelFiscalOperation, and
 * ParseStatus turns the reply's leading error code and eight status bytes into lastErrorState
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Warehouse.Business.BarcodeGenerators;
using Warehouse.Business.Devices;
using Warehouse.Data;
using Warehouse.Hardware.Drivers;
using Str = Warehouse.Data.Str;

/// <summary>
/// T is the connector type; the new() constraint lets the driver create it without arguments.
/// </summary>
class IclFiscalPrinterDriver<T> : IclPrinterBase<T> where T : DeviceConnector, new()
{
	/// <summary>
	/// Cache for SupportedCommands, built on the first read and reused after that.
	/// </summary>
	private HashSet<DeviceCommands> _supportedCommands;

	public IclFiscalPrinterDriver()
	{
	}

	public override HashSet<DeviceCommands> SupportedCommands
	{
		get
		{
			// The set is copied from the base set once, so the base set itself is left unchanged.
			if (_supportedCommands == null)
			{
				_supportedCommands = new HashSet<DeviceCommands>(base.SupportedCommands);
				_supportedCommands.Remove(DeviceCommands.VoidTransaction);
				_supportedCommands.Add(DeviceCommands.OpenFiscalReceiptByType);
				_supportedCommands.Add(DeviceCommands.OpenFiscalReceiptByInfo);
				_supportedCommands.Add(DeviceCommands.OpenFiscalReceiptReturn);
				_supportedCommands.Add(DeviceCommands.SetFiscalHeaderTrailer);
				_supportedCommands.Add(DeviceCommands.PrintSubtotal);
				_supportedCommands.Add(DeviceCommands.PrintBarcode);
				_supportedCommands.Add(DeviceCommands.PrintDuplicate);
				_supportedCommands.Add(DeviceCommands.GetLastDocumentNumber);
			}

			return _supportedCommands;
		}
	}

	public override void GetLastDocumentNumber(out string lastNumber)
	{
		SendMessage((byte)0x4C, DeviceCommands.GetLastDocumentNumber, new byte[] { });
		// The reply is read as tab-separated fields: field 2 is the document number, 4 the paid
		// total and 5 the receipt total, parsed with invariant culture.
		var items = defaultEnc.GetString(this.receivedArguments).Split('\t');
		lastNumber = items.Length > 2 ? items[2] : string.Empty;

		double totalPayments = items.Length > 4 ? Convert.ToDouble(items[4], System.Globalization.CultureInfo.InvariantCulture) : 0;
		double totalSum = items.Length > 5 ? Convert.ToDouble(items[5], System.Globalization.CultureInfo.InvariantCulture) : 0;

		// For example, payments 12.00 against a sum of 10.00 returns the stored
		// lastFiscalReceiptNumber instead of field 2.
		if (totalPayments > totalSum)
		{
			// Mark buggy receipt with current fiscal number

			lastNumber = lastFiscalReceiptNumber;
		}
	}

	public override void OpenFiscal()
	{
		// Every Open method starts logging here, which CloseFiscal finishes, and zeroes balance
		// and transactionNumber so later item and payment calls count only this receipt.
		this.Connector.StartDataLogging();
		SendMessage(CommandCodes.OpenFiscal, DeviceCommands.OpenFiscalReceipt, defaultEnc.GetBytes(StringTable.GetString2(-1982024428) + operatorPassword + StringTable.GetString2(-1982024421)));
		this.balance = 0;
		transactionNumber = 0;
	}

	public override void OpenFiscalUSNSale(string usn)
	{
		this.Connector.StartDataLogging();
		SendMessage(CommandCodes.OpenFiscal, DeviceCommands.OpenFiscalReceiptByType, defaultEnc.GetBytes(StringTable.GetString2(-1982024428) + operatorPassword + StringTable.GetString2(-1982024375) + usn + StringTable.GetString2(-1982024421)));
		this.balance = 0;
		transactionNumber = 0;
	}

	public override void OpenFiscalUSNAnnul(string usn, string refUNP, DateTime refInvoiceDate, string refUSN)
	{
		this.Connector.StartDataLogging();
		// The reference data and the new usn are inserted into a format template from the string
		// table, refInvoiceDate included as a DateTime argument.
		SendMessage(0x2B, DeviceCommands.OpenFiscalReceiptByInfo, defaultEnc.GetBytes(string.Format(
			StringTable.GetString2(-1982022944), operatorPassword, refUNP, refInvoiceDate
			, refUSN, usn)));
		this.balance = 0;
		transactionNumber = 0;
	}

	public override void OpenFiscalUSNReturn(string usn, string refUNP, DateTime refInvoiceDate, string refUSN)
	{
		this.Connector.StartDataLogging();

		SendMessage(0x2B, DeviceCommands.OpenFiscalReceiptReturn, defaultEnc.GetBytes(string.Format(
			StringTable.GetString2(-1982022950), operatorPassword, refUNP, refInvoiceDate
			, refUSN, usn)));
		this.balance = 0;
		transactionNumber = 0;
	}

	/// <summary>
	/// Builds one tab-separated sale line of name, tax group, signed price, quantity, tax-percent
	/// part and bulstat part, updates the running balance, then sends it.
	/// </summary>
	public override void AddItem(string barcode, string text, double quantity, string bulstat, double price, double taxBase, double taxPercent, FiscalPrinterTaxGroup taxGroup)
	{
		AddItemAssertDecimalNumbers(quantity, price);

		text = text.FilterControlCharacters().Trim(itemNameCharsPerLine);

		var data = new StringBuilder(text);
		data.Append('\t');

		data.Append(TaxGroupToString(taxGroup));
		data.Append('\t');

		// A negative quantity is sent as a positive quantity with a minus before the price, and
		// balHelper keeps the balance change negative.
		var balHelper = 1;
		if (quantity < 0)
		{
			data.Append('-');
			quantity = -quantity;
			balHelper = -1;
		}

		var n = new System.Globalization.NumberFormatInfo() { NumberDecimalSeparator = priceDecimalSeparator, NumberGroupSeparator = string.Empty };
		// Price is rounded to cents and capped, e.g. 3.456 becomes "3.46" with
		// priceDecimalSeparator and no group separator.
		price = Math.Round(price, 2, MidpointRounding.AwayFromZero);
		price = Math.Min(price, maxItemPrice);
		data.Append(price.ToString("0.00", n));

		// Quantity is rounded to three places and kept within 0 and maxItemQuantity, e.g. -2
		// arrives here as 2 and is written "2.000".
		quantity = Math.Round(quantity, 3, MidpointRounding.AwayFromZero);
		quantity = Math.Min(quantity, maxItemQuantity);
		quantity = Math.Max(quantity, 0);

		n.NumberDecimalSeparator = quantityDecimalSeparator;
		data.Append('\t');
		data.Append(quantity.ToString("0.000", n));

		// The percentage is kept within ±99.99, so 150 is sent as 99.99; its sign picks one of two
		// prefix strings and only its absolute value is written.
		taxPercent = Math.Round(taxPercent, 2, MidpointRounding.AwayFromZero);
		taxPercent = Math.Min(taxPercent, 99.99);
		taxPercent = Math.Max(taxPercent, -99.99);

		if (!taxPercent.IsZero())
		{
			n.NumberDecimalSeparator = priceDecimalSeparator;
			data.AppendFormat(StringTable.GetString2(-1982023013), taxPercent > 0 ? StringTable.GetString2(-1981897511) : StringTable.GetString2(-1981893180), Math.Abs(taxPercent).ToString("0.00", n));
		}
		else
		{
			data.Append(StringTable.GetString2(-1982023060));
		}

		data.Append(StringTable.GetString2(-1982023053) + bulstat.First(6) + StringTable.GetString2(-1982024375));

		// The balance change uses the clamped, rounded quantity and price actually sent, not the
		// raw arguments.
		ICLPrinter<T>.IncrementBalance(quantity * balHelper, price, taxPercent, ref balance);

		SendMessage(CommandCodes.AddItem, DeviceCommands.SellPLUwithSpecifiedVATRate, GetTextBytes(data.ToString()));
	}

	/// <summary>
	/// With a discount, a plain subtotal is printed first through the recursive call, then the
	/// discounted one, each preceded by an empty fiscal text line.
	/// </summary>
	public override void SubTotal(bool print, bool display, double discount)
	{
		if (discount > 0)
		{
			SubTotal(print, display, 0);
		}

		PrintTextFiscal("", DriverBase.TextAlign.Left);

		var sb = new StringBuilder();

		sb.Append(print ? StringTable.GetString2(-1981897511) : StringTable.GetString2(-1981894576));
		sb.Append('\t');
		sb.Append(display ? StringTable.GetString2(-1981897511) : StringTable.GetString2(-1981894576));
		sb.Append('\t');

		if (discount > 0.0)
		{
			var n = new System.Globalization.NumberFormatInfo() { NumberDecimalSeparator = priceDecimalSeparator, NumberGroupSeparator = string.Empty };
			// The discount uses the general number format, not a fixed two decimals, and the
			// balance is reduced by the same amount.
			sb.Append(StringTable.GetString2(-1982023047) + discount.ToString(n));
			balance -= discount;
		}
		else
		{
			sb.Append(StringTable.GetString2(-1982023104));
		}

		sb.Append('\t');

		SendMessage(CommandCodes.SubTotal, DeviceCommands.PrintSubtotal, defaultEnc.GetBytes(sb.ToString()));

		// An extra empty line follows only the discounted subtotal.
		if (discount > 0.0)
		{
			PrintTextFiscal("", DriverBase.TextAlign.Left);
		}
	}

	/// <summary>
	/// Non-cash payments are capped at the balance: with balance 10 a card payment of 12 becomes
	/// 10, while cash of 12 is passed on as 12.
	/// </summary>
	public override void Payment(double amount, BasePaymentType paymentType, long usnRef = 0)
	{
		if (balance < amount && paymentType != BasePaymentType.Cash)
		{
			amount = balance;
		}

		base.Payment(amount, paymentType, usnRef);
	}

	public override void CloseFiscal(out string docNum)
	{
		// More than 0.009 left unpaid makes the parameterless Payment run before the receipt is
		// closed.
		if (balance > 0.009)
		{
			this.Payment();
		}

		SendMessage(CommandCodes.CloseFiscal, DeviceCommands.CloseFiscalReceipt, new byte[] { });
		var receivedItems = defaultEnc.GetString(receivedArguments).Split('\t');

		// The close reply's field 1 is taken as the document number; with no such field the number
		// is fetched from the printer instead.
		if (receivedItems.Length > 1)
		{
			docNum = receivedItems[1];
		}
		else
		{
			GetLastDocumentNumber(out docNum);
		}

		// Stored so CancelFiscalOperation can tell whether a later receipt has been finished.
		lastFiscalReceiptNumber = docNum;

		this.Connector.FinishDataLogging();
	}

	/// <summary>
	/// Reads fiscal and printer serial numbers from the diagnostic reply, trying a regular
	/// expression first and comma-separated fields second.
	/// </summary>
	public override void GetSerialNumbers(out string fiscalNum, out string printerNum)
	{
		SendMessage(CommandCodes.GetDiagnosticData, DeviceCommands.GetPrinterInformation, new byte[] { });
		var s = defaultEnc.GetString(this.receivedArguments);

		var m = Regex.Match(s, StringTable.GetString2(-1982024585));
		if (m.Success)
		{
			// Groups 5 and 6 of the pattern hold the fiscal and printer numbers.
			fiscalNum = m.Groups[5].Value;
			printerNum = m.Groups[6].Value;
			return;
		}

		// Drops everything up to the first space; Math.Min keeps Substring in range when the space
		// is the last character.
		var i = s.IndexOf(' ');
		if (i > 0)
		{
			s = s.Substring(Math.Min(i + 1, s.Length));
		}

		var args = s.Split(',');
		// At least six comma fields are needed, e.g. "a,b,c,d,F,P" gives fiscal number F and
		// printer number P.
		if (args.Length < 6)
		{
			throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981892928), HardwareErrorSeverity.Error), null);
		}

		fiscalNum = args[4];
		printerNum = args[5];
	}

	/// <summary>
	/// Compares the printer's last document number with the stored one to decide whether an open
	/// receipt is still pending.
	/// </summary>
	public override void CancelFiscalOperation(out bool canceled)
	{
		GetLastDocumentNumber(out var lastDocNum);

		if (lastDocNum != lastFiscalReceiptNumber)
		{
			// Last fiscal operation was already finished

			canceled = false;
			// Keeping the newer number means the next cancel compares against the receipt just
			// found.
			lastFiscalReceiptNumber = lastDocNum;
			return;
		}
		else
		{
			// After voiding, the stored number is refreshed from the printer.
			SendMessage(0x3C, DeviceCommands.VoidCancelTransaction, new byte[] { });
			canceled = true;

			GetLastDocumentNumber(out lastFiscalReceiptNumber);
		}
	}

	public override void GetFiscalReceiptStatus(bool requestDisplayVATRates, out bool isOpened, out int progress, out double sum, out double paid)
	{
		SendMessage(CommandCodes.GetFiscalStatus, DeviceCommands.GetStatus, new byte[] { });
		var args = defaultEnc.GetString(receivedArguments).Split('\t');
		// The reply needs at least six tab fields: 1 the open state, 3 progress, 4 sum and 5 paid.
		if (args.Length < 2 + 4)
		{
			throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1982025863), HardwareErrorSeverity.Error), null);
		};

		// Any of four state strings counts as an open receipt.
		isOpened = args[1].IsIn(StringTable.GetString2(-1981897511), StringTable.GetString2(-1981893180), StringTable.GetString2(-1981893172), StringTable.GetString2(-1981908048));
		progress = int.Parse(args[3]);

		var n = new System.Globalization.NumberFormatInfo() { NumberDecimalSeparator = StringTable.GetString2(-1981886523), NumberGroupSeparator = string.Empty };
		sum = double.Parse(args[4], n);
		paid = double.Parse(args[5], n);
	}

	public override void PrintDuplicate()
	{
		SendMessage(CommandCodes.PrintDuplicate, DeviceCommands.PrintDuplicate, new byte[] { });
	}

	public override void PrintBarcode(BarcodeType barcodeType, string data, bool largeSize)
	{
		int type;
		if (barcodeType == BarcodeType.EAN8)
		{
			type = 1;
			data += BarcodeEANGenerator.CalculateModulo10Checksum(data.Substring(0, 7));
		}
		else
		{
			type = 2;
			data += BarcodeEANGenerator.CalculateModulo10Checksum(data.Substring(0, 12));
		}

		SendMessage((byte)0x54, DeviceCommands.PrintBarcode, GetTextBytes($"{type}\t{data}\t", null));
	}

	public override void OpenCashDrawer()
	{
		// Nothing is sent when the drawer option is off.
		if (openCashDrawerEnabled)
		{
			SendMessage(CommandCodes.OpenCashDrawer, DeviceCommands.OpenCashDrawer, GetTextBytes(StringTable.GetString2(-1982024375), null));
		}
	}

	/// <summary>
	/// Rebuilds lastErrorState from the reply: first the numeric code before the first comma, then
	/// the bit flags of the eight status bytes.
	/// </summary>
	protected override void ParseStatus(byte[] status)
	{
		lastErrorState.Clear();

		var s = defaultEnc.GetString(receivedArguments);
		// With no comma in the reply no code is read and only the status bytes are checked.
		var m = Regex.Match(s, @"^(.*?),");

		if (m.Success)
		{
			int errorCode = Convert.ToInt32(m.Groups[1].Value);
			switch (errorCode)
			{
				case -100100:
				case -100101:
				case -100103:
				case -100104:
				case -100106:
				case -100107:
				case -100109:
				case -100110:
				case -100111:
				case -100112:
				case -100113:
				case -100115:
				case -100116:

					lastErrorState.SetError(StringTable.GetString2(-1982025184));
					break;

				case -100114:
				case -100108:

					lastErrorState.SetError(StringTable.GetString2(-1982025132));
					break;

				case -100105:

					lastErrorState.SetError(StringTable.GetString2(-1982025290));
					break;

				case -100102:

					lastErrorState.SetError(StringTable.GetString2(-1982025114));
					break;

				case -102000:

					lastErrorState.SetError("Document closed");
					break;

				case -102002:

					lastErrorState.SetError(StringTable.GetString2(-1981919904));
					break;

				case -104000:
				case -104012:
				case -104011:

					lastErrorState.SetError(StringTable.GetString2(-1981920088));
					break;

				case -105009:

					lastErrorState.SetWarning(StringTable.GetString2(-1982025020));
					break;

				case -105010:
				case -105001:

					lastErrorState.SetError(StringTable.GetString2(-1982024970));
					break;

				// Code 0 adds no entry.
				case 0:

					// Status OK

					break;

				default:

					lastErrorState.SetError(StringTable.GetString2(-1981892928));
					break;
			}
		}

		// A missing or wrong-length status array adds only a warning, and the bit checks below are
		// skipped.
		if (status == null || status.Length != 8)
		{
			lastErrorState.SetWarning(StringTable.GetString2(-1982025863));
			return;
		}

		// Bytes 0, 1, 2, 4 and 5 are checked bit by bit; several flags can add entries in the same
		// call.
		byte b = status[0];
		if ((b & 1) != 0)
		{
			lastErrorState.SetError("Syntax Error");
		}

		if ((b & 2) != 0)
		{
			lastErrorState.SetError(StringTable.GetString2(-1982026400));
		}

		if ((b & 4) != 0)
		{
			lastErrorState.SetWarning("INVALID EJST !");
		}

		if ((b & 16) != 0)
		{
			lastErrorState.SetError(StringTable.GetString2(-1982026427));
		}

		if ((b & 32) != 0)
		{
			lastErrorState.SetError(StringTable.GetString2(-1981892928));
		}

		if ((b & 64) != 0)
		{
			lastErrorState.SetInformation("Document Closed");
		}

		b = status[1];
		if ((b & 1) != 0)
		{
			lastErrorState.SetError("ESJ Fiscal record");
		}

		if ((b & 2) != 0)
		{
			lastErrorState.SetError("Printing error");
		}

		b = status[2];
		if ((b & 1) != 0)
		{
			lastErrorState.SetInformation("ESJ near to full");
		}

		if ((b & 2) != 0)
		{
			lastErrorState.SetInformation(StringTable.GetString2(-1981919464));
		}

		if ((b & 4) != 0)
		{
			lastErrorState.SetInformation(StringTable.GetString2(-1982024970));
		}

		if ((b & 8) != 0)
		{
			lastErrorState.SetInformation("Communication error");
		}

		if ((b & 16) != 0)
		{
			lastErrorState.SetInformation(StringTable.GetString2(-1982025020));
		}

		if ((b & 32) != 0)
		{
			lastErrorState.SetInformation("Fiscal memory error");
		}

		b = status[4];
		if ((b & 1) != 0)
		{
			lastErrorState.SetError(StringTable.GetString2(-1982025114));
		}

		if ((b & 4) != 0)
		{
			lastErrorState.SetInformation("Document open");
		}

		if ((b & 8) != 0)
		{
			lastErrorState.SetInformation("Invalid command for current type of the opened document");
		}

		if ((b & 16) != 0)
		{
			lastErrorState.SetError(StringTable.GetString2(-1982025132));
		}

		if ((b & 32) != 0)
		{
			lastErrorState.SetError(StringTable.GetString2(-1982025184));
		}

		if ((b & 64) != 0)
		{
			lastErrorState.SetError(StringTable.GetString2(-1982025184));
		}

		b = status[5];
		if ((b & 2) != 0)
		{
			lastErrorState.SetInformation("Invalid date");
		}

		if ((b & 8) != 0)
		{
			lastErrorState.SetInformation("Day is not started");
		}

		if ((b & 16) != 0)
		{
			lastErrorState.SetInformation("Fiscal ID number is not set");
		}
	}

	public override void Reinit()
	{
		// Reloads the license from LicenseProvider, passing true.
		license = new LicenseProvider().GetLicense(true);
	}
}
