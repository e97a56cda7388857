/*
 * Marks a partner property as the gender kind through its TypeId, and offers GetAllTypes for a
 * lookup list.
 */
using System;
using System.Text;

namespace Warehouse.Business.Entities
{
    public class PartnerGenderProperty : PartnerProperty
    {
        public static Guid StaticTypeId = new Guid("50616E6E-6572-4162-6972-746864617904");

        public PartnerGenderProperty()
            : base()
        {
            TypeId = StaticTypeId;
        }

        /// <summary>
        /// Get the enum values as tuples for display in lookup combo box.
        /// </summary>
        /// <returns></returns>
        public static Tuple<int, string, string>[] GetAllTypes()
        {
            // Each row holds the stored number, the locale key and its translated text: 0 stands
            // for male and 1 for female.
            return new[]
            {
                new Tuple<int, string, string>((int) 0, LocaleKey.EnumGender_Male, Translator.GetString(LocaleKey.EnumGender_Male)),
                new Tuple<int, string, string>((int) 1, LocaleKey.EnumGender_Female, Translator.GetString(LocaleKey.EnumGender_Female)),
            };
        }
    }
}
