/*
 * Stores a partner's preferred locale name in StringValue and lists the locales that can be
 * chosen.
 */
using System;
using System.Collections.Generic;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    public class PartnerPreferredLocaleProperty : PartnerProperty
    {
        public static Guid StaticTypeId = new Guid("50616E6E-6572-4162-6972-746864617905");

        public PartnerPreferredLocaleProperty()
            : base()
        {
            TypeId = StaticTypeId;
        }

        public string LocaleId
        {
            get => StringValue;
            set => StringValue = value;
        }

        public static List<KeyValuePair<string, string>> GetAll()
        {
            // An empty key and text pair comes first, standing for no preference.
            var cultures = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>(string.Empty, string.Empty)
            };

            foreach (var culture in BusinessDomain.GetAvailableLocales())
            {
                // The key is the culture name, and the display text is its native name passed
                // through ToFirstUpper.
                cultures.Add(new KeyValuePair<string, string>(culture.Name, culture.NativeName.ToFirstUpper()));
            }

            return cultures;
        }
    }
}
