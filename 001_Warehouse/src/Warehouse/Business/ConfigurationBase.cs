/*
 * Reads color settings from JSON and tracks which configuration properties have changed. The
 * converter only reads: it takes optional red, green and blue fields from a JSON object and sets
 * just the channels present on a new ColorSetting. Configuration subclasses route their property
 * setters through SetValueConfig or SetClassConfig, which store a new value only when it differs,
 * then record the property name in DirtyProperties and raise PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace Warehouse.Business
{
    public class ColorSettingJsonConverter : JsonConverter
    {
        // constructors
        public ColorSettingJsonConverter() : base() { }

        // methods
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Writing is unsupported; because CanWrite returns false, Json.NET does not call this
            // method when serializing.
            throw new NotSupportedException();
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue,
            JsonSerializer serializer)
        {
            // A JSON null gives null instead of a ColorSetting, which fits the nullable
            // ColorSetting type that CanConvert accepts.
            if(reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            var color = new ColorSetting();
            var obj = JObject.Load(reader);
            JToken value = obj["red"];
            if(value != null)
            {
                color.Red = value.Value<byte>();
            }
            value = obj["green"];
            if(value != null)
            {
                color.Green = value.Value<byte>();
            }
            value = obj["blue"];
            if(value != null)
            {
                color.Blue = value.Value<byte>();
            }
            return color;
        }

        public override bool CanConvert(System.Type objectType)
        {
            return typeof (ColorSetting?).IsAssignableFrom (objectType);
        }
        public override bool CanWrite => false;
    }
    public class ConfigurationBase : INotifyPropertyChanged
    {
		/// <summary>
		/// Collection of properties, whose values has been changed.
		/// </summary>
		public HashSet<string> DirtyProperties { get; } = new HashSet<string>();

		/// <summary>
		/// Sets values for config
		/// </summary>
        protected bool SetValueConfig<T>(ref T field, T value,
            [CallerMemberName] string memberName = null)
            where T : struct
        {
            // Equal values return false with no event, so assigning an unchanged value does not
            // mark the property dirty.
            if(field.Equals(value))
            {
                return false;
            }
            field = value;

            OnPropertyChanged(memberName);
            return true;
        }
        protected bool SetClassConfig<T>(ref T field, T value,
        [CallerMemberName] string memberName = null)
            where T : class
        {
            // A null field always counts as changed, so assigning null over null still marks the
            // property dirty and raises the event.
            if(field != null && field.Equals(value))
            {
                return false;
            }
            field = value;

            OnPropertyChanged(memberName);
            return true;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // This class never clears the set, and repeated changes to one property add its name
            // only once.
            DirtyProperties.Add(propertyName);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
