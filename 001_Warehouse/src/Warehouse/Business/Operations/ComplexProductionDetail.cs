using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Warehouse.Business.Entities;

namespace Warehouse.Business.Operations
{
	public class ComplexProductionDetail : PriceInOperationDetail
	{
		private long? sourceRecipeId;
		private ComplexRecipe sourceRecipe;

		public ComplexProductionDetail()
		{
			// With lots enabled, the lot id starts at -1, meaning no lot is chosen yet, which
			// CheckLotForInsufficiency treats as insufficient; without lots it is fixed at 1.
			lotId = BusinessDomain.AppConfiguration.ItemsManagementUseLots ? -1 : 1;
		}

		public long? SourceRecipeId
		{
			get => sourceRecipeId;
			set => sourceRecipeId = value;
		}

		[JsonIgnore]
		public ComplexRecipe SourceRecipe
		{
			get
			{
				if (sourceRecipe == null && sourceRecipeId.HasValue)
				{
					// A failed lookup clears the id, so later reads return null without querying
					// again.
					if ((sourceRecipe = ComplexRecipe.GetById(sourceRecipeId.Value)) == null)
						sourceRecipeId = null;
				}
				return sourceRecipe;
			}
			set
			{
				sourceRecipe = value;
				sourceRecipeId = value?.Id;
			}
		}

		public override bool UsesSavedLots
		{
			get { return true; }
		}

		public void QuantityEvaluate(double value, ComplexProduction parent, bool recalculateQtty)
		{
			Quantity = value;

			// Recalculating needs both a source recipe and a caller request; otherwise only this
			// line's quantity changes before prices are recalculated.
			if (SourceRecipeId.HasValue && recalculateQtty)
			{
				var recipe = SourceRecipeDetail(this);
				if (recipe != null)
				{
					double recipeQtty;

					// All lines for this item are summed, because duplicate lines from the same
					// recipe are merged further down.
					if (parent.Ingredients.Contains(this))
						recipeQtty = parent.Ingredients.Where(p => p.itemId == itemId).Sum(p => p.Quantity);
					else if (parent.Products.Contains(this))
						recipeQtty = parent.Products.Where(p => p.itemId == itemId).Sum(p => p.Quantity);
					else
						recipeQtty = value;

					// The ratio scales the whole recipe: if the recipe lists 2 of this item and
					// the lines total 5, the ratio is 2.5, so an ingredient the recipe lists at 4
					// becomes 10.
					var ratio = recipeQtty / recipe.Quantity;
					var itemIds = new HashSet<long>();
					var removeIndexes = new List<int>();
					var index = -1;

					foreach (var ingredient in parent.Ingredients)
					{
						index++;
						if (ingredient.SourceRecipeId == SourceRecipeId)
						{
							// The lot is reset because the quantity is about to change.
							ingredient.LotEvaluate(null);
							if ((recipe = SourceRecipeDetail(ingredient)) != null)
							{
								ingredient.Quantity = Entities.Quantity.Round(recipe.Quantity * ratio);
								// The first line for each item keeps the scaled quantity, and
								// later lines with the same item are marked for removal.
								if (itemIds.Contains(ingredient.ItemId))
									removeIndexes.Add(index);
								else
									itemIds.Add(ingredient.ItemId);
							}
						}
					}

					// Removal runs from the highest index down, so earlier indexes stay valid.
					for (var i = removeIndexes.Count - 1; i >= 0; i--)
						parent.RemoveDetail(removeIndexes[i], false);

					foreach (var product in parent.Products)
					{
						if (product.SourceRecipeId == SourceRecipeId)
						{
							if ((recipe = SourceRecipeDetail(product)) != null)
								product.Quantity = Entities.Quantity.Round(recipe.Quantity * ratio);
						}
					}
				}
			}

			parent.RecalculatePrices();
		}

		/// <summary>
		/// Matches by item id, looking in the recipe's ingredients first and then its products.
		/// </summary>
		private ComplexRecipeDetail SourceRecipeDetail(ComplexProductionDetail od)
		{
			if (SourceRecipe == null)
				return null;

			return
				SourceRecipe.Ingredients.FirstOrDefault(p => p.ItemId == od.itemId) ??
				SourceRecipe.Products.FirstOrDefault(p => p.ItemId == od.itemId);
		}

		public override void CheckForInsufficiency(Operation operation, long locationId, bool forceCheck = false, bool subtractRestaurantOrders = false)
		{
			var localization = BusinessDomain.AppConfiguration;
			if (!forceCheck)
			{
				// Unless forced, no check is made when negative stock is allowed, the item can be
				// produced automatically, the item id is not positive, or it is a service.
				if (localization.AllowNegativeAvailability || ItemCanBeAutoProduced() || itemId <= 0 || (ItemType & ItemType.Service) == ItemType.Service)
				{
					InsufficientAvailability = false;
					return;
				}
			}

			// Stock minus pending changes: with 3 available and a quantity raised from 0 to 5 at
			// ratio 1, the result is -2, so the line is insufficient.
			InsufficientAvailability = localization.ItemsManagementUseLots && lotId > 0 ?
				Lot.GetAvailable(itemId, locationId).Where(p => p.ID == lotId).Sum(p => p.AvailableQuantity) + operation.DetailsBase.Where(p => p.ItemId == itemId && p.LotId == lotId).Sum(p => -1 * (p.Quantity - p.OriginalQuantity) * p.MeasureRatio) < 0 :
				Item.GetAvailability(itemId, locationId, subtractRestaurantOrders: subtractRestaurantOrders) + operation.DetailsBase.Where(p => p.ItemId == itemId).Sum(p => -1 * (p.Quantity - p.OriginalQuantity) * p.MeasureRatio) < 0;
		}

		public override void CheckLotForInsufficiency(bool isAdditionalDetail)
		{
			InsufficientAvailability = 
				BusinessDomain.AppConfiguration.ItemsManagementUseLots && 
				!ItemCanBeAutoProduced() && (!isAdditionalDetail || 
				detailId > 0) && 
				itemId > 0 && 
				lotId < 0;
		}

		protected override void Populate(OperationDetail detail, bool fullCopy)
		{
			base.Populate(detail, fullCopy);

			// Both the id and the cached recipe are copied; a source of another type sets both to
			// null.
			sourceRecipeId = (detail as ComplexProductionDetail)?.sourceRecipeId;
			sourceRecipe = (detail as ComplexProductionDetail)?.sourceRecipe;
		}
	}
}
