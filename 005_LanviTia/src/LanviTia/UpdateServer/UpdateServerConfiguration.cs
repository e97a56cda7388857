using System.Reflection;
using Mono.Addins;
using Warehouse.Business;

namespace LanviTia.UpdateServer
{
    /// <summary>
    /// Setting for the address of the update server; the default is the address the code used to name.
    /// </summary>
    [Extension ( "/Warehouse/Business/Config" )]
    internal class UpdateServerConfiguration : ConfigurationBase, IConfigurationAddin
    {
        private string updateServerUrl;

        public static UpdateServerConfiguration Addin
        {
            get { return (UpdateServerConfiguration) BusinessDomain.AppConfiguration.Addins [typeof (UpdateServerConfiguration)]; }
        }

        [ConfigurationMember ( "http://updates.example/Admin/UpdateServer.asmx" )]
        [Obfuscation ( Feature = "renaming" )]
        public string UpdateServerUrl
        {
            get { return updateServerUrl; }
            set { SetClassConfig ( ref updateServerUrl, value ); }
        }
    }
}
