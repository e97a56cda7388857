namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Categories of the custom config entries that keep per-user settings.
    /// </summary>
    public static class CustomConfigContext
    {
        public const string MainToolbar = "MainToolbar";
        public const string UserPreferences = "UserPreferences";
        public const string UserTagPreferences = "UserTagPreferences";
    }
}
