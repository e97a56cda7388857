/*
 * These nested helpers of DeviceManagerBase each carry the state captured for one printing step
 * and then run that step against the cash receipt printer or the electronic scale, both reached
 * through the manager. InvoiceSummaryPrinter writes a summary block as fiscal text.
 * DeviceSaleWriter hands a sale to the manager's PrintSaleOnDevice together with the batch's
 * device count and position. ScaleReadState keeps the weight read from the scale, and ItemContext2
 * adds one operation detail either as a fiscal item or as a text line. ReceiptContext opens a
 * non-fiscal receipt and prints its header in PrintReceiptBody, then prints an optional trailer
 * and closes the receipt in PrintReceiptTrailer, so the body must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Business.Devices;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;

namespace Warehouse.Business
{
	public abstract partial class DeviceManagerBase : IDisposable
	{
		private sealed partial class InvoiceSummaryPrinter
		{
			/// <summary>
			/// Output order is a blank line, the totals, the adjustments, the grand total line, a
			/// blank line, the notes, a string table separator, the footer, the same separator, the
			/// Lines entries, and finally the closing text.
			/// </summary>
			internal void PrintSummary()
			{
				ICashReceiptPrinterController printer = this.Session.Manager.cashReceiptPrinter;
				printer.PrintTextFiscal(string.Empty, DriverBase.TextAlign.Left);
				foreach (KeyValuePair<string, string> total in this.Totals)
				{
					// Key and value are joined by one string table entry, and adjustments below
					// use the same format; right alignment puts the values at the line's end.
					printer.PrintTextFiscal(total.Key + StringTable.GetString2(-1981907729) + total.Value, DriverBase.TextAlign.Right);
				}
				foreach (KeyValuePair<string, string> adjustment in this.Adjustments)
				{
					printer.PrintTextFiscal(adjustment.Key + StringTable.GetString2(-1981907729) + adjustment.Value, DriverBase.TextAlign.Right);
				}
				printer.PrintTextFiscal(this.GrandTotalLine, DriverBase.TextAlign.Right);
				printer.PrintTextFiscal(string.Empty, DriverBase.TextAlign.Left);
				// Splitting an empty builder yields one empty string, so an empty notes block
				// still prints one blank line; a trailing '\n' likewise adds an empty last line.
				foreach (string noteLine in this.NotesBuilder.ToString().Split('\n'))
				{
					printer.PrintTextFiscal(noteLine, DriverBase.TextAlign.Left);
				}
				// This string table entry is the same one printed after the footer and by
				// ReceiptContext after its title and header block.
				printer.PrintTextFiscal(StringTable.GetString2(-1981907176), DriverBase.TextAlign.Left);
				foreach (string footerLine in this.FooterBuilder.ToString().Split('\n'))
				{
					printer.PrintTextFiscal(footerLine, DriverBase.TextAlign.Left);
				}
				printer.PrintTextFiscal(StringTable.GetString2(-1981907176), DriverBase.TextAlign.Left);
				foreach (string line in this.Lines)
				{
					printer.PrintTextFiscal(line, DriverBase.TextAlign.Left);
				}
				foreach (string closingLine in this.ClosingBuilder.ToString().Split('\n'))
				{
					printer.PrintTextFiscal(closingLine, DriverBase.TextAlign.Left);
				}
			}
		}

		/// <summary>
		/// Couples one connected device and its entity with the shared batch context, so each
		/// device in a batch can be given the same sale.
		/// </summary>
		private sealed class DeviceSaleWriter
		{
			public IConnectableDevice device;

			public Device deviceEntity;

			public DeviceManagerBase.DeviceBatchContext context;

			public DeviceSaleWriter()
			{
			}

			internal void WriteSale(Sale sale)
			{
				// Passes null as the fifth argument, with the device count and this device's index
				// taken from the batch context.
				this.context.Manager.PrintSaleOnDevice(this.context.Options, this.device, this.deviceEntity, sale, null, this.context.Devices.Length, this.context.Index);
			}

			internal void WriteEmptySale(Sale sale)
			{
				// Passes a new empty Sale in the sale position and the given sale as the fifth
				// argument.
				this.context.Manager.PrintSaleOnDevice(this.context.Options, this.device, this.deviceEntity, new Sale(), sale, this.context.Devices.Length, this.context.Index);
			}
		}

		/// <summary>
		/// Holds header texts and the owning OrderInfoHolder; it has no behaviour of its own.
		/// </summary>
		private sealed class ReceiptHeaderTexts
		{
			public string location;

			public string partner;

			public string partnerUic;

			public string operatorName;

			public string orderCode;

			public DeviceManagerBase.OrderInfoHolder owner;

			public ReceiptHeaderTexts()
			{
			}
		}

		/// <summary>
		/// The scale returns the weight through an out parameter into the weight field, so callers
		/// read the result from that field after a call.
		/// </summary>
		private sealed class ScaleReadState
		{
			public double weight;

			public DeviceManagerBase.PriceUpdateContext context;

			public ScaleReadState()
			{
			}

			internal void ReadWeightAndSetPrice()
			{
				// Sends the context's price to the scale in the same call that reads the weight.
				this.context.Manager.electronicScale.GetWeightAndSetPrice(out this.weight, this.context.Price);
			}

			internal void ReadWeight()
			{
				// Reads only the weight and sends no price.
				this.context.Manager.electronicScale.GetWeight(out this.weight);
			}
		}

		private sealed class ItemPriceContext
		{
			public bool skipPriceCheck;

			public DeviceManagerBase.ItemPrintContext printContext;

			public ItemPriceContext()
			{
			}
		}

		private sealed class ItemContext2
		{
			public OperationDetail operationDetail;

			public DeviceManagerBase.ItemPriceContext context;

			public ItemContext2()
			{
			}

			/// <summary>
			/// A zero price with the price check enabled prints the detail as a plain label and
			/// amount line sized to the fiscal line width; any other detail is added as a fiscal
			/// item through AddItem.
			/// </summary>
			internal void PrintItem()
			{
				if (Warehouse.Data.Number.IsZero(this.operationDetail.OriginalPriceOutPlusVAT) && !this.context.skipPriceCheck)
				{
					// The line-printing delegate is created on first use and stored on the print
					// context, so later items reuse it.
					DeviceManagerBase.WriteLabelAmountLine(this.operationDetail.ItemName2, this.operationDetail.Quantity, this.operationDetail.MUnitName, true, this.operationDetail.OriginalPriceOutPlusVAT, this.context.printContext.Manager.cashReceiptPrinter.FiscalTextCharsPerLine, this.context.printContext.printLineAction ?? (this.context.printContext.printLineAction = new Action<string>(this.context.printContext.PrintFiscalLine)));
					return;
				}
				ICashReceiptPrinterController printer = this.context.printContext.Manager.cashReceiptPrinter;
				string itemCode = this.operationDetail.ItemCode;
				string itemName = this.operationDetail.ItemName2;
				double quantity = this.operationDetail.Quantity;
				string mUnitName = this.operationDetail.MUnitName;
				double originalPriceOutPlusVAT = this.operationDetail.OriginalPriceOutPlusVAT;
				double? vatPercentOverride = this.context.printContext.vatPercentOverride;
				// A VAT percent override on the print context replaces the detail's own VAT
				// percent whenever it has a value.
				double vatPercent = (vatPercentOverride.HasValue ? vatPercentOverride.GetValueOrDefault() : this.operationDetail.VatPercent);
				// The discount is negated, so a detail Discount of 10 is passed as -10; with
				// ignoreDiscount set, 0 is passed.
				double discount = this.context.printContext.ignoreDiscount ? 0.0 : (0.0 - this.operationDetail.Discount);
				FiscalPrinterTaxGroup? taxGroup = this.context.printContext.taxGroupOverride;
				// The tax group override, when set, likewise replaces the detail's VatCodeValue.
				printer.AddItem(itemCode, itemName, quantity, mUnitName, originalPriceOutPlusVAT, vatPercent, discount, (taxGroup.HasValue ? taxGroup.GetValueOrDefault() : this.operationDetail.VatCodeValue));
			}
		}

		private sealed class ReceiptNoteContext
		{
			public string text;

			public DeviceManagerBase.ReceiptContext receiptContext;

			public ReceiptNoteContext()
			{
			}

			/// <summary>
			/// Prints a string table entry and then the note text as two non-fiscal lines through
			/// the receipt context's printer.
			/// </summary>
			internal void PrintNonFiscalText()
			{
				this.receiptContext.printer.PrintTextNonFiscal(StringTable.GetString2(-1981893726));
				this.receiptContext.printer.PrintTextNonFiscal(this.text);
			}
		}

		private sealed partial class ReceiptContext
		{
			public ICashReceiptPrinterController printer;

			public bool openNonFiscal;

			/// <summary>
			/// Set of commands the device supports; PrintReceiptBody and PrintReceiptTrailer make
			/// each printer call only when its command is in this set.
			/// </summary>
			public HashSet<DeviceCommands> commands;

			public FinalizeOperationOptions options;

			public string title;

			public long orderCode;

			public string orderCodeText;

			public Sale sale;

			public string locationText;

			public string partnerText;

			public string partnerUicText;

			public string operatorText;

			/// <summary>
			/// These four format strings each receive one sale property's StringValue as their
			/// argument in PrintReceiptBody.
			/// </summary>
			public string orderFormat;

			public string secondFormat;

			public string thirdFormat;

			public string fourthFormat;

			public bool printNote;

			public string noteFormat;

			public string noteText;

			public Sale saleCopy;

			public ReceiptContext()
			{
			}

			/// <summary>
			/// Opens the non-fiscal receipt and then prints, as far as the device supports it, the
			/// title, order code, operation and the configured header lines, ending with a
			/// separator if any header line was printed.
			/// </summary>
			internal void PrintReceiptBody()
			{
				this.printer.OpenNonFiscal(this.openNonFiscal);
				if (this.commands.Contains(DeviceCommands.SetCustomerOrderTitle))
				{
					this.printer.SetTitleNonFiscal(this.options.CustomerOrderTitle);
				}
				// The title must not be null; an empty title prints nothing.
				if (this.title.Length > 0)
				{
					// A dedicated title command is preferred; otherwise the title is centred
					// across NonFiscalTextCharsPerLine and followed by the separator.
					if (this.commands.Contains(DeviceCommands.PrintCustomerOrderTitleNonFiscal))
					{
						this.printer.PrintTitleNonFiscal(this.title);
					}
					else if (this.commands.Contains(DeviceCommands.PrintTextAlignLeft))
					{
						this.printer.PrintTextNonFiscal(Warehouse.Data.Str.AlignCenter(this.title, this.printer.NonFiscalTextCharsPerLine, ' '));
						this.printer.PrintTextNonFiscal(StringTable.GetString2(-1981907176));
					}
				}
				// The order code is sent only when it is positive.
				if (this.commands.Contains(DeviceCommands.SetOrderCode) && this.orderCode > 0L)
				{
					this.printer.SetOrderCode(this.orderCode);
				}
				bool flag = false;
				// Printing the order code text needs left-aligned text support, the configuration
				// switch and a non-null text.
				if (this.commands.Contains(DeviceCommands.PrintTextAlignLeft) && BusinessDomain.AppConfiguration.PrintOrderCodeOnReceipts && this.orderCodeText != null)
				{
					this.printer.PrintTextNonFiscal(this.orderCodeText);
					flag = true;
				}
				if (this.commands.Contains(DeviceCommands.SetOperation))
				{
					this.printer.SetOperation(this.sale);
				}
				// A device without left-aligned text support gets no header lines and no
				// separator, and the receipt stays open for the trailer.
				if (!this.commands.Contains(DeviceCommands.PrintTextAlignLeft))
				{
					return;
				}
				// Each configuration switch prints its text unchanged; the texts are not checked
				// here.
				if (BusinessDomain.AppConfiguration.PrintLocationOnReceipts)
				{
					this.printer.PrintTextNonFiscal(this.locationText);
					flag = true;
				}
				if (BusinessDomain.AppConfiguration.PrintPartnerOnReceipts)
				{
					this.printer.PrintTextNonFiscal(this.partnerText);
					flag = true;
				}
				if (BusinessDomain.AppConfiguration.PrintPartnerUICOnReceipts)
				{
					this.printer.PrintTextNonFiscal(this.partnerUicText);
					flag = true;
				}
				if (BusinessDomain.AppConfiguration.PrintOperatorOnReceipts)
				{
					this.printer.PrintTextNonFiscal(this.operatorText);
					flag = true;
				}
				// Only the first property matching each cached filter is printed; the filter
				// delegates are created once and kept in DelegateCache's static fields.
				OperationProperty operationProperty = this.sale.Properties.FirstOrDefault(DeviceManagerBase.DelegateCache.PropertyFilterSeven ?? (DeviceManagerBase.DelegateCache.PropertyFilterSeven = new Func<OperationProperty, bool>(DeviceManagerBase.DelegateCache.Instance.IsPropertyKeySeven)));
				if (operationProperty != null)
				{
					this.printer.PrintTextNonFiscal(string.Format(this.orderFormat, operationProperty.StringValue));
					flag = true;
				}
				operationProperty = this.sale.Properties.FirstOrDefault(DeviceManagerBase.DelegateCache.PropertyFilterEight ?? (DeviceManagerBase.DelegateCache.PropertyFilterEight = new Func<OperationProperty, bool>(DeviceManagerBase.DelegateCache.Instance.IsPropertyKeyEight)));
				if (operationProperty != null)
				{
					this.printer.PrintTextNonFiscal(string.Format(this.secondFormat, operationProperty.StringValue));
					flag = true;
				}
				operationProperty = this.sale.Properties.FirstOrDefault(DeviceManagerBase.DelegateCache.PropertyFilterNine ?? (DeviceManagerBase.DelegateCache.PropertyFilterNine = new Func<OperationProperty, bool>(DeviceManagerBase.DelegateCache.Instance.IsPropertyKeyNine)));
				if (operationProperty != null)
				{
					this.printer.PrintTextNonFiscal(string.Format(this.thirdFormat, operationProperty.StringValue));
					flag = true;
				}
				operationProperty = this.sale.Properties.FirstOrDefault(DeviceManagerBase.DelegateCache.PropertyFilterTen ?? (DeviceManagerBase.DelegateCache.PropertyFilterTen = new Func<OperationProperty, bool>(DeviceManagerBase.DelegateCache.Instance.IsPropertyKeyTen)));
				if (operationProperty != null)
				{
					this.printer.PrintTextNonFiscal(string.Format(this.fourthFormat, operationProperty.StringValue));
					flag = true;
				}
				operationProperty = this.sale.Properties.FirstOrDefault(DeviceManagerBase.DelegateCache.PropertyFilterEleven ?? (DeviceManagerBase.DelegateCache.PropertyFilterEleven = new Func<OperationProperty, bool>(DeviceManagerBase.DelegateCache.Instance.IsPropertyKeyEleven)));
				// This property is printed only when ReceiptFieldValidate accepts its value, and
				// formatted printing is used when the device supports it.
				if (operationProperty != null && BusinessDomain.WorkflowManager.ReceiptFieldValidate(operationProperty.StringValue))
				{
					if (this.commands.Contains(DeviceCommands.PrintFormattedTextAlignLeft))
					{
						this.printer.PrintFormattedTextNonFiscal(operationProperty.StringValue);
					}
					else
					{
						this.printer.PrintTextNonFiscal(operationProperty.StringValue);
					}
					flag = true;
				}
				// For example, with only the location switch on, the location line is printed and
				// then one separator.
				if (flag)
				{
					this.printer.PrintTextNonFiscal(StringTable.GetString2(-1981907176));
				}
			}

			/// <summary>
			/// Prints the validated trailer property under the same rules as the last header
			/// property, then closes the non-fiscal receipt.
			/// </summary>
			internal void PrintReceiptTrailer()
			{
				if (this.commands.Contains(DeviceCommands.PrintTextAlignLeft))
				{
					OperationProperty operationProperty = this.sale.Properties.FirstOrDefault(DeviceManagerBase.DelegateCache.PropertyFilterTwelve ?? (DeviceManagerBase.DelegateCache.PropertyFilterTwelve = new Func<OperationProperty, bool>(DeviceManagerBase.DelegateCache.Instance.IsPropertyKeyTwelve)));
					if (operationProperty != null && BusinessDomain.WorkflowManager.ReceiptFieldValidate(operationProperty.StringValue))
					{
						if (this.commands.Contains(DeviceCommands.PrintFormattedTextAlignLeft))
						{
							this.printer.PrintFormattedTextNonFiscal(operationProperty.StringValue);
						}
						else
						{
							this.printer.PrintTextNonFiscal(operationProperty.StringValue);
						}
					}
				}
				// The close runs whether or not anything was printed above, so the receipt opened
				// by PrintReceiptBody is closed here.
				this.printer.CloseNonFiscal();
			}
		}
	}
}
