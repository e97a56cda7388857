using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Warehouse.Business.Entities;
using Warehouse.Data.Model;

namespace Warehouse.Data
{
    /// <summary>
    /// The statements every table shares: read one entity or all of them, write an entity,
    /// insert a row, delete by id, and the code-number helpers.
    /// </summary>
    public abstract partial class DataProvider
    {
        #region Generic entity statements

        /// <summary>
        /// Code patterns: a prefix, a run of '#' placeholders for the number, and a suffix,
        /// e.g. "U-####".
        /// </summary>
        public static readonly Regex EntityCodePatternRegex = new Regex(@"^([^#]*)(#+)([^#]*)$", RegexOptions.Compiled);

        protected static LazyListModel<T> ToModel<T>(IEnumerable<T> rows)
        {
            return new LazyListModel<T>(rows);
        }

        protected T GetEntity<T>(string table, string column, object value)
        {
            return ExecuteObject<T>("SELECT * FROM " + table + " WHERE " + column + " = @value", new DbParam("@value", value));
        }

        protected List<T> GetAllEntities<T>(string table, string where, string orderBy, params DbParam[] parameters)
        {
            var sql = "SELECT * FROM " + table;
            if (!string.IsNullOrEmpty(where))
                sql += " WHERE " + where;
            if (!string.IsNullOrEmpty(orderBy))
                sql += " ORDER BY " + orderBy;
            return ExecuteList<T>(sql, parameters);
        }

        protected bool Exists(string table, string where, params DbParam[] parameters)
        {
            return ExecuteScalar("SELECT 1 FROM " + table + " WHERE " + where + " LIMIT 1", parameters) != null;
        }

        protected int DeleteEntity(string table, string idColumn, object id)
        {
            return ExecuteNonQuery("DELETE FROM " + table + " WHERE " + idColumn + " = @id", new DbParam("@id", id));
        }

        /// <summary>
        /// Writes an entity's [DbColumn] values to its table: an UPDATE when its id names an
        /// existing row, else an INSERT. A new row's id is given by the database (when the entity
        /// has none) and set back on the entity.
        /// </summary>
        protected long AddUpdateEntity(string table, string idColumn, object entity)
        {
            var values = GetEntityValues(entity);
            var idPair = values.FirstOrDefault(v => string.Equals(v.Key, idColumn, StringComparison.OrdinalIgnoreCase));
            var id = idPair.Value == null ? -1L : Convert.ToInt64(idPair.Value is Enum ? (object)Convert.ToInt64(idPair.Value) : idPair.Value, CultureInfo.InvariantCulture);
            var others = values.Where(v => !string.Equals(v.Key, idColumn, StringComparison.OrdinalIgnoreCase)).ToList();

            lock (syncRoot)
            {
                if (id > 0 && Exists(table, idColumn + " = @id", new DbParam("@id", id)))
                {
                    if (others.Count > 0)
                    {
                        var parameters = others.Select((v, i) => new DbParam("@p" + i, v.Value)).ToList();
                        parameters.Add(new DbParam("@id", id));
                        ExecuteNonQuery("UPDATE " + table + " SET " + string.Join(", ", others.Select((v, i) => Quote(v.Key) + " = @p" + i)) +
                            " WHERE " + idColumn + " = @id", parameters.ToArray());
                    }
                    return id;
                }

                var columns = id > 0 ? values : others;
                var insertParameters = columns.Select((v, i) => new DbParam("@p" + i, v.Value)).ToArray();
                ExecuteNonQuery("INSERT INTO " + table + " ( " + string.Join(", ", columns.Select(v => Quote(v.Key))) + " ) VALUES ( " +
                    string.Join(", ", columns.Select((v, i) => "@p" + i)) + " )", insertParameters);
                if (id > 0)
                    return id;

                id = GetLastAutoId();
                var idMap = GetColumnMaps(entity.GetType()).FirstOrDefault(m => string.Equals(m.Name, idColumn, StringComparison.OrdinalIgnoreCase));
                if (idMap != null)
                    SetEntityValue(entity, idMap.Field, id);
                return id;
            }
        }

