namespace Warehouse.Business
{
    public abstract partial class ConfigurationHolderBase
    {
        private string tanzaniaVfdServerUrl;
        private string tanzaniaBridgeAddress;

        /// <summary>
        /// Base address of the Tanzania Revenue Authority's virtual fiscal device service, used
        /// for client registration, login and receipts (the public TRA server by default).
        /// </summary>
        [ConfigurationMember("https://vfd.efd.go.tz")]
        public string TanzaniaVfdServerUrl
        {
            get { return tanzaniaVfdServerUrl; }
            set { SetClassConfig(ref tanzaniaVfdServerUrl, value); }
        }

        /// <summary>
        /// Host (and port) of the Obrarix bridge that takes the saved Z reports of the Tanzanian
        /// virtual fiscal device; empty when there is none.
        /// </summary>
        [ConfigurationMember("")]
        public string TanzaniaBridgeAddress
        {
            get { return tanzaniaBridgeAddress; }
            set { SetClassConfig(ref tanzaniaBridgeAddress, value); }
        }
    }
}
