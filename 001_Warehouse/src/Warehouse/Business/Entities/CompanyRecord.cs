using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A company the documents are issued by.
    /// </summary>
    public class CompanyRecord
    {
        /// <summary>
        /// Name of the table, as LocalizationSet keys translations by it.
        /// </summary>
        public const string TABLE = "companyrecords";

        [DbColumn(DataField.CompanyId)]
        public long Id { get; set; } = -1;

        [DbColumn(DataField.CompanyName, 255)]
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// The default company of the logged-in user, else the default company of the database; null
        /// when there is none.
        /// </summary>
        public static CompanyRecord GetDefault()
        {
            if (BusinessDomain.DataAccessProvider == null)
                return null;

            User user = BusinessDomain.LoggedInUser;
            if (user != null && user.DefaultCompanyId > 0)
            {
                CompanyRecord company = BusinessDomain.DataAccessProvider.GetCompanyRecordById<CompanyRecord>(user.DefaultCompanyId);
                if (company != null)
                    return company;
            }

            return BusinessDomain.DataAccessProvider.GetDefaultCompanyRecord<CompanyRecord>();
        }
    }
}
