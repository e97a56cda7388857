using System;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// The validation rules that the named entities (items, partners, locations, payment types,
    /// VAT groups) share: a name is required, and the name and the code must not belong to another
    /// entity of the same kind.
    /// </summary>
    internal static class EntityValidation
    {
        /// <summary>
        /// Reports an empty name, a name used by another entity and a code used by another entity.
        /// The formats are translated here and get the name or code as {0}. Returns false as soon as
        /// the callback refuses a report.
        /// </summary>
        public static bool ValidateNameAndCode<T>(T entity, ValidateCallback callback, StateHolder state, int nameEmptyCode,
                                                    string nameExistsFormat, ErrorSeverity nameExistsSeverity, int nameExistsCode,
                                                    string codeInUseFormat, ErrorSeverity codeInUseSeverity, int codeInUseCode)
            where T : class, ICacheableEntity<T>
        {
            if (callback == null)
                throw new ArgumentNullException(nameof(callback));

            if (string.IsNullOrWhiteSpace(entity.Name) && !callback(new ValidationErrorArgs(Translator.GetString("Name is empty"),
                                                                                                  ErrorSeverity.Error, nameEmptyCode, state)))
                return false;

            T duplicate = entity.GetEntityByName(entity.Name);
            if (duplicate != null && duplicate.Id != entity.Id && !callback(new ValidationErrorArgs(string.Format(Translator.GetString(nameExistsFormat), entity.Name),
                                                                                                     nameExistsSeverity, nameExistsCode, state, duplicate)))
                return false;

            if (!string.IsNullOrWhiteSpace(entity.Code))
            {
                duplicate = entity.GetEntityByCode(entity.Code);
                if (duplicate != null && duplicate.Id != entity.Id && !callback(new ValidationErrorArgs(string.Format(Translator.GetString(codeInUseFormat), entity.Code),
                                                                                                         codeInUseSeverity, codeInUseCode, state, duplicate)))
                    return false;
            }

            return true;
        }
    }
}
