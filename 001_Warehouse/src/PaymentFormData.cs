/*
 * Carries a payment's type and amount as strings, bound to form members by name.
 */
using Warehouse.Business.Documents;

internal sealed class PaymentFormData
{
	[FormMemberMapping("PaymentType", FormMemberType.Default)]
	public string PaymentType { get; set; }

	[FormMemberMapping("Amount", FormMemberType.Default)]
	public string Amount { get; set; }
}
