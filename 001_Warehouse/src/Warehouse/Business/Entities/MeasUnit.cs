/*
 * Represents a measure unit that holds only a name and loads unit names through
 * BusinessDomain.DataAccessProvider.
 */
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Warehouse.Business.Entities
{
	/// <summary>
	/// Represents a measure unit (like kilogram, meter,...)
	/// </summary>
	public class MeasUnit
	{
		private string _name;
		
		/// <summary>
		/// The unit name (i.e. kilogram)
		/// </summary>
		[DbColumn(DataField.MeasUnit_Name)] 
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public static LazyListModelBase<MeasUnit> GetAll()
        {
            return BusinessDomain.DataAccessProvider.GetAllUnits<MeasUnit>();
        }

		public static MeasUnit[] GetByItem(Item item)
        {
            // The provider returns the item's two unit names as a pair.
            ObjectsContainer<string,string> prim = BusinessDomain.DataAccessProvider.GetUnitsForItem(item.Id);

            // With no pair the result is an empty array; otherwise it always has two units, Value1
            // first and Value2 second.
            if (prim == null)
                return new MeasUnit[0];
			else
			{
				return new MeasUnit[] { new MeasUnit() { Name = prim.Value1 }, new MeasUnit() { Name = prim.Value2 } };
			}
        }
	}
}
