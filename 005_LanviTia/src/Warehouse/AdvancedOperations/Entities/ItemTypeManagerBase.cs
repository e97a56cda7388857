/*
 * Applies item-type rules through static events raised by OperationDetail and Item. Once an
 * instance is constructed, it decides whether detail actions are cancelled, how sign, quantity and
 * scale weight are set, whether prices are checked, and how a distributed charge is spread over
 * earlier purchase lines. Subclasses supply ShowWarning and may override OnNonStandardTypeUsed,
 * OnAddonUnitTypeUsed and the scale reading. The first of these changes the outcome of the
 * quick-sale, auto-produce, non-inventory and distributed-charge paths. The quantity of -1 written
 * after evaluation for discounts and purchase distributed charges is the value OnValidateQuantity
 * later accepts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;


namespace Warehouse.AdvancedOperations.Entities
{
	abstract class ItemTypeManagerBase
	{
		/// <summary>
		/// Receives already translated text, raised when a non-inventory item is refused for a
		/// stock-taking or transfer, or a zero or negative weight is rejected.
		/// </summary>
		protected abstract void ShowWarning(string message);

		#region Constructors

		/// <summary>
		/// The events are static, so every instance created adds another set of handlers that react
		/// to all details and items; nothing in this class removes them.
		/// </summary>
		protected ItemTypeManagerBase()
		{
			OperationDetail.OnQuickSaleChangePriceRequest += OnQuickSaleChangePriceRequest;
			OperationDetail.OnAutoProduceRequest += OnAutoProduceRequest;
			OperationDetail.BeforeItemEvaluate += OnBeforeItemEvaluate;
			OperationDetail.AfterItemPopulate += OnAfterItemPopulate;
			OperationDetail.AfterItemEvaluate += OnAfterItemEvaluate;
			OperationDetail.AfterPriceInEvaluate += OnAfterPriceInEvaluate;
			OperationDetail.OnCheckPricesRequest += OnCheckPricesRequest;
			OperationDetail.OnValidateQuantity += OnValidateQuantity;
			OperationDetail.OnSignReset += OnSignReset;
			Item.MatchesOperationTypeRequest += ItemOnMatchesOperationTypeRequest;
		}

		#endregion

		#region Virtual Methods

		/// <summary>
		/// Items without addon-unit links match any operation type. Otherwise stock-taking,
		/// purchase and balance accept only PackagingUnit items, the spoilage, processing, transfer
		/// and opening/closing types only AddonUnit items, and any other type only an item that
		/// itself has addon-unit items.
		/// </summary>
		private static void ItemOnMatchesOperationTypeRequest(object sender, ItemMatchesOperationTypeArgs args)
		{
			var item = args.Item;
			var itemType = item.Type;

			if (!item.HasAddonUnitItems && !item.IsAddonUnitItem)
			{
				args.Result = true;

				return;
			}

			switch (args.ForOperationType)
			{
			case OperationType.StockTaking:
			case OperationType.Purchase:
			case OperationType.Balance:
				args.Result = (itemType & ItemType.PackagingUnit) != 0;
				break;

			case OperationType.Spoilage:
			case OperationType.Processing:
			case OperationType.Transfer:
			case OperationType.AddonUnitItemsOpening:
			case OperationType.AddonUnitItemsClosing:
			case OperationType.PackagingOpening:
				args.Result = (itemType & ItemType.AddonUnit) != 0;
				break;

			default:
				args.Result = item.HasAddonUnitItems;

				break;
			}
		}

		/// <summary>
		/// Shared switch for non-standard handling; the default true keeps all special-type
		/// behaviour active.
		/// </summary>
		protected virtual bool OnNonStandardTypeUsed()
		{
			return true;
		}

		/// <summary>
		/// Lets a subclass refuse an addon-unit item before evaluation; false cancels it.
		/// </summary>
		protected virtual bool OnAddonUnitTypeUsed(BeforeItemEvaluateArgs args)
		{
			return true;
		}

		private void OnQuickSaleChangePriceRequest(object sender, OperationDetailArgs args)
		{
			var detail = (OperationDetail)sender;
			var handled = ((detail.ItemType & ItemType.NonStandard) == ItemType.NonStandard);

			// The price change goes ahead only when the type includes the NonStandard flags and
			// the hook returns true; any other case cancels it.
			args.Cancelled = !(handled && OnNonStandardTypeUsed());
		}

		private void OnAutoProduceRequest(object sender, OperationDetailArgs args)
		{
			var detail = (OperationDetail)sender;
			var handled = ((detail.ItemType & ItemType.Variable) == ItemType.Variable);

			// Here a true result cancels: the request is cancelled for Variable items while the
			// hook returns true, and other items leave Cancelled false.
			args.Cancelled = handled && OnNonStandardTypeUsed();
		}

		private void OnBeforeItemEvaluate(object sender, BeforeItemEvaluateArgs args)
		{
			if (args.Item.IsAddonUnitItem)
			{
				// Addon-unit items are decided by the hook alone and skip the non-inventory checks
				// below.
				args.Cancelled = !OnAddonUnitTypeUsed(args);

				return;
			}

			if (args.Item.IsNonInventory)
			{
				// Non-inventory items are refused for stock-taking and transfer details with a
				// warning, whatever the hook returns.
				if (sender is StockTakingDetail)
				{
					ShowWarning(Translator.GetString("Non-inventory items cannot be used in stock-takings!"));
					args.Cancelled = true;

					return;
				}

				if (sender is TransferDetail)
				{
					ShowWarning(Translator.GetString("Non-inventory items cannot be used in transfers!"));
					args.Cancelled = true;

					return;
				}
			}

			// For inventory items this assigns false, overwriting any Cancelled value set earlier
			// on the same args; non-inventory items are cancelled only when the hook returns
			// false.
			args.Cancelled = args.Item.IsNonInventory && !OnNonStandardTypeUsed();
		}

		private void OnAfterItemPopulate(object sender, AfterItemEvaluateArgs args)
		{
			var detail = (OperationDetail)sender;
			// Falls back to the item cache by ItemId when the event carries no item; an unknown
			// item leaves the detail untouched.
			var item = args.Item ?? Item.Cache.GetById(detail.ItemId);

			if (item == null)
			{
				return;
			}

			if (item.IsNonInventory)
			{
				detail.Sign = 0;

				return;
			}

			if (detail.Sign == 0)
			{
				// A zero sign on an inventory item is restored to the default sign of a new detail
				// of the same runtime type, which needs a parameterless constructor.
				var reevaluationDetail = (OperationDetail)Activator.CreateInstance(detail.GetType());

				detail.Sign = reevaluationDetail.Sign;
			}
		}

		private void OnAfterItemEvaluate(object sender, AfterItemEvaluateArgs args)
		{
			var detail = (OperationDetail)sender;
			var item = args.Item ?? Item.Cache.GetById(detail.ItemId);

			if (item == null)
			{
				return;
			}
			
			// Distributed charges on purchases and discounts anywhere get quantity and max
			// quantity -1, the value OnValidateQuantity accepts for them.
			if (item.IsDistributedCharge && sender is PurchaseDetail)
			{
				detail.Quantity = -1d;
				detail.MaxQuantity = -1d;
			}

			if (item.IsDiscount)
			{
				detail.Quantity = -1d;
				detail.MaxQuantity = -1d;
			}

			if (args.CanEvaluateQuantity)
			{
				// Scale reading happens only when quantity may be evaluated and the operation is
				// not quick sale, sale, purchase, spoilage or returned item.
				if (item.IsAutoWeighing && 
					!args.OperationType.IsIn(OperationType.QuickSale, OperationType.Sale, OperationType.Purchase, OperationType.Spoilage, OperationType.ReturnedItem))
				{
					GetWeightFromElectronicScale(detail, args);
				}
			}

			if (item.HasAddonProperties)
			{
				foreach (var itemProperty in ItemProperty.Cache.Get(item.Id))
				{
					itemProperty.AfterItemEvaluate(detail);
				}
			}
		}

		private void GetWeightFromElectronicScale(OperationDetail detail, AfterItemEvaluateArgs args)
		{
			// Nothing is read when the detail cannot measure weight or the scale is disabled in
			// configuration.
			if (!detail.CheckMeasuringWeightIsAvailable() || !BusinessDomain.AppConfiguration.ElectronicScaleEnabled)
			{
				return;
			}

			Warehouse.Business.Devices.HardwareErrorResponse response = new Warehouse.Business.Devices.HardwareErrorResponse();
			double quantity = 0;

			// Repeats the reading while the hardware-error handler asks for a retry; a cancel ends
			// the method without changing the detail.
			do
			{
				response.Retry = false;

				try
				{
					quantity = GetWeightFromElectronicScale(detail.PriceOut, detail.ItemId);
				}
				catch (Warehouse.Business.Devices.HardwareErrorException exception)
				{
					response = BusinessDomain.DeviceManager.HandleHardwareError(exception, MessageButtons.RetryCancel);

					if (!response.Retry)
					{
						return;
					}
				}
			}
			while (response.Retry);
			// Without access to the mnuOperMeasureZeroWeight restriction, a zero or negative
			// weight only produces a warning.
			if (!BusinessDomain.RestrictionTree.HasAccess("mnuOperMeasureZeroWeight"))
			{
				if (Number.IsZero(quantity) || quantity < 0)
				{
					ShowWarning(Translator.GetString("Measuring items with zero weight is not allowed!"));

					return;
				}
			}

			// The weight goes out through EvaluatedQuantity while the detail's own quantity and
			// max are reset to zero.
			args.EvaluatedQuantity = quantity;

			detail.Quantity = 0;
			detail.MaxQuantity = 0;
		}

		/// <summary>
		/// The default reading uses only the price; itemId is passed for overrides.
		/// </summary>
		protected virtual double GetWeightFromElectronicScale(double price, long itemId)
		{
			return BusinessDomain.DeviceManager.GetWeightFromElectronicScale(price);
		}

		private void OnAfterPriceInEvaluate(object sender, AfterPriceInEvaluateArgs e)
		{
			var detail = (OperationDetail)sender;

			if ((detail.ItemType & ItemType.DistributedCharge) != ItemType.DistributedCharge || !(sender is PurchaseDetail))
			{
				return;
			}

			if (!OnNonStandardTypeUsed())
			{
				return;
			}

			if (e.Operation == null)
			{
				return;
			}

			DistributeCharge(e.Operation, detail, e.OldValue);
		}

		private void DistributeCharge(Operation operation, OperationDetail detail, double oldValue)
		{
			var difference = detail.PriceIn - oldValue;
			var details = new List<OperationDetail>();

			if (Number.IsZero(difference))
			{
				return;
			}

			// Only details listed before the charge line take part, excluding other distributed
			// charges and discounts; with none left nothing is spread.
			foreach (OperationDetail operationDetail in operation.DetailsBase)
			{
				if (operationDetail == detail)
				{
					break;
				}

				if ((operationDetail.ItemType & (ItemType.DistributedCharge | ItemType.Discount)) == 0)
				{
					details.Add(operationDetail);
				}
			}

			if (details.Count == 0)
			{
				return;
			}

			// By default the change is spread by line total: a change of 10 over totals 60 and 40
			// gives a ratio of 0.1, so a line with total 60, quantity 3 and no discount gets price
			// (60 + 6) * 100 / (100 * 3) = 22.
			switch ((DistributedChargeMethods)BusinessDomain.AppConfiguration.DistributedChargeMethod)
			{
			// By quantity, a change of 10 over quantities 3 and 2 gives 2 per unit, so a line with
			// total 60 and quantity 3 gets (60 + 6) / 3 = 22 when it has no discount.
			case DistributedChargeMethods.Quantity:
				var sumQuantities = details.Sum(d => d.Quantity);
				var distributedChargeQuantity = difference / sumQuantities;

				foreach (var operationDetail in details)
				{
					// Each new price is divided by quantity and by (100 - Discount) / 100, rounded
					// as a purchase price, and applied through OriginalPriceInEvaluate.
					operationDetail.OriginalPriceInEvaluate(Currency.Round((operationDetail.Total + (operationDetail.Quantity * distributedChargeQuantity)) * 100 / ((100 - operationDetail.Discount) * operationDetail.Quantity), PriceType.Purchase), null);
				}
				break;

			case DistributedChargeMethods.PurchasePrice:
				var sumPurchasePrices = details.Sum(d => d.OriginalPriceIn);
				var distributedChargePrice = difference / sumPurchasePrices;

				foreach (var operationDetail in details)
				{
					operationDetail.OriginalPriceInEvaluate(Currency.Round((operationDetail.OriginalPriceIn + (operationDetail.OriginalPriceIn * distributedChargePrice)) * 100 / ((100 - operationDetail.Discount) * operationDetail.Quantity), PriceType.Purchase), null);
				}
				break;

			default:
				var sumTotals = details.Sum(d => d.Total);
				var distributedCharge = difference / sumTotals;

				foreach (var operationDetail in details)
				{
					operationDetail.OriginalPriceInEvaluate(Currency.Round((operationDetail.Total + (operationDetail.Total * distributedCharge)) * 100 / ((100 - operationDetail.Discount) * operationDetail.Quantity), PriceType.Purchase), null);
				}
				break;
			}
		}

		private void OnCheckPricesRequest(object sender, OperationDetailArgs e)
		{
			var detail = (OperationDetail)sender;

			// Fixed-price items force the result to true; other items leave Result as it was.
			if ((detail.ItemType & ItemType.FixedPrice) == ItemType.FixedPrice)
			{
				e.Result = true;
			}
		}

		private void OnValidateQuantity(object sender, OperationDetailArgs e)
		{
			var detail = (OperationDetail)sender;

			// A purchase distributed charge is valid only at exactly -1, a discount at any
			// negative quantity; other items leave Result untouched.
			if ((detail.ItemType & ItemType.DistributedCharge) == ItemType.DistributedCharge && sender is PurchaseDetail)
			{
				e.Result = Number.IsEqualTo(detail.Quantity, -1d);
			}
			else if ((detail.ItemType & ItemType.Discount) == ItemType.Discount)
			{
				e.Result = (detail.Quantity < 0);
			}
		}

		private void OnSignReset(object sender, EventArgs eventArgs)
		{
			var detail = (OperationDetail)sender;

			// Fixed-price items are reset to a zero sign; others keep theirs.
			if ((detail.ItemType & ItemType.FixedPrice) == ItemType.FixedPrice)
			{
				detail.Sign = 0;
			}
		}

		#endregion
	}
}
