/*
 * Abstract base for operation details that overrides TotalPlusVAT.
 */
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.Business.Operations
{
	public abstract class PriceOutOperationDetail : OperationDetail
	{
		protected PriceOutOperationDetail()
		{

		}

		/// <summary>
		/// With baseTotalOnPricePlusVAT set, the rounded gross line minus its rounded discount
		/// share is rounded again; e.g. price 10, quantity 3, discount 10 gives 30 - 3 = 27;
		/// otherwise VAT is added to Total.
		/// </summary>
		public override double TotalPlusVAT => baseTotalOnPricePlusVAT
			? Warehouse.Business.Entities.Currency.Round(Warehouse.Business.Entities.Currency.Round(OriginalPricePlusVAT * Quantity, TotalsPriceType) - Warehouse.Business.Entities.Currency.Round(Warehouse.Business.Entities.Currency.Round(OriginalPricePlusVAT * Quantity, TotalsPriceType) * Discount / 100, TotalsPriceType), TotalsPriceType)
			: Warehouse.Business.Entities.Currency.Round(GetWithVAT(Total, GetUsePriceIn()), TotalsPriceType);
	}
}
