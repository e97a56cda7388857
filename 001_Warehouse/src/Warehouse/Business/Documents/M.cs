namespace Warehouse.Business.Documents
{
    /// <summary>
    /// Texts of the messages logged when documents received from another device cannot be saved
    /// here. They are translated with Translator.GetString and filled with string.Format.
    /// </summary>
    public static class M
    {
        /// <summary>
        /// {0} operation type, {1} date, {2} item name.
        /// </summary>
        public const string Database_DocumentCannotBeInsertedBecauseOfInventory = "The {0} from {1} cannot be saved: there is not enough \"{2}\" in stock.";

        /// <summary>
        /// {0} operation type, {1} operation number, {2} item name.
        /// </summary>
        public const string Database_DocumentModificationCannotBeInsertedBecauseOfInventory = "The change of {0} {1} cannot be saved: there is not enough \"{2}\" in stock.";

        /// <summary>
        /// {0} operation type, {1} operation number.
        /// </summary>
        public const string Database_ModificationOfDocumentCannotBeMerged = "The change of {0} {1} cannot be merged: the document was changed here as well.";

        /// <summary>
        /// {0} the target location (or operation type) of the transfer.
        /// </summary>
        public const string Database_TransferOutAnnulmentCannotBeInsertedBecauseOfInventory = "The annulment of the transfer to {0} cannot be saved: there is not enough stock.";

        public const string Database_Unknown_TransferOutTarget = "an unknown location";
    }
}
