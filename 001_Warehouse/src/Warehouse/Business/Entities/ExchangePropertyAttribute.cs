using System;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Marks a property that is exported to and imported from exchange files, under the given
    /// column name. Field names the data field the value is matched with (NotSet for none).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class ExchangePropertyAttribute : Attribute
    {
        public ExchangePropertyAttribute(string name, bool required, DataField field)
        {
            Name = name;
            Required = required;
            Field = field;
        }

        public string Name { get; }

        public bool Required { get; }

        public DataField Field { get; }
    }
}
