using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Warehouse.Data
{
    /// <summary>
    /// Reads a <see cref="DbField"/> wherever one is in JSON: written as its name, as a
    /// <see cref="DataField"/> number, or as an object with its Field (name) or StrongField. Only
    /// reads; DbFields are written as usual.
    /// </summary>
    public class DbFieldByNameJsonReader : JsonConverter
    {
        /// <summary>
        /// With CanWrite false, Json.NET writes DbFields its own way and never calls WriteJson.
        /// </summary>
        public override bool CanWrite
        {
            get { return false; }
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DbField);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return ReadField(reader);
        }

        internal static DbField ReadField(JsonReader reader)
        {
            // The whole token is loaded, so the reader moves past the value whatever its form.
            JToken token = JToken.Load(reader);
            switch (token.Type)
            {
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;

                case JTokenType.String:
                    return FromName((string)token);

                case JTokenType.Integer:
                    // The cast does not check the number. A number with no DataField member gives
                    // a field named by its digits.
                    return new DbField((DataField)(int)(long)token);

                case JTokenType.Object:
                    JObject obj = (JObject)token;
                    // Keys match in any case. When both are present, the name wins over
                    // StrongField.
                    JToken name = obj.GetValue("Field", StringComparison.OrdinalIgnoreCase);
                    if (name != null && name.Type == JTokenType.String)
                        return FromName((string)name);

                    JToken strong = obj.GetValue("StrongField", StringComparison.OrdinalIgnoreCase);
                    if (strong != null && strong.Type == JTokenType.Integer)
                        return new DbField((DataField)(int)(long)strong);
                    if (strong != null && strong.Type == JTokenType.String)
                        return FromName((string)strong);

                    // An object with neither usable key reads as no field rather than an error.
                    return null;

                default:
                    throw new JsonSerializationException("A data field cannot be read from " + token.Type + ".");
            }
        }

        private static DbField FromName(string name)
        {
            // An empty name counts as no field, like null.
            return string.IsNullOrEmpty(name) ? null : new DbField(name);
        }
    }
}
