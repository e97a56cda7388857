namespace Warehouse.Sync.Suggestion
{
    /// <summary>
    /// Entity suggestions from SeldaNex. The code only installs the user-interface controller here; no
    /// suggestion is looked up in the cloud anywhere in the code.
    /// </summary>
    public static class EntityFromSeldaNex
    {
        public static EntityFromSeldaNexControllerBase Controller { get; set; }
    }
}
