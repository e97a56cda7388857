using Warehouse.Business.Devices;

namespace Warehouse.Business
{
    public abstract partial class ConfigurationHolderBase
    {
        private ProformaPrint printProforma;

        /// <summary>
        /// When a pro-forma text is printed on fiscal receipts.
        /// </summary>
        [ConfigurationMember("0", DbKey = "PrintProforma")]
        public ProformaPrint PrintProforma
        {
            get { return printProforma; }
            set { SetValueConfig(ref printProforma, value); }
        }
    }
}
