using System.IO;

namespace Warehouse.Data
{
    /// <summary>
    /// Folders and files the application keeps its data in; the host sets the folders at start.
    /// </summary>
    public static class StoragePaths
    {
        public static string UserAppDataFolder { get; set; }

        public static string CommonAppDataFolder { get; set; }

        /// <summary>
        /// Where installed certificates (*.crt) are kept.
        /// </summary>
        public static string CertificatesFolder
        {
            get { return Path.Combine(CommonAppDataFolder ?? string.Empty, "Certificates"); }
        }

        /// <summary>
        /// The saved state of the page being edited, restored after an unexpected stop.
        /// </summary>
        public static string AutosaveFile
        {
            get { return Path.Combine(UserAppDataFolder ?? string.Empty, "autosave.json"); }
        }
    }
}
