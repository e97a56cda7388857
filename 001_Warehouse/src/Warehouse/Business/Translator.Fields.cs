using System;
using System.Collections.Generic;
using Warehouse.Data;

namespace Warehouse.Business
{
    public static partial class Translator
    {
        /// <summary>
        /// Column titles of report fields, built once into fieldResolvers. A field takes the
        /// caption of the data filter label of the same name, so both show the same text.
        /// </summary>
        static Dictionary<DbField, Func<string>> StringTranslatorTable()
        {
            if (fieldResolvers != null)
                return fieldResolvers;

            var map = new Dictionary<DbField, Func<string>>();
            foreach (KeyValuePair<DataFilterLabel, Func<string>> pair in GetDataFilterLabelMap())
            {
                DataField field;
                if (!Enum.TryParse(pair.Key.ToString(), out field))
                    continue;

                DbField key = field;
                if (!map.ContainsKey(key))
                    map.Add(key, pair.Value);
            }

            return fieldResolvers = map;
        }
    }
}
