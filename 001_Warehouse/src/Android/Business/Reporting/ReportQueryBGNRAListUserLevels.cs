/*
 * Builds the user levels list in memory from the UserAccessLevel enum, with a choose filter over
 * all access levels applied by matching enum values.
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
	public class ReportQueryBGNRAListUserLevels : ReportQueryBase
	{
		public ReportQueryBGNRAListUserLevels ()
		{
			this.Name = Translator.GetString (StringTable.GetString2 (-1981890971), null);
			AppendFilter (new FilterChoose (true, true, User.GetAllAccessLevelFilters (), 
				DataFilterLabel.UserLevel, DataField.UserAccessLevelTypeName));
		}

		public override DataQueryResult ExecuteReport (DataQuery dataQuery)
		{
			// Finds the first valid filter on the access level name field; with none, every enum
			// value is kept, otherwise only the one equal to its first value.
			DataFilter operationTypeFilter = dataQuery.Filters.FirstOrDefault (x => 
				x.IsValid && x.FilteredFields.Any (z => z == DataField.UserAccessLevelTypeName));

			// Each row repeats the enum's integer twice to fill the ID and name columns below; a
			// filter value of 1 keeps only the member whose value is 1, giving the row [1, 1].
			var operationTypes = Enum.GetValues (typeof (UserAccessLevel)).Cast<int> ()
				.Where (x => operationTypeFilter == null || x == (int)operationTypeFilter.Values [0])
				.Select (x => new LazyTableDataRow (new object [] { x, x })).ToList ();

			var fields = new string[] {
				BusinessDomain.DataAccessProvider.FieldsTable.GetFieldAlias (DataField.UserAccessLevelTypeID),
				BusinessDomain.DataAccessProvider.FieldsTable.GetFieldAlias (DataField.UserAccessLevelTypeName) };
			return new AndroidDataQueryResult (new DataQueryResult (dataQuery) {
				Result = new ArrayTableModel (operationTypes, fields),
				Columns = fields.Select (x => new ColumnInfo { Field = x }).ToArray ()
			}).AutoGenerateViewModel ();
		}
	}
}
