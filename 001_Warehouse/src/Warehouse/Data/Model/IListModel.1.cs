namespace Warehouse.Data.Model
{
    /// <summary>
    /// A list of rows of type <typeparamref name="T"/> that a list screen shows one by one.
    /// </summary>
    public interface IListModel<T> : IListModel
    {
        T this [int index] { get; }
    }
}
