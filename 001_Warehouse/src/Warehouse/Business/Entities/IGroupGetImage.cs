using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// An image type that can load many images in one request, each given by entity id, position
    /// and thumbnail flag.
    /// </summary>
    public interface IGroupGetImage<T>
    {
        T[] GetImages(params ObjectsContainer<long, int, bool>[] ids);
    }
}
