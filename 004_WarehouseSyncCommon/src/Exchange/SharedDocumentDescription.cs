using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Warehouse.Business.Documents;

namespace Warehouse.Sync.Common.Exchange
{
    /// <summary>
    /// A sale or purchase document in the shape shared with other systems (e.g. rs.ge waybills): its parties,
    /// totals and lines.
    /// </summary>
    public class SharedDocumentDescription
    {
        public string Number { get; set; }
        public string Title { get; set; }
        public DateTime Date { get; set; }

        public string SupplierName { get; set; }
        public string SupplierNumber { get; set; }
        public string SupplierAddress { get; set; }

        public string RecipientName { get; set; }
        public string RecipientNumber { get; set; }
        public string RecipientAddress { get; set; }

        public double Total { get; set; }
        public double VAT { get; set; }
        public double TotalPlusVAT { get; set; }

        public List<SharedDocumentDetailDescription> Details { get; set; }

        /// <summary>
        /// The local document the description was made from; not part of the shared data.
        /// </summary>
        [JsonIgnore]
        public Document SourceDocument { get; set; }
    }
}
