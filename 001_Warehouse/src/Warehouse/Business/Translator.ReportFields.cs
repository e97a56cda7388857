/*
 * Turns report filter labels and database fields into display names for report and exchange
 * columns. GetReportFilterName looks the label up in a map of name-producing delegates and falls
 * back to the enum member name. GetReportFieldColumnNames pairs each field with the name that
 * GetExchangeFieldName returns for it. GetExchangeFieldName switches on the field's StrongField.
 * Most cases pass a StringTable.GetString2 key to GetString. Price list columns get their labels
 * from Currency.GetPriceGroupLabel, and a few labels depend on the UseSalesTaxInsteadOfVAT
 * setting. A field that no case handles makes the method throw, and that exception also stops
 * GetReportFieldColumnNames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.Business
{
	public static partial class Translator
	{
		/// <summary>
		///     Retrieves the localized name of a data filter field.
		/// </summary>
		/// <param name="field">The <see cref="DataFilterLabel" /> to analyze.</param>
		/// <returns>A localized description that matches the specified label or the name of the label by default.</returns>
		public static string GetReportFilterName(DataFilterLabel field)
		{
			// The map's values are delegates rather than strings, so the localized text is
			// produced only when a label is requested. If the label has no entry, Enum.GetName
			// supplies the member name. Enum.GetName returns null for a value that is not a
			// defined member, so callers can receive null for an out-of-range cast.
			if (!GetDataFilterLabelMap().TryGetValue(field, out var names))
				return Enum.GetName(typeof(DataFilterLabel), field);

			// The delegate is invoked on every call, so repeated calls evaluate the lookup again
			// instead of reusing an earlier result.
			return names();
		}

		/// <summary>
		/// Order and duplicates in the input are kept: passing the same field twice yields two
		/// pairs with the same key. Because the result is an array rather than a dictionary,
		/// repeated keys cause no error.
		/// </summary>
		public static KeyValuePair<DbField, string>[] GetReportFieldColumnNames(IEnumerable<DbField> fields)
		{
			// ToArray forces the whole sequence at once. A field without a name therefore throws
			// here, and the caller gets no partial result. A null sequence makes Select throw
			// ArgumentNullException.
			return fields.Select(f => new KeyValuePair<DbField,string>(f, GetExchangeFieldName(f))).ToArray();
		}

		/// <summary>
		/// Only StrongField selects the label, so two DbField instances with the same StrongField
		/// get the same name. The cases return from the string table, from Currency, or by a
		/// configuration-dependent choice. Anything else reaches the throw at the end.
		/// </summary>
		public static string GetExchangeFieldName(DbField field)
		{
			// The switch has no default branch. Unmatched values fall out of it to the exception
			// below, and none of them falls back to a generic name.
			switch (field.StrongField)
			{
				case DataField.LocationBottomLeftX:
					return GetString(StringTable.GetString2(-1981841854), null);
				case DataField.LocationBottomLeftY:
					return GetString(StringTable.GetString2(-1981841839), null);
				case DataField.LocationBottomLeftZ:
					return GetString(StringTable.GetString2(-1981841888), null);
				case DataField.LocationType:
					return GetString(StringTable.GetString2(-1981841913), null);
				// Several fields in different groups pass the same key and so share one label.
				// Location, category, item and order-customer names all use the key given here,
				// and several Order and LockStatus fields also reuse keys. Changing the text
				// behind a shared key renames every one of those columns.
				case DataField.LocationName:
					return GetString(StringTable.GetString2(-1981841891), null);
				case DataField.LocationDescription:
					return GetString(StringTable.GetString2(-1981864121), null);
				case DataField.LocationMaxItemCount:
					return GetString(StringTable.GetString2(-1981841427), null);
				case DataField.LocationOrder:
					return GetString(StringTable.GetString2(-1981841415), null);
				case DataField.LocationLockStatus:
					return GetString(StringTable.GetString2(-1981841460), null);

				case DataField.ItemCategoryCode:
					return GetString(StringTable.GetString2(-1981841456), null);
				case DataField.ItemCategoryDescription:
					return GetString(StringTable.GetString2(-1981841493), null);
				case DataField.ItemCategoryParentCode:
					return GetString(StringTable.GetString2(-1981841530), null);
				case DataField.ItemCategoryName:
					return GetString(StringTable.GetString2(-1981841891), null);
				case DataField.ItemCategoryNote:
					return GetString(StringTable.GetString2(-1981841511), null);
				case DataField.ItemCategoryOrder:
					return GetString(StringTable.GetString2(-1981841415), null);
				case DataField.ItemCategoryLockStatus:
					return GetString(StringTable.GetString2(-1981841460), null);

				case DataField.ItemCode:
					return GetString(StringTable.GetString2(-1981841546), null);
				case DataField.ItemBarcode:
					return GetString(StringTable.GetString2(-1981841598), null);
				case DataField.ItemCaseCount:
					return GetString(StringTable.GetString2(-1981841570), null);
				case DataField.ItemBatchSize:
					return GetString(StringTable.GetString2(-1981841614), null);
				case DataField.ItemImageUrl:
					return GetString(StringTable.GetString2(-1981841650), null);
				case DataField.ItemClassification:
					return GetString(StringTable.GetString2(-1981921819), null);
				case DataField.ItemSupplierCode:
					return GetString(StringTable.GetString2(-1981842206), null);
				case DataField.ItemSupplierCode3:
					return GetString(StringTable.GetString2(-1981921413), null);
				case DataField.ItemSupplierWarehouseCustomerCode:
					return GetString(StringTable.GetString2(-1981842178), null);
				case DataField.ItemPreRecommendedOrderLevel:
					return GetString(StringTable.GetString2(-1981916695), null);
				case DataField.ItemPreOrderLeadTimeDays:
					return GetString(StringTable.GetString2(-1981842217), null);
				case DataField.ItemProductionLeadTimeDays:
					return GetString(StringTable.GetString2(-1981842270), null);
				case DataField.ItemUnitPriceRetail:
					return GetString(StringTable.GetString2(-1981921353), null);
				case DataField.ItemUnitPriceWholesale:
					// The label is chosen by the UseSalesTaxInsteadOfVAT flag. When the flag is
					// false, the first key is used; when it is true, the second. This case and the
					// three supplier-history cases below read the flag through the class's
					// configuration member.
					if (!configuration.UseSalesTaxInsteadOfVAT)
						return GetString(StringTable.GetString2(-1981921348), null);
					return GetString(StringTable.GetString2(-1981921398), null);
				case DataField.ItemUnitPriceForwarder:
					return GetString(StringTable.GetString2(-1981842249), null);

				case DataField.ItemSupplierHistoryDateOfOrder:
					return GetString(StringTable.GetString2(-1981916676), null);
				case DataField.ItemSupplierHistoryReceivedDateOfOrder:
					return GetString(StringTable.GetString2(-1981916787), null);
				case DataField.ItemSupplierHistoryOrderReference:
					return GetString(StringTable.GetString2(-1981916782), null);
				case DataField.ItemSupplierHistoryUnitOfMeasure:
					// The same flag-driven choice applies to each of the three supplier-history
					// fields. Each field has its own pair of keys, so all six strings must stay in
					// step when the terminology changes.
					if (!configuration.UseSalesTaxInsteadOfVAT)
						return GetString(StringTable.GetString2(-1981842247), null);
					return GetString(StringTable.GetString2(-1981842284), null);
				case DataField.ItemSupplierHistoryUnitsPerUnitOfMeasure:
					if (!configuration.UseSalesTaxInsteadOfVAT)
						return GetString(StringTable.GetString2(-1981842321), null);
					return GetString(StringTable.GetString2(-1981842320), null);
				case DataField.ItemSupplierHistoryOurUnitCost:
					if (!configuration.UseSalesTaxInsteadOfVAT)
						return GetString(StringTable.GetString2(-1981842367), null);
					return GetString(StringTable.GetString2(-1981842351), null);
				case DataField.ItemSupplierNote:
					return GetString(StringTable.GetString2(-1981841511), null);
				case DataField.ItemSupplierSalesTaxNumber:
					return GetString(StringTable.GetString2(-1981842399), null);
				case DataField.ItemName:
					return GetString(StringTable.GetString2(-1981841891), null);
				case DataField.ItemOrder:
					return GetString(StringTable.GetString2(-1981841415), null);
				case DataField.ItemLockStatus:
					return GetString(StringTable.GetString2(-1981841460), null);
				case DataField.ItemDescription:
					return GetString(StringTable.GetString2(-1981864121), null);
				case DataField.ItemMeasurementUnit:
					return GetString(StringTable.GetString2(-1981842371), null);
				case DataField.ItemSupplierEmail:
					return GetString(StringTable.GetString2(-1981842423), null);

				case DataField.CustomerCode:
					return GetString(StringTable.GetString2(-1981841950), null);
				case DataField.CustomerFullName:
					return GetString(StringTable.GetString2(-1981841935), null);
				case DataField.CustomerCompanyName:
					return GetString(StringTable.GetString2(-1981841984), null);
				case DataField.CustomerStreetAddress:
					return GetString(StringTable.GetString2(-1981841953), null);
				case DataField.CustomerCity:
					return GetString(StringTable.GetString2(-1981842002), null);
				case DataField.CustomerState:
					return GetString(StringTable.GetString2(-1981841989), null);
				case DataField.CustomerCountry:
					return GetString(StringTable.GetString2(-1981842040), null);
				case DataField.CustomerPostCode:
					return GetString(StringTable.GetString2(-1981842075), null);
				case DataField.CustomerEmail:
					return GetString(StringTable.GetString2(-1981842060), null);
				case DataField.CustomerPhoneNumber:
					return GetString(StringTable.GetString2(-1981863957), null);
				case DataField.CustomerFaxNumber:
					return GetString(StringTable.GetString2(-1981842101), null);
				case DataField.CustomerDiscountRate:
					return GetString(StringTable.GetString2(-1981842086), null);

				// The price list columns do not use fixed keys. They take their labels from
				// Currency.GetPriceGroupLabel for the matching PriceGroup, so these column names
				// follow whatever that method returns for each group.
				case DataField.PriceListRetail:
					return Currency.GetPriceGroupLabel(PriceGroup.RetailItemPriceGroup);
				case DataField.PriceListWholesale:
					return Currency.GetPriceGroupLabel(PriceGroup.WholesaleItemPriceGroup);
				case DataField.PriceListCustomer1:
					return Currency.GetPriceGroupLabel(PriceGroup.FirstCustomerPriceGroup);
				case DataField.PriceListCustomer2:
					return Currency.GetPriceGroupLabel(PriceGroup.SecondCustomerPriceGroup);
				case DataField.PriceListCustomer3:
					return Currency.GetPriceGroupLabel(PriceGroup.ThirdCustomerPriceGroup);
				case DataField.PriceListCustomer4:
					return Currency.GetPriceGroupLabel(PriceGroup.FourthCustomerPriceGroup);
				case DataField.PriceListCustomer5:
					return Currency.GetPriceGroupLabel(PriceGroup.FifthCustomerPriceGroup);
				case DataField.PriceListCustomer6:
					return Currency.GetPriceGroupLabel(PriceGroup.SixthCustomerPriceGroup);
				case DataField.PriceListCustomer7:
					return Currency.GetPriceGroupLabel(PriceGroup.SeventhCustomerPriceGroup);
				case DataField.PriceListCustomer8:
					return Currency.GetPriceGroupLabel(PriceGroup.EighthCustomerPriceGroup);
				case DataField.PriceListCustomer9:
					return Currency.GetPriceGroupLabel(PriceGroup.NinthCustomerPriceGroup);
				case DataField.PriceListCustomer10:
					return Currency.GetPriceGroupLabel(PriceGroup.TenthCustomerPriceGroup);
				case DataField.OrderCustomerReference:
					return GetString(StringTable.GetString2(-1981842123), null);
				case DataField.OrderCustomerReference2:
					return GetString(StringTable.GetString2(-1981842163), null);
				case DataField.OrderCustomerReference3:
					return GetString(StringTable.GetString2(-1981857051), null);
				case DataField.OrderCustomerCode:
					return GetString(StringTable.GetString2(-1981865571), null);
				case DataField.OrderCustomerName:
					return GetString(StringTable.GetString2(-1981841891), null);
				case DataField.CustomerReference:
					return GetString(StringTable.GetString2(-1981857038), null);
				case DataField.OrderCustomerSalesTaxNumber:
					// Unlike the earlier flag checks, this case reads UseSalesTaxInsteadOfVAT
					// through BusinessDomain.AppConfiguration. The choice of key still works the
					// same way: false selects the first key and true the second.
					if (!BusinessDomain.AppConfiguration.UseSalesTaxInsteadOfVAT)
						return GetString(StringTable.GetString2(-1981857073), null);
					return GetString(StringTable.GetString2(-1981857061), null);
				case DataField.ItemSupplierOrder:
					return GetString(StringTable.GetString2(-1981841415), null);
				case DataField.ItemSupplierLockStatus:
					return GetString(StringTable.GetString2(-1981841460), null);

				case DataField.Ledger:
					return GetString(StringTable.GetString2(-1981857097), null);
				case DataField.TransactionMagicString1:
					return GetString(StringTable.GetString2(-1981864394), null);
				case DataField.TransactionMagicString2:
					return GetString(StringTable.GetString2(-1981864390), null);
				case DataField.TransactionShippingPickupReference:
					return GetString(StringTable.GetString2(-1981857139), null);
				case DataField.TransactionCreateTime:
					return GetString(StringTable.GetString2(-1981857124), null);
				case DataField.TransactionReceiveTime:
					return GetString(StringTable.GetString2(-1981857162), null);
				case DataField.TransactionType:
					return GetString(StringTable.GetString2(-1981857202), null);
				case DataField.TransactionNote:
					return GetString(StringTable.GetString2(-1981865644), null);
				// TransactionReference1 and TransactionReference2 fall through to a single return.
				// Both columns carry the same label, and the output does not tell them apart by
				// name.
				case DataField.TransactionReference1:
				case DataField.TransactionReference2:
					return GetString(StringTable.GetString2(-1981863940), null);
				case DataField.TransactionDispatchTime:
					return GetString(StringTable.GetString2(-1981865692), null);

				case DataField.InventoryGroupName:
					return GetString(StringTable.GetString2(-1981857192), null);
				case DataField.ItemInventoryType:
					return GetString(StringTable.GetString2(-1981857230), null);
				case DataField.ItemInventoryOrder:
					return GetString(StringTable.GetString2(-1981857266), null);
				case DataField.ItemInventoryOrderCaseQuantity:
					return GetString(StringTable.GetString2(-1981856794), null);
				case DataField.ItemInventoryOrderBatchCount:
					return GetString(StringTable.GetString2(-1981856771), null);
				case DataField.ItemInventoryOrderUnitQuantity:
					return GetString(StringTable.GetString2(-1981856815), null);
				case DataField.ItemInventoryOrderCaseQuantityPicked:
					return GetString(StringTable.GetString2(-1981856855), null);
				case DataField.ItemInventoryOrderBatchCountPicked:
					return GetString(StringTable.GetString2(-1981856893), null);
				case DataField.ItemInventoryOrderUnitQuantityPicked:
					return GetString(StringTable.GetString2(-1981856872), null);

				case DataField.Timestamp:
					// This is the only case that gives GetString a second string-table value
					// instead of null. Both arguments come from StringTable.GetString2, so
					// changing either key changes this label.
					return GetString(StringTable.GetString2(-1981856912), StringTable.GetString2(-1981871584));
				case DataField.TransactionLatitude:
					return GetString(StringTable.GetString2(-1981856938), null);
				case DataField.TransactionLongitude:
					return GetString(StringTable.GetString2(-1981856985), null);
				case DataField.TransactionUserCode:
					return GetString(StringTable.GetString2(-1981856966), null);
				case DataField.TransactionLocationName:
					return GetString(StringTable.GetString2(-1981857005), null);
			}

			// The unmatched StrongField value is passed as the exception's ActualValue, with
			// field.Field as the third argument. The parameter name comes from the string table
			// like the labels above. Every new DataField that can appear in a report needs its own
			// case above, or building the column names will fail.
			throw new ArgumentOutOfRangeException(StringTable.GetString2(-1981857557), field.StrongField, field.Field);
		}
	}
}
