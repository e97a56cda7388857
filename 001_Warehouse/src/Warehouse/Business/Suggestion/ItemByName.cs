/*
 * Builds one suggestion for creating a missing item named by the typed value. It copies barcode,
 * catalog or partner code, MUnit name and sale price from the operation detail into two places:
 * the Values rows shown to the user and the new Item carried by OnSuggestedArgs. Order 10 sorts it
 * ahead of providers with higher Order.
 */
using System.Collections.Generic;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Mono.Addins;
using Warehouse.Data;

namespace Warehouse.Business.Suggestion
{
	[Extension("/Warehouse/Business/Suggestion/FindMissingEntity")]
	public class ItemByName : SuggestionProvider
	{
		protected override int Order
		{
			get { return 10; }
		}

		public override SuggestionEntity[] GetSuggestions(
			string value,
			Operation operation,
			OperationDetail operDetail,
			OperationType operationType, 
			PriceGroup priceGroup)
		{
			// A blank typed value falls back to the detail's ItemName. With a null detail the name
			// becomes empty, so one entity is still returned.
			if (string.IsNullOrWhiteSpace(value))
				value = operDetail?.ItemName ?? string.Empty;

			var entity = new SuggestionEntity
			{
				Icon = SuggestionEntityIcon.None,
				Title = Translator.GetString("Artikul po ime:"),
				Values =
				{
					new KeyValuePair<string, string>(
						Translator.GetString("Ime:"), value
					),
				},
			};

			var barcode = operDetail?.ItemBarcode;

			if (!string.IsNullOrWhiteSpace(barcode))
				entity.Values.Add(new KeyValuePair<string, string>(
					Translator.GetString("Bar kod:"), barcode
				));

			// The catalog value takes precedence over the item code; the code is used only when
			// the catalog is null.
			var catalog = operDetail?.ItemCatalog ?? operDetail?.ItemCode;

			if (!string.IsNullOrWhiteSpace(catalog))
			{
				// The lifted comparison `operation?.PartnerId > 0` is false when operation is
				// null, so without an operation the plain catalog caption is used.
				string caption =
					BusinessDomain.AppConfiguration.ShowInItemPartnerCodes
					&&
					operation?.PartnerId > 0
						? Translator.GetString("Kod na dostavchik:")
						: Translator.GetString("Kataloz:");

				entity.Values.Add(new KeyValuePair<string, string>(caption, catalog));
			}

			var munitName = operDetail?.MUnitName;

			if (!string.IsNullOrWhiteSpace(munitName))
				entity.Values.Add(new KeyValuePair<string, string>(
					Translator.GetString("ME:"), munitName
				));

			// A null detail gives 0, which skips both the price row and SetPriceGroupPrice below.
			double priceOut = operDetail?.PriceOut ?? 0;

			// The price row is shown only when the detail does not use the incoming price. The
			// item still receives the price below whenever it is positive.
			if (
				operDetail != null && !operDetail.GetUsePriceIn()
				&&
				priceOut > 0)
				entity.Values.Add(new KeyValuePair<string, string>(
					Translator.GetString("Cena:"),
					Currency.ToString(priceOut, Entities.PriceType.Sale)));

			var item = new Entities.Item {Name = value};

			if (!string.IsNullOrWhiteSpace(barcode))
				item.BarCode = barcode;

			if (!string.IsNullOrWhiteSpace(catalog))
			{
				// This uses the same condition as the caption above. With partner codes shown and
				// a partner set, the catalog value goes into an ItemPartnerCodeProperty bound to
				// that partner. Otherwise it becomes the item's Catalog.
				if (
					BusinessDomain.AppConfiguration.ShowInItemPartnerCodes
					&&
					operation?.PartnerId > 0)
					item.Properties.Add(
						new ItemPartnerCodeProperty
						{
							TypeId = ItemPartnerCodeProperty.StaticTypeId,
							PartnerId = operation.PartnerId, StringValue = catalog
						});
				else
					item.Catalog = catalog;
			}

			if (!string.IsNullOrWhiteSpace(munitName))
				item.MUnit = munitName;

			// The price is stored under the given priceGroup, not under a fixed group.
			if (priceOut > 0)
				item.SetPriceGroupPrice(priceGroup, priceOut);

			entity.OnSuggestedArgs = new EntitySuggestedEventArgs(item);

			return new[] {entity};
		}
	}
}
