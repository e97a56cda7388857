using System;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A cash book row: money that came into or went out of a location's cash desk, e.g. with a
    /// cash payment.
    /// </summary>
    public class CashBookEntry
    {
        public CashBookEntry()
        {
        }

        /// <summary>
        /// An entry for the cash payment: its amount, date, location, partner and user.
        /// </summary>
        public CashBookEntry(Payment payment)
        {
            if (payment == null)
                throw new ArgumentNullException(nameof(payment));

            Amount = payment.Quantity;
            Date = payment.Date;
            LocationId = payment.LocationId;
            PartnerName = payment.PartnerName;
            UserId = payment.UserId;
            OperationNumber = payment.OperationId;
            PaymentDirection = payment.Sign < 0 ? TurnoverDirection.Out : TurnoverDirection.In;
        }

        [DbColumn(DataField.CashBookEntryId)]
        public long Id { get; set; } = -1;

        [DbColumn(DataField.CashBookEntryDate)]
        public DateTime Date { get; set; } = DateTime.Now;

        [DbColumn(DataField.CashBookEntryAmount)]
        public double Amount { get; set; }

        [DbColumn(DataField.CashBookEntryDirection)]
        public TurnoverDirection PaymentDirection { get; set; } = TurnoverDirection.In;

        [DbColumn(DataField.CashBookEntryTurnoverType)]
        public BaseTurnoverType TurnoverType { get; set; } = BaseTurnoverType.Income;

        [DbColumn(DataField.CashBookEntryLocationId)]
        public long LocationId { get; set; }

        [DbColumn(DataField.CashBookEntryUserId)]
        public long UserId { get; set; }

        [DbColumn(DataField.CashBookEntryOperationNumber)]
        public long OperationNumber { get; set; }

        /// <summary>
        /// The partner's name, used in the description template.
        /// </summary>
        public string PartnerName { get; set; }

        /// <summary>
        /// A format for Description: {0} is the operation number and {1} the partner's name.
        /// </summary>
        public string DescriptionTemplate { get; set; }

        /// <summary>
        /// The text of the entry; without one set it is made from DescriptionTemplate.
        /// </summary>
        [DbColumn(DataField.CashBookEntryDescription, 255)]
        public string Description
        {
            get
            {
                if (!string.IsNullOrEmpty(description) || string.IsNullOrEmpty(DescriptionTemplate))
                    return description ?? string.Empty;

                return string.Format(DescriptionTemplate, OperationNumber, PartnerName);
            }
            set { description = value; }
        }

        public void CommitChanges()
        {
            BusinessDomain.DataAccessProvider.AddUpdateCashBookEntry(this);
        }

        public void Delete()
        {
            if (Id > 0)
                BusinessDomain.DataAccessProvider.DeleteCashBookEntry(Id);
        }

        private string description;
    }
}
