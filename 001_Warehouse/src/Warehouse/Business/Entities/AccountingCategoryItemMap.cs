/*
 * Maps item group codes to accounting categories, with a default fallback.
 * GetUsedAccountingCategory finds the category that applies to a group by walking up its code in
 * three-character steps. GetSelectedAccountingCategory returns only a category set directly on
 * that exact code.
 */
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    public class AccountingCategoryItemMap
    {
        #region Properties
        private string m_DefaultAccountingCategory;
        public string DefaultAccountingCategory
        {
            get { return this.m_DefaultAccountingCategory; }
            set { this.m_DefaultAccountingCategory = value; }
        }
        private SerializableDictionary<string, string> m_CategoriesByGroup;
        public SerializableDictionary<string, string> Categories
        {
            get
            {
                // The dictionary is created lazily, so Categories is never null when read.
                return this.m_CategoriesByGroup ?? (this.m_CategoriesByGroup = new SerializableDictionary<string, string>());
            }
            set
            {
                this.m_CategoriesByGroup = value;
            }
        }
        #endregion Properties

        public string GetUsedAccountingCategory(string groupCode)
        {
            string category;
            if (this.Categories.TryGetValue(groupCode, out category))
            {
                return category;
            }
            // Group codes are treated as three characters per level: "001002003" tries "001002",
            // then "001", then the default. A 5-character code tries only its first 2 characters.
            while (groupCode.Length > 3)
            {
                groupCode = groupCode.Substring(0, groupCode.Length - 3);
                if (this.Categories.TryGetValue(groupCode, out category))
                {
                    return category;
                }
            }
            return DefaultAccountingCategory ?? string.Empty;
        }

        public string GetSelectedAccountingCategory(string groupCode)
        {
            string category;
            // An exact-match lookup with no parent fallback, returning an empty string when the
            // code has no entry.
            return !Categories.TryGetValue(groupCode, out category) ? string.Empty : category;
        }
    }
}
