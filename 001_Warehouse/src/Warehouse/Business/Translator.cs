/*
 * Holds the static translation state shared across this partial class: culture, configuration,
 * translation provider, field resolvers and the per-operation name and label maps.
 */
using System;
using System.Collections.Generic;
using Warehouse.Data;
using System.Globalization;
using Java.Util;
namespace Warehouse.Business
{
    public static partial class Translator
    {
        static CultureInfo culture;
        static ConfigurationHolderBase configuration;
        static ITranslationProvider translationProvider;
        static Dictionary<DbField, Func<string>> fieldResolvers;
        static Dictionary<OperationType, string> operationNames;
        static Dictionary<OperationType, string> operationLabels;

        /// <summary>
        /// Yields null while no translation provider is set, rather than throwing.
        /// </summary>
        public static string CurrentLocale => translationProvider?.CurrentLocale;

        /// <summary>
        /// Clears only the culture and the two operation maps; configuration, provider and field
        /// resolvers keep their values.
        /// </summary>
        public static void ResetCulture()
        {
            culture = null;
            operationNames = null;
            operationLabels = null;
        }
    }
}
