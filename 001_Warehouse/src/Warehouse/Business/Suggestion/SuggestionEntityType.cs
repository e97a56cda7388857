namespace Warehouse.Business.Suggestion
{
    /// <summary>
    /// Kind of entity a suggestion is looked up for.
    /// </summary>
    public enum SuggestionEntityType
    {
        Item,
        Partner
    }
}
