using Warehouse.Business.Exchange;

namespace Android.Business.Hardware
{
    /// <summary>
    /// An add-in (extension path "/Warehouse/Business/Exchange") that writes report data in one
    /// file format.
    /// </summary>
    public interface IDataExporter
    {
        /// <summary>
        /// Stable id of the exporter, kept in the settings as the last one used.
        /// </summary>
        string ExchangeId { get; }

        /// <summary>
        /// Name of the format shown to the user.
        /// </summary>
        string ExchangeType { get; }

        bool IsAvailable { get; }

        bool UsesFile { get; }

        /// <summary>
        /// Extension of the files written, with the leading dot.
        /// </summary>
        string DefaultFileExtension { get; }

        void Export(ExportSettings settings, DataExchangeSet data);
    }
}