        /// <summary>Inserts a row from column/value pairs and returns the id the database gave it.</summary>
        protected long InsertRow(string table, params KeyValuePair<string, object>[] values)
        {
            lock (syncRoot)
            {
                ExecuteNonQuery("INSERT INTO " + table + " ( " + string.Join(", ", values.Select(v => Quote(v.Key))) + " ) VALUES ( " +
                    string.Join(", ", values.Select((v, i) => "@p" + i)) + " )",
                    values.Select((v, i) => new DbParam("@p" + i, v.Value)).ToArray());
                return GetLastAutoId();
            }
        }

        protected static KeyValuePair<string, object> Col(string column, object value)
        {
            return new KeyValuePair<string, object>(column, value);
        }

        /// <summary>
        /// The highest number found in the codes of a table that match a code pattern, or 0 when no
        /// code matches; -1 when the pattern is not valid.
        /// </summary>
        public long GetMaxCodeValue(DbTable table, string pattern)
        {
            var match = EntityCodePatternRegex.Match(pattern ?? string.Empty);
            if (!match.Success)
                return -1;

            string tableName, codeColumn;
            switch (table.ToString())
            {
                case "Users":
                    tableName = "Users";
                    codeColumn = "UserCode";
                    break;
                case "Workstations":
                    tableName = "Workstations";
                    codeColumn = GetColumnName((DataField)934);
                    break;
                default:
                    tableName = table.ToString();
                    codeColumn = TableCodeColumn(tableName);
                    break;
            }
            if (codeColumn == null)
                return -1;

            var prefix = match.Groups[1].Value;
            var suffix = match.Groups[3].Value;
            var codeRegex = new Regex("^" + Regex.Escape(prefix) + "([0-9]+)" + Regex.Escape(suffix) + "$");
            long max = 0;
            foreach (var code in ExecuteList<string>("SELECT " + codeColumn + " FROM " + tableName + " WHERE " + codeColumn + " IS NOT NULL"))
            {
                var m = codeRegex.Match(code ?? string.Empty);
                long value;
                if (m.Success && long.TryParse(m.Groups[1].Value, NumberStyles.None, CultureInfo.InvariantCulture, out value) && value > max)
                    max = value;
            }
            return max;
        }

        /// <summary>Code column of a catalogue table other than Users and Workstations (named Table minus 's' + "Code").</summary>
        protected virtual string TableCodeColumn(string tableName)
        {
            return tableName.EndsWith("s", StringComparison.Ordinal) ? tableName.Substring(0, tableName.Length - 1) + "Code" : null;
        }

        #endregion

        #region Conditions

        /// <summary>"COALESCE(DeletedFlag, 0) <> -1" unless deleted rows are wanted.</summary>
        private static string NotDeleted(string alias = null)
        {
            return "COALESCE(" + (alias == null ? string.Empty : alias + ".") + "DeletedFlag, 0) <> -1";
        }

        /// <summary>Conditions that the row (its id in idColumn) carries every tag of tagIds (of the given kind).</summary>
        private static void AddTagConditions(List<string> where, List<DbParam> parameters, string kind, string idColumn, long[] tagIds)
        {
            if (tagIds == null)
                return;

            for (var i = 0; i < tagIds.Length; i++)
            {
                where.Add(idColumn + " IN ( SELECT ParentId FROM TagsConnections WHERE TagKind = '" + kind + "' AND IsGroup = 0 AND TagId = @tag" + i + " )");
                parameters.Add(new DbParam("@tag" + i, tagIds[i]));
            }
        }

        /// <summary>An IN list of numbered parameters for the values, added to parameters.</summary>
        private static string InList<TValue>(string prefix, IEnumerable<TValue> values, List<DbParam> parameters)
        {
            var names = new List<string>();
            foreach (var value in values)
            {
                var name = "@" + prefix + parameters.Count.ToString(CultureInfo.InvariantCulture);
                parameters.Add(new DbParam(name, value));
                names.Add(name);
            }
            return names.Count == 0 ? "( NULL )" : "( " + string.Join(", ", names) + " )";
        }

