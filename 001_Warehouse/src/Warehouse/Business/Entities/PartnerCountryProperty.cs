/*
 * Marks a partner property as the country kind by setting its TypeId in the constructor.
 */
using System;

namespace Warehouse.Business.Entities
{
    public class PartnerCountryProperty : PartnerProperty
    {
        public static Guid StaticTypeId = new Guid("50616E6E-6572-4162-6972-746864617901");

        public PartnerCountryProperty()
            : base()
        {
            TypeId = StaticTypeId;
        }
    }
}
