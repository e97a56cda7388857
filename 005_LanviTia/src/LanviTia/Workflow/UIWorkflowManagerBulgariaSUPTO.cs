using System;
using Warehouse.Business;

namespace LanviTia.Workflow
{
    /// <summary>
    /// The screens' workflow for Bulgaria with SUPTO (the sales software rules), paired with
    /// WorkflowManagerBulgariaSUPTO by its localization code. The business rules live in that
    /// manager; the screens add nothing of their own.
    /// </summary>
    public class UIWorkflowManagerBulgariaSUPTO : UIWorkflowManagerBase
    {
        public override string LocalizationCode => WorkflowManagerBulgariaSUPTO.LOCALIZATION_CODE;
    }
}
