/*
 * Defines a permissions-to-roles report whose constructor offers a choose filter over all user
 * access levels, while ExecuteReport builds its result locally instead of querying the data
 * provider.
 */
using System.Linq;
using System.Text;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Reporting;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Android.Business.Reporting
{
	public class ReportQueryBGNRAListPermissionsToRoles : ReportQueryBase
	{
		public ReportQueryBGNRAListPermissionsToRoles ()
		{
			this.Name = Translator.GetString (StringTable.GetString2 (-1981890896), null);
			AppendFilter (new FilterChoose (true, true, User.GetAllAccessLevelFilters (), 
				DataFilterLabel.UserLevel, DataField.UserAccessLevelTypeName));
		}

		public override DataQueryResult ExecuteReport (DataQuery dataQuery)
		{
			// The result has one column, the alias of the access level name field, and is created
			// with zero rows before being wrapped for Android.
			var fields = new string[] { BusinessDomain.DataAccessProvider.FieldsTable.GetFieldAlias (DataField.UserAccessLevelTypeName) };
			var query = new DataQueryResult (dataQuery);
			query.Result = new ArrayTableModel (new LazyTableDataRow[] { }, fields);
			query.Columns = fields.Select (x => new ColumnInfo { Field = x }).ToArray ();
			return new AndroidDataQueryResult (query).AutoGenerateViewModel ();
		}
	}
}
