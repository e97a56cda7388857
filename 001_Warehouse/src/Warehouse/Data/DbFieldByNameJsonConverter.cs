using System;
using Newtonsoft.Json;

namespace Warehouse.Data
{
    /// <summary>
    /// Writes a <see cref="DbField"/> to JSON as its name and reads it back from the name, so
    /// stored settings do not depend on the numbers of <see cref="DataField"/>.
    /// </summary>
    public class DbFieldByNameJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DbField);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            DbField field = value as DbField;
            if (field == null)
                writer.WriteNull();
            else
                writer.WriteValue(field.Field);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return DbFieldByNameJsonReader.ReadField(reader);
        }
    }
}
