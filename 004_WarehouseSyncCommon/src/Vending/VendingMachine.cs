/*
 * Data for one vending machine: its ids, machine and fiscal device types, item list, last
 * communication time and a temporarily-off flag. All properties are freely settable.
 */
using System;

namespace Warehouse.Sync.Common.Vending {
    public class VendingMachine {
        public VendingMachine() { }
        public Guid Id { get; set; }
        public long ZPartnerId { get; set; }
        public long TPartnerId { get; set; }
        public long LocationId { get; set; }
        public VendingMachineType MachineType { get; set; }
        public FiscalDeviceType DeviceType { get; set; }
        public string MachineId { get; set; }
        public VendingItem[] Items { get; set; }
        public DateTime? LastCommunication { get; set; }
        public bool TemporarilyTurnedOff { get; set; }
    }
}
