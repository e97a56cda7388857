namespace LanviTia.Controls
{
    /// <summary>
    /// An item picked from the item list with its quantity and discount (in percent); the list of
    /// picks travels to the operation screen as JSON.
    /// </summary>
    internal class ItemSelectionInfo
    {
        public long ItemId { get; set; }

        public double Quantity { get; set; }

        public double Discount { get; set; }
    }
}
