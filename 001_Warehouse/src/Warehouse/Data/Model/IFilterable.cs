namespace Warehouse.Data.Model
{
    /// <summary>
    /// A list that can be narrowed to the rows whose <see cref="FilterProperties"/> contain a text.
    /// </summary>
    public interface IFilterable
    {
        FilterProperties FilterProperties { get; }

        /// <summary>
        /// Keeps only the rows in which one of the filter properties contains
        /// <paramref name="filter"/> (case-insensitive); null or empty shows every row.
        /// </summary>
        void SetFilter(string filter);
    }
}
