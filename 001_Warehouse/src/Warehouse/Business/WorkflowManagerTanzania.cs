namespace Warehouse.Business
{
    using System;

    /// <summary>
    /// The workflow of Tanzania, where receipts are fiscalised through the tax authority's
    /// virtual fiscal device service.
    /// </summary>
    public class WorkflowManagerTanzania : WorkflowManagerBase
    {
        /// <summary>
        /// This manager's localization code.
        /// </summary>
        public const String LOCALIZATION_CODE = "tz";

        public WorkflowManagerTanzania ()
        {
        }

        public override String LocalizationCode => LOCALIZATION_CODE;

        public override String LocalizationName => "Tanzania";
    }
}
