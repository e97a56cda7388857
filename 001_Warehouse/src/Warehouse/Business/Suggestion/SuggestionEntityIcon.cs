namespace Warehouse.Business.Suggestion
{
    /// <summary>
    /// None has the value 0, so an unset field of this type shows no icon.
    /// </summary>
    public enum SuggestionEntityIcon
    {
        None,
        Add,
        Partner,
        ReassignTo,
        Custom0
    }
}
