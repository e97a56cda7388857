using System.Linq;
using Warehouse.Business.Entities;

namespace Warehouse.Data
{
    public abstract partial class DataProvider
    {
        /// <summary>Writes a custom configuration entry as it is: an update when its id names a row, else an insert (its Id is set).</summary>
        public void AddUpdateCustomConfigRaw(CustomConfig config)
        {
            var values = new[]
            {
                Col ( "Category", config.Category ), Col ( "Profile", config.Profile ), Col ( "Key", config.Key ), Col ( "SubKey", config.SubKey ),
                Col ( "Format", config.Format ), Col ( "UserId", config.UserId ), Col ( "WorkstationId", config.WorkstationId ), Col ( "Data", config.Data )
            };
            if (config.Id > 0 && Exists("CustomConfig", "Id = @id", new DbParam("@id", config.Id)))
            {
                var parameters = values.Select((v, i) => new DbParam("@p" + i, v.Value)).ToList();
                parameters.Add(new DbParam("@id", config.Id));
                ExecuteNonQuery("UPDATE CustomConfig SET " + string.Join(", ", values.Select((v, i) => Quote(v.Key) + " = @p" + i)) + " WHERE Id = @id", parameters.ToArray());
                return;
            }

            config.Id = InsertRow("CustomConfig", values);
        }
    }
}
