using Warehouse.Business.Documents;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;

namespace Warehouse.Business.Devices
{
    /// <summary>
    /// The cash receipt printer members that take business documents.
    /// </summary>
    public abstract partial class DriverBase
    {
        public virtual void SetOperation(Operation operation)
        {
        }

        public virtual void SetInvoice(Invoice invoice, bool isCopy)
        {
        }

        /// <summary>
        /// Registers the cash taken out for an expense (a negative cash-in).
        /// </summary>
        public virtual void RegisterCashExpense(FinalizeOperationOptions options)
        {
            RegisterCash(-options.CashExpenseAmount);
        }

        public virtual void SetTitleNonFiscal(ReceiptTitleType titleType)
        {
        }

        /// <summary>
        /// Prints one detail of the sale: the item name, then quantity and price.
        /// </summary>
        public virtual void PrintSaleLines(Sale sale, int index, int mode)
        {
            if (sale == null || index < 0 || index >= sale.Details.Count)
                return;

            var detail = sale.Details[index];
            PrintTextNonFiscal(detail.ItemName);
            PrintKeyValueNonFiscal(Quantity.ToString(detail.Quantity), Currency.ToString(detail.PriceOut, PriceType.Sale), " ");
        }
    }
}