        /// <summary>True when the id is found in any of the given Table.Column pairs.</summary>
        protected bool UsedInAny(long id, params string[] tableColumns)
        {
            foreach (var tableColumn in tableColumns)
            {
                var parts = tableColumn.Split('.');
                if (Exists(parts[0], parts[1] + " = @id", new DbParam("@id", id)))
                    return true;
            }
            return false;
        }

        /// <summary>"column = @p", or "column IS NULL" when the value is null.</summary>
        protected static string NullableEquals(string column, string parameter, object value)
        {
            return value == null ? column + " IS NULL" : column + " = " + parameter;
        }

        #endregion

        #region Shared statements

        /// <summary>
        /// Deletes a row of a table that has a DeletedFlag: for good when nothing refers to it,
        /// else it is only marked deleted (-1).
        /// </summary>
        private void DeleteOrMarkDeleted(string table, string idColumn, long id, bool used)
        {
            if (used)
                ExecuteNonQuery("UPDATE " + table + " SET DeletedFlag = -1 WHERE " + idColumn + " = @id", new DbParam("@id", id));
            else
                DeleteEntity(table, idColumn, id);
        }

        private void AttachTag(string kind, long parentId, bool isGroup, long tagId, TagConnectionType connectionType)
        {
            if (Exists("TagsConnections", "TagKind = @kind AND ParentId = @parent AND IsGroup = @group AND TagId = @tag AND ConnectionType = @type",
                new DbParam("@kind", kind), new DbParam("@parent", parentId), new DbParam("@group", isGroup), new DbParam("@tag", tagId), new DbParam("@type", connectionType)))
                return;

            InsertRow("TagsConnections", Col("TagKind", kind), Col("ParentId", parentId), Col("IsGroup", isGroup), Col("TagId", tagId), Col("ConnectionType", connectionType));
        }

        private int RemoveTag(string kind, long parentId, bool isGroup, long tagId, TagConnectionType connectionType)
        {
            return ExecuteNonQuery("DELETE FROM TagsConnections WHERE TagKind = @kind AND ParentId = @parent AND IsGroup = @group AND TagId = @tag AND ConnectionType = @type",
                new DbParam("@kind", kind), new DbParam("@parent", parentId), new DbParam("@group", isGroup), new DbParam("@tag", tagId), new DbParam("@type", connectionType));
        }

        private T[] GetConnectedTags<T>(string kind, string table, string idColumn, string typeColumn, string nameColumn, string where, long parentId, GroupType tagType, TagConnectionType connectionType)
        {
            return ExecuteList<T>("SELECT DISTINCT t.* FROM " + table + " t JOIN TagsConnections c ON c.TagId = t." + idColumn +
                " WHERE c.TagKind = @kind AND c.ConnectionType = @connection AND t." + typeColumn + " = @type AND " + where + " ORDER BY t." + nameColumn,
                new DbParam("@kind", kind), new DbParam("@connection", connectionType), new DbParam("@type", tagType), new DbParam("@parent", parentId)).ToArray();
        }

        /// <summary>Moves the image at primaryPosition to the first place; the ones before it move one place down.</summary>
        private void ReorderImages(string table, string parentColumn, string positionColumn, long parentId, int primaryPosition)
        {
            BeginTransaction();
            try
            {
                ExecuteNonQuery("UPDATE " + table + " SET " + positionColumn + " = -1 WHERE " + parentColumn + " = @parent AND " + positionColumn + " = @primary",
                    new DbParam("@parent", parentId), new DbParam("@primary", primaryPosition));
                ExecuteNonQuery("UPDATE " + table + " SET " + positionColumn + " = " + positionColumn + " + 1 WHERE " + parentColumn + " = @parent AND " +
                    positionColumn + " >= 0 AND " + positionColumn + " < @primary", new DbParam("@parent", parentId), new DbParam("@primary", primaryPosition));
                ExecuteNonQuery("UPDATE " + table + " SET " + positionColumn + " = 0 WHERE " + parentColumn + " = @parent AND " + positionColumn + " = -1",
                    new DbParam("@parent", parentId));
                CommitTransaction();
            }
            catch
            {
                RollbackTransaction();
                throw;
            }
        }

        #endregion
    }
}
