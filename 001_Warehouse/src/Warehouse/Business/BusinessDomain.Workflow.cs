namespace Warehouse.Business
{
    /// <summary>
    /// The workflow manager of the configured localization.
    /// </summary>
    public static partial class BusinessDomain
    {
        private static WorkflowManagerBase workflowManager;

        /// <summary>
        /// The workflow manager for the configured localization, created on first use.
        /// </summary>
        public static WorkflowManagerBase WorkflowManager
        {
            get { return workflowManager ?? ( workflowManager = WorkflowManagerBase.Create () ); }
        }

        public static void ReloadWorkflowManager ()
        {
            workflowManager = WorkflowManagerBase.Create ();
        }
    }
}
