using System.Reflection;
using Mono.Addins;
using Warehouse.Business;

namespace Warehouse.Sync.Common.RsGe
{
    /// <summary>
    /// Setting for the address of the rs.ge waybill service; the default is the address the connector used to
    /// name.
    /// </summary>
    [Extension("/Warehouse/Business/Config")]
    public class RsGeConfiguration : ConfigurationBase, IConfigurationAddin
    {
        private string rsGeServiceUrl;

        public static RsGeConfiguration Addin
        {
            get { return (RsGeConfiguration)BusinessDomain.AppConfiguration.Addins[typeof(RsGeConfiguration)]; }
        }

        [ConfigurationMember("https://services.rs.ge/WayBillService/WayBillService.asmx")]
        [Obfuscation(Feature = "renaming")]
        public string RsGeServiceUrl
        {
            get { return rsGeServiceUrl; }
            set { SetClassConfig(ref rsGeServiceUrl, value); }
        }
    }
}
