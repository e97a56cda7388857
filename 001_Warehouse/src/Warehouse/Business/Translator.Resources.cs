namespace Warehouse.Business
{
    public static partial class Translator
    {
        /// <summary>
        /// The text of an Android string resource (Resource.String.*) in the current locale.
        /// </summary>
        public static string GetString(int resourceId)
        {
            return global::Android.App.Application.Context.GetString(resourceId);
        }

        /// <summary>
        /// As GetString ( string, string ): the text of <paramref name="resourceId"/>, named in the
        /// context <paramref name="contextResourceId"/>. A resource id already names one text, so
        /// the context only documents the caller's meaning.
        /// </summary>
        public static string GetString(int resourceId, int contextResourceId)
        {
            return GetString(resourceId);
        }
    }
}
