using System.Reflection;
using Mono.Addins;
using Warehouse.Business;

namespace Warehouse.Sync
{
    /// <summary>
    /// The sync settings as a configuration add-in: the members of SyncConfigurationBase plus the address of the
    /// SeldaNex sync service and its public key, settings whose defaults are the built-in address and key.
    /// </summary>
    [Extension("/Warehouse/Business/Config")]
    internal class SyncConfiguration : SyncConfigurationBase, IConfigurationAddin
    {
        private const string DefaultSyncServiceUrl = "http://service.example/Api/SyncPoll.asmx";

        private string icSyncServiceUrl;
        private string icSyncPublicKey;

        /// <summary>
        /// The single instance the configuration provider created for this add-in.
        /// </summary>
        public static SyncConfiguration Addin
        {
            get { return (SyncConfiguration)BusinessDomain.AppConfiguration.Addins[typeof(SyncConfiguration)]; }
        }

        /// <summary>
        /// Address of the sync poll service. A value ending in "/SyncPoll.asmx" moves the manage and finder services
        /// to the same place (see SyncConfigurationBase.SyncServiceUrl).
        /// </summary>
        [ConfigurationMember(DefaultSyncServiceUrl)]
        [Obfuscation(Feature = "renaming")]
        public string ICSyncServiceUrl
        {
            get { return icSyncServiceUrl; }
            set
            {
                SetClassConfig(ref icSyncServiceUrl, value);
                SyncServiceUrl = string.IsNullOrWhiteSpace(value) ? null : value;
            }
        }

        /// <summary>
        /// The RSA public key (XML) of the sync service, with which the session keys are sent;
        /// the built-in key by default.
        /// </summary>
        [ConfigurationMember(DefaultSyncPublicKey)]
        [Obfuscation(Feature = "renaming")]
        public string ICSyncPublicKey
        {
            get { return icSyncPublicKey; }
            set
            {
                SetClassConfig(ref icSyncPublicKey, value);
                SyncPublicKey = string.IsNullOrWhiteSpace(value) ? null : value;
            }
        }
    }
}
