using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A VAT (or sales tax) group: a rate in percent and the letter code the fiscal devices know
    /// the group by.
    /// </summary>
    public class VATGroup : ICacheableEntity<VATGroup>, IIdentifiableEntity, IStrongEntity
    {
        #region Error Codes

        public enum ErrorCodes
        {
            NameEmpty,
            NameInUse,
            CodeInUse
        }

        #endregion

        /// <summary>
        /// Name of the table, as LocalizationSet keys translations by it.
        /// </summary>
        public const string TABLE = "vatgroups";

        /// <summary>
        /// Id of the group that new items get.
        /// </summary>
        public const long DefaultId = 1;

        private static readonly CacheEntityCollection<VATGroup> cache = new CacheEntityCollection<VATGroup>();

        /// <summary>
        /// The codes a group may have, with the text shown for each.
        /// </summary>
        public static readonly KeyValuePair<string, string>[] AllCodes =
        {
            new KeyValuePair<string, string> ( "A", "A" ),
            new KeyValuePair<string, string> ( "B", "B" ),
            new KeyValuePair<string, string> ( "C", "C" ),
            new KeyValuePair<string, string> ( "D", "D" ),
            new KeyValuePair<string, string> ( "E", "E" ),
            new KeyValuePair<string, string> ( "G", "G" ),
            new KeyValuePair<string, string> ( "V", "V" )
        };

        #region Properties

        [DbColumn(DataField.VATGroupId)]
        public long Id { get; set; } = -1;

        [DbColumn(DataField.VATGroupCode, 255)]
        public string Code { get; set; } = string.Empty;

        [DbColumn(DataField.VATGroupName, 255)]
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// The rate in percent, e.g. 20 for 20 %.
        /// </summary>
        [DbColumn(DataField.VATGroupValue)]
        public double VatValue { get; set; }

        /// <summary>
        /// Same as VatValue; the rate that totals are grouped by.
        /// </summary>
        public double Rate
        {
            get { return VatValue; }
        }

        /// <summary>
        /// The whole tax rate of the group in percent.
        /// </summary>
        public double TotalVatValue
        {
            get { return VatValue; }
        }

        /// <summary>
        /// The fiscal device tax group of the code, None when the code is not one of them.
        /// </summary>
        public FiscalPrinterTaxGroup CodeValue
        {
            get
            {
                FiscalPrinterTaxGroup value;
                if (!string.IsNullOrWhiteSpace(Code) && Enum.TryParse(Code.Trim(), true, out value))
                    return value;

                return FiscalPrinterTaxGroup.None;
            }
        }

        public static CacheEntityCollection<VATGroup> Cache
        {
            get { return cache; }
        }

        #endregion

        #region Methods

        public VATGroup CommitChanges()
        {
            BusinessDomain.DataAccessProvider.AddUpdateVATGroup(this);
            return cache.Set(this, true);
        }

        /// <summary>
        /// Adds the VAT part of amount to the breakdown entry of this group.
        /// </summary>
        /// <param name="amount">The amount.</param>
        /// <param name="vatIncluded">True when amount already includes the VAT.</param>
        /// <param name="breakdown">VAT amounts by group id.</param>
        public void AccumulateBreakdown(double amount, bool vatIncluded, IDictionary<long, double> breakdown)
        {
            double vat = vatIncluded
                ? amount * VatValue / (100d + VatValue)
                : amount * VatValue / 100d;

            breakdown.TryGetValue(Id, out double current);
            breakdown[Id] = current + vat;
        }

        public static DeletePermission RequestDelete(long groupId)
        {
            return BusinessDomain.DataAccessProvider.CanDeleteVATGroup(groupId);
        }

        public static void Delete(long groupId)
        {
            BusinessDomain.DataAccessProvider.DeleteVATGroup(groupId);
            cache.Remove(groupId);
        }

        public static VATGroup[] GetAll()
        {
            if (BusinessDomain.DataAccessProvider == null)
                return new VATGroup[0];

            return BusinessDomain.DataAccessProvider.GetAllVATGroups<VATGroup>().ToArray();
        }

        public static VATGroup GetById(long groupId)
        {
            VATGroup group = BusinessDomain.DataAccessProvider.GetVATGroupById<VATGroup>(groupId);
            cache.Set(group);
            return group;
        }

        public static VATGroup GetByCode(string code)
        {
            VATGroup group = BusinessDomain.DataAccessProvider.GetVATGroupByCode<VATGroup>(code);
            cache.Set(group);
            return group;
        }

        public static VATGroup GetByName(string name)
        {
            VATGroup group = BusinessDomain.DataAccessProvider.GetVATGroupByName<VATGroup>(name);
            cache.Set(group);
            return group;
        }

        /// <summary>
        /// The first group with a zero rate, or null.
        /// </summary>
        public static VATGroup GetExemptGroup()
        {
            return GetAll().FirstOrDefault(g => Number.IsZero(g.VatValue));
        }

        /// <summary>
        /// The code of the group that a fiscal device tax group stands for: the code of the
        /// stored group with that code, or else the tax group's own letter.
        /// </summary>
        public static string GetVATCode(FiscalPrinterTaxGroup taxGroup)
        {
            string code = taxGroup.ToString();
            VATGroup group = cache.GetByCode(code);
            return group != null ? group.Code : code;
        }

        #endregion

        #region Validation

        public bool Validate(ValidateCallback callback, StateHolder state = null)
        {
            return EntityValidation.ValidateNameAndCode(this, callback, state, (int)ErrorCodes.NameEmpty,
                                                          "VAT group {0} already exists", ErrorSeverity.Warning, (int)ErrorCodes.NameInUse,
                                                          "VAT group code {0} is already in use", ErrorSeverity.Error, (int)ErrorCodes.CodeInUse);
        }

        #endregion

        #region ICacheableEntity

        public object Clone()
        {
            return MemberwiseClone();
        }

        public VATGroup GetEntityById(long entityId)
        {
            return GetById(entityId);
        }

        public VATGroup GetEntityByCode(string entityCode)
        {
            return GetByCode(entityCode);
        }

        public VATGroup GetEntityByName(string entityName)
        {
            return GetByName(entityName);
        }

        public IEnumerable<VATGroup> GetAllEntities()
        {
            return GetAll();
        }

        #endregion
    }
}
