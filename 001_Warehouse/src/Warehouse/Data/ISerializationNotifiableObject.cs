namespace Warehouse.Data
{
    /// <summary>
    /// An entity that sees each [DbColumn] value as the data provider reads it from or writes it
    /// to the database, and may return a changed value.
    /// </summary>
    public interface ISerializationNotifiableObject
    {
        object OnPropertyDeserialized(DbField dbField, object value);

        object OnPropertySerialized(DbField dbField, object value, int? maxLength);
    }
}
