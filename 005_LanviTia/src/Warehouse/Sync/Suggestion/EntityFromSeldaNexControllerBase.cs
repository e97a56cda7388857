namespace Warehouse.Sync.Suggestion
{
    /// <summary>
    /// What the SeldaNex entity suggestions need from the user interface; the application installs its
    /// implementation in EntityFromSeldaNex.Controller.
    /// </summary>
    public abstract class EntityFromSeldaNexControllerBase
    {
        /// <summary>The text asking the user to add the database to SeldaNex.</summary>
        public abstract string GetAddDatabaseToSeldaNexMessage();

        /// <summary>The image shown next to suggestions that come from SeldaNex.</summary>
        public abstract object GetSeldaNexImage();

        /// <summary>Asks whether the items of an rs.ge waybill should be imported.</summary>
        public abstract bool AskImportItemsFromRsGe(string rsGeWaybillNumber);

        public abstract void ShowAddDatabaseToSeldaNexDialog();

        public abstract void ShowPartnerNotFoundDialog();
    }
}
