/*
 * One vending machine slot: item id, price and position.
 */
namespace Warehouse.Sync.Common.Vending {
    public class VendingItem {
        public VendingItem() { }
        public long ItemId { get; set; }
        public double Price { get; set; }
        public int Position { get; set; }
    }
}
