using Warehouse.Business.Resources;

namespace Warehouse.Business
{
    public static partial class Translator
    {
        /// <summary>
        /// The translated text of a kept text key.
        /// </summary>
        public static string GetString(MessageType message)
        {
            // Values without a case return their enum name untranslated.
            switch (message)
            {
                case MessageType.ReportAppLogEntries:
                    return GetString("Application log");
                case MessageType.ReportBGNRA_AnnuledSales:
                    return GetString("BG/NRA Annulled sales");
                case MessageType.ReportBGNRA_ItemsFlow:
                    return GetString("BG/NRA Items flow");
                case MessageType.ReportBGNRA_ListClients:
                    return GetString("BG/NRA List of clients");
                case MessageType.ReportBGNRA_ListItems:
                    return GetString("BG/NRA List of items");
                default:
                    return message.ToString();
            }
        }
    }
}
