/*
 * A list of table descriptors that can also find one by its table name, through an index built at
 * the first lookup.
 */
using System.Collections.Generic;
using System.Linq;

#nullable disable
namespace Warehouse.Sync.Common
{
  public class DatabaseDescriptor : List<TableDescriptor>
  {
    private Dictionary<string, TableDescriptor> tablesByName;

    public DatabaseDescriptor()
    {
    }

    public TableDescriptor this[string table]
    {
      get
      {
        if (this.tablesByName == null)
          this.tablesByName = this.ToDictionary(descriptor => descriptor.Table, descriptor => descriptor);
        TableDescriptor tableDescriptor;
        // An unknown name gives null instead of an exception.
        return !this.tablesByName.TryGetValue(table, out tableDescriptor) ? null : tableDescriptor;
      }
    }
  }
}
