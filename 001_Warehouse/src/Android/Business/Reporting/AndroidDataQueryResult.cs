/*
 * Adapts a DataQueryResult for display and export on Android. The constructor copies the query
 * settings, columns and rows. One of the two builder methods must then be called to fill
 * CellViewModel and ExportColumnIndexes. AutoGenerateViewModel gives a header cell and a value
 * cell for every column, while GenerateViewModel takes an explicit mix of fields and literal
 * labels. Both build lists of (row cell index, converter) pairs, and GetConverter picks each
 * converter from the field's report data type. These members are declared with new, so they are
 * reached only through an AndroidDataQueryResult reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Business;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Android.Business.Reporting
{
	// Inside the namespace block, so that it is found before the namespace Android.Business.Entities.
	using Entities = Warehouse.Business.Entities;

	public class AndroidDataQueryResult : DataQueryResult
	{
		/// <summary>
		/// The cast to DataQuery passes the source's query settings to the base constructor, and
		/// Columns and Result are then assigned from the source.
		/// </summary>
		public AndroidDataQueryResult(DataQueryResult dataQueryResult)
			: base((DataQuery)dataQueryResult)
		{
			Columns = dataQueryResult.Columns;
			Result = dataQueryResult.Result;
		}

		/// <summary>
		/// One instance for every caller of Empty, created when the type is first initialized.
		/// </summary>
		private static readonly AndroidDataQueryResult emptyAndroidDataQueryResult = new AndroidDataQueryResult(new DataQueryResult(new DataQuery()));

		public static AndroidDataQueryResult Empty { get { return emptyAndroidDataQueryResult; } }

		/// <summary>
		/// The table the rows come from (the query's IdTable); null when the rows have no id.
		/// </summary>
		public DbTable? Table
		{
			get { return IdTable; }
		}

		/// <summary>
		/// The fixed parts of the row id with the id fields they belong to: the IdValues paired with the
		/// last IdFields, so SetComplexId(table, number, type, OperationType.Sale) gives (type, Sale).
		/// </summary>
		public List<KeyValuePair<DbField, object>> IdConstants
		{
			// Values line up with the tail of the fields. With 4 fields and 2 values, first is 2,
			// so values[0] pairs with fields[2] and values[1] with fields[3]. With 1 field and 3
			// values, first is -2, so only values[2] is paired, with fields[0]. Null arrays count
			// as empty.
			get
			{
				var constants = new List<KeyValuePair<DbField, object>>();
				var fields = IdFields ?? new DbField[0];
				var values = IdValues ?? new object[0];
				var first = fields.Length - values.Length;
				for (var i = 0; i < values.Length; i++)
				{
					if (first + i >= 0)
						constants.Add(new KeyValuePair<DbField, object>(fields[first + i], values[i]));
				}
				return constants;
			}
		}

		/// <summary>
		/// Filled by AutoGenerateViewModel: each entry is (row cell to read, formatter), and its
		/// list position is the output cell position.
		/// </summary>
		private readonly List<KeyValuePair<int, Func<object, string>>> cellViewModelBuilder = new List<KeyValuePair<int, Func<object, string>>>();

		/// <summary>
		/// Same shape, filled by GenerateViewModel.
		/// </summary>
		private readonly List<KeyValuePair<int, Func<object, string>>> columnsViewModelBuilder = new List<KeyValuePair<int, Func<object, string>>>();

		public new Func<LazyTableDataRow, string[]> CellViewModel { get; set; }

		public new int[] ExportColumnIndexes { get; set; }

		public new AndroidDataQueryResult AutoGenerateViewModel()
		{
			cellViewModelBuilder.Clear();
			// Export uses the raw row values in column order, while the view shows two cells per
			// column.
			ExportColumnIndexes = new int[Columns.Length];
			var index = 0;
			foreach (var column in Columns)
			{

				//header
				ExportColumnIndexes[index] = index;
				// A copy is needed here: the lambda would otherwise capture index itself, and
				// after the loop every header would use the final count.
				var capturedIndex = index;
				// Key 0 only gives GetViewModelByBuilder a cell to pass; the lambda ignores it and
				// returns the column's report name.
				cellViewModelBuilder.Add(new KeyValuePair<int, Func<object, string>>(0, dbField => ReportProvider.GetReportFieldColumnName(this, capturedIndex)));

				//values
				cellViewModelBuilder.Add(new KeyValuePair<int, Func<object, string>>(index++, GetConverter(column.Field)));
			}
			CellViewModel = GetViewModelByBuilder;
			return this;
		}

		/// <summary>
		/// With three columns this returns six strings: header0, value0, header1, value1, header2,
		/// value2.
		/// </summary>
		private string[] GetViewModelByBuilder(LazyTableDataRow data)
		{
			var result = new string[cellViewModelBuilder.Count];
			for (var index = 0; index < cellViewModelBuilder.Count; index++)
			{
				var keyValuePair = cellViewModelBuilder[index];
				// The null-forgiving operator only silences the compiler, so a null cell reaches
				// the converter as null.
				result[index] = keyValuePair.Value(data[keyValuePair.Key]!);
			}
			return result;
		}

		public new AndroidDataQueryResult GenerateViewModel(params object[] columns)
		{
			columnsViewModelBuilder.Clear();
			var exportColumnIndexesList = new List<int>();
			foreach (var column in columns)
			{
				if (column is DataField field)
				{
					// A field absent from the result's Columns gets no cell and no export entry.
					var columnIndex = Columns.IndexOf(i => i.Field == field);
					if (columnIndex >= 0)
					{
						exportColumnIndexesList.Add(columnIndex);
						columnsViewModelBuilder.Add(new KeyValuePair<int, Func<object, string>>(columnIndex, GetConverter(field)));
					}
				}
				else if (column is string text)
				{
					// Literal labels read cell 0 only to fit the pair shape, and they are never
					// exported.
					columnsViewModelBuilder.Add(new KeyValuePair<int, Func<object, string>>(0, x => text));
				}
			}
			ExportColumnIndexes = exportColumnIndexesList.ToArray();
			CellViewModel = GetViewModelByColumns;
			return this;
		}

		public new object[] GetExportValues(LazyTableDataRow row)
		{
			// Export gives the raw row values of the chosen columns, without labels or formatting;
			// formatted cells are used only when no export indexes are set.
			return ExportColumnIndexes != null
			? ExportColumnIndexes.Select(index => row[index]).ToArray()!
			: CellViewModel(row).Cast<object>().ToArray();
		}

		private string[] GetViewModelByColumns(LazyTableDataRow data)
		{
			var cells = new string[columnsViewModelBuilder.Count];
			for (var position = 0; position < columnsViewModelBuilder.Count; position++)
			{
				var formatter = columnsViewModelBuilder[position];
				cells[position] = formatter.Value(data[formatter.Key]!);
			}
			return cells;
		}

		private static Func<object, string> GetConverter(DbField dataField)
		{
			switch (ReportProvider.GetDataFieldType(dataField))
			{
				case DataType.Date:
					return BusinessDomain.GetFormattedDate;
				case DataType.DateTime:
					return BusinessDomain.GetFormattedDateTime;
				case DataType.Time:
					return BusinessDomain.GetFormattedTime;
				case DataType.GrossQuantity:
					return value => Entities.Quantity.ToString(Convert.ToDouble(value));
				case DataType.PurchaseValue:
					return value => Entities.Currency.ToString(Convert.ToDouble(value), Entities.PriceType.Purchase);
				case DataType.SalesValue:
					return value => Entities.Currency.ToString(Convert.ToDouble(value), Entities.PriceType.Sale);
				case DataType.UnknownValue:
					return value => Entities.Currency.ToString(Convert.ToDouble(value), Entities.PriceType.Unknown);
				case DataType.Percent:
					return value => Entities.Percent.ToString(Convert.ToDouble(value));
				case DataType.OperationNumber:
					return Operation.GetFormattedOperationNumber;
				case DataType.OperationType:
					return value => Translator.GetOperationTypeName((OperationType)Convert.ToInt32(value));
				case DataType.PaymentType:
					return value =>
					{
						// Accepts a name already in the cell or an id looked up in the PaymentType
						// cache; an unknown id yields an empty string.
						if (value == null) return string.Empty;
						if (value is string) return (string)value;
						return Entities.PaymentType.Cache.GetById(Convert.ToInt64(value))?.Name ?? string.Empty;
					};
				case DataType.UserAccessLevel:
					return value => Entities.User.GetAccessLevel((Entities.UserAccessLevel)Convert.ToInt32(value));
				default:
					// Any other type falls back to ToString, with null shown as an empty string.
					return value => (value?.ToString() ?? string.Empty);
			}
		}
	}
}
