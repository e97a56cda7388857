namespace Warehouse.Business.Resources
{
    /// <summary>
    /// Keys of texts kept with the program (report names); <see cref="Translator.GetString(MessageType)"/>
    /// gives the translated text.
    /// </summary>
    public enum MessageType
    {
        ReportAppLogEntries,
        ReportBGNRA_AnnuledSales,
        ReportBGNRA_ItemsFlow,
        ReportBGNRA_ListClients,
        ReportBGNRA_ListItems
    }
}
