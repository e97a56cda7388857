namespace Warehouse.Business.Operations
{
    public partial class Operation<T>
    {
        /// <summary>
        /// Name of the operation's location.
        /// </summary>
        public string Location
        {
            get { return Location2; }
            set { Location2 = value; }
        }
    }
}
