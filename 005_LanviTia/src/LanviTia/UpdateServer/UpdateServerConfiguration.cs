using System.Reflection;
using Mono.Addins;
using Warehouse.Business;

namespace LanviTia.UpdateServer
{
    /// <summary>
    /// Settings for the address of the update server (the default is the address the code used to name)
    /// and for its RSA public key (XML; empty: the key written in UpdatesHelper).
    /// </summary>
    [Extension("/Warehouse/Business/Config")]
    internal class UpdateServerConfiguration : ConfigurationBase, IConfigurationAddin
    {
        private string updateServerUrl;
        private string updateServerPublicKey;

        public static UpdateServerConfiguration Addin
        {
            get { return (UpdateServerConfiguration)BusinessDomain.AppConfiguration.Addins[typeof(UpdateServerConfiguration)]; }
        }

        [ConfigurationMember("http://updates.example/Admin/UpdateServer.asmx")]
        [Obfuscation(Feature = "renaming")]
        public string UpdateServerUrl
        {
            get { return updateServerUrl; }
            set { SetClassConfig(ref updateServerUrl, value); }
        }

        [ConfigurationMember("")]
        [Obfuscation(Feature = "renaming")]
        public string UpdateServerPublicKey
        {
            get { return updateServerPublicKey; }
            set { SetClassConfig(ref updateServerPublicKey, value); }
        }
    }
}
