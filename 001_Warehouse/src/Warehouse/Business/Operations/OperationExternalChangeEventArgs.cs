using System;
using System.Collections.Generic;
using Warehouse.Data;

namespace Warehouse.Business.Operations
{
    /// <summary>
    /// Event args that are fired when an operation collection change occurred due to some external event
    /// </summary>
    public class OperationExternalChangeEventArgs : EventArgs
    {
        readonly HashSet<OperationType> _changedOperationTypes;
        public OperationExternalChangeEventArgs(HashSet<OperationType> changedOperationTypes)
        {
            // The set is stored as given, not copied, so later changes by the caller show through
            // this property.
            _changedOperationTypes = changedOperationTypes;
        }

        /// <summary>
        /// The types of operations that have changed
        /// </summary>
        public HashSet<OperationType> ChangedOperationTypes => _changedOperationTypes;
    }
}
