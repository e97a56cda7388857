namespace Warehouse.Business.Entities
{
    /// <summary>
    /// An entity that gives its own text for auto-complete lists.
    /// </summary>
    public interface IAutoCompleteCustomFormatEntity
    {
        string GetAutoCompleteText ();
    }
}
