using System;
using Warehouse.Business.Entities;

namespace Warehouse.Business.Devices
{
    public class FinalizeOperationEventArgs : EventArgs
    {
        /// <summary>
        /// Options stays null with this constructor, so handlers must allow for that.
        /// </summary>
        public FinalizeOperationEventArgs ()
        {
        }

        public FinalizeOperationEventArgs (FinalizeOperationOptions options)
        {
            Options = options;
        }

        public FinalizeOperationOptions Options { get; set; }
    }
}
