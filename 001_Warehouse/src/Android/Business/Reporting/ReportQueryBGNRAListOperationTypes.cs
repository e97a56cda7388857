/*
 * Builds the operation types list in memory from the OperationType enum instead of querying the
 * data provider, honoring an optional operation type filter.
 */
using System;
using System.Linq;
using System.Text;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Reporting;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Android.Business.Reporting
{
	public class ReportQueryBGNRAListOperationTypes : ReportQueryBase
	{
		public ReportQueryBGNRAListOperationTypes ()
		{
			this.Name = Translator.GetString (StringTable.GetString2 (-1981890824), null);

			AppendFilter (new FilterChooseOperationType (true, true, true, DataFilterLabel.OperationType, DataField.OperationType));
		}

		public override DataQueryResult ExecuteReport (DataQuery dataQuery)
		{
			// Takes the first valid filter that covers the operation type field; null means no
			// restriction, and only its first value is compared.
			DataFilter operationTypeFilter = dataQuery.Filters.FirstOrDefault (x => 
				x.IsValid && x.FilteredFields.Any (z => z == DataField.OperationType));

			// An enum value becomes a row only if it matches the filter, is above zero and has a
			// non-empty translated name; with a filter value of 3, at most the member equal to 3
			// survives.
			var operationTypes = Enum.GetValues (typeof (OperationType)).Cast<int> ()
				.Where (x => operationTypeFilter == null || x == (int)operationTypeFilter.Values [0])
				.Where (x => x > 0 && Translator.GetOperationTypeName ((OperationType)x).Length > 0)
				.Select (x => new LazyTableDataRow (new object [] { x, x })).ToList ();

			// The two aliases line up with the two copies of the value in each row, ID first.
			var fields = new string[] {
				BusinessDomain.DataAccessProvider.FieldsTable.GetFieldAlias (DataField.OperationTypeID),
				BusinessDomain.DataAccessProvider.FieldsTable.GetFieldAlias (DataField.OperationType) };
			return new AndroidDataQueryResult (new DataQueryResult (dataQuery) {
				Result = new ArrayTableModel (operationTypes, fields),
				Columns = fields.Select (x => new ColumnInfo { Field = x }).ToArray ()
			}).AutoGenerateViewModel ();
		}
	}
}
