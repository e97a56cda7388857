using Warehouse.Business.Entities;

namespace Warehouse.Business
{
    public static partial class BusinessDomain
    {
        /// <summary>
        /// The company the documents of the logged-in user are issued by.
        /// </summary>
        public static CompanyRecord CurrentCompany { get; set; }
    }
}
