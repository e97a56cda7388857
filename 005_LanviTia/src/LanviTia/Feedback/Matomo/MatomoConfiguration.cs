using System.Reflection;
using Mono.Addins;
using Warehouse.Business;

namespace LanviTia.Feedback.Matomo
{
    /// <summary>
    /// Where MatomoProvider sends its tracking requests. The code names no Matomo server, so the tracker
    /// address is empty by default and nothing is sent until it is set.
    /// </summary>
    [Extension("/Warehouse/Business/Config")]
    internal class MatomoConfiguration : ConfigurationBase, IConfigurationAddin
    {
        private string matomoTrackerUrl;
        private string matomoSiteId;

        public static MatomoConfiguration Addin
        {
            get { return (MatomoConfiguration)BusinessDomain.AppConfiguration.Addins[typeof(MatomoConfiguration)]; }
        }

        /// <summary>
        /// Address of the tracking endpoint, e.g. https://host/matomo.php.
        /// </summary>
        [ConfigurationMember("")]
        [Obfuscation(Feature = "renaming")]
        public string MatomoTrackerUrl
        {
            get { return matomoTrackerUrl; }
            set { SetClassConfig(ref matomoTrackerUrl, value); }
        }

        [ConfigurationMember("1")]
        [Obfuscation(Feature = "renaming")]
        public string MatomoSiteId
        {
            get { return matomoSiteId; }
            set { SetClassConfig(ref matomoSiteId, value); }
        }
    }
}
