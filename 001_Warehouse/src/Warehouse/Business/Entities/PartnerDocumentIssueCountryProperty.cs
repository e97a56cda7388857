/*
 * Marks a partner property as the document issue country kind by setting TypeId when constructed.
 */
using System;

namespace Warehouse.Business.Entities
{
    public class PartnerDocumentIssueCountryProperty : PartnerProperty
    {
        public static Guid StaticTypeId = new Guid("50616E6E-6572-4162-6972-746864617902");

        public PartnerDocumentIssueCountryProperty()
            : base()
        {
            TypeId = StaticTypeId;
        }
    }
}
