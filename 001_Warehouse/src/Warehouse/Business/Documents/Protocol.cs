using System.Collections.Generic;

namespace Warehouse.Business.Documents
{
    /// <summary>
    /// A printed protocol of an operation (a record of goods handed over or counted): header and
    /// lines.
    /// </summary>
    public abstract class Protocol : Document
    {
        private readonly List<DocumentDetail> protocolDetails = new List<DocumentDetail>();

        [FormMemberMapping("ProtocolDetails")]
        public List<DocumentDetail> ProtocolDetails
        {
            get { return protocolDetails; }
        }
    }
}
