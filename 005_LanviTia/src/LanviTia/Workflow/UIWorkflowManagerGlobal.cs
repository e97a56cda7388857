using System;

namespace LanviTia.Workflow
{
    /// <summary>
    /// The screens' workflow for every country without one of its own (localization code "",
    /// as WorkflowManagerGlobal): no added restrictions or reports.
    /// </summary>
    public class UIWorkflowManagerGlobal : UIWorkflowManagerBase
    {
        public override string LocalizationCode => string.Empty;
    }
}
