using System;

namespace Warehouse.Business.Operations
{
    /// <summary>
    /// Provides the arguments to an OperationDetail to determine when its dialog should close
    /// </summary>
    public class OperationDetailArgs : EventArgs
    {
        /// <summary>
        /// Null means no result was chosen; true and false carry the dialog's answer.
        /// </summary>
        public bool? Result { get; set; }
        public bool Cancelled { get; set; }

    }
}
