/*
 * Nested helper classes of DeviceManagerBase that carry the state for printer and scale jobs: an
 * invoice printed as non-fiscal text on a cash receipt printer, an order receipt on a kitchen
 * printer, cancelling a fiscal operation, setting a scale price, and adding VAT group items. The
 * caller fills each object's public fields and then calls its method, which reads those fields and
 * sends commands to the printer in a fixed order. Optional printer steps depend on the device's
 * supported command set, and optional receipt lines depend on AppConfiguration flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Warehouse.Business.Devices;
using Warehouse.Business.Documents;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;

namespace Warehouse.Business
{
	public abstract partial class DeviceManagerBase : IDisposable
	{
		#region Invoice printing on a cash receipt printer

		/// <summary>
		/// Holds the invoice printing state. PrintInvoiceHeader calls OpenNonFiscal, so it runs
		/// before PrintInvoiceFooter, and neither method closes the receipt.
		/// </summary>
		private sealed class CashReceiptContext
		{
			public ICashReceiptPrinterController Printer;
			/// <summary>
			/// A command missing from this set skips the matching optional step instead of sending
			/// it to the printer.
			/// </summary>
			public HashSet<DeviceCommands> SupportedCommands;
			public Invoice CurrentInvoice;
			public bool IsDuplicate;
			public string TitleText;
			public string HeaderLine1;
			public string HeaderLine2;
			public string HeaderLine3;
			public string TaxNumberLabel;
			public string SupplierNumberLabel;
			public FinalizeOperationOptions Options;
			public string Note;
			public string Caption;
			public SortedDictionary<string, string> LeftEntries;
			public SortedDictionary<string, string> RightEntries;
			public string TotalLine;
			public StringBuilder HeaderBuffer;
			public StringBuilder FooterBuffer;
			public string[] Lines;
			public string[] ExtraLines;
			public StringBuilder TrailerBuffer;

			internal void PrintInvoiceHeader()
			{
				Printer.OpenNonFiscal(false);
				// SetInvoice is sent only when the printer supports it. If neither title command
				// is supported, no title is printed.
				if (SupportedCommands.Contains(DeviceCommands.SetInvoice))
					Printer.SetInvoice(CurrentInvoice, IsDuplicate);

				// Отпечатваме заглавната част
				if (SupportedCommands.Contains(DeviceCommands.PrintTitleNonFiscal))
					Printer.PrintTitleNonFiscal(TitleText);
				else if (SupportedCommands.Contains(DeviceCommands.PrintTextNonFiscal))
					Printer.PrintTextNonFiscal(Str.AlignCenter(TitleText, Printer.NonFiscalTextCharsPerLine, ' '));

				// The three header lines are printed without any empty check, each centred to the
				// printer's non-fiscal line width.
				Printer.PrintTextNonFiscal(Str.AlignCenter(HeaderLine1, Printer.NonFiscalTextCharsPerLine, ' '));
				Printer.PrintTextNonFiscal(Str.AlignCenter(HeaderLine2, Printer.NonFiscalTextCharsPerLine, ' '));
				Printer.PrintTextNonFiscal(Str.AlignCenter(HeaderLine3, Printer.NonFiscalTextCharsPerLine, ' '));
				Printer.PrintTextNonFiscal(string.Empty);

				// The supplier name is wrapped by Str.WrapLines to the line width and each wrapped
				// line is centred. Unlike the address, it is printed without a blank check.
				foreach (string line in Str.WrapLines(CurrentInvoice.SupplierName, Printer.NonFiscalTextCharsPerLine, 3, true))
				{
					Printer.PrintTextNonFiscal(Str.AlignCenter(line, Printer.NonFiscalTextCharsPerLine, ' '));
				}

				if (!string.IsNullOrWhiteSpace(CurrentInvoice.SupplierAddress))
				{
					foreach (string line in Str.WrapLines(CurrentInvoice.SupplierAddress, Printer.NonFiscalTextCharsPerLine, 3, true))
					{
						Printer.PrintTextNonFiscal(Str.AlignCenter(line, Printer.NonFiscalTextCharsPerLine, ' '));
					}
				}

				// The presence of the raw tax number decides whether a line is printed, but the
				// prepared TaxNumberLabel is what gets printed.
				if (!string.IsNullOrWhiteSpace(CurrentInvoice.SupplierTaxNumber))
					Printer.PrintTextNonFiscal(Str.AlignCenter(TaxNumberLabel, Printer.NonFiscalTextCharsPerLine, ' '));

				if (!string.IsNullOrWhiteSpace(CurrentInvoice.SupplierNumber))
					Printer.PrintTextNonFiscal(Str.AlignCenter(SupplierNumberLabel, Printer.NonFiscalTextCharsPerLine, ' '));

				Printer.PrintTextNonFiscal(string.Empty);
			}

			/// <summary>
			/// Prints, in this order: a blank line, LeftEntries, RightEntries, the total, a blank
			/// line, HeaderBuffer, a separator, FooterBuffer, a separator, Lines, ExtraLines and
			/// TrailerBuffer.
			/// </summary>
			internal void PrintInvoiceFooter()
			{
				Printer.PrintTextNonFiscal(string.Empty);
				// SortedDictionary yields entries in key order, so the entries appear sorted by
				// label rather than in insertion order.
				foreach (KeyValuePair<string, string> entry in LeftEntries)
				{
					Printer.PrintTextNonFiscal(Str.AlignRight(entry.Key + StringTable.GetString2(-1981907729) + entry.Value, Printer.NonFiscalTextCharsPerLine));
				}

				foreach (KeyValuePair<string, string> entry in RightEntries)
				{
					Printer.PrintTextNonFiscal(Str.AlignRight(entry.Key + StringTable.GetString2(-1981907729) + entry.Value, Printer.NonFiscalTextCharsPerLine));
				}

				// Отпечатваме крайната сума
				Printer.PrintTextNonFiscal(Str.AlignRight(TotalLine, Printer.NonFiscalTextCharsPerLine));
				Printer.PrintTextNonFiscal(string.Empty);

				// StringSplitOptions.None keeps empty pieces, so a buffer holding "a\nb\n" prints
				// three lines, the last one blank.
				foreach (string line in HeaderBuffer.ToString().Split('\n', StringSplitOptions.None))
				{
					Printer.PrintTextNonFiscal(line);
				}

				// The same fixed string is printed between the buffer sections.
				Printer.PrintTextNonFiscal(StringTable.GetString2(-1981907176));
				foreach (string line in FooterBuffer.ToString().Split('\n', StringSplitOptions.None))
				{
					Printer.PrintTextNonFiscal(line);
				}

				Printer.PrintTextNonFiscal(StringTable.GetString2(-1981907176));
				// Lines and ExtraLines are printed as given, without alignment or wrapping.
				foreach (string line in Lines)
				{
					Printer.PrintTextNonFiscal(line);
				}

				foreach (string line in ExtraLines)
				{
					Printer.PrintTextNonFiscal(line);
				}

				foreach (string line in TrailerBuffer.ToString().Split('\n', StringSplitOptions.None))
				{
					Printer.PrintTextNonFiscal(line);
				}
			}
		}

		#endregion

		#region Device batch

		/// <summary>
		/// Bundles the manager, the finalize options and a device array with an integer position
		/// into that array, so one object can carry them together.
		/// </summary>
		private sealed class DeviceBatchContext
		{
			public DeviceManagerBase Manager;
			public FinalizeOperationOptions Options;
			public Device[] Devices;
			public int Index;
		}

		#endregion

		#region Group filter

		private sealed class GroupFilter
		{
			public ItemsGroup Group;

			/// <summary>
			/// Returns false when the candidate's code is a prefix of Group's code. For example,
			/// with Group code "010203", candidate "0102" gives false and candidate "0104" gives
			/// true. This lets it act as a predicate that drops the group's ancestors.
			/// </summary>
			internal bool IsNotParentGroup(ItemsGroup candidate)
			{
				return !Group.Code.StartsWith(candidate.Code);
			}
		}

		#endregion

		#region Electronic scale price

		private sealed class PriceUpdateContext
		{
			public DeviceManagerBase Manager;
			public double Price;

			/// <summary>
			/// Forwards Price to the manager's electronicScale.
			/// </summary>
			internal void ApplyPrice()
			{
				Manager.electronicScale.SetPrice(Price);
			}
		}

		#endregion

		#region Fiscal operation cancel

		private sealed class CancelFiscalContext
		{
			public ICashReceiptPrinterController Printer;
			public bool Cancelled;

			/// <summary>
			/// If the printer supports GetStatus, the status is refreshed first. Any exception from
			/// GetStatus is swallowed, so the check below reads whatever LastErrorState then holds.
			/// A failed check returns without cancelling and leaves Cancelled unchanged. Without
			/// GetStatus support, the cancel is sent directly.
			/// </summary>
			internal void TryCancelFiscal()
			{
				if (Printer.SupportedCommands.Contains(DeviceCommands.GetStatus))
				{
					try
					{
						Printer.GetStatus();
					}
					catch (Exception)
					{
					}

					if (!Printer.LastErrorState.Check(new[] { StringTable.GetString2(-1981907722) }))
						return;
				}

				// Cancelled receives the printer's result through the out parameter.
				Printer.CancelFiscalOperation(out Cancelled);
			}
		}

		#endregion

		#region Order receipt printing

		private sealed partial class OrderInfoHolder
		{
			/// <summary>
			/// Holds the kitchen-printer receipt state. PaddingLength and LineBuffer are scratch
			/// fields that PrintReceipt overwrites for each padded line.
			/// </summary>
			public IKitchenPrinterController Printer;
			public string LeadingText;
			public Sale CurrentSale;
			public int PaddingLength;
			public string OperationLabel;
			public StringBuilder LineBuffer;
			public string Separator;
			public string Subtitle;
			public long OrderCodeNumber;
			public string OrderCodeLine;
			public string LocationLine;
			public string PartnerLine;
			public string PartnerUicLine;
			public string OperatorLine;
			public string FirstPropertyFormat;
			public string SecondPropertyFormat;
			public string ThirdPropertyFormat;
			public string FourthPropertyFormat;
			public bool IsCopy;
			public string Note;
			public string Caption;
			public FinalizeOperationOptions Options;
			public Sale ReferenceSale;
			public string ReceiptFooter;

			internal void PrintReceipt()
			{
				// Prints the leading text and a feed, then the operation number line (only for
				// saved sales), then the date/time line.
				Printer.PrintFreeText(LeadingText);
				Printer.PaperFeed();

				if (CurrentSale.State == OperationState.Saved)
				{
					string operationNumber = CurrentSale.FormattedOperationNumber;
					// Spaces push the number to the right edge. For example, a 3-char label and a
					// 7-char number on a 32-char line get 22 spaces. If the combined length
					// reaches the width, no spaces are added.
					PaddingLength = OperationLabel.Length + operationNumber.Length;
					LineBuffer = new StringBuilder(OperationLabel);
					for (int i = PaddingLength; i < Printer.TextCharsPerLine; i++)
					{
						LineBuffer.Append(' ');
					}

					LineBuffer.Append(operationNumber);
					Printer.PrintFreeText(LineBuffer.ToString());
				}

				string date = BusinessDomain.GetFormattedDate(BusinessDomain.Today);
				string time = BusinessDomain.Now.ToString(StringTable.GetString2(-1981934054));
				// Same layout with the date on the left and the time on the right.
				PaddingLength = date.Length + time.Length;
				LineBuffer = new StringBuilder(date);
				for (int i = PaddingLength; i < Printer.TextCharsPerLine; i++)
				{
					LineBuffer.Append(' ');
				}

				LineBuffer.Append(time);
				Printer.PrintFreeText(LineBuffer.ToString());
				Printer.PrintFreeText(Separator);

				// An empty subtitle skips both the centred line and its separator.
				if (Subtitle.Length > 0)
				{
					Printer.PrintFreeText(Str.AlignCenter(Subtitle, Printer.TextCharsPerLine, ' '));
					Printer.PrintFreeText(Separator);
				}

				// Tracks whether any info line was printed, so the closing separator and feed
				// appear only after real content.
				bool printed = false;
				// The order code needs both the configuration flag and a positive OrderCodeNumber.
				if (BusinessDomain.AppConfiguration.PrintOrderCodeOnReceipts && OrderCodeNumber > 0L)
				{
					Printer.PrintFreeText(OrderCodeLine);
					printed = true;
				}

				if (BusinessDomain.AppConfiguration.PrintLocationOnReceipts)
				{
					Printer.PrintFreeText(LocationLine);
					printed = true;
				}

				if (BusinessDomain.AppConfiguration.PrintPartnerOnReceipts)
				{
					Printer.PrintFreeText(PartnerLine);
					printed = true;
				}

				if (BusinessDomain.AppConfiguration.PrintPartnerUICOnReceipts)
				{
					Printer.PrintFreeText(PartnerUicLine);
					printed = true;
				}

				if (BusinessDomain.AppConfiguration.PrintOperatorOnReceipts)
				{
					Printer.PrintFreeText(OperatorLine);
					printed = true;
				}

				// The first property matching each DelegateCache key predicate is inserted into
				// the matching format string. Absent properties print nothing.
				OperationProperty property = CurrentSale.Properties.FirstOrDefault(DelegateCache.Instance.IsPropertyKeyOne);
				if (property != null)
				{
					Printer.PrintFreeText(string.Format(FirstPropertyFormat, property.StringValue));
					printed = true;
				}

				property = CurrentSale.Properties.FirstOrDefault(DelegateCache.Instance.IsPropertyKeyTwo);
				if (property != null)
				{
					Printer.PrintFreeText(string.Format(SecondPropertyFormat, property.StringValue));
					printed = true;
				}

				property = CurrentSale.Properties.FirstOrDefault(DelegateCache.Instance.IsPropertyKeyThree);
				if (property != null)
				{
					Printer.PrintFreeText(string.Format(ThirdPropertyFormat, property.StringValue));
					printed = true;
				}

				property = CurrentSale.Properties.FirstOrDefault(DelegateCache.Instance.IsPropertyKeyFour);
				if (property != null)
				{
					Printer.PrintFreeText(string.Format(FourthPropertyFormat, property.StringValue));
					printed = true;
				}

				property = CurrentSale.Properties.FirstOrDefault(DelegateCache.Instance.IsPropertyKeyFive);
				// The fifth property is printed raw, and only when ReceiptFieldValidate accepts
				// its value.
				if (property != null && BusinessDomain.WorkflowManager.ReceiptFieldValidate(property.StringValue))
				{
					Printer.PrintFreeText(property.StringValue);
					printed = true;
				}

				if (printed)
				{
					Printer.PrintFreeText(Separator);
					Printer.PaperFeed();
				}
			}

			/// <summary>
			/// Prints the sixth property if it passes validation, then a separator and
			/// ReceiptFooter if the footer passes validation, then cuts the paper when the printer
			/// supports PaperCut.
			/// </summary>
			internal void PrintReceiptFooter()
			{
				OperationProperty property = CurrentSale.Properties.FirstOrDefault(DelegateCache.Instance.IsPropertyKeySix);
				if (property != null && BusinessDomain.WorkflowManager.ReceiptFieldValidate(property.StringValue))
					Printer.PrintFreeText(property.StringValue);

				if (BusinessDomain.WorkflowManager.ReceiptFieldValidate(ReceiptFooter))
				{
					Printer.PrintFreeText(Separator);
					Printer.PrintFreeText(ReceiptFooter);
				}

				if (Printer.SupportedCommands.Contains(DeviceCommands.PaperCut))
					Printer.PaperCut();
			}
		}

		#endregion

		#region Hardware error handling

		private sealed class HardwareErrorResult
		{
			public HardwareErrorResponse Response;

			internal void SetRunZReport()
			{
				// Sets RunZReport to true exactly when Restart was pressed, and resets it to false
				// for any other button.
				Response.RunZReport = Response.Button == MessageButtons.Restart;
			}
		}

		#endregion

		#region Receipt text

		private sealed class ReceiptTextPrinter
		{
			public string Text;
			public ReceiptContext Context;

			internal void PrintText()
			{
				// Sends Text as one non-fiscal line through the context's printer.
				Context.printer.PrintTextNonFiscal(Text);
			}
		}

		#endregion

		#region Order receipt total

		private sealed class FooterPrinter
		{
			public string Label;
			public OrderInfoHolder Context;

			internal void PrintTotal()
			{
				// The label is padded with '_' so that the total ends at the line edge. For
				// example, with a 32-char line and total "12.50", the label is padded to 27 chars.
				// A longer label is left as is, and the line overflows.
				string total = Currency.ToString(Context.CurrentSale.TotalPlusVAT, PriceType.Sale, null);
				Context.Printer.PrintFreeText(Label.PadRight(Context.Printer.TextCharsPerLine - total.Length, '_') + total);
			}
		}

		#endregion

		#region VAT group items

		private sealed class VatGroupTotalContext
		{
			public KeyValuePair<VATGroup, double> VatEntry;
			public ItemPrintContext Context;

			internal void AddVatItem()
			{
				// Adds one item with quantity 1 and price VatEntry.Value. When set, the context's
				// VatRate and TaxGroup override the group's own VatValue and CodeValue.
				ICashReceiptPrinterController printer = Context.Manager.cashReceiptPrinter;
				printer.AddItem(StringTable.GetString2(-1981897511), Context.Message, 1d, Context.MeasureUnit, VatEntry.Value,
					Context.VatRate ?? VatEntry.Key.VatValue, 0d, Context.TaxGroup ?? VatEntry.Key.CodeValue);
			}
		}

		#endregion
	}
}
