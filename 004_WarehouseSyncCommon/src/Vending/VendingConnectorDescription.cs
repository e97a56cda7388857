/*
 * Pairs one user id with an array of vending machines.
 */
namespace Warehouse.Sync.Common.Vending {
    public class VendingConnectorDescription {
        public VendingConnectorDescription() { }
        public long UserId { get; set; }
        public VendingMachine[] Machines { get; set; }
    }
}
