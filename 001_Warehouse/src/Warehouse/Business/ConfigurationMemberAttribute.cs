using System;

namespace Warehouse.Business
{

    /// <summary>
    /// Attribute pro definici konstantních nastavení
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ConfigurationMemberAttribute : Attribute
    {
        string defaultValue;
        /// <summary>
        /// The default value is fixed at construction and exposed read-only through DefaultValue.
        /// </summary>
        public ConfigurationMemberAttribute(string defaultValue)
        {
            this.defaultValue = defaultValue;
        }

        public string DefaultValue => defaultValue;

        /// <summary>
        /// Má být uložena šifrovaná hodnota?
        /// </summary>
        public bool Encrypted { get; set; }


        /// <summary>
        /// Má být hodnota migrována do databáze, pokud nebude nalezena v souboru konfigurace?
        /// </summary>
        public bool MigrateToDb { get; set; }

        /// <summary>
        /// Uložit hodnotu per terminál
        /// </summary>
        public bool PerWorkstation { get; set; }

        /// <summary>
        /// Klíč zdrojového souboru
        /// </summary>
        public string KeyFile { get; set; }
        /// <summary>
        /// Klíč zdrojového souboru (UNIX)
        /// </summary>
        public string UnixKeyFile { get; set; }
        /// <summary>
        /// Klíč při načítání z databáze
        /// </summary>
        public string DbKey { get; set; }

        /// <summary>
        /// Optional override for the local storage key; when null, GetLocalKey uses the member's
        /// own name.
        /// </summary>
        public string LocalKey { get; set; }


        public string GetLocalKey(System.Reflection.MemberInfo member)
        {
            // Only a null LocalKey falls back to the member name; an empty string is returned as
            // set. The member must not be null when LocalKey is null, or reading its Name throws.
            return LocalKey ?? member.Name;
        }

    }
}
