using Warehouse.Business;
using Warehouse.Hardware.Obrarix.Receipts;

internal class ZeroCashReceipt : CashReceiptBase
{
	public override string Name
	{
		get { return Translator.GetString(StringTable.GetString2(-1982036389)); }
	}

	public override string FormName
	{
		get { return StringTable.GetString2(-1982036440); }
	}

	public override bool CanAskUserBeforePrint
	{
		// Returning false means this receipt is printed without asking the cashier first.
		get { return false; }   // not to ask for the cashier if he want to print it
	}
}
