namespace Warehouse.Sync.Common
{
    /// <summary>
    /// Position of an enumeration of all rows: the table being read and the last id read in it.
    /// </summary>
    public class EnumerationCursor
    {
        public string CurrentTable { get; set; }

        public string CurrentId { get; set; }

        public bool Finished { get; set; }
    }
}
