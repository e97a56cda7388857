using System;

namespace Warehouse.Data
{
    /// <summary>
    /// A command the data provider has run: its text and whether it only read data.
    /// </summary>
    public class DataCommandEventArgs : EventArgs
    {
        public string CommandText { get; }

        public bool IsReadOnly { get; }

        public DataCommandEventArgs(string commandText, bool isReadOnly)
        {
            CommandText = commandText;
            IsReadOnly = isReadOnly;
        }
    }
}
