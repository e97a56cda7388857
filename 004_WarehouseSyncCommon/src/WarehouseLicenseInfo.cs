/*
 * License details held as plain settable data; the validity dates and remaining activations are
 * nullable, so each may be absent.
 */
using System;

namespace Warehouse.Sync.Common {
    public class WarehouseLicenseInfo {
        public WarehouseLicenseInfo() { }
        public string Type { get; set; }
        public string User { get; set; }
        public DateTime? ValidFrom { get; set; }
        public DateTime? ValidUntil { get; set; }
        public string Code { get; set; }
        public string ChallengeCode { get; set; }
        public int ChallengeCodeType { get; set; }
        public int? ActivationsLeft { get; set; }
    }
}
