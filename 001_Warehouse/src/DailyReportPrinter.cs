/*
 * Prints a daily report as a non-fiscal receipt, limited to operations dated on or after a
 * timestamp kept in a named config entry. When asked, it then writes the current time back into
 * that entry, so the next report starts from there. If the report has no lines, a short receipt
 * with the title and a message is printed and the stored time is left unchanged.
 */
using System;
using System.Globalization;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Entities;
using Warehouse.Data;

internal static class DailyReportPrinter
{
	internal static void PrintDailyReport(ICashReceiptPrinterController printer, string title, bool saveReportDate)
	{
		// A null entry means no time has been stored yet, so no date filter is added and every
		// operation counts.
		ConfigEntry ce = ConfigEntry.GetByName(StringTable.GetString2(-1982036112), null, null);

		DailyReport sr = new DailyReport();

		if (ce != null)
		{
			DateTime from;
			// Invariant culture matches the format written below; a value that does not parse also
			// leaves the report unfiltered.
			if (DateTime.TryParse(ce.Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out from))
			{
				DataFilter df = new DataFilter(DataFilterLogic.GreaterOrEqual, DataField.OperationDate);
				df.IsValid = true;
				df.Values = new object[] { from };
				df.ShowColumns = true;
				sr.Filters.Add(df);
			}
		}

		var lines = sr.GetReportLines();

		if (lines.Length == 0)
		{
			printer.OpenNonFiscal(false);
			printer.PrintTitleNonFiscal(title);
			printer.PrintTextNonFiscal(StringTable.GetString2(-1981907176));
			printer.PrintTextNonFiscal(Translator.GetString(StringTable.GetString2(-1982036146)));
			printer.CloseNonFiscal();

			return;
		}

		// Taken before printing, so the stored time marks when the report was built rather than
		// when the printer finished.
		DateTime now = BusinessDomain.Now;

		printer.OpenNonFiscal(false);
		printer.PrintTitleNonFiscal(title);
		printer.PrintTextNonFiscal(StringTable.GetString2(-1981907176));

		foreach (var kv in lines)
		{
			printer.PrintKeyValueNonFiscal(kv.Key, kv.Value, StringTable.GetString2(-1981893726));
		}

		printer.CloseNonFiscal();

		if (!saveReportDate)
			return;

		// On the first saved report the entry does not exist yet and is created under the same key
		// that was looked up.
		if (ce == null)
		{
			ce = new ConfigEntry { Key = StringTable.GetString2(-1982036112) };
		}

		ce.Value = now.ToString(CultureInfo.InvariantCulture);
		ce.CommitChanges();
	}
}
