#nullable enable
using System;
using System.Collections.Generic;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.TouchScreen
{
    internal partial class EndOfDayReportBase
    {
        /// <summary>
        /// Prints the report as a non-fiscal receipt: the title, the location and time, then one
        /// line per label and value (as key-value lines when the printer has them). Progress goes
        /// from 0 to 100 over the lines.
        /// </summary>
        void PrintNonFiscal(DeviceManagerBase m, ICashReceiptPrinterController printer, Action<double> onProgress, string title, long locationId, KeyValuePair<string, string>[] lines)
        {
            bool keyValue = printer.SupportedCommands.Contains(DeviceCommands.PrintKeyValueNonFiscal);
            int width = printer.NonFiscalTextCharsPerLine;

            printer.OpenNonFiscal(false);
            printer.PrintTitleNonFiscal(title);
            foreach (string header in GetHeaderLines(locationId))
                printer.PrintTextNonFiscal(header);

            for (int i = 0; i < lines.Length; i++)
            {
                KeyValuePair<string, string> line = lines[i];
                if (string.IsNullOrEmpty(line.Value))
                    printer.PrintTextNonFiscal(line.Key ?? string.Empty);
                else if (keyValue)
                    printer.PrintKeyValueNonFiscal(line.Key ?? string.Empty, line.Value, " ");
                else
                    printer.PrintTextNonFiscal(GetKeyValueText(line, width));

                onProgress(100d * (i + 1) / lines.Length);
            }

            printer.CloseNonFiscal();
            onProgress(100d);
        }

        /// <summary>
        /// Prints the report as free text on a kitchen printer: the title and the location and
        /// time centred, a separator, then each label with its value at the right edge.
        /// </summary>
        void PrintKitchen(DeviceManagerBase m, IKitchenPrinterController printer, Action<double> onProgress, string title, long locationId, KeyValuePair<string, string>[] lines)
        {
            int width = printer.TextCharsPerLine;

            printer.PrintFreeText(Str.AlignCenter(title, width, ' '));
            foreach (string header in GetHeaderLines(locationId))
                printer.PrintFreeText(Str.AlignCenter(header, width, ' '));
            printer.PrintFreeText(DriverBase.GetSeparatorLine(width));

            for (int i = 0; i < lines.Length; i++)
            {
                printer.PrintFreeText(GetKeyValueText(lines[i], width));
                onProgress(100d * (i + 1) / lines.Length);
            }

            printer.PaperFeed();
            if (printer.SupportedCommands.Contains(DeviceCommands.PaperCut))
                printer.PaperCut();
            onProgress(100d);
        }

        /// <summary>
        /// The location the report is for (when it has one) and the time it is printed.
        /// </summary>
        static IEnumerable<string> GetHeaderLines(long locationId)
        {
            string? locationName = Location.Cache.GetById(locationId)?.Name;
            if (!string.IsNullOrWhiteSpace(locationName))
                yield return locationName!;

            yield return BusinessDomain.GetFormattedDateTime(BusinessDomain.Now);
        }

        /// <summary>
        /// The label on the left and the value on the right of a line of the given width; a line
        /// without a value is the label alone.
        /// </summary>
        static string GetKeyValueText(KeyValuePair<string, string> line, int width)
        {
            string key = line.Key ?? string.Empty;
            string value = line.Value ?? string.Empty;
            if (value.Length == 0)
                return key;

            if (width <= 0 || key.Length + value.Length + 1 > width)
                return key + " " + value;

            return key.PadRight(width - value.Length) + value;
        }
    }
}
