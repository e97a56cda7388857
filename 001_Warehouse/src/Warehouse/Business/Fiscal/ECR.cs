namespace Warehouse.Business.Fiscal
{
    /// <summary>
    /// Formats of the messages exchanged with the electronic cash register service.
    /// </summary>
    public static class ECR
    {
        /// <summary>
        /// The date and time format of the values in the messages.
        /// </summary>
        public const string MessageFormat = "yyyy-MM-dd HH:mm:ss";
    }
}
