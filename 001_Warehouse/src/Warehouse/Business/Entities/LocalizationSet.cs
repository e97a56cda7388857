/*
 * Holds the per-locale translated values of one entity's columns, identified by a table name and
 * row id, and moves them between the data access provider and a shared static cache. GetForEntity
 * loads the entries, marks them clean and caches the set. CommitChanges writes dirty entries back
 * and caches the set again. Property-based methods turn a property name into a database column
 * through the entity type's DbColumnAttribute, so Table must name a supported table first.
 * Suggestion methods look up other rows whose en-US text matches a given source text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Newtonsoft.Json;
using Warehouse.Data;
using Warehouse.Data.DataBinding;

namespace Warehouse.Business.Entities
{
    public class LocalizationSet : BindList<LocalizationEntry>
    {
        /// <summary>
        /// One cache shared by every instance and every table; sets are stored and cleared in it by
        /// table name and row id.
        /// </summary>
        private static readonly CacheLocalizationSetCollection _cache = new CacheLocalizationSetCollection();
        private string _table;
        private long _tableId;

        public LocalizationSet()
        {
        }

        public LocalizationSet(IEnumerable<LocalizationEntry> list)
            : base(list)
        {
        }

        public string Table
        {
            get { return _table; }
            set { _table = value; }
        }

        public long TableId
        {
            get { return _tableId; }
            set { _tableId = value; }
        }

        public static CacheLocalizationSetCollection Cache
        {
            get { return _cache; }
        }

        /// <summary>
        /// Every entry is stamped with tableId, so a set built while the entity had no id yet can
        /// be saved once it has one. With saveAsNew each Id becomes 0, but only entries flagged
        /// IsDirty are passed to AddUpdateLocalization and then marked clean.
        /// </summary>
        public void CommitChanges(long tableId, bool saveAsNew = false)
        {
            foreach (LocalizationEntry localizationEntry in this)
            {
                localizationEntry.TableId = tableId;

                if (saveAsNew)
                    localizationEntry.Id = 0;

                if (localizationEntry.IsDirty)
                {
                    BusinessDomain.DataAccessProvider.AddUpdateLocalization(localizationEntry);
                    localizationEntry.IsDirty = false;
                }
            }

            TableId = tableId;
            // Caches the committed set under the new id, replacing what GetForEntity stored
            // earlier.
            Cache.SetForEntity(Table, tableId, this, true);
        }

        public string GetLocalizedPropertyValue<T>(object item, Expression<Func<T>> prop)
        {
            return GetLocalizedPropertyValue(item, prop, BusinessDomain.AppConfiguration.Localization);
        }

        /// <summary>
        /// The lambda body is cast to MemberExpression, so it must be a plain property access such
        /// as () =&gt; item.Name. A null localization skips the lookup and returns the item's own
        /// value.
        /// </summary>
        public string GetLocalizedPropertyValue<T>(object item, Expression<Func<T>> prop, string localization)
        {
            string member = ((MemberExpression)prop.Body).Member.Name;

            if (localization != null)
            {
                string fieldName = GetFieldNameFromPropertyName(member);

                // Entries with a blank or whitespace value count as missing. For example, a
                // "de-DE" entry whose Value is " " falls through to the item's property.
                LocalizationEntry loc = this.FirstOrDefault(l => l.Column == fieldName && l.Locale == localization && !String.IsNullOrWhiteSpace(l.Value));

                if (!(loc is null))
                    return loc.Value;
            }

            // Fallback reads the same-named property from item by reflection and returns its
            // ToString, or null when the value is null.
            object defaultValue = item.GetType().GetProperty(member).GetValue(item, null);

            return defaultValue == null ? null : defaultValue.ToString();
        }

        /// <summary>
        /// Searches stored localizations of this table for rows whose en-US text in the column
        /// equals srcTextString. It returns the Value2 of the first row whose Value1 is the
        /// requested locale, otherwise the source text unchanged.
        /// </summary>
        public string GetSuggestedPropertyValue<T>(Expression<Func<T>> prop, string srcTextString, string localization)
        {
            string member = ((MemberExpression)prop.Body).Member.Name;
          

            if (localization != null)
            {
                string srcText = GetSourceTextLocalization();
                string column = GetFieldNameFromPropertyName(member);

                var loc = BusinessDomain.DataAccessProvider
                    .GetAllLocalizations(Table, srcText, column, srcTextString)
                    .FirstOrDefault(l => l.Value1 == localization);

                if (!(loc is null))
                    return loc.Value2;
            }

            return srcTextString;
        }

        /// <summary>
        /// Keeps only entries for the property's column that have a non-blank value. With clone
        /// set, editing the result leaves this set untouched. Table and TableId are copied so the
        /// result can be merged back through SetAllForProperty.
        /// </summary>
        public LocalizationSet GetAllForProperty(string property, bool clone)
        {
            string fieldName = GetFieldNameFromPropertyName(property);

            var list = this.Where(l => l.Column == fieldName && !String.IsNullOrWhiteSpace(l.Value)).Select(l => clone ? l.Clone() : l);

            return new LocalizationSet(list) { Table = Table, TableId = TableId };
        }

        /// <summary>
        /// Merges localizations into this set for one column. ToList gives a private list, so
        /// removing matched entries does not change the argument.
        /// </summary>
        public void SetAllForProperty(string property, LocalizationSet localizations)
        {
            var fieldName = GetFieldNameFromPropertyName(property);

            var locs = localizations.ToList();

            // Walking backwards lets RemoveAt run without skipping the entry after the removed
            // index.
            for (var i = Count - 1; i >= 0; i--)
            {
                var loc = this[i];

                if (loc.Column != fieldName)
                    continue;

                // Only the first argument entry per locale is matched here; any further ones with
                // the same locale are appended by the loop below.
                var locMatch = locs.FirstOrDefault(l => l.Locale == loc.Locale);

                if (locMatch != null)
                {
                    loc.Value = locMatch.Value;
                    locs.Remove(locMatch);
                }
                else
                {
                    // An unmatched entry with Id > 0 is kept with a null value instead of being
                    // removed, while one with no positive Id is dropped from the set.
                    if (loc.Id > 0)
                        loc.Value = null;
                    else
                        this.RemoveAt(i);
                }
            }

            // Entries left over are new locales. They are added as the same instances, re-targeted
            // to this set's table, id and column.
            foreach (var loc in locs)
            {
                loc.Table = Table;
                loc.TableId = TableId;
                loc.Column = fieldName;
                this.Add(loc);
            }
        }

        /// <summary>
        /// Builds a fresh set of suggested translations for a column from rows whose en-US text
        /// equals srcText. When several rows share a locale, the first one wins. The result is not
        /// cached.
        /// </summary>
        public LocalizationSet GetSuggestedForProperty(string property, string srcText)
        {
            var fieldName = GetFieldNameFromPropertyName(property);
            var srcColumn = GetSourceTextLocalization();

            var locs = BusinessDomain.DataAccessProvider.GetAllLocalizations(Table, srcColumn, fieldName, srcText);

            var lset = new LocalizationSet {Table = Table, TableId = TableId};

            foreach (var loc in locs)
            {
                if (lset.All(l => l.Locale != loc.Value1))
                    lset.Add(new LocalizationEntry { Locale = loc.Value1, Value = loc.Value2 });
            }

            return lset;
        }

        #region STATIC

        public static LocalizationSet GetForEntity<T>(long entityId)
        {
            string table = GetTableName<T>();

            return GetForEntity(table, entityId);
        }

        /// <summary>
        /// GetForEntity always queries the provider, never the cache. A non-positive id or a
        /// missing provider gives an empty set with Table set and TableId left at 0.
        /// </summary>
        public static LocalizationSet GetForEntity(string table, long tableId)
        {
            if (tableId <= 0 || BusinessDomain.DataAccessProvider == null)
                return new LocalizationSet {Table = table};

            var localizations = BusinessDomain.DataAccessProvider.GetAllLocalizations<LocalizationEntry>(table, tableId);
            var lset = new LocalizationSet(localizations) {Table = table, TableId = tableId};

            // Loaded entries count as unchanged, so a later CommitChanges only writes the ones
            // edited afterwards.
            foreach (var localizationEntry in lset)
                localizationEntry.IsDirty = false;

            Cache.SetForEntity(table, tableId, lset, false);

            return lset;
        }

        /// <summary>
        /// Removes the rows through the provider and evicts the cached set. LocalizationSet
        /// instances already held elsewhere are not affected.
        /// </summary>
        public static void DeleteForEntity<T>(long entityId)
        {
            string table = GetTableName<T>();
            BusinessDomain.DataAccessProvider.DeleteLocalizations(table, entityId);
            Cache.ClearForEntity(table, entityId);
        }

        #endregion

        #region HELPERS

        /// <summary>
        /// Resolves the entity type from Table, then maps the property's DbColumnAttribute field
        /// through the SQL helper. The result is compared with the entries' Column values.
        /// </summary>
        private string GetFieldNameFromPropertyName(string propName)
        {
            Type t;

            switch (Table)
            {
                case "Item":
                    t = typeof (Item);
                    break;
                case CompanyRecord.TABLE:
                    t = typeof (CompanyRecord);
                    break;
                case Partner.TABLE:
                    t = typeof(Partner);
                    break;
                case User.TABLE:
                    t = typeof(User);
                    break;
                case Location.TABLE:
                    t = typeof(Location);
                    break;
                case PaymentType.TABLE:
                    t = typeof(PaymentType);
                    break;
                case TurnoverType.TABLE:
                    t = typeof(TurnoverType);
                    break;
                case Documents.InvoiceBase.TABLE:
                    t = typeof(Documents.InvoiceBase);
                    break;
                case VATGroup.TABLE:
                    t = typeof(VATGroup);
                    break;
                case Currency.TABLE:
                    t = typeof(Currency);
                    break;
                case Voucher.TABLE:
                    t = typeof(Voucher);
                    break;

                default:
                    throw new ArgumentException("Unknown localization Table: " + Table);
            }

            var prop = t.GetProperty(propName);

            object[] attrs = prop.GetCustomAttributes(typeof (DbColumnAttribute), true);

            // A property without DbColumnAttribute cannot be localized, so this throws instead of
            // guessing a column.
            if (attrs.Length == 0)
                throw new Exception("There us no database field mapped for localization property: " + propName + "! Did you forget to add an attribute at property definition?");

            var sqlHelper = BusinessDomain.DataAccessProvider.GetSqlHelper();

            return sqlHelper.GetFieldName(((DbColumnAttribute) attrs[0]).DbField);
        }

        /// <summary>
        /// Fixed locale of the source text used by both suggestion lookups.
        /// </summary>
        private string GetSourceTextLocalization()
        {
            return "en-US";
        }

        /// <summary>
        /// IsAssignableFrom lets subclasses resolve to a listed type's table. Each name returned
        /// here needs a matching case in GetFieldNameFromPropertyName, or property lookups on sets
        /// from GetForEntity&lt;T&gt; will throw.
        /// </summary>
        internal static string GetTableName<T>()
        {
            var t = typeof(T);

            if (typeof(Item).IsAssignableFrom(t))
                return "Item";

            if (typeof(CompanyRecord).IsAssignableFrom(t))
                return CompanyRecord.TABLE;

            if (typeof(Partner).IsAssignableFrom(t))
                return Partner.TABLE;

            if (typeof(User).IsAssignableFrom(t))
                return User.TABLE;

            if (typeof(Location).IsAssignableFrom(t))
                return Location.TABLE;

            if (typeof(PaymentType).IsAssignableFrom(t))
                return PaymentType.TABLE;

            if (typeof(TurnoverType).IsAssignableFrom(t))
                return TurnoverType.TABLE;

            if (typeof(Documents.InvoiceBase).IsAssignableFrom(t))
                return Documents.InvoiceBase.TABLE;

            if (typeof(VATGroup).IsAssignableFrom(t))
                return VATGroup.TABLE;

            if (typeof(Currency).IsAssignableFrom(t))
                return Currency.TABLE;

            if (typeof(Voucher).IsAssignableFrom(t))
                return Voucher.TABLE;

            throw new ArgumentException("Localization not supported for this type: " + t.FullName);
        }

        #endregion
    }
}
