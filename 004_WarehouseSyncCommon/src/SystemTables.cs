namespace Warehouse.Sync.Common
{
    /// <summary>
    /// Names of local system tables that sync handles by name. `__dummy` is a placeholder table whose only
    /// column, DummyField, is not row data.
    /// </summary>
    public static class SystemTables
    {
        public static class __dummy
        {
            public const string DummyField = nameof(DummyField);
        }
    }
}
