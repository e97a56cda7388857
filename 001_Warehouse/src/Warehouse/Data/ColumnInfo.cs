namespace Warehouse.Data
{
    /// <summary>
    /// One column of a query's result: the field it shows, and whether it is hidden (kept for the
    /// row's id or for later use, but not shown).
    /// </summary>
    public class ColumnInfo
    {
        public DbField Field { get; set; }

        public bool IsHidden { get; set; }

        public override string ToString ()
        {
            return Field == null ? string.Empty : Field.Field;
        }
    }
}
