/*
 * Nested helper classes of DeviceManagerBase that each carry a small set of state and expose one
 * or two methods, each making a few device calls against the manager's cash receipt printer or
 * external display. Callers set the public fields first, then invoke the method. Results that
 * drivers return through out parameters (cancelled, fiscalReportNumber, vatRates) are stored back
 * into fields for the caller to read afterwards. For invoices, PrintInvoice must run before
 * CloseInvoice. For receipts, OpenReceipt comes before PrintReceiptHeader, which also closes the
 * receipt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Business.Devices;
using Warehouse.Business.Documents;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;

namespace Warehouse.Business
{
	public abstract partial class DeviceManagerBase : IDisposable
	{
		private sealed partial class DisplayContext
		{
			internal void ShowText()
			{
				Manager.externalDisplay.DisplayText(Message);
			}

			internal void ShowNumber()
			{
				// Value is formatted as a sale total without currency symbols, then padded or
				// trimmed on the left with spaces to Width so it fits the display field.
				Manager.externalDisplay.DisplayNumber(Str.PadOrTrimLeft(Entities.Currency.ToStringNoSymbols(Value, PriceType.SaleTotal), Width, ' '));
			}
		}

		private sealed class FiscalCancelContext
		{
			public DeviceManagerBase Owner;
			public bool cancelled;

			internal void CancelFiscal()
			{
				// Printers that support GetStatus are queried first, and any exception from that
				// query is swallowed so the decision uses whatever LastErrorState then holds.
				// Cancellation goes ahead only when that state reports PrinterOutOfPaper;
				// otherwise the method returns and cancelled keeps its prior value. Printers
				// without GetStatus are always cancelled.
				if (((IConnectableDevice)Owner.cashReceiptPrinter).SupportedCommands.Contains(DeviceCommands.GetStatus))
				{
					try
					{
						((IConnectableDevice)Owner.cashReceiptPrinter).GetStatus();
					}
					catch (Exception)
					{
					}

					if (!((IConnectableDevice)Owner.cashReceiptPrinter).LastErrorState.Check(new[] { "PrinterOutOfPaper" }))
						return;
				}

				Owner.cashReceiptPrinter.CancelFiscalOperation(out cancelled);
			}
		}

		private sealed class ItemContext
		{
			public int index;
			public ReceiptContext context;

			internal void PrintSaleDetail()
			{
				SaleDetail detail = context.sale.Details[index];
				// Drivers with structured non-fiscal items get the whole detail in one call. The
				// discount is negated, so a discount of 5 is passed as -5. The tax group falls
				// back to FiscalPrinterTaxGroup.Default when VatGroup is null. The plain-text path
				// below is skipped.
				if (context.supportedCommands.Contains(DeviceCommands.AddItemNonFiscal))
				{
					context.printer.AddItemNonFiscal(detail.ItemId, detail.ItemCode, detail.ItemName2, detail.ItemGroupId, detail.Quantity, detail.MUnitName,
						detail.OriginalPriceOutPlusVAT, detail.VatPercent, -detail.Discount, detail.VatGroup?.CodeValue ?? FiscalPrinterTaxGroup.Default,
						detail.Note, SplitPrintingNotes(context.options, detail.Note, false));
					return;
				}

				// Otherwise the item is written as plain text lines sized to the printer's
				// non-fiscal line width.
				WriteLabelAmountLine(detail.ItemName2, detail.Quantity, detail.MUnitName, context.showDiscount, detail.OriginalPriceOutPlusVAT,
					context.printer.NonFiscalTextCharsPerLine, new Action<string>(context.printer.PrintTextNonFiscal));
				// The discount line appears only when showDiscount is set and the detail's
				// discount is non-zero.
				if (context.showDiscount && !Number.IsZero(detail.Discount))
					context.printer.PrintTextNonFiscal(FormatDiscountLine(context.printer.NonFiscalTextCharsPerLine, detail.Quantity,
						detail.OriginalPriceOutPlusVAT, detail.Discount, context.noteFormat, context.noteText));

				// Note lines, split according to context.options, follow the item one per line.
				foreach (string line in SplitPrintingNotes(context.options, detail.Note, false))
					context.printer.PrintTextNonFiscal(line);
			}
		}

		private sealed class DeviceIdContext
		{
			public Device Device;

			/// <summary>
			/// Compares by Id of the container's Value1 entry, so any container holding a device
			/// with the same Id matches.
			/// </summary>
			internal bool HasSameId(ObjectsContainer<Device, IConnectableDevice> container)
			{
				return container.Value1.Id == Device.Id;
			}
		}

		private sealed class DriverTypeLookup
		{
			public string TypeName;

			internal bool Matches(Type type)
			{
				// TypeName may be stored either assembly-qualified or as the plain full name;
				// either form matches.
				return type.AssemblyQualifiedName == TypeName || type.FullName == TypeName;
			}
		}

		private sealed class DeviceDeleteContext
		{
			public IConnectableDevice Device;
			public Device Target;

			internal void DeleteDevice2()
			{
				Device.Delete(Target.GetParameters());
			}
		}

		private sealed class BarcodeContext
		{
			public BarcodeType BarcodeType;
			public string BarcodeValue;
			public ItemPrintContext context;

			internal void PrintBarcode()
			{
				context.manager.cashReceiptPrinter.PrintBarcode(BarcodeType, BarcodeValue, BusinessDomain.AppConfiguration.PrintSaleBarCodeNumber);
			}
		}

		private sealed class DisplayStateContext
		{
			public DeviceManagerBase manager;
			public bool showTwoLines;
			public string upperText;
			public string lowerText;
			public bool showText;
			public bool showNumber;
			public double amount;
			public int width;

			/// <summary>
			/// Precedence is two lines, then text, then number; if no flag is set, nothing is
			/// displayed. In single-text mode, only lowerText is shown and upperText is ignored.
			/// </summary>
			internal void ShowDisplay()
			{
				if (showTwoLines)
				{
					manager.externalDisplay.DisplayUpperText(upperText);
					manager.externalDisplay.DisplayLowerText(lowerText);
					return;
				}

				if (showText)
				{
					manager.externalDisplay.DisplayText(lowerText);
					return;
				}

				if (showNumber)
					manager.externalDisplay.DisplayNumber(Str.PadOrTrimLeft(Entities.Currency.ToStringNoSymbols(amount, PriceType.SaleTotal), width, ' '));
			}
		}

		private sealed class InvoicePrintContext
		{
			public DeviceManagerBase manager;
			public Sale sale;
			public Invoice invoice;
			public bool isDuplicate;
			public HashSet<DeviceCommands> supportedCommands;
			public string title;
			public string headerLine1;
			public string headerLine2;
			public string headerLine3;
			public string taxNumberLine;
			public string supplierNumberLine;
			public string fiscalReportNumber;

			internal void PrintInvoice()
			{
				// A width of 22 is passed to PrepareFiscalOperation only when the printer accepts
				// fiscal text lines; otherwise 0 is passed.
				int width = 0;
				if (supportedCommands.Contains(DeviceCommands.PrintTextFiscal))
					width = 22;

				manager.PrepareFiscalOperation(sale, width);
				// The invoice and title are handed to the driver before the fiscal receipt is
				// opened.
				if (supportedCommands.Contains(DeviceCommands.SetInvoice))
					manager.cashReceiptPrinter.SetInvoice(invoice, isDuplicate);

				if (supportedCommands.Contains(DeviceCommands.SetTitleFiscal))
					manager.cashReceiptPrinter.SetTitleFiscal(title);

				// The unique-sale-number opening is used only when the driver supports it, the
				// sale has a Receipt, and that receipt reports a unique sale number; otherwise a
				// plain OpenFiscal is used.
				if (supportedCommands.Contains(DeviceCommands.OpenFiscalUSNSale) && (sale.Receipt?.CheckContainsUniqueSaleNumber() ?? false))
					manager.cashReceiptPrinter.OpenFiscalUSNSale(sale.Receipt.Description);
				else
					manager.cashReceiptPrinter.OpenFiscal();

				// Without fiscal text support, the invoice is opened but no header text is
				// printed.
				if (!supportedCommands.Contains(DeviceCommands.PrintTextFiscal))
					return;

				// The title is printed as a text line only when it could not be set through
				// SetTitleFiscal, so it never appears twice.
				if (!supportedCommands.Contains(DeviceCommands.SetTitleFiscal))
					manager.cashReceiptPrinter.PrintTextFiscal(title, DriverBase.TextAlign.Center);

				manager.cashReceiptPrinter.PrintTextFiscal(headerLine1, DriverBase.TextAlign.Center);
				manager.cashReceiptPrinter.PrintTextFiscal(headerLine2, DriverBase.TextAlign.Center);
				manager.cashReceiptPrinter.PrintTextFiscal(headerLine3, DriverBase.TextAlign.Center);
				// Printers reporting fiscal memory stop after the three header lines; the supplier
				// block is printed only for the others.
				if (((IConnectableDevice)manager.cashReceiptPrinter).CheckHasFiscalMemory())
					return;

				manager.cashReceiptPrinter.PrintTextFiscal(string.Empty, DriverBase.TextAlign.Center);
				// The supplier name is wrapped to the fiscal line width and capped at 3 lines, the
				// same as the address below.
				foreach (string line in Str.WrapLines(invoice.SupplierName, manager.cashReceiptPrinter.FiscalTextCharsPerLine, 3, true))
					manager.cashReceiptPrinter.PrintTextFiscal(line, DriverBase.TextAlign.Center);

				if (!string.IsNullOrWhiteSpace(invoice.SupplierAddress))
				{
					foreach (string line in Str.WrapLines(invoice.SupplierAddress, manager.cashReceiptPrinter.FiscalTextCharsPerLine, 3, true))
						manager.cashReceiptPrinter.PrintTextFiscal(line, DriverBase.TextAlign.Center);
				}

				// The prebuilt taxNumberLine and supplierNumberLine are printed, not the raw
				// invoice fields, and each only when the matching field has non-blank text.
				if (!string.IsNullOrWhiteSpace(invoice.SupplierTaxNumber))
					manager.cashReceiptPrinter.PrintTextFiscal(taxNumberLine, DriverBase.TextAlign.Center);

				if (!string.IsNullOrWhiteSpace(invoice.SupplierNumber))
					manager.cashReceiptPrinter.PrintTextFiscal(supplierNumberLine, DriverBase.TextAlign.Center);

				manager.cashReceiptPrinter.PrintTextFiscal(string.Empty, DriverBase.TextAlign.Center);
			}

			internal void CloseInvoice()
			{
				// The driver's fiscal report number is kept in fiscalReportNumber for the caller.
				manager.cashReceiptPrinter.CloseFiscal(out fiscalReportNumber);
			}
		}

		private sealed class VatRatesContext
		{
			public ICashReceiptPrinterController controller;
			public Dictionary<FiscalPrinterTaxGroup, double> vatRates;

			internal void LoadVatRates()
			{
				// The driver fills vatRates, keyed by tax group, through its out parameter.
				controller.GetVATRatesInfo(out vatRates);
			}
		}

		private sealed class ReceiptCloseContext
		{
			public Sale sale;
			public DeviceManagerBase manager;
			public HashSet<DeviceCommands> supportedCommands;
			public string fiscalReportNumber;

			internal void OpenReceipt()
			{
				// Same unique-sale-number rule as in InvoicePrintContext.PrintInvoice.
				if (supportedCommands.Contains(DeviceCommands.OpenFiscalUSNSale) && (sale.Receipt?.CheckContainsUniqueSaleNumber() ?? false))
				{
					manager.cashReceiptPrinter.OpenFiscalUSNSale(sale.Receipt.Description);
					return;
				}

				manager.cashReceiptPrinter.OpenFiscal();
			}

			internal void PrintReceiptHeader()
			{
				if (supportedCommands.Contains(DeviceCommands.PrintTextFiscal))
				{
					// Only the first property matching IsPropertyKeyThirteen is considered. It is
					// printed only when the workflow manager validates its value, and formatted
					// printing is preferred over left-aligned text when the driver supports it.
					OperationProperty property = sale.Properties.FirstOrDefault(DelegateCache.Instance.IsPropertyKeyThirteen);
					if (property != null && BusinessDomain.WorkflowManager.ReceiptFieldValidate(property.StringValue))
					{
						if (supportedCommands.Contains(DeviceCommands.PrintFormattedTextFiscal))
							manager.cashReceiptPrinter.PrintFormattedTextFiscal(property.StringValue);
						else
							manager.cashReceiptPrinter.PrintTextFiscal(property.StringValue, DriverBase.TextAlign.Left);
					}
				}

				// Despite the method name, it ends by closing the fiscal receipt whether or not
				// the property line was printed, so it must run after all items have been added.
				manager.cashReceiptPrinter.CloseFiscal(out fiscalReportNumber);
			}
		}

		private sealed partial class ItemPrintContext
		{
			public DeviceManagerBase manager;
			public string itemName;
			public string mUnitName;
			public double price;
			public double vatPercent;
			public FiscalPrinterTaxGroup taxGroup;
			public double? discountValue;
			public FiscalPrinterTaxGroup? discountTaxGroup;
			public bool printDetails;
			public Sale sale;
			public Action<string> printLeftText;
			public Action<string> printLeftTextAlt;
			public Action<string> printLeftTextExtra;

			internal void AddItemLine()
			{
				// Adds a single unit with zero discount under the shared item name, unit, price,
				// VAT percent and tax group; AddItemLineAlt makes the identical call.
				manager.cashReceiptPrinter.AddItem(StringTable.GetString2(-1981897511), itemName, 1d, mUnitName, price, vatPercent, 0d, taxGroup);
			}

			internal void PrintLeftText(string text)
			{
				manager.cashReceiptPrinter.PrintTextFiscal(text, DriverBase.TextAlign.Left);
			}

			internal void AddItemLineAlt()
			{
				manager.cashReceiptPrinter.AddItem(StringTable.GetString2(-1981897511), itemName, 1d, mUnitName, price, vatPercent, 0d, taxGroup);
			}

			internal void PrintLeftTextAlt(string text)
			{
				manager.cashReceiptPrinter.PrintTextFiscal(text, DriverBase.TextAlign.Left);
			}

			internal void PrintLeftTextExtra(string text)
			{
				manager.cashReceiptPrinter.PrintTextFiscal(text, DriverBase.TextAlign.Left);
			}

			internal void PrintSignature()
			{
				// Sends the sale's Signature value to the printer.
				manager.cashReceiptPrinter.PrintSignature(sale.Signature);
			}
		}

		private sealed partial class DeltaItemContext
		{
			public int index;
			public DeltaReceiptContext data;
		}
	}
}
