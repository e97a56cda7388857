/*
 * Marks location properties that hold a maximum capacity, tagging each new instance with its type
 * id, and supplies the fixed list of capacity choices.
 */
using System;
using System.Collections.Generic;
using Warehouse.Data.Model;

namespace Warehouse.Business.Entities
{
    public class LocationMaxCapacityProperty : LocationsProperty
    {
        public LocationMaxCapacityProperty()
        {
            TypeId = StaticTypeId;
        }

        public static Guid StaticTypeId = new Guid("3CACB472-EC28-4B49-BC2C-C7A9A0CDAD7B");

        private static List<KeyValuePair<long, string>> maxCapacities;
        public static List<KeyValuePair<long, string>> GetAllCapacities()
        {
            // Built on the first call and then reused: every call returns the same list instance,
            // with an empty-text entry keyed -1 followed by 1 through 10, eleven entries in all.
            if (maxCapacities == null)
            {
                maxCapacities = new List<KeyValuePair<long, string>>
                {
                    new KeyValuePair<long, string>(-1,string.Empty)
                };

                for (int i = 1; i <= 10; i++)
                {
                    maxCapacities.Add(new KeyValuePair<long, string>(i, i.ToString()));
                }
            }

            return maxCapacities;
        }
    }
}
