using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Business;
using Warehouse.Business.Licensing;
using Warehouse.Data;

namespace Warehouse.Business
{
    /// <summary>
    /// Licence state comes from the host (which validates the signed licence files); the business
    /// layer only asks. Without a handler nothing is licensed.
    /// </summary>
    public static partial class BusinessDomain
    {
        /// <summary>
        /// Add-in extension path under which licence consumer types are found.
        /// </summary>
        private const string LicenseConsumerAddinPath = "/Warehouse/Business/LicenseConsumer";
        private static readonly List<ILicenseConsumer> licenseConsumers = new List<ILicenseConsumer>();
        private static readonly object licenseConsumersLock = new object();

        public static event EventHandler<LicensingStatusRequestEventArgs> LicensingStatusRequested;

        public static event EventHandler<LicensingStatusRequestEventArgs> ProLicensingStatusRequested;

        public static event EventHandler<LicensingStatusRequestEventArgs> StarterLicensingStatusRequested;

        public static bool CheckHasLicense()
        {
            return RequestLicensingStatus(LicensingStatusRequested);
        }

        public static bool CheckHasProLicense()
        {
            return RequestLicensingStatus(ProLicensingStatusRequested);
        }

        public static bool CheckHasStarterLicense()
        {
            return RequestLicensingStatus(StarterLicensingStatusRequested);
        }

        private static bool RequestLicensingStatus(EventHandler<LicensingStatusRequestEventArgs> handler)
        {
            var args = new LicensingStatusRequestEventArgs();
            handler?.Invoke(null, args);
            return args.HasLicense;
        }

        /// <summary>
        /// The licence files in the common data folder (license.lic, license-N.lic), by path.
        /// </summary>
        public static Dictionary<string, byte[]> GetLicenseData()
        {
            var result = new Dictionary<string, byte[]>();
            string folder = StoragePaths.CommonAppDataFolder;
            // A folder that is unset or missing gives an empty dictionary, not an error.
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                return result;

            // The pattern matches license.lic itself as well as the numbered files.
            foreach (string file in Directory.GetFiles(folder, "license*.lic"))
            {
                // A file that cannot be read is logged and skipped; the rest are still returned.
                try
                {
                    result[file] = File.ReadAllBytes(file);
                }
                catch (IOException ex)
                {
                    ErrorHandling.LogException(ex);
                }
            }

            return result;
        }

        public static void RegisterLicenseConsumer(ILicenseConsumer consumer)
        {
            // Registering the same instance again has no effect.
            lock (licenseConsumersLock)
                if (!licenseConsumers.Contains(consumer))
                    licenseConsumers.Add(consumer);
        }

        public static void UnregisterLicenseConsumer(ILicenseConsumer consumer)
        {
            lock (licenseConsumersLock)
                licenseConsumers.Remove(consumer);
        }

        /// <summary>
        /// The registered consumer of the given type, registering a new one if there is none.
        /// </summary>
        public static T GetLicenseConsumer<T>() where T : class, ILicenseConsumer, new()
        {
            lock (licenseConsumersLock)
            {
                // OfType also matches subclasses of T, so an already registered derived consumer
                // is returned instead of a new T.
                T consumer = licenseConsumers.OfType<T>().FirstOrDefault();
                if (consumer == null)
                {
                    consumer = new T();
                    licenseConsumers.Add(consumer);
                }

                return consumer;
            }
        }

        /// <summary>
        /// Lets every consumer look up its licence again, e.g. after a licence was installed.
        /// </summary>
        public static void ReinitLicenseConsumers()
        {
            // Copied under the lock and called outside it, so Reinit may register or unregister
            // consumers without changing the list the loop walks.
            ILicenseConsumer[] consumers;
            lock (licenseConsumersLock)
                consumers = licenseConsumers.ToArray();

            foreach (ILicenseConsumer consumer in consumers)
                consumer.Reinit();
        }

        /// <summary>
        /// Creates and registers the licence consumers found among the add-in types.
        /// </summary>
        public static void InitAddins()
        {
            foreach (Type type in Mono.Addins.ExtensionAttribute.GetAllTypes(LicenseConsumerAddinPath))
            {
                // Abstract types and types that are not consumers are skipped.
                if (type.IsAbstract || !typeof(ILicenseConsumer).IsAssignableFrom(type))
                    continue;

                // A type already registered, e.g. through GetLicenseConsumer, is not created
                // again.
                lock (licenseConsumersLock)
                    if (licenseConsumers.Any(c => c.GetType() == type))
                        continue;

                try
                {
                    // Passing true also allows a non-public parameterless constructor. A
                    // constructor that throws is logged, and the other types still load.
                    RegisterLicenseConsumer((ILicenseConsumer)Activator.CreateInstance(type, true));
                }
                catch (Exception ex)
                {
                    ErrorHandling.LogException(ex);
                }
            }
        }
    }
}
