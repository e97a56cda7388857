using Warehouse.Business.Devices;
using Warehouse.Business.Operations;

namespace Warehouse.Business
{
    public abstract partial class DeviceManagerBase
    {
        /// <summary>
        /// What to show on the customer display: a text, or a number right-aligned to a width.
        /// </summary>
        private sealed partial class DisplayContext
        {
            public DeviceManagerBase Manager;
            public string Message;
            public double Value;
            public int Width;
        }

        /// <summary>
        /// The texts of a kitchen slip that lists what changed against the order sent before.
        /// </summary>
        private class DeltaPrintContext
        {
            public OrderInfoHolder orderInfo;
            /// <summary>The heading of the changed lines.</summary>
            public string location;
            /// <summary>The label of the new note.</summary>
            public string orderCode;
            /// <summary>The label of the note sent before.</summary>
            public string originalNoteHeader;
            /// <summary>The sign of an increased quantity.</summary>
            public string partner;
            /// <summary>The sign of a decreased quantity.</summary>
            public string partnerUic;
        }

        /// <summary>
        /// The delta slip texts as the kitchen printing fills them in.
        /// </summary>
        private sealed class DeltaOrderContext : DeltaPrintContext
        {
            public OrderInfoHolder receipt
            {
                get { return orderInfo; }
                set { orderInfo = value; }
            }

            public string header
            {
                get { return originalNoteHeader; }
                set { originalNoteHeader = value; }
            }
        }

        /// <summary>
        /// Prints one line of the current sale on a kitchen slip: the item name cut to the line,
        /// the quantity with its unit, then the notes.
        /// </summary>
        private sealed class LinePrinter
        {
            public OrderInfoHolder context;
            public int itemIndex;

            internal void PrintItemLine()
            {
                IKitchenPrinterController printer = context.Printer;
                SaleDetail detail = context.CurrentSale.Details[itemIndex];

                string name = detail.ItemName2 ?? string.Empty;
                if (name.Length > printer.TextCharsPerLine)
                    name = name.Substring(0, printer.TextCharsPerLine);

                printer.PrintFreeText(name);
                printer.PrintFreeText(FormatAmountLine(printer.TextCharsPerLine, string.Empty, detail.Quantity,
                    detail.MUnitName, false, detail.PriceOutPlusVAT, true));

                if (!context.Options.SkipPrintingNotes && !string.IsNullOrWhiteSpace(detail.Note))
                {
                    foreach (string line in SplitPrintingNotes(context.Options, detail.Note, true))
                        printer.PrintFreeText(line);
                }

                printer.PaperFeed();
            }
        }
    }
}
