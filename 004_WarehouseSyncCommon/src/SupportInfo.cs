/*
 * Plain container for support contact details; every property is freely settable and nothing is
 * validated or defaulted.
 */
using System;

namespace Warehouse.Sync.Common {
    public class SupportInfo {
        public SupportInfo() { }
        public Guid UID { get; set; }
        public string Company { get; set; }
        public string Telephone { get; set; }
        public string Email { get; set; }
        public string Skype { get; set; }
        public string Address { get; set; }
        public double[] Coordinates { get; set; }
    }
}
