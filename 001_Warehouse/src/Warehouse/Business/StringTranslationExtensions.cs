namespace Warehouse.Business
{
    /// <summary>
    /// Translation of a literal message in place: <c>"Access token:".Translate ()</c>.
    /// </summary>
    public static class StringTranslationExtensions
    {
        public static string Translate(this string message)
        {
            return Translator.GetString(message);
        }

        public static string GetString(this string message)
        {
            return Translator.GetString(message);
        }
    }
}
