/*
 * Formats and prints the parts of a sales receipt through a fiscal printer driver: the title and
 * store header with date and time, text and item lines fitted to the fiscal line width, discount
 * or surcharge lines, the total with a VAT breakdown, and the footer. Translated labels and
 * payment types are loaded once in the constructor and kept in fields. LoadReceiptTitle must run
 * before PrintHeader when no custom title is given, since receiptTitle stays null until then.
 * Create returns a localized subclass for one localization code and the base class otherwise, and
 * the virtual members let subclasses replace any section.
 */
using System.Collections.Generic;
using System.Linq;
using Warehouse.Business.Devices;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Business.Documents;
using Warehouse.Business;


/// <summary>
/// Helper for the Fiscal receipt printing
/// </summary>
internal class ReceiptPrinterBase<TDeviceConnector>
	where TDeviceConnector : Warehouse.Business.Devices.DeviceConnector, new()
{
	protected readonly FiscalPrinterDriver3<TDeviceConnector> Printer;

	private readonly string totalText;
	private readonly string vatTotalText;
	private readonly string discountText;
	private readonly string surchargeText;

	private string receiptTitle;
	private readonly KeyValuePair<int, string>[] paymentTypes;


	protected ReceiptPrinterBase(FiscalPrinterDriver3<TDeviceConnector> printer)
	{
		Printer = printer;

		totalText = Translator.GetString(StringTable.GetString2(-1981921681)); 
		vatTotalText = Translator.GetString(StringTable.GetString2(-1982023232));
		// GetPaymentTypes hands out this same array, so callers share one instance.
		paymentTypes = PaymentType.GetAllBaseTypePairsWithAdvance();
		discountText = Translator.GetString(StringTable.GetString2(-1981907297));
		surchargeText = Translator.GetString(StringTable.GetString2(-1981921591));
	}


	public KeyValuePair<int, string>[] GetPaymentTypes()
	{
		return paymentTypes;
	}

	public static ReceiptPrinterBase<T> Create<T>(FiscalPrinterDriver3<T> printer) 
		where T : Warehouse.Business.Devices.DeviceConnector, new()
	{
		if (BusinessDomain.WorkflowManager.LocalizationCode == StringTable.GetString2(-1982027384))
		{
			// The localized subclass is chosen only when the workflow's localization code equals
			// this one value.
			return new LocalizedReceiptPrinter<T>(printer);
		}

		return new ReceiptPrinterBase<T>(printer);
	}

	/// <summary>
	/// Get the title at the very beginning of the receipt
	/// </summary>
	public virtual void LoadReceiptTitle()
	{
		receiptTitle = DeviceManagerBase.GetReceiptTitleString(ReceiptTitleType.SalesReceipt, Printer);
	}

	/// <summary>
	/// Print the Receipt Header and the Store Header (optiona field)
	/// </summary>
	public virtual void PrintHeader(string customTitle, Operation op)
	{
		Printer.SetAlignment(DriverBase.TextAlign.Center);
		// The title is always printed at double height, whatever the owner's height setting; the
		// owner's own sizes are restored further down.
		Printer.SetTextSize(Printer.Owner.DoubleTextWidth, true);
		Printer.PrintFreeText(customTitle ?? receiptTitle);

		string storeHeaderText = Printer.Owner.HeaderText;

		if (!string.IsNullOrEmpty(storeHeaderText))
		{
			Printer.PrintFormattedLines(storeHeaderText);
		}

		Printer.SetTextSize(Printer.Owner.DoubleTextWidth, Printer.Owner.DoubleTextHeight);
		Printer.SetAlignment(DriverBase.TextAlign.Left);

		if (Printer.Owner.PrintDateAndTime)
		{
			string date = BusinessDomain.GetFormattedDate(BusinessDomain.Today);
			string time = BusinessDomain.Now.ToString(StringTable.GetString2(-1981934054));
			// The date is left-aligned and the time right-aligned on one line: with a width of 46
			// and an 8-character time, the date is padded to 38. PadRight never shortens a date
			// that is longer than that.
			Printer.PrintFreeText(date.PadRight(Printer.NonFiscalTextCharsPerLine - time.Length) + time);
		}
	}

	/// <summary>
	/// Prints the text aligned to the fiscal line width
	/// </summary>
	public virtual void PrintAlignedText(string text, DriverBase.TextAlign align)
	{
		Printer.PrintFreeText(DriverBase.GetAlignedString(text, Printer.FiscalTextCharsPerLine, align));
	}

	/// <summary>
	/// Build the line that fits the fiscal line width
	/// </summary>
	public virtual string FitLine(string vatLetter, string vatValueString, string valueString, string descriptionString, string extraString)
	{
		// Tries up to four layouts in turn, each shorter than the one before: the full line, then
		// without the VAT letter, then without the value, and finally the description alone. The
		// description alone is returned even if it is still wider than the line.
		string result = vatValueString + StringTable.GetString2(-1981893726) + vatLetter + StringTable.GetString2(-1981921794) + valueString + StringTable.GetString2(-1981921852) + descriptionString;

		if (result.Length > Printer.FiscalTextCharsPerLine)
		{
			result = vatValueString + StringTable.GetString2(-1981921794) + valueString + StringTable.GetString2(-1981921852) + descriptionString;
			if (result.Length > Printer.FiscalTextCharsPerLine)
			{
				result = vatValueString + StringTable.GetString2(-1981893726) + vatLetter + StringTable.GetString2(-1981921852) + descriptionString;
				if (result.Length > Printer.FiscalTextCharsPerLine)
				{
					result = descriptionString;
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Create string for surcharge/discount.
	/// </summary>
	public virtual string FormatPercentLine(double discountPercent, double discountCash)
	{
		// The amount is rounded to sale-price precision before it is formatted.
		double discountAmount = Currency.Round(discountCash, PriceType.Sale);

		// A positive percent is printed as a surcharge; zero or a negative percent is printed as a
		// discount with the sign flipped, so -10 shows as 10 with the discount label.
		string surchargeOrDiscountString =
			discountPercent > 0 ?
				Percent.ToString(discountPercent) + StringTable.GetString2(-1981893726) + surchargeText + StringTable.GetString2(-1981921852) + Currency.ToString(discountAmount, PriceType.Sale) :
				Percent.ToString(-discountPercent) + StringTable.GetString2(-1981893726) + discountText + StringTable.GetString2(-1981921852) + Currency.ToString(discountAmount, PriceType.Sale);

		// Padding on the left right-aligns the text; a string already wider than the line is left
		// as it is.
		return surchargeOrDiscountString.PadLeft(Printer.FiscalTextCharsPerLine);
	}

	/// <summary>
	/// Print the payments taxes section
	/// </summary>
	public virtual void PrintTotal(double sumPaid, double change, Dictionary<long, double> vatResults)
	{
		Printer.SetTextSize(Printer.Owner.DoubleTextWidth, true);
		// The total is printed at double height with a dot leader, and the owner's text size is
		// set again afterwards.
		Printer.PrintKeyValue(totalText, Currency.ToString(sumPaid, PriceType.Sale), '.');
		Printer.SetTextSize(Printer.Owner.DoubleTextWidth, Printer.Owner.DoubleTextHeight);

		PrintVatBreakdown(vatResults);
	}

	protected void PrintVatBreakdown(Dictionary<long, double> vatResults)
	{
		// VAT group ids are resolved through the cache and sorted by group code, so the order of
		// the breakdown does not depend on the dictionary's order.
		var vatResult = vatResults
			.Select(kvp => new KeyValuePair<VATGroup, double>(VATGroup.Cache.GetById(kvp.Key), kvp.Value))
			.OrderBy(kvp => kvp.Key.Code)
			.ToList();

		// With no VAT entries, nothing is printed, not even the paper feeds.
		if (vatResult.Count == 0)
		{
			return;
		}

		Printer.PaperFeed();

		foreach (string vatLine in BuildVatLines(vatResult))
		{
			Printer.PrintFreeText(vatLine);
		}

		Printer.PaperFeed();
	}

	protected virtual List<string> BuildVatLines(List<KeyValuePair<VATGroup, double>> vatResult)
	{
		List<string> vatLines = new List<string>();

		double totalVatSum = 0;

		foreach (var kvp in vatResult)
		{
			string vatRateString = kvp.Key.Name + StringTable.GetString2(-1981832540) + Percent.ToString(kvp.Key.VatValue);
			string vatSumString = Currency.ToString(kvp.Value, PriceType.Sale);
			// Each rate line is filled with dots so that the amount ends at the right edge of the
			// non-fiscal line.
			vatLines.Add(vatRateString.PadRight(Printer.NonFiscalTextCharsPerLine - vatSumString.Length, '.') + vatSumString);

			totalVatSum += kvp.Value;
		}

		// Total VAT only if > 1 items
		if (vatResult.Count > 1)
		{
			string totalVatText = Currency.ToString(totalVatSum, PriceType.Sale);
			vatLines.Add(vatTotalText.PadRight(Printer.NonFiscalTextCharsPerLine - totalVatText.Length, '.') + totalVatText);
		}

		return vatLines;
	}

	/// <summary>
	/// Print the footer/
	/// </summary>
	public virtual void PrintFooter(Operation op)
	{
		string footerText = Printer.Owner.FooterText;

		if (!string.IsNullOrEmpty(footerText))
		{
			Printer.SetAlignment(DriverBase.TextAlign.Center);
			Printer.PrintFormattedLines(footerText);
		}
	}

	public virtual bool ShouldPrintDocument(DocumentBase doc, int paymentTypeId)
	{
		// The base class never prints an extra document for a payment; subclasses can override
		// this.
		return false;
	}
}
