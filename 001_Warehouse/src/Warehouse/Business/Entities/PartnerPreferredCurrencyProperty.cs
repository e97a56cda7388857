/*
 * Keeps a partner's preferred currency id in IntValue, exposed as a raw id or as a cached
 * Currency, plus a list headed by a blank choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Warehouse.Business.Entities
{
    public class PartnerPreferredCurrencyProperty : PartnerProperty
    {
        public static Guid StaticTypeId = new Guid("50616E6E-6572-4162-6972-746864617906");

        public PartnerPreferredCurrencyProperty()
            : base()
        {
            TypeId = StaticTypeId;
        }

        public long CurrencyId
        {
            // An unset value reads as -1, matching the blank entry's id.
            get => IntValue ?? -1;
            set => IntValue = value;
        }

        public Currency Currency
        {
            // Gives null for an unset value or any id of zero or below.
            get => IntValue > 0 ? Currency.Cache.GetById(IntValue.Value) : null;
            set => IntValue = value?.Id ?? -1;
        }

        public static List<Currency> GetAll()
        {
            var fullCurrencyList = Currency.GetAll().ToList();
            fullCurrencyList.Insert(0, new Currency
            {
                Id = -1,
                Name = string.Empty
            });

            return fullCurrencyList;
        }
    }
}
