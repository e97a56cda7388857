using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Warehouse.Business.Operations;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Members of Payment that other files use and Payment.cs lacks. A payment keeps one amount,
    /// <see cref="Quantity"/>, in the base currency.
    /// </summary>
    public partial class Payment
    {
        /// <summary>
        /// Prefix of the internal log entries that carry payment edits between devices
        /// (as <see cref="Operation.InvalidationDataType"/> does for operations).
        /// </summary>
        public const string InvalidationDataType = "@@P";

        /// <summary>
        /// The amount of the payment.
        /// </summary>
        [JsonIgnore]
        public double Amount => Quantity;

        /// <summary>
        /// The amount in the base currency; payments are kept in it, so the same as Amount.
        /// </summary>
        [JsonIgnore]
        public double BaseAmount => Quantity;

        /// <summary>
        /// The amount actually paid: the amount of a paid payment, 0 for a due one.
        /// </summary>
        [JsonIgnore]
        public double PaidAmount => Mode == PaymentMode.Paid ? Quantity : 0;

        [JsonIgnore]
        public PaymentType PaymentType => Type;

        /// <summary>
        /// The payment type id, or null when the payment has none.
        /// </summary>
        [JsonIgnore]
        public long? PaymentTypeId => TypeId > 0 ? TypeId : (long?)null;

        [JsonIgnore]
        public BasePaymentType BasePaymentType => Type?.BaseType ?? BasePaymentType.Cash;

        /// <summary>
        /// The state of the operation the payment belongs to.
        /// </summary>
        [JsonIgnore]
        public OperationState State => ParentOperation?.State ?? (Id > 0 ? OperationState.Saved : OperationState.New);

        /// <summary>
        /// The entity the payment belongs to (its operation), or null for a payment of its own.
        /// </summary>
        [JsonIgnore]
        public object Entity => ParentOperation;

        public double GetAmount()
        {
            return Quantity;
        }

        public double GetAmountInBaseCurrency()
        {
            return Quantity;
        }

        /// <summary>
        /// The payments of the operation of the given mode, with the operation set as their parent.
        /// </summary>
        public static List<Payment> GetForOperation(Operation operation, PaymentMode mode)
        {
            if (operation == null || operation.Id <= 0 || BusinessDomain.DataAccessProvider == null)
                return new List<Payment>();

            List<Payment> payments = BusinessDomain.DataAccessProvider.GetPaymentsForOperation<Payment>(operation.OperationType, operation.Id, mode);
            foreach (Payment payment in payments)
                payment.ParentOperation = operation;

            return payments;
        }

        /// <summary>
        /// The part of a paid amount that stays with the seller. Paid payments are saved for the
        /// amount of the sale, without the change given back, so the amount is returned as is.
        /// </summary>
        public static double SubtractCashChange(double amount)
        {
            return amount;
        }
    }
}
