/*
 * Helper context classes for DeviceManagerBase that drive receipt printers: printing a changed
 * sale line, registering cash taken out, opening and closing a fiscal return, matching a device by
 * port, and printing the extra text lines of an operation receipt. Each class keeps its inputs in
 * fields that the caller fills before calling its single method. Several methods check the
 * printer's SupportedCommands and use a richer command when it is listed, otherwise a plainer one.
 * FiscalCloseContext reaches the manager through its FiscalReturnContext, so that field must be
 * set first.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Warehouse.Data;
using Warehouse.Business.Devices;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;

namespace Warehouse.Business
{
	public abstract partial class DeviceManagerBase : IDisposable
	{
		private sealed partial class DeltaItemContext
		{
			/// <summary>
			/// Prints how one sale line changed, taking the line at index from saleCopy. A printer
			/// that supports ModifyItem gets one structured call. A printer with only PrintText
			/// gets plain text lines. A printer with neither gets nothing.
			/// </summary>
			internal void PrintDeltaItem ()
			{
				ReceiptContext receipt;
				SaleDetail detail;
				double qty_diff;

				receipt = data.receiptContext;
				detail = receipt.saleCopy.Details[index];

				if (receipt.supportedCommands.Contains(DeviceCommands.ModifyItem))
				{
					string original_note, new_note;
					string[] original_note_array, new_note_array;

					// Notes are sent only when printing them is enabled and the text differs;
					// otherwise null notes and empty arrays go to the printer.
					if ((receipt.options.SkipPrintingNotes) || (detail.OriginalNote == detail.Note))
					{
						original_note = null;
						new_note = null;
						original_note_array = new string[0];
						new_note_array = new string[0];
					}
					else
					{
						original_note = detail.OriginalNote;
						new_note = detail.Note;
						original_note_array = SplitPrintingNotes(receipt.options, detail.OriginalNote, true);
						new_note_array = SplitPrintingNotes(receipt.options, detail.Note, true);
					}

					// The discount is passed negated. Both the original and the current quantity
					// are passed so the printer can show the change itself.
					receipt.printer.AddModifiedItemNonFiscal(
						detail.ItemId,
						detail.ItemCode,
						detail.ItemName2,
						detail.ItemGroupId,
						detail.OriginalQuantity,
						detail.Quantity,
						detail.MUnitName,
						detail.PriceOutPlusVAT,
						-detail.Discount,
						detail.VatPercent,
						(detail.VatGroup != null) ? detail.VatGroup.CodeValue : FiscalPrinterTaxGroup.None,
						original_note, new_note, original_note_array, new_note_array
					);

					return;
				}

				// Without ModifyItem or PrintText, the change is not printed at all.
				if (receipt.supportedCommands.Contains(DeviceCommands.PrintText) == false)
				{
					return;
				}

				// The first line prints the banner only when receipt.sale has details, followed by
				// the header line. Every later line instead starts with the lowercase banner as a
				// separator.
				if (index == 0)
				{
					if (receipt.sale.Details.Count > 0)
					{
						receipt.printer.PrintTextNonFiscal(BusinessDomain.AppConfiguration.LocalString("UPPERCASE *** Artikli idu ispod *** V", "UPPERCASE ^^ItemsAreListedBelow"));
					}

					receipt.printer.PrintTextNonFiscal(data.headerLine);
				}
				else
				{
					receipt.printer.PrintTextNonFiscal(BusinessDomain.AppConfiguration.LocalString("lowercase *** Artikli idu ispod *** v", "lowercase ^^ItemsAreListedBelow"));
				}

				//
				// Print item name.
				//
				receipt.printer.PrintTextNonFiscal( Str.Trim(detail.ItemName2, receipt.printer.NonFiscalTextCharsPerLine, false));

				// The sign picks the label, and the printed amount is always positive. Original 3
				// and now 5 gives 2 with increaseLabel; original 5 and now 3 gives -2, printed as
				// 2 with decreaseLabel. Equal quantities print no amount line.
				qty_diff = detail.Quantity - detail.OriginalQuantity;

				if (qty_diff > 0)
				{
					receipt.printer.PrintTextNonFiscal(
						FormatAmountLine(
							receipt.printer.NonFiscalTextCharsPerLine, 
							data.increaseLabel, 
							qty_diff, 
							detail.MUnitName, receipt.hideXSign, detail.PriceOutPlusVAT, true)
					);
				}
				else if (qty_diff < 0)
				{
					receipt.printer.PrintTextNonFiscal(
						FormatAmountLine(
							receipt.printer.NonFiscalTextCharsPerLine, 
							data.decreaseLabel, 
							-qty_diff, 
							detail.MUnitName, receipt.hideXSign, detail.PriceOutPlusVAT, true)
					);
				}

				//
				// If the note of this item has changed, print the old and the new one.
				//
				if (( ! receipt.options.SkipPrintingNotes) && ( ! Str.IsEqualTo(detail.OriginalNote, detail.Note, false, null) ))
				{
					// The old note prints under its header, then the new note under its own
					// header, each split into lines by SplitPrintingNotes.
					receipt.printer.PrintTextNonFiscal(data.originalNoteHeader);

					foreach( string line in SplitPrintingNotes(receipt.options, detail.OriginalNote, true))
					{
						receipt.printer.PrintTextNonFiscal(line);
					}

					receipt.printer.PrintTextNonFiscal(data.newNoteHeader);

					foreach( string line in SplitPrintingNotes(receipt.options, detail.Note, true) )
					{
						receipt.printer.PrintTextNonFiscal(line);
					}
				}
			}
		}

		/// <summary>
		/// Registers a cash expense on the cash receipt printer. The amount is negated so it counts
		/// as cash going out.
		/// </summary>
		private sealed class CashExpenseRegistration
		{
			public DeviceManagerBase manager;
			public FinalizeOperationOptions options;

			internal void RegisterCashExpense ()
			{
				// The extended command also takes the note, which is passed in both of its text
				// arguments. Printers without it get only the negated amount.
				if (((IConnectableDevice)manager.cashReceiptPrinter).SupportedCommands.Contains(DeviceCommands.RegisterCashExtended))
				{
					manager.cashReceiptPrinter.RegisterCashExtended(-options.CashExpenseAmount, options.CashExpenseNote, options.CashExpenseNote);
					return;
				}

				manager.cashReceiptPrinter.RegisterCash(-options.CashExpenseAmount);
			}
		}

		/// <summary>
		/// Shared by every DeltaItemContext of one receipt. It holds the receipt context and the
		/// localized header, label and note-header strings.
		/// </summary>
		private sealed class DeltaReceiptContext
		{
			public string headerLine;
			public string increaseLabel;
			public string decreaseLabel;
			public string originalNoteHeader;
			public string newNoteHeader;
			public ReceiptContext receiptContext;
		}

		private sealed partial class PendingOperation
		{
			private IKitchenPrinterController kitchenPrinter;
			private ICashReceiptPrinterController cashReceiptPrinter;
			private Device device;
			private Sale currentSale;
			private Sale savedSale;

			public IKitchenPrinterController GetKitchenPrinter ()
			{
				return kitchenPrinter;
			}

			public void SetKitchenPrinter (IKitchenPrinterController value)
			{
				kitchenPrinter = value;
			}

			public ICashReceiptPrinterController GetCashReceiptPrinter ()
			{
				return cashReceiptPrinter;
			}

			public void SetCashReceiptPrinter (ICashReceiptPrinterController value)
			{
				cashReceiptPrinter = value;
			}

			public Device GetDevice ()
			{
				return device;
			}

			public void SetDevice (Device value)
			{
				device = value;
			}

			public Sale GetCurrentSale ()
			{
				return currentSale;
			}

			public void SetCurrentSale (Sale value)
			{
				currentSale = value;
			}

			public Sale GetSavedSale ()
			{
				return savedSale;
			}

			public void SetSavedSale (Sale value)
			{
				savedSale = value;
			}
		}

		/// <summary>
		/// Closes the fiscal receipt that FiscalReturnContext opened. The printer writes the report
		/// number into fiscalReportNumber, and the caller reads it after the call.
		/// </summary>
		private sealed class FiscalCloseContext
		{
			public string fiscalReportNumber;
			public FiscalReturnContext returnContext;

			internal void CloseFiscalReceipt ()
			{
				returnContext.manager.cashReceiptPrinter.CloseFiscal(out fiscalReportNumber);
			}
		}

		/// <summary>
		/// Holds a port so Matches can be passed as a predicate over devices. Matches passes the
		/// stored port to HasPort.
		/// </summary>
		private sealed class DeviceMatchFilter
		{
			public string port;

			internal bool Matches (Device printer)
			{
				return HasPort(printer, port);
			}
		}

		private sealed class FiscalReturnContext
		{
			public DeviceManagerBase manager;
			public ECRReceipt receipt;

			/// <summary>
			/// Opens a return that refers to the original receipt by its description, ID, timestamp
			/// and fiscal memory ID.
			/// </summary>
			internal void OpenFiscalReturn ()
			{
				manager.cashReceiptPrinter.OpenFiscalUSNReturn(receipt.Description, receipt.ECRReceiptID, receipt.Timestamp, receipt.ECRFMemoryID);
			}
		}

		/// <summary>
		/// Prints an operation's fiscal receipt header. Optional lines come from the configuration
		/// flags and from up to four operation properties, and the format fields wrap each
		/// property's StringValue.
		/// </summary>
		private sealed class OperationReceiptContext
		{
			public Operation operation;
			public DeviceManagerBase manager;
			public bool printExtraHeader;
			public bool printExtraFooter;
			public Action afterPrint;
			public string headerLine;
			public string subHeaderLine;
			public string locationLine;
			public string partnerLine;
			public string partnerUicLine;
			public string operatorLine;
			public string firstPropertyFormat;
			public string secondPropertyFormat;
			public string thirdPropertyFormat;
			public string fourthPropertyFormat;

			internal void PrintOperationReceipt ()
			{
				int numlines_to_print;
				HashSet<DeviceCommands> supports;
				OperationProperty first_prop, second_prop, third_prop, fourth_prop;

				// FirstOrDefault keeps the first matching property, or null if there is none, and
				// null means that line is skipped.
				first_prop = operation.Properties.FirstOrDefault(DelegateCache.Instance.IsPropertyKeyFourteen);
				second_prop = operation.Properties.FirstOrDefault(DelegateCache.Instance.IsPropertyKeyFifteen);
				third_prop = operation.Properties.FirstOrDefault(DelegateCache.Instance.IsPropertyKeySixteen);
				fourth_prop = operation.Properties.FirstOrDefault(DelegateCache.Instance.IsPropertyKeySeventeen);

				numlines_to_print = 0;
				supports = ((IConnectableDevice)manager.cashReceiptPrinter).SupportedCommands;

				// Lines are counted only when the printer can print fiscal text, so otherwise the
				// count stays 0.
				if (supports.Contains(DeviceCommands.PrintTextFiscal))
				{
					if (printExtraHeader)
					{ ++numlines_to_print; }

					if (printExtraFooter)
					{ ++numlines_to_print; }

					if (BusinessDomain.AppConfiguration.PrintLocationOnReceipts)
					{ ++numlines_to_print; }

					if (BusinessDomain.AppConfiguration.PrintPartnerOnReceipts)
					{ ++numlines_to_print; }

					if (BusinessDomain.AppConfiguration.PrintPartnerUICOnReceipts)
					{ ++numlines_to_print; }

					if (BusinessDomain.AppConfiguration.PrintOperatorOnReceipts)
					{ ++numlines_to_print; }

					if (first_prop != null)
					{ ++numlines_to_print; }

					if (second_prop != null)
					{ ++numlines_to_print; }

					if (third_prop != null)
					{ ++numlines_to_print; }

					if (fourth_prop != null)
					{ ++numlines_to_print; }

					// One more line is counted for the closing banner.
					++numlines_to_print;
				}

				// A count of 1 means only the banner would print, so 0 is passed and the banner is
				// left out. With only the operator flag set, the count is 2: both lines print and
				// 2 is passed. afterPrint runs after preparation whether or not the text lines
				// follow.
				manager.PrepareFiscalOperation(operation, numlines_to_print > 1 ? numlines_to_print : 0);
				afterPrint ();

				if ( ! supports.Contains(DeviceCommands.PrintTextFiscal))
				{
					return;
				}

				// These checks repeat the counting checks in the same order, so the lines printed
				// match the count passed above.
				if (printExtraHeader)
				{
					manager.cashReceiptPrinter.PrintTextFiscal(headerLine, DriverBase.TextAlign.Left);
				}

				if (printExtraFooter)
				{
					// The footer flag prints subHeaderLine.
					manager.cashReceiptPrinter.PrintTextFiscal(subHeaderLine, DriverBase.TextAlign.Left);
				}

				if (BusinessDomain.AppConfiguration.PrintLocationOnReceipts)
				{
					manager.cashReceiptPrinter.PrintTextFiscal(locationLine, DriverBase.TextAlign.Left);
				}

				if (BusinessDomain.AppConfiguration.PrintPartnerOnReceipts)
				{
					manager.cashReceiptPrinter.PrintTextFiscal(partnerLine, DriverBase.TextAlign.Left);
				}

				if (BusinessDomain.AppConfiguration.PrintPartnerUICOnReceipts)
				{
					manager.cashReceiptPrinter.PrintTextFiscal(partnerUicLine, DriverBase.TextAlign.Left);
				}

				if (BusinessDomain.AppConfiguration.PrintOperatorOnReceipts)
				{
					manager.cashReceiptPrinter.PrintTextFiscal(operatorLine, DriverBase.TextAlign.Left);
				}

				if (first_prop != null)
				{
					manager.cashReceiptPrinter.PrintTextFiscal(string.Format(firstPropertyFormat, first_prop.StringValue), DriverBase.TextAlign.Left);
				}

				if (second_prop != null)
				{
					manager.cashReceiptPrinter.PrintTextFiscal(string.Format(secondPropertyFormat, second_prop.StringValue), DriverBase.TextAlign.Left);
				}

				if (third_prop != null)
				{
					manager.cashReceiptPrinter.PrintTextFiscal(string.Format(thirdPropertyFormat, third_prop.StringValue), DriverBase.TextAlign.Left);
				}

				if (fourth_prop != null)
				{
					manager.cashReceiptPrinter.PrintTextFiscal(string.Format(fourthPropertyFormat, fourth_prop.StringValue), DriverBase.TextAlign.Left);
				}

				// The banner prints only when at least one optional line came before it, matching
				// the count greater than 1 test above.
				if (numlines_to_print > 1)
				{
					manager.cashReceiptPrinter.PrintTextFiscal(BusinessDomain.AppConfiguration.LocalString("UPPERCASE *** Artikli idu ispod *** V", "UPPERCASE ^^ItemsAreListedBelow"), DriverBase.TextAlign.Left);
				}
			}
		}
	}
}
