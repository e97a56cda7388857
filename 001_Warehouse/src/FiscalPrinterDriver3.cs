/*
 * Drives a text-mode receipt printer through the cash-receipt controller interface by printing
 * everything itself, while many configuration, status and fiscal-memory members throw
 * NotSupportedException. Connect loads the settings that later steps read, such as the start, end
 * and drawer byte sequences and the total-only flag. A sale runs OpenFiscal, then AddItem for each
 * line, then Payment calls, then CloseFiscal. AddItem adds to the gross amount, the total and the
 * VAT breakdown; items are refused once a payment exists, and payments are refused with no items.
 * Header, totals and footer layout go to receiptPrinter, and printedCommands logs the steps so
 * PrintDuplicate can replay the last receipt.
 */
#nullable disable
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

using Warehouse.Data;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Devices;
using Warehouse.Business.Documents;
using Warehouse.Business.Operations;
using Warehouse.Hardware.Drivers;

/// <summary>
/// Базов драйвер за работа с принтери по ESC/POS протокол
/// </summary>
internal abstract class FiscalPrinterDriver3<TConnector> : EscPOSPrinter<TConnector>, ICashReceiptPrinterController
	where TConnector : DeviceConnector, new()
{
	#region Private constants

	private readonly string overpaidText = Translator.GetString(TranslationKey.TransOperationCashIn);
	private readonly string underpaidText = Translator.GetString(TranslationKey.TransOperationCashOut);

	#endregion

	#region Protected fields

	/// <summary>
	/// Брой продадени артикули
	/// </summary>
	protected int itemCount;

	/// <summary>
	/// Сума на артикулите без надценки
	/// </summary>
	/// <remarks>Попълва се от функцията <see cref="AddItem(string, string, double, string, double, double, double, FiscalPrinterTaxGroup)"/></remarks>
	private double grossAmount = 0d;

	/// <summary>
	/// Обща сума на бележката
	/// </summary>
	/// <remarks>Попълва се от функцията <see cref="AddItem(string, string, double, string, double, double, double, FiscalPrinterTaxGroup)"/></remarks>
	private double totalAmount = 0d;

	/// <summary>
	/// Брой празни редове преди отрязване на хартията
	/// </summary>
	protected int blankLinesBeforeCut;

	#endregion

	#region Private fields

	/// <summary>
	/// При TRUE се отваря чекмеджето на касата
	/// </summary>
	/// <remarks>Попълва се в Connect</remarks>
	private bool openDrawer = false;

	/// <summary>
	/// Начина на плащане и сумата, които са платени
	/// </summary>
	/// <remarks>Попълва се от функцията <see cref="Payment(double, BasePaymentType, long)"/></remarks>
	private readonly List<KeyValuePair<BasePaymentType, double>> payments = new List<KeyValuePair<BasePaymentType, double>>();

	private readonly List<FiscalCommand> printedCommands = new List<FiscalCommand>();

	#endregion

	#region Private fields for open/close receipt event

	private string printStartCommand;
	private string printEndCommand;
	private string drawerCommand;
	private bool printTotalOnly = false;
	private string receiptTitle;
	private readonly Dictionary<long, double> vatBreakdown = new Dictionary<long, double>();
	private Operation operation;
	private ReceiptPrinterBase<TConnector> receiptPrinter;

	private HashSet<DeviceCommands> supportedCommands;

	#endregion

	#region Constructor

	internal FiscalPrinterDriver3()
	{
		// The receipt layout helper is built around this driver instance and is shared by every
		// receipt printed through it.
		receiptPrinter = ReceiptPrinterBase<TConnector>.Create<TConnector>(this);
	}

	#endregion

	#region Public overrides

	public override HashSet<DeviceCommands> SupportedCommands => supportedCommands
		?? (supportedCommands = new HashSet<DeviceCommands>
		{
			DeviceCommands.UnloadPrintSettings,
			DeviceCommands.InitNonFiscalReceipt,
			DeviceCommands.CloseNonfiscReceipt,
			DeviceCommands.CancelNonfiscalReceipt,
			DeviceCommands.PrintNonfiscalText,
			DeviceCommands.CalculateSum,
			DeviceCommands.PrintSubtotal,
			DeviceCommands.OpenCashDrawer,
			DeviceCommands.CheckPaperStatus,
			DeviceCommands.CheckFiscalClosurePossibility,
			DeviceCommands.CheckServiceClosurePossibility,
			DeviceCommands.InitReceipt,
			DeviceCommands.FullPayment,
			DeviceCommands.CloseReceipt,
			DeviceCommands.PrintKeyValueTextNonFiscal,
			DeviceCommands.AddItemNonFiscal,
			DeviceCommands.AddModifiedItemNonFiscal,
			DeviceCommands.PrintFromFiscalMemoryDateToDate,
			DeviceCommands.PrintFromFiscalMemoryNumberToNumber,
			DeviceCommands.SubtotalWithOptions,
			DeviceCommands.GetPrintDetailsSettings,
			DeviceCommands.InitOpenReceipt,
			DeviceCommands.AddOpenItem
		});

	/// <inheritdoc />
	public int NonFiscalTextCharsPerLine => (Owner?.DoubleTextWidth ?? false) ? textCharsPerLine / 2 : textCharsPerLine;

	/// <inheritdoc />
	public int FiscalTextCharsPerLine => (Owner?.DoubleTextWidth ?? false) ? textCharsPerLine / 2 : textCharsPerLine;

	/// <inheritdoc />
	public FiscalPrinterTaxGroup DefaultTaxGroup => FiscalPrinterTaxGroup.Group1;

	/// <inheritdoc />
	public bool PrintTotalOnly => printTotalOnly;

	public override void Connect(ConnectParametersCollection connectParameters)
	{
		Initialize();

		// Each setting is read by an unboxing cast, so each entry must hold exactly a bool or a
		// string as cast here, or the cast throws.
		openDrawer = (bool)connectParameters[ConnectParameters.OpenDrawer];
		printStartCommand = (string)connectParameters[ConnectParameters.PrintStartCommand];
		printEndCommand = (string)connectParameters[ConnectParameters.PrintEndCommand];
		drawerCommand = (string)connectParameters[ConnectParameters.DrawerCommand];
		printTotalOnly = (bool)connectParameters[ConnectParameters.PrintTotalOnly];

		receiptPrinter.LoadReceiptTitle();
	}

	public override void Disconnect()
	{
	}
	#endregion

	#region Protected methods
	protected void ApplyCharactersPerLine(ConnectParametersCollection connectParameters)
	{
		// Used by derived drivers while connecting; the value feeds both NonFiscalTextCharsPerLine
		// and FiscalTextCharsPerLine, which halve it when the owner uses double-width text.
		textCharsPerLine = (int)connectParameters[ConnectParameters.CharactersInLine];
	}
	protected void ApplyBlankLinesBeforeCut(ConnectParametersCollection connectParameters)
	{
		// Zero or a negative value means no extra feed, because CloseNonFiscal and CloseFiscal
		// only feed when the value is above zero.
		blankLinesBeforeCut = (int)connectParameters[ConnectParameters.BlankLinesBeforeCut];
	}
	#endregion

	#region ICashReceiptPrinterController implementation

	/// <inheritdoc />
	public void SetDateTime(DateTime NewDateTime)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void SyncDate()
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void SyncTime()
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void SetVATRates(double? Rate1, double? Rate2, double? Rate3, double? Rate4, double? Rate5, double? Rate6)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void SetFooterText(int Line, string Text)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void SetPrintingOptions(bool DrawerAndCutOnly, bool PrintSoftCopies, bool PrintCopyAndCut, bool PrintLogo)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void SetGraphicalLogo(bool Use)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void SetAutoPaperCut(bool Use)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void SetZeroRegisterPrint(bool Use)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void SetJournalPrintSpeed(int PrintSpeed, int DownloadSpeed)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void SetReceiptEndFeed(int EndFeed)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void SetBufferedPrint(bool Use)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void SetPrintContrast(int Contrast)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void SetBarcodeHeight(int Height)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void GetHeaderText(int Line, out string Text)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void GetFooterText(int Line, out string Text)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void GetPrintingOptions(out bool DrawerAndCutOnly, out bool PrintSoftCopies, out bool PrintCopyAndCut, out bool PrintLogo)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void GetGraphicalLogo(out bool Use)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void GetAutoPaperCut(out bool Use)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void GetZeroRegisterPrint(out bool Use)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void GetJournalPrintSpeed(out int PrintSpeed, out int DownloadSpeed)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void GetReceiptEndFeed(out int EndFeed)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void GetBufferedPrint(out bool Use)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void GetPrintContrast(out int Contrast)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void GetBarcodeHeight(out int Height)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void SetGraphicalLogoBitmap(string BitmapPath)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void SetTextField(int Field, string Text)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void GetTextField(int Field, out string Text)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void SetPaymentName(BasePaymentType PaymentType, string Text)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void GetPaymentName(BasePaymentType PaymentType, out string Text)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void SetReceiptCode(string Text)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void SetOrderCode(long Text)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void SetOperation(Operation Operation)
	{
		// Stored for receiptPrinter's PrintHeader in OpenFiscal and PrintFooter in CloseFiscal; it
		// is not reset after a receipt, so later receipts reuse it until it is replaced.
		operation = Operation;
	}

	/// <inheritdoc />
	public void SetInvoice(Invoice Invoice, bool IsCopy)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public virtual void SetDoubleSize(bool doubleWidth, bool doubleHeight)
	{
		// Maps each flag to a factor of 2 or 1; SendPrintMode turns the factors into the bytes
		// sent.
		SendPrintMode(doubleWidth ? 2 : 1, doubleHeight ? 2 : 1);
	}

	protected virtual void SendPrintMode(int width, int height)
	{
            // Builds the ESC ! n print-mode byte: bit value 32 selects double width and 16 double
            // height, so (2, 2) sends 27, 33, 48 and (1, 1) sends 27, 33, 0. A factor of 3 sets
            // the same bits as 2, and every other mode bit stays clear.
            byte num = 0;

		if (width > 1)
		{
			num += 32;
		}

		if (height > 1)
		{
			num += 16;
		}

		SendMessage(new byte[3]
		{
			27,
			33,
			num
		});
	}

	/// <inheritdoc />
	public void PrintPaddedLine(string label, string value, char filler)
	{
		// The label is padded with the filler to the line width minus the value length, so the
		// value ends flush right: with 32 characters and value "20.00" the label is padded to 27.
		// A longer label is not cut, and PrintFreeText wraps the resulting line.
		PrintFreeText(label.PadRight(NonFiscalTextCharsPerLine - value.Length, filler) + value);
	}

	#endregion

	#region ITextPrinterDevice implementation

	/// <inheritdoc />
	public virtual void OpenNonFiscal(bool IsServiceReceipt)
	{
		// Only the configured start sequence is sent; none of the receipt totals state is reset
		// here.
		SendPrintStart();
	}

	/// <inheritdoc />
	public void SetTitleNonFiscal(ReceiptTitleType TitleType)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void PrintTitleNonFiscal(string Title)
	{
		// Title and header print centered in double height, then the owner's size and left
		// alignment are restored before the date line; Owner is dereferenced without a null check,
		// so it must be set.
		SetAlignment(TextAlign.Center);
		SetDoubleSize(Owner.DoubleTextWidth, doubleHeight: true);
		PrintFreeText(Title);

		var s = Owner.HeaderText;
		if (!string.IsNullOrEmpty(s))
		{
			PrintFormattedLines(s);
		}

		SetDoubleSize(Owner.DoubleTextWidth, Owner.DoubleTextHeight);
		SetAlignment(TextAlign.Left);

		if (Owner.PrintDateAndTime)
		{
			var date = BusinessDomain.GetFormattedDate(BusinessDomain.Today);
			var time = BusinessDomain.Now.ToString("HH:mm:ss");
			// Date on the left, time on the right: with 32 characters the date is padded to 24 so
			// the eight-character time ends at the last column.
			PrintFreeText(date.PadRight(NonFiscalTextCharsPerLine - time.Length) + time);
		}

		PaperFeed();
	}

	/// <inheritdoc />
	public void PrintTextNonFiscal(string Text)
	{
		// A literal "---" is replaced by a separator line of full non-fiscal width.
		if (Text == "---")
		{
			Text = GetSeparatorLine(NonFiscalTextCharsPerLine);
		}

		PrintFreeText(Text);
	}

	/// <inheritdoc />
	public void PrintFormattedTextNonFiscal(string Text)
	{
		// Same separator rule, but the text then goes through the underscore size markup of
		// PrintFormattedLines.
		if (Text == "---")
		{
			Text = GetSeparatorLine(NonFiscalTextCharsPerLine);
		}

		PrintFormattedLines(Text);
	}

	/// <inheritdoc />
	public virtual void PrintKeyValueNonFiscal(string Key, string Value, string Filler)
	{
		if (Key == null)
		{
			throw new ArgumentNullException(nameof(Key));
		}

		if (Value == null)
		{
			throw new ArgumentNullException(nameof(Value));
		}

		if (Filler == null)
		{
			throw new ArgumentNullException(nameof(Filler));
		}

		// Null was rejected above, so this catches the empty string, which would never lengthen
		// the builder and would make the padding loop below run forever.
		if (string.IsNullOrEmpty(Filler))
		{
			throw new ArgumentException(nameof(Filler));
		}

		if (Key == "---")
		{
			PrintTextNonFiscal("---");
			return;
		}

		var charsPerLine = NonFiscalTextCharsPerLine;
		// When key and value together fill or exceed the line, they are printed joined with no
		// filler and left to wrapping.
		if (Key.Length + Value.Length >= charsPerLine)
		{
			PrintTextNonFiscal(Key + Value);
			return;
		}

		// Example: 32 characters, key "Total" and value "12.50" give s = 27; filler is appended
		// until the key part reaches 27 characters, and Str.Trim with s limits it, which matters
		// when a multi-character filler overshoots.
		var s = charsPerLine - Value.Length;
		var builder = new StringBuilder(Key);
		while (builder.Length < s)
		{
			builder.Append(Filler);
		}

		PrintTextNonFiscal(Str.Trim(builder.ToString(), s) + Value);
	}

	/// <inheritdoc />
	public void AddItemNonFiscal(long ProductId, string Code, string Name,
		long Quantity, double Price, string Unit, double IncomePrice, double DiscountRate,
		double MarkUpRate, FiscalPrinterTaxGroup Group, string PaymentParam, string[] ExtraInfo)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void AddModifiedItemNonFiscal(long ProductId, string Code, string Name,
		long Quantity, double ModifierValue, double Price, string Unit,
		double IncomePrice, double DiscountRate, double MarkUpRate,
		FiscalPrinterTaxGroup Group, string ModifierType, string PaymentParam,
		string[] ModifierInfo, string[] ExtraInfo)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void CloseNonFiscal()
	{
		// Closes a non-fiscal slip: centered footer, then normal size and left alignment so the
		// next document does not inherit them, the optional blank lines, the cut, and last the end
		// sequence.
		SetAlignment(TextAlign.Center);

		var s = Owner.FooterText;
		if (!string.IsNullOrEmpty(s))
		{
			PrintFormattedLines(s);
		}

		SendPrintMode(1, 1);
		SetAlignment(TextAlign.Left);

		if (blankLinesBeforeCut > 0)
		{
			PaperFeed(blankLinesBeforeCut);
		}

		PaperCut();

		SendPrintEnd();
	}

	/// <inheritdoc />
	public void OpenRotatedNonFiscal(bool IsServiceReceipt)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void PrintTextRotatedNonFiscal(string Text)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void CloseRotatedNonFiscal()
	{
		throw new NotSupportedException();
	}

	#endregion

	#region IFiscalPrinterController implementation

	/// <inheritdoc />
	public void InitFiscal(int TaxNumberAsInt, int FiscalMemory, int ArchiveFileNumber, int ArchiveNumberInFMStorage)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void SetTitleFiscal(string Title)
	{
		// Kept until OpenFiscal hands it to the header; CloseFiscal clears it, so each receipt
		// needs its own title call.
		receiptTitle = Title;
	}

	/// <inheritdoc />
	public virtual void OpenFiscal()
	{
		SendPrintStart();

		// The header prints before the per-receipt state below is reset.
		receiptPrinter.PrintHeader(receiptTitle, operation);
		PaperFeed();

		// Sale state starts from zero only here, so a receipt begun without OpenFiscal continues
		// the previous receipt's totals, payments and log.
		itemCount = 0;
		grossAmount = 0d;
		totalAmount = 0d;
		vatBreakdown.Clear();
		payments.Clear();
		printedCommands.Clear();

		// Logged first, after the clear, so a replay of the log starts with a fresh header and
		// reset.
		printedCommands.Add(new FiscalCommand(nameof(OpenFiscal), Array.Empty<object>()));
	}

	/// <inheritdoc />
	public void OpenFiscalUSNSale(string HashId)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void OpenFiscalUSNAnnul(string SaleHashId, string FiscalDeviceNum, DateTime StornoDateTime, string Message)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void OpenFiscalUSNReturn(string SaleHashId, string NewHashId, DateTime NewSaleDateTime, string Message)
	{
		throw new NotSupportedException();
	}

	public void PrintFormattedLines(string Text)
	{
		// Two passes: underscore markup first splits the text into runs tagged with a TextSize,
		// then each run is printed, with a print-mode command sent only when the size changes.
		var result = new List<KeyValuePair<TextSize, string>>();

		// Default size is normal
		var position = TextSize.Normal;
		var builder = new StringBuilder();
		var closing = false;
		// The deepest reachable size is Double unless the device attributes report a doublewidth
		// above 2, which allows Triple.
		var maxSize = TextSize.Double;

		if (((Dictionary<string, object>)GetAttributes()).TryGetValue("doublewidth", out var a))
		{
			var num = Convert.ToInt32(a);
			if (num > 2)
			{
				maxSize = TextSize.Triple;
			}
		}

		foreach (var c in Text)
		{
			// In the markup, n underscores in a row select the TextSize at index n and the same
			// count closes it: "_A_" prints A as DoubleWidth, "__A__" as DoubleHeight, "___A___"
			// as Double. From Normal, an underscore flushes pending text and steps one size up.
			if (position == TextSize.Normal)
			{
				if (c == '_')
				{
					if (builder.Length > 0)
					{
						result.Add(new KeyValuePair<TextSize, string>(position, builder.ToString()));
						builder.Clear();
					}

					position++;
				}
				else
				{
					builder.Append(c);
				}

				closing = false;
				continue;
			}

			// At the deepest size an underscore closes only when text is pending; otherwise it is
			// kept as a literal character.
			if (position == maxSize)
			{
				if (c == '_' && builder.Length > 0)
				{
					result.Add(new KeyValuePair<TextSize, string>(position, builder.ToString()));
					builder.Clear();
					position--;

					closing = true;
				}
				else
				{
					builder.Append(c);
					closing = false;
				}

				continue;
			}

			// Between Normal and the deepest size, an underscore after text flushes it and steps
			// down with closing set; further underscores step down while closing holds, else up.
			// Tracing "__A__": Normal, DoubleWidth, DoubleHeight, A stored as DoubleHeight, then
			// DoubleWidth and Normal.
			if (c == '_')
			{
				if (builder.Length > 0)
				{
					result.Add(new KeyValuePair<TextSize, string>(position, builder.ToString()));
					builder.Clear();
					position--;

					closing = true;
				}
				else
				{
					if (closing)
					{
						position--;
					}
					else
					{
						position++;
					}
				}

				continue;
			}

			builder.Append(c);
			closing = false;
		}

		// Text after the last marker keeps the size in effect at that point, even when a marker
		// was never closed.
		if (builder.Length > 0)
		{
			result.Add(new KeyValuePair<TextSize, string>(position, builder.ToString()));
			builder.Clear();
		}

		// None matches no run, so the first run always sends its mode; the last mode stays active
		// after return, which is why the close methods reset to (1, 1).
		var previous = TextSize.None;
		foreach (var item in result)
		{
			if (previous != item.Key)
			{
				int width;
				switch (item.Key)
				{
					case TextSize.DoubleWidth:
					case TextSize.Double:
						width = 2;
						break;

					case TextSize.TripleWidth:
					case TextSize.Triple:
						width = 3;
						break;

					default:
						width = 1;
						break;
				}

				int height;
				switch (item.Key)
				{
					case TextSize.DoubleHeight:
					case TextSize.Double:
						height = 2;
						break;

					case TextSize.TripleHeight:
					case TextSize.Triple:
						height = 3;
						break;

					default:
						height = 1;
						break;
				}

				SendPrintMode(width, height);
				previous = item.Key;
			}

			// Within a run, \x1c and \x1d split the text into separate printed lines, and empty
			// pieces are dropped, so consecutive separators add no blank line.
			var strs = item.Value.Split(new [] {"\x1c", "\x1d"}, StringSplitOptions.RemoveEmptyEntries);
			foreach (var str in strs)
			{
				PrintFreeText(str);
			}
		}
	}

	/// <inheritdoc />
	public virtual void AddItem(string ProductId, string Name, double Quantity, string Code, double UnitPrice, double IncomePrice, double DiscountRate, FiscalPrinterTaxGroup Group)
	{
		// Items are refused once any payment is recorded, with a HardwareErrorException carrying
		// this error code.
		if (payments.Count > 0)
		{
			lastErrorState.SetError("ALRDYFNSHDPYMNTS");
			throw new HardwareErrorException(lastErrorState);
		}

		// Price and quantity are rounded before printing and accumulation, so the line text, the
		// totals and the replay log all use the rounded figures.
		UnitPrice = Currency.Round(UnitPrice, PriceType.Sale);
		Quantity = Warehouse.Business.Entities.Quantity.Round(Quantity);

		var charsPerLine = NonFiscalTextCharsPerLine;
		// The name is limited to one line width before layout.
		Name = Str.Trim(Name, charsPerLine);

		string itemQtyPriceInfo;
		double markUpValue;
		string text;
		{
			var strQty = Warehouse.Business.Entities.Quantity.ToString(Quantity);
			var strPrice = Currency.ToString(UnitPrice, PriceType.Sale);
			var strAmount = Currency.ToString(Quantity * UnitPrice, PriceType.Sale);

			text = VATGroup.GetVATCode(Group);
			// FitLine combines code, quantity, unit price, line amount and VAT code into one block
			// that is placed at the right edge.
			itemQtyPriceInfo = receiptPrinter.FitLine(Code, strQty, strPrice, strAmount, text);
		}

		// If name, one space and block fit, they share a line: 32 characters, a 12-character name
		// and an 18-character block give 31, so the name is padded to 14. Otherwise the name
		// prints alone and the block prints right-aligned below it.
		if (Name.Length + itemQtyPriceInfo.Length + 1 <= charsPerLine)
		{
			PrintFreeText(Name.PadRight(charsPerLine - itemQtyPriceInfo.Length) + itemQtyPriceInfo);
		}
		else
		{
			PrintFreeText(Name);
			PrintFreeText(itemQtyPriceInfo.PadLeft(charsPerLine));
		}

		// The rate adjusts the line by price times rate / 100 times quantity, so a negative rate
		// acts as a discount: price 10, quantity 2 and rate -10 give -2 and a line value of 18. It
		// is skipped for a zero rate or a non-positive price.
		if (!Number.IsZero(DiscountRate) && UnitPrice > 0d)
		{
			markUpValue = UnitPrice * DiscountRate / 100d * Quantity;
			PrintFreeText(receiptPrinter.FormatPercentLine(DiscountRate, markUpValue));
		}
		else
		{
			markUpValue = 0d;
		}

		var Value = UnitPrice * Quantity + markUpValue;
		// grossAmount collects amounts before adjustment and totalAmount after it, each re-rounded
		// on every item; the VAT breakdown receives the unrounded line value instead.
		grossAmount = Currency.Round(grossAmount + UnitPrice * Quantity, PriceType.Sale);
		totalAmount = Currency.Round(totalAmount + UnitPrice * Quantity + markUpValue, PriceType.Sale);

		// A VAT code with no cached group falls back to the default group.
		var saleVatGroup = VATGroup.Cache.GetByCode(text) ?? VATGroup.Cache.GetById(VATGroup.DefaultId);
		saleVatGroup.AccumulateBreakdown(Value, true, vatBreakdown);

		itemCount++;

		// Logged with the trimmed name and rounded values, which is what a duplicate reprints.
		printedCommands.Add(new FiscalCommand(nameof(AddItem), new object[] { ProductId, Name, Quantity, Code, UnitPrice, IncomePrice, DiscountRate, Group }));
	}

	/// <inheritdoc />
	public void SubTotal(bool PrintText, bool Display, double DiscountRate)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void Payment(double Amount, BasePaymentType PaymentType, long ExcessPaymentType = 0)
	{
		// Before the first payment this prints the receipt total; later payments skip it because
		// payments is no longer empty.
		EnsureTotalPrinted();

		// A payment with no items raises the same error code as an item added after a payment.
		if (itemCount == 0)
		{
			lastErrorState.SetError("ALRDYFNSHDPYMNTS");
			throw new HardwareErrorException(lastErrorState);
		}

		Amount = Currency.Round(Amount, PriceType.Sale);

		// The label comes from the first payment type whose key equals the enum's integer value;
		// if none matches, no line is printed but the amount is still recorded and counted in
		// CloseFiscal.
		foreach (var keyValue in receiptPrinter.GetPaymentTypes())
		{
			if (keyValue.Key == (int)PaymentType)
			{
				PrintPaddedLine(keyValue.Value, Currency.ToString(Amount, PriceType.Sale), ' ');
				break;
			}
		}

		payments.Add(new KeyValuePair<BasePaymentType, double>(PaymentType, Amount));
		// ExcessPaymentType has no effect on printing here; it is kept only in the logged command.
		printedCommands.Add(new FiscalCommand(nameof(Payment), new object[] { Amount, PaymentType, ExcessPaymentType }));
	}

	private void EnsureTotalPrinted()
	{
		// A non-empty payments list means an earlier call already printed the total, which keeps
		// it to one total per receipt.
		if (payments.Count > 0)
		{
			return;
		}

		PaperFeed();

		receiptPrinter.PrintTotal(totalAmount, grossAmount, vatBreakdown);
	}

	/// <inheritdoc />
	public void CloseFiscal(out string Text)
	{
		// A receipt closed without any payment still gets its total here, and the check below then
		// prints the whole total as underpaid.
		EnsureTotalPrinted();

		var sum = payments.Sum(x => x.Value);
		// An overpayment prints overpaidText with the excess, e.g. total 18.00 and payments 20.00
		// give 2.00; a shortfall prints underpaidText with the missing amount.
		if (!Number.IsEqualTo(sum, totalAmount))
		{
			if (sum > totalAmount)
			{
				PrintPaddedLine(overpaidText, Currency.ToString(sum - totalAmount, PriceType.Sale), ' ');
			}
			else
			{
				PrintPaddedLine(underpaidText, Currency.ToString(totalAmount - sum, PriceType.Sale), ' ');
			}
		}

		receiptPrinter.PrintFooter(operation);

		SendPrintMode(1, 1);
		SetAlignment(TextAlign.Left);

		if (blankLinesBeforeCut > 0)
		{
			PaperFeed(blankLinesBeforeCut);
		}

		PaperCut();

		// The log is left intact after closing, so PrintDuplicate can reprint the finished receipt
		// until the next OpenFiscal; Text is always null and the title is cleared.
		printedCommands.Add(new FiscalCommand(nameof(CloseFiscal), Array.Empty<object>()));

		Text = null;
		receiptTitle = null;

		SendPrintEnd();
	}

	/// <inheritdoc />
	public void CancelFiscalOperation(out bool Canceled)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void PrintTextFiscal(string Text, TextAlign Align)
	{
		// Logged so that body text added to the receipt appears in a duplicate.
		receiptPrinter.PrintAlignedText(Text, Align);

		printedCommands.Add(new FiscalCommand(nameof(PrintTextFiscal), new object[] { Text, Align }));
	}

	/// <inheritdoc />
	public void PrintFormattedTextFiscal(string Text)
	{
		if (Text == "---")
		{
			Text = GetSeparatorLine(FiscalTextCharsPerLine);
		}

		PrintFormattedLines(Text);

		// The logged text is the expanded separator, not "---".
		printedCommands.Add(new FiscalCommand(nameof(PrintFormattedTextFiscal), new object[] { Text }));
	}

	/// <summary>
	/// Отпечатва повторно командите, записани за последната бележка.
	/// </summary>
	public void PrintDuplicate()
	{
		// Nothing is logged before the first OpenFiscal, so the call does nothing then.
		if (printedCommands.Count == 0)
		{
			return;
		}

		// A snapshot is iterated so that changes Execute makes to printedCommands through this
		// driver cannot disturb the loop.
		var command = printedCommands.ToList();

		foreach (var item in command)
		{
			item.Execute(this);
		}
	}
	#endregion

	#region IFiscalPrinterDevice implementation

	/// <inheritdoc />
	public void PaperFeed(int Count)
	{
		// A count of zero or less feeds nothing.
		for (var i = 0; i < Count; i++)
		{
			PaperFeed();
		}
	}

	/// <inheritdoc />
	public void PrintSignature(SaleSignature signature)
	{
		// The wrap width is the fiscal line width rounded down to a multiple of 7, e.g. 48 becomes
		// 42.
		var width = (FiscalTextCharsPerLine / 7) * 7;

		// Each non-blank part of the signature gets a centered caption and its wrapped lines;
		// printing goes through PrintTextFiscal, so these lines are logged for a duplicate as
		// well.
		if (!string.IsNullOrWhiteSpace(signature.InternalInfo))
		{
			PrintTextFiscal(Translator.GetString(TranslationKey.TransSealsInternalInfo), TextAlign.Center);
			foreach (var line in Str.WrapLines(signature.InternalInfo, width, 10, true))
			{
				PrintTextFiscal(line, TextAlign.Left);
			}
		}

		if (!string.IsNullOrWhiteSpace(signature.ReceiptInfo))
		{
			PrintTextFiscal(Translator.GetString(TranslationKey.TransSealsPublicInfo), TextAlign.Center);
			foreach (var line in Str.WrapLines(signature.ReceiptInfo, width, 10, true))
			{
				PrintTextFiscal(line, TextAlign.Left);
			}
		}

		if (!string.IsNullOrWhiteSpace(signature.DeviceId))
		{
			PrintTextFiscal(Translator.GetString(TranslationKey.TransSealsDeviceNumber), TextAlign.Center);
			foreach (var line in Str.WrapLines(signature.DeviceId, width, 10, true))
			{
				PrintTextFiscal(line, TextAlign.Left);
			}
		}
	}

	/// <inheritdoc />
	public void SetPrintFonts(bool FirsFontType, bool SecondFontType)
	{
		throw new NotSupportedException();
	}

	public override void PrintFreeText(string Text)
	{
		// The status query runs only when SupportedCommands, which derived drivers may override,
		// includes the extended status command; the set defined here does not.
		if (SupportedCommands.Contains(DeviceCommands.GetExtendedDeviceStatus))
		{
			GetStatus();
		}

		if (Text == null)
		{
			Text = string.Empty;
		}

		// A string from the string table and carriage returns are normalized first, then the text
		// is wrapped to the non-fiscal width, ended with \x1c, encoded and sent.
		Text = Text.Replace(StringTable.GetString2(-1981895982), "\x1c");
		Text = Text.Replace('\r', '\n');

		Text = Str.Wrap(Text, NonFiscalTextCharsPerLine, 100, true);
		Text = Text + "\x1c";
		SendMessage(GetTextBytes(Text));
	}

	/// <inheritdoc />
	public void GetFiscalReceiptStatus(bool TaxPosReport, out bool IsOpen, out int DocumetnNumber, out double GrandTotal, out double Payed)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void GetDiagnosticInfo(bool TaxPosReport, out string TaxNumber, out DateTime FMDate, out string FmVersion, out int ReceiptsCount, out string FMSerialNumber, out string TaxDeviceSerialNumber)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void GetVATRatesInfo(out Dictionary<FiscalPrinterTaxGroup, double> VatRates)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void GetTaxNumber(out string TaxNumber)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void GetLastDocumentNumber(out string DocumentNumber)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void GetConstants(out Dictionary<string, string> Constants)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void GetDateTime(out DateTime Value)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void GetMeasuringUnits(out Dictionary<int, string> Value)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void GetSerialNumbers(out string FMSerialNumber, out string TaxDeviceSerialNumber)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void DailyXReport(bool ResetCounters, out string WorkingKeys, out Dictionary<FiscalPrinterTaxGroup, double> VatRates)
	{
		// X and Z reports are both printed by DailyReportPrinter with this driver and differ in
		// title and the final flag; the out values are always empty.
		DailyReportPrinter.PrintDailyReport(this, Translator.GetString(TranslationKey.TransReportXDaily), false);
		WorkingKeys = string.Empty;
		VatRates = new Dictionary<FiscalPrinterTaxGroup, double>();
	}

	/// <inheritdoc />
	public void DailyZReport(bool ResetCounters, out string WorkingKeys, out Dictionary<FiscalPrinterTaxGroup, double> VatRates)
	{
		DailyReportPrinter.PrintDailyReport(this, Translator.GetString(TranslationKey.TransReportZDaily), true);
		WorkingKeys = string.Empty;
		VatRates = new Dictionary<FiscalPrinterTaxGroup, double>();
	}

	/// <inheritdoc />
	public void DailyEJReport(bool ResetCounters, out string WorkingKeys, out Dictionary<FiscalPrinterTaxGroup, double> VatRates)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void DetailFMReportByNumbers(int StartReceiptNumber, int EndReceiptNumber)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void ShortFMReportByNumbers(int StartReceiptNumber, int EndReceiptNumber)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void DetailFMReportByDates(DateTime StartReceiptDate, DateTime EndReceiptDate)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void ShortFMReportByDates(DateTime StartReceiptDate, DateTime EndReceiptDate)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void OperatorsReport()
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void RAMResetsReport()
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void VATRateChangesReport()
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void RegisterCash(double Amount)
	{
		throw new NotSupportedException();
	}

	/// <inheritdoc />
	public void RegisterCashExtended(double Amount, string Operator, string OperatorPass)
	{
		throw new NotSupportedException();
	}
	#endregion

	#region Public abstract and virtual methods

	/// <summary>
	/// Изпраща командата за начало на печат.
	/// </summary>
	public virtual void SendPrintStart()
	{
		// A blank or missing sequence sends nothing.
		if (!string.IsNullOrWhiteSpace(printStartCommand))
		{
			SendByteCommand(printStartCommand);
		}
	}

	/// <summary>
	/// Изпраща командата за край на печат.
	/// </summary>
	public virtual void SendPrintEnd()
	{
		if (!string.IsNullOrWhiteSpace(printEndCommand))
		{
			SendByteCommand(printEndCommand);
		}
	}

	/// <summary>
	/// Отваря чекмеджето на касата.
	/// </summary>
	public virtual void OpenCashDrawer()
	{
		// The drawer opens only when enabled at connect and a drawer sequence is configured;
		// otherwise the call does nothing.
		if (openDrawer && !string.IsNullOrWhiteSpace(drawerCommand))
		{
			SendByteCommand(drawerCommand);
		}
	}

	public bool TryPrintFormObject(DocumentBase document)
	{
		// The decision goes to receiptPrinter together with the blank-line count used before
		// cutting.
		return receiptPrinter.ShouldPrintDocument(document, blankLinesBeforeCut);
	}
	#endregion

	#region Private methods

	private void SendByteCommand(string listByte)
	{
		// Parses a comma-separated list of decimal byte values, e.g. "27,64" becomes {27, 64}.
		// Entries that are not whole numbers from 0 to 255 are skipped without notice, and a list
		// with no valid entry sends an empty message.
		var list = new List<byte>();
		var strArray = listByte.Split(',');
		foreach (var s in strArray)
		{
			if (byte.TryParse(s, out var result))
			{
				list.Add(result);
			}
		}

		SendMessage(list.ToArray());
	}
	#endregion

	#region Nested types

	private enum TextSize
	{
		/// <summary>
		/// PrintFormattedLines moves through sizes by incrementing and decrementing, so the order
		/// from Normal to Triple matters; None sits last as the marker for no size sent yet.
		/// </summary>
		Normal,
		DoubleWidth,
		DoubleHeight,
		Double,
		TripleWidth,
		TripleHeight,
		Triple,
		None
	}

	#endregion
}
