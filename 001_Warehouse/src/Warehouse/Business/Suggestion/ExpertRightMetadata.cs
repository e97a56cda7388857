namespace Warehouse.Business.Suggestion
{
    /// <summary>
    /// The right that unlocks the expert suggestions (browsing all partners from a lookup).
    /// </summary>
    public static class ExpertRightMetadata
    {
        /// <summary>
        /// Name of the right in BusinessDomain.RestrictionTree.
        /// </summary>
        public const string Path = "mnuExpertSuggestions";
    }
}
