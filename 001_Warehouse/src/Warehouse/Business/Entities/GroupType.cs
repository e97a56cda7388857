namespace Warehouse.Business.Entities
{
    /// <summary>
    /// The kind of a tag tree. Plain tags use Standard; restaurant items use the combo-set and
    /// modifier kinds.
    /// </summary>
    public enum GroupType
    {
        Standard = 0,
        ComboSets = 1,
        Modifier = 2,
        ModifierClasses = 3
    }
}
