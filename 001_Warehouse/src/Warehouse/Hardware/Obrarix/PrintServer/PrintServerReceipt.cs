namespace Warehouse.Hardware.Obrarix.PrintServer
{
    using System.Collections.Generic;
    using Warehouse.Business;
    using Warehouse.Data;

    /// <summary>
    /// A non-fiscal receipt (a slip, a kitchen or customer order) sent to the print server: its
    /// title, the free text lines or the item lines, and who and where it is for.
    /// </summary>
    public class PrintServerReceipt
    {
        private readonly List<PrintServerReceiptLine> lines = new List<PrintServerReceiptLine>();
        private readonly List<PrintServerReceiptLineItem> details = new List<PrintServerReceiptLineItem>();
        private readonly List<PrintServerReceiptLineModifiedItem> modifiedDetails = new List<PrintServerReceiptLineModifiedItem>();

        /// <summary>False for receipts for internal use, which do not go to the client.</summary>
        public bool ToClient { get; set; }

        public ReceiptTitleType TitleType { get; set; }

        public string Title { get; set; }

        public long OrderId { get; set; }

        public long? InvoiceId { get; set; }

        public bool InvoiceOriginal { get; set; }

        public string PartnerName { get; set; }

        public string UserName { get; set; }

        public string LocationName { get; set; }

        /// <summary>The free text lines, in print order.</summary>
        public List<PrintServerReceiptLine> Lines
        {
            get { return lines; }
        }

        public List<PrintServerReceiptLineItem> Details
        {
            get { return details; }
        }

        public List<PrintServerReceiptLineModifiedItem> ModifiedDetails
        {
            get { return modifiedDetails; }
        }
    }

    /// <summary>
    /// A line of a print server receipt.
    /// </summary>
    public abstract class PrintServerReceiptLine
    {
    }

    public class PrintServerReceiptLineText : PrintServerReceiptLine
    {
        public PrintServerReceiptLineText(string text)
        {
            Text = text;
        }

        public string Text { get; set; }
    }

    /// <summary>
    /// A key and a value printed on one line, the gap filled with the separator.
    /// </summary>
    public class PrintServerReceiptLineKeyValue : PrintServerReceiptLine
    {
        public PrintServerReceiptLineKeyValue(string key, string value, string separator)
        {
            Key = key;
            Value = value;
            Separator = separator;
        }

        public string Key { get; set; }

        public string Value { get; set; }

        public string Separator { get; set; }
    }

    /// <summary>
    /// An item of an order.
    /// </summary>
    public class PrintServerReceiptLineItem : PrintServerReceiptLine
    {
        public PrintServerReceiptLineItem(long itemId, double quantity, string measUnit, double price, double discount,
            FiscalPrinterTaxGroup taxGroup, string note)
        {
            ItemId = itemId;
            Quantity = quantity;
            MeasUnit = measUnit;
            Price = price;
            Discount = discount;
            TaxGroup = taxGroup;
            Note = note;
        }

        public long ItemId { get; set; }

        public double Quantity { get; set; }

        public string MeasUnit { get; set; }

        public double Price { get; set; }

        public double Discount { get; set; }

        public FiscalPrinterTaxGroup TaxGroup { get; set; }

        public string Note { get; set; }
    }

    /// <summary>
    /// An item whose quantity or modifiers changed since the order was sent.
    /// </summary>
    public class PrintServerReceiptLineModifiedItem : PrintServerReceiptLineItem
    {
        public PrintServerReceiptLineModifiedItem(long itemId, double quantity, double modifiedQuantity, string measUnit, double price,
            double discount, FiscalPrinterTaxGroup taxGroup, string note, string modifierText)
            : base(itemId, quantity, measUnit, price, discount, taxGroup, note)
        {
            ModifiedQuantity = modifiedQuantity;
            ModifierText = modifierText;
        }

        public double ModifiedQuantity { get; set; }

        public string ModifierText { get; set; }
    }

    /// <summary>
    /// The kind of fiscal receipt sent to the print server.
    /// </summary>
    public enum FiscalReceiptKind
    {
        Sale,
        Annul,
        Return
    }

    /// <summary>
    /// Marks a driver that prints through the print server.
    /// </summary>
    public interface IPrintServerDevice
    {
    }
}
