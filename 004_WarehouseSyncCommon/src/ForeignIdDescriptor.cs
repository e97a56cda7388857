namespace Warehouse.Sync.Common
{
    /// <summary>
    /// Trieda popisujuca vonkajsie id zaznamu
    /// </summary>
    public class ForeignIdDescriptor
    {
        /// <summary>
        /// Korespondujuca tabulka, ktorej zaznam sa definuje
        /// </summary>
        private readonly string _table;
        /// <summary>
        /// Pole zaznamu, ktory je zadefinovane
        /// </summary>
        private readonly string _localIdField;
        /// <summary>
        /// Pole korespondujucej tabulky, ktore je zadefinovane
        /// </summary>
        private string _tableField;

        /// <summary>
        /// Inicializuje novu instanciu triedy ForeignIdDescriptor
        /// </summary>
        /// <param name="table">Korespondujuca tabulka</param>
        /// <param name="localIdField">Lokalne id zaznamu</param>
        public ForeignIdDescriptor(string table, string localIdField)
        {
            // Table and LocalIdField are fixed once constructed and are taken as given, with no
            // check for null or empty.
            _table = table;
            _localIdField = localIdField;
        }

        /// <summary>
        /// Korespondujuca tabulka, ktorej zaznam sa definuje
        /// </summary>
        public string Table
        {
            get { return _table; }
        }

        /// <summary>
        /// Pole zaznamu, ktore je zadefinovane
        /// </summary>
        public string LocalIdField
        {
            get { return _localIdField; }
        }

        /// <summary>
        /// Pole korespondujucej tabulky, ktore je zadefinovane
        /// </summary>
        public string TableField
        {
            // TableField is the only mutable part and stays null until it is assigned, so readers
            // must handle an unset field.
            get { return _tableField; }
            // Any value is accepted, including null, and it can be replaced later without
            // affecting Table or LocalIdField.
            set { _tableField = value; }
        }
    }
}
