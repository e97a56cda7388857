/*
 * Holds one receipt's sequence number, label and money amounts through plain get and set pairs. No
 * value is derived from another: the total is stored as given and is not computed from subtotal,
 * tax and discount, so callers must keep them consistent.
 */
using Warehouse.Business.Devices;
using Warehouse.Data;

internal sealed class ReceiptTotals
{	  
	/// <summary>
	/// Numbers start at zero and the label at null until they are set.
	/// </summary>
	private long sequence;
	private string label;
	private double subtotal;
	private double taxAmount;
	private double discountAmount;
	private double total;

	public ReceiptTotals()
	{
	}

	public long GetSequence()
	{
		return sequence;
	}

	public void SetSequence(long value)
	{
		sequence = value;
	}

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string value)
	{
		label = value;
	}

	public double GetSubtotal()
	{
		return subtotal;
	}

	public void SetSubtotal(double value)
	{
		subtotal = value;
	}

	public double GetTaxAmount()
	{
		return taxAmount;
	}

	public void SetTaxAmount(double value)
	{
		taxAmount = value;
	}

	public double GetDiscountAmount()
	{
		return discountAmount;
	}

	public void SetDiscountAmount(double value)
	{
		discountAmount = value;
	}

	public double GetTotal()
	{
		return total;
	}

	public void SetTotal(double value)
	{
		total = value;
	}
}
