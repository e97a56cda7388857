namespace Warehouse.Business.Suggestion
{
    /// <summary>
    /// What <see cref="SuggestionEntity.OnAutoImport"/> hands back for an automatic import of a suggested entity.
    /// </summary>
    public class ImportSettings
    {
    }
}
