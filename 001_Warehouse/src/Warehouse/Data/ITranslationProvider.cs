using System.Globalization;
using System.Threading;

namespace Warehouse.Data
{
    /// <summary>
    /// Gives the program's texts in the user's language (see Translator).
    /// </summary>
    public interface ITranslationProvider
    {
        /// <summary>
        /// The locale whose texts are loaded, or null when none is.
        /// </summary>
        string CurrentLocale { get; }

        /// <summary>
        /// Sets <paramref name="thread"/>'s culture to <paramref name="culture"/> and loads that
        /// culture's texts of the package <paramref name="packageName"/>.
        /// </summary>
        void Init(string packageName, Thread thread, CultureInfo culture);

        /// <summary>
        /// The translation of <paramref name="message"/> in <paramref name="context"/>, or the
        /// message itself when it has none.
        /// </summary>
        string GetString(string message, string context = null);

        string GetPluralString(string singleMsg, string pluralMsg, int number);
    }
}
