using System.Collections.Generic;
using System.Data;
using System.Linq;
using Android.Business.Hardware;

namespace Warehouse.Business.Exchange
{
	/// <summary>
	/// Writes the set as comma separated values through <see cref="ExportSettings.CustomSaveLines"/>: the captions,
	/// then one line per row (the totals row is the last row when shown). A value holding a comma, a quote or a line
	/// break is quoted, its quotes doubled.
	/// </summary>
	[Mono.Addins.Extension("/Warehouse/Business/Exchange")]
	class CsvExporter : IDataExporter
	{
		public string ExchangeId => "CSV";
		public string ExchangeType => "CSV";
		public bool IsAvailable => true;
		public bool UsesFile => true;
		public string DefaultFileExtension => ".csv";

		public void Export(ExportSettings settings, DataExchangeSet data)
		{
			var lines = new List<string> { ToLine(data.GetStringHeaderValues()) };
			foreach (DataRow row in data.Contents.Rows)
				lines.Add(ToLine(data.GetStringRowValues(row)));

			settings.CustomSaveLines(lines.ToArray());
		}

		static string ToLine(IEnumerable<string> values)
		{
			return string.Join(",", values.Select(v => v.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? v : "\"" + v.Replace("\"", "\"\"") + "\""));
		}
	}
}
