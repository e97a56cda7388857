using Warehouse.Business.Entities;

namespace Warehouse.Business.Operations
{
    /// <summary>
    /// A partner with an open operation (a restaurant order), as shown in the list of customers.
    /// </summary>
    public class Customer
    {
        public Customer(Partner partner, Operation operation)
        {
            Partner = partner;
            Operation = operation;
        }

        public Partner Partner { get; }

        public Operation Operation { get; }

        public string CustomerText
        {
            get { return Partner?.Name ?? Operation?.PartnerName2; }
        }

        public string OperationNumberText
        {
            get { return Operation == null ? string.Empty : Operation.GetFormattedOperationNumber(Operation.Id); }
        }

        public string OperatorText
        {
            get { return Operation == null ? string.Empty : Operation.UserName2 ?? User.Cache.GetById(Operation.UserId)?.Name; }
        }

        /// <summary>
        /// The guests of the order, from its NumberOfPeople property (0 when not given).
        /// </summary>
        public long NumberOfPeople
        {
            get { return Operation?.GetIntPropertyValue(OperationProperty.NUMBER_OF_PEOPLE_KEY) ?? 0; }
        }
    }
}
