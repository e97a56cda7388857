/*
 * Describes one table for sync: the table name, id field and foreign ids are fixed at
 * construction, while flags, reserved ids and field lists are set afterwards.
 */
namespace Warehouse.Sync.Common {
    public class TableDescriptor {
        readonly string tableName;
        readonly string idField;
        readonly ForeignIdDescriptor[] fkIds;
        /// <summary>
        /// Date and blob lists start as empty arrays, so they can be enumerated without a null
        /// check unless a caller assigns null.
        /// </summary>
        string[] dateFields = new string[0];
        string[] blobFields = new string[0];
        public TableDescriptor(string table, string idField, params ForeignIdDescriptor[] foreignIds) {
            this.tableName = table;
            this.idField = idField;
            this.fkIds = foreignIds;
        }
        public bool CustomIdGeneration { get; set; }
        public bool IsMandatory { get; set; }
        /// <summary>
        /// Write-only shortcut: it replaces ReservedIds with a one-element array. ReservedIds stays
        /// null until set.
        /// </summary>
        public string ReservedId {
            set { ReservedIds = new[] { value }; }
        }
        public string[] ReservedIds { get; set; }
        public string[] DateFields {
            get { return dateFields; }
            set { dateFields = value; }
        }
        public string[] BlobFields {
            get { return blobFields; }
            set { blobFields = value; }
        }
        public string Table { get { return tableName; } }
        public string IdField { get { return idField; } }
        public ForeignIdDescriptor[] ForeignIds { get { return fkIds; } }
    }
}
