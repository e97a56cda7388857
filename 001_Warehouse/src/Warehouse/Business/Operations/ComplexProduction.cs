/*
 * Models a production document that consumes ingredient rows and yields product rows. The
 * inherited details list holds ingredients and additionalDetails holds products. Both are loaded
 * lazily, filtered by a price-group field. Commit saves the two lists in turn under one
 * transaction, switching operationType between the ingredient and product variants before each
 * save. The recipe methods fill rows from a ComplexRecipe, and RecalculatePrices then spreads the
 * ingredients' cost over the products of the same recipe or note group.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Data;
using Warehouse.Data.DataBinding;
using Warehouse.Data.Model;

namespace Warehouse.Business.Operations
{
	public class ComplexProduction : OperationWithPropertiesBase<ComplexProductionDetail>
	{
		/// <summary>
		/// Loading is skipped while this equals Purchase, so ingredient and product rows stay
		/// unloaded until LoadDetailsInternal sets it through LoadPriceGroupFilter.
		/// </summary>
		private DataField priceGroupFilter = DataField.Purchase;

		#region Constructors and initializers

		/// <summary>
		/// Partner and location both start at 1. The base details list is used for ingredients and
		/// additionalDetails for products.
		/// </summary>
		public ComplexProduction()
		{
			partnerId = 1L; // default value
			locationId = 1L; // default value
			operationType = OperationType.ComplexProduction;
			additionalDetails = new BindList<ComplexProductionDetail>();
		}
		#endregion

		[Newtonsoft.Json.JsonIgnore]
		public BindList<ComplexProductionDetail> Ingredients
		{
			get
			{
				// Loads from storage only while the list is empty and details are not loaded yet. A
				// document whose rows were all removed after loading stays empty.
				if (details.Count == 0 && !detailsLoaded)
				{
					LoadMatDetails();
				}

				return details;
			}
		}

		[Newtonsoft.Json.JsonIgnore]
		public BindList<ComplexProductionDetail> Products
		{
			get
			{
				// Uses the same lazy rule as Ingredients, but for the product list.
				if (additionalDetails.Count == 0 && !detailsLoaded)
				{
					LoadProdDetails();
				}

				return additionalDetails;
			}
		}

		#region Business object overrides

		public override double Total
		{
			get
			{
				// Only ingredients count towards the total, rounded as a purchase price.
				double total = Ingredients.Sum(it => it.Total);
				return Currency.Round(total, PriceType.Purchase);
			}
		}

		public override PriceType TotalsPriceType
		{
			get { return PriceType.PurchaseTotal; }
		}

		[Newtonsoft.Json.JsonIgnore]
		[System.Xml.Serialization.XmlIgnore]
		public override DateTime CreatedAt
		{
			get
			{
				// Returns the earliest creation time across both lists, using MaxValue as the
				// empty marker. For example, ingredients created at 10:00 and products at 09:00
				// give 09:00, and two empty lists give Date.
				DateTime prodCreatedAt = DateTime.MaxValue;	// so that if it is empty, date is not used
				if (details.Count > 0)
				{
					prodCreatedAt = details.Min(dt => dt.CreatedAt);
				}

				DateTime matCreatedAt = DateTime.MaxValue;	// so that if it is empty, date is not used
				if (additionalDetails.Count > 0)
				{
					matCreatedAt = additionalDetails.Min(dt => dt.CreatedAt);
				}

				if (prodCreatedAt == DateTime.MaxValue && matCreatedAt == DateTime.MaxValue)
				{
					return Date;	// no details, use operation date
				}
				else if (prodCreatedAt < matCreatedAt)
				{
					return prodCreatedAt;
				}
				else
				{
					return matCreatedAt;
				}
			}
		}

		public override void Commit()
		{
			Commit(new AutoProductionContext(locationId));
		}

		public void Commit(AutoProductionContext context)
		{
			// If RequestOperationEdit returns true, Commit ends here and saves nothing.
			if (isPendingEdit)
			{
				if (BusinessDomain.RequestOperationEdit(this))
					return;
			}

			// Stays true when an existing operation is being edited and becomes false once a new
			// id is created below.
			bool add = true;
			var config = BusinessDomain.AppConfiguration;

			using (var transaction = new DbTransaction(BusinessDomain.DataAccessProvider, IsolationLevel.ReadCommitted))
			{
				transaction.SnapshotObject(this, false);

				// Automatic production runs only for New or Pending documents, and prices are
				// redistributed only when it reports a change.
				if (config.AutoProduction)
				{
					if (State == OperationState.New || State == OperationState.Pending)
					{
						if (AutomaticProduction(context))
						{
							RecalculatePrices();
						}
					}
				}

				switch (State)
				{
				case OperationState.New:
				case OperationState.PaymentCard:
				case OperationState.PaymentOnDelivery:
					{
						id = CreateNewId();
						add = false;

						// set missing production dates of the products to the operation date
						if (config.ItemsManagementUseLots)
						{
							foreach (var product in Products)
							{
								if (product.ProductionDate == null)
									product.ProductionDate = this.Date;
							}
						}
					}
					break;
				}

				// reprocess ingredients lots
				this.LotsEvaluate(Ingredients);

				#region Save mat details

				// The current operationType range picks the ingredient variant. The block at the
				// product save repeats this with the product variants, so after Commit the object
				// holds the product variant.
				if (operationType > OperationType.TemporaryOperationOffset)
				{
					operationType = OperationType.TemporaryComplexProduction;
				}
				else if (operationType > OperationType.OperationFilterId)
				{
					operationType = OperationType.ComplexProductionWithSupplier;
				}
				else
				{
					operationType = OperationType.ComplexProduction;
				}

				foreach (var it in Ingredients)
				{
					// Ingredient rows are saved with sign -1 and product rows with sign +1, both
					// pointing at this document's id.
					it.ReferenceDocumentId = id;
					it.ResetSign(-1);
				}

				if (add)
				{
					// Properties are loaded only when editing, so CommitProperties below works on
					// the full set.
					LoadAllProperties();
				}

				// Ingredients are saved at the purchase price field, while products below use the
				// document's price group field.
				BusinessDomain.DataAccessProvider.AddUpdateOperation(this, Ingredients, config.SubtractRestaurantOrdersFromAvailability, config.ItemsManagementType, config.AllowNegativeAvailability, DataField.Purchase, true);

				#endregion

				#region Save prod details

				if (operationType > OperationType.TemporaryOperationOffset)
				{
					operationType = OperationType.TemporaryComplexProductionProd;
				}
				else if (operationType > OperationType.OperationFilterId)
				{
					operationType = OperationType.ComplexProductionWithSupplierProd;
				}
				else
				{
					operationType = OperationType.ComplexProductionProd;
				}

				// This total decides below whether an edited document is voided.
				double productsQuantity = 0d;
				foreach (var it in Products)
				{
					it.ReferenceDocumentId = id;
					it.ResetSign(1);
					productsQuantity += it.Quantity;
				}

				BusinessDomain.DataAccessProvider.AddUpdateOperation(this, Products, config.SubtractRestaurantOrdersFromAvailability, config.ItemsManagementType, config.AllowNegativeAvailability, Item.GetPriceGroupField(GetPriceGroup()), true);

				#endregion

				// clear product cache in order to recalculate availability and return correct values
				Item.Cache.Clear(Products.Select(pr => pr.ItemId).Union(Products.Select(pr => pr.OriginalItemId).Distinct()));

				// Save properties
				CommitProperties(true, add && Ingredients.Sum(mat => mat.Quantity).IsZero(), null);

				// An edited document whose products total zero quantity is deleted by id and
				// logged as voided.
				if (add && productsQuantity.IsZero())
				{	// void operation
					BusinessDomain.DataAccessProvider.DeleteOperationId(OperationType.ComplexProduction, id);
					LogVoidOperation();
				}
				else if (add)
				{	// edit operation
					LogEditOperation();
				}

				AfterOperationSaved(add);

				// Reached only after every save above has run without throwing.
				transaction.Complete();
			}
		}

		public override void EvaluateQuantityForLot(OperationDetail operationDetail, double availableQuantity, double qttyToUse)
		{
			// The cast throws if a detail of another type is passed in.
			ComplexProductionDetail detail = (ComplexProductionDetail)operationDetail;
			detail.QuantityEvaluate(qttyToUse, this, false);
		}

		protected override void LoadDetailsInternal(bool loadCorrections)
		{
			// Guards against a second load. The price group filter must be set before the rows are
			// loaded, or both loaders return without loading.
			if (detailsLoaded) return;

			LoadPriceGroupFilter();

			LoadMatDetails();
			LoadProdDetails();

			OnDetailsLoaded();

			detailsLoaded = true;
		}

		private void LoadMatDetails()
		{
			if (priceGroupFilter == DataField.Purchase)
				return;

			var state = State;
			// Rows are loaded only for Pending, OpenedOrder and Opened states. Otherwise the list
			// is left as it is.
			if (state == OperationState.Pending || state == OperationState.OpenedOrder || state == OperationState.Opened)
			{
				details.Clear();
				details.AddRange(BusinessDomain.DataAccessProvider.GetComplexProductionMatDetailsById<ComplexProductionDetail>(id, priceGroupFilter));

				RemoveMergedPendingDetail(details);

				foreach (ComplexProductionDetail dt in details)
				{
					// Every row overwrites referenceDocumentId, so the last loaded row's value is
					// kept.
					referenceDocumentId = dt.ReferenceDocumentId;
					dt.IsDirty = false;
				}
			}
		}

		private void LoadProdDetails()
		{
			if (priceGroupFilter == DataField.Purchase)
				return;

			var state = State;
			if (state == OperationState.Pending || state == OperationState.OpenedOrder || state == OperationState.Opened)
			{
				additionalDetails.Clear();
				additionalDetails.AddRange(BusinessDomain.DataAccessProvider.GetComplexProductionProdDetailsById<ComplexProductionDetail>(id, priceGroupFilter));

				RemoveMergedPendingDetail(additionalDetails);

				foreach (ComplexProductionDetail dt in additionalDetails)
				{
					referenceDocumentId = dt.ReferenceDocumentId;
					dt.IsDirty = false;
				}
			}
		}

		#endregion

		#region Recipes

		/// <summary>
		/// Выполняет подстановку рецепта. 
		/// </summary>
		/// <param name="recipe">Рецепт, который надо подставить</param>
		/// <returns>True, если всё выполнено без ошибок, false, если товары рецепта не могут быть подставлены</returns>
		public bool AddRecipe(ComplexRecipe recipe, PriceGroup pGroup, long finalProductId = -1L)
		{
			// ingCount ends at the index of the first row in the trailing run of blank-named rows,
			// so those rows are reused before new ones are added. For example, rows A, blank,
			// blank give 1.
			int ingCount = Ingredients.Count;
			for (int i = Ingredients.Count - 1; i >= 0; --i)
			{
				if (string.IsNullOrWhiteSpace(Ingredients[i].ItemName))
					ingCount = i;
				else
					break;
			}
			int prodCount = Products.Count;
			for (int i = Products.Count - 1; i >= 0; --i)
			{
				if (string.IsNullOrWhiteSpace(Products[i].ItemName))
					prodCount = i;
				else
					break;
			}
			var newDetail = new ComplexProductionDetail();

			// Если с рецептом что-либо не так
			if (recipe.Ingredients.Any(ing =>
				{
					Item item = Item.Cache.GetById(ing.ItemId);
					return !newDetail.CheckItemCanEvaluate(ref item);
				}) ||
					recipe.Products.Any(ing =>
				{
					Item item = Item.Cache.GetById(ing.ItemId);
					return !newDetail.CheckItemCanEvaluate(ref item);
				}))
				return false;

			// This adds a row even when the recipe has no ingredients. The indexing below relies
			// on each such call adding a row at position ingCount.
			if (Ingredients.Count <= ingCount)
				AddNewDetail();
			foreach (ComplexRecipeDetail recipeIngredient in recipe.Ingredients)
			{
				if (Ingredients.Count <= ingCount)
					AddNewDetail();

				// The item is evaluated with the given price group and this location, with price
				// update on, before the recipe quantity overwrites the row's quantity.
				Ingredients[ingCount].ItemEvaluate(new ItemEvaluateArgs { Item = Item.Cache.GetById(recipeIngredient.ItemId), PriceGroup = pGroup, LocationId = locationId, UpdatePrice = true });

				Ingredients[ingCount].Quantity = recipeIngredient.Quantity;
				Ingredients[ingCount].SourceRecipe = recipe;
				if (finalProductId >= 0)
				{
					Ingredients[ingCount].FinalProductId = finalProductId;
				}

				++ingCount;
			}

			foreach (ComplexRecipeDetail recipeProduct in recipe.Products)
			{
				if (Products.Count <= prodCount)
					AddNewAdditionalDetail();

				Products[prodCount].ItemEvaluate(new ItemEvaluateArgs { Item = Item.Cache.GetById(recipeProduct.ItemId), PriceGroup = pGroup, LocationId = locationId, UpdatePrice = true });

				Products[prodCount].Quantity = recipeProduct.Quantity;
				Products[prodCount].SourceRecipe = recipe;
				if (finalProductId >= 0)
				{
					Products[prodCount].FinalProductId = finalProductId;
				}

				++prodCount;
			}
			// Product prices are redistributed over all groups, not only the rows this recipe
			// added.
			RecalculatePrices();
			return true;
		}

		public void RemoveRecipe(ComplexRecipe recipe)
		{
			// Rows are removed from the end backwards so that the remaining indexes stay valid.
			for (int c = Ingredients.Count - 1; c >= 0; c--)
			{
				if (Ingredients[c].SourceRecipeId == recipe.Id)
				{
					Ingredients.RemoveAt(c);
				}
			}

			for (int c = Products.Count - 1; c >= 0; c--)
			{
				if (Products[c].SourceRecipeId == recipe.Id)
				{
					Products.RemoveAt(c);
				}
			}
		}

		/// <summary>
		/// Распределяет себестоимость ингредиентов по ценам продуктов в рамках рецепта.
		/// </summary>
		public void RecalculatePrices()
		{
			// If any ingredient carries a recipe id, rows are grouped by recipe id. Rows without
			// one form a null group that matches products without one. Otherwise rows are grouped
			// by Note.
			if (Ingredients.Any(ing => ing.SourceRecipeId.HasValue))
			{
				foreach (var ingRecipeGroup in Ingredients.ToLookup(ing => ing.SourceRecipeId, ing => ing))
				{
					var productsToEvaluate = Products.Where(prod => prod.SourceRecipeId == ingRecipeGroup.Key).ToList();
					EvaluateCost(ingRecipeGroup, productsToEvaluate);
				}
			}
			else
			{
				foreach (var ingNoteGroup in Ingredients.ToLookup(ing => ing.Note, ing => ing))
				{
					var productsToEvaluate = Products.Where(prod => prod.Note == ingNoteGroup.Key).ToList();
					EvaluateCost(ingNoteGroup, productsToEvaluate);
				}
			}
		}

		private static void EvaluateCost(IEnumerable<ComplexProductionDetail> ingGroup, List<ComplexProductionDetail> prodGroup)
		{
			// The cost is split in proportion to quantity times PriceOut. For example, a cost of
			// 50 over product A (quantity 2, price 30) and product B (quantity 1, price 40) gives
			// a total of 100, so A gets 15 and B gets 20 per unit, and 2×15+20=50.
			double sourceTotalCost = ingGroup.Sum(ing => ing.GetWithoutVAT(ing.Quantity * ing.PriceIn, PriceType.Purchase)); // вот эту себестоимость надо распределить по УТП
			double destTotalPrice = prodGroup.Sum(prod => prod.Quantity * prod.PriceOut); // цены уже настроены, по ним будут распределяться

			// Цены некоторых позиций могут быть 0, но на работу распределения это пока не влияет.
			bool allZeroPrice = false;
			// When all products have zero or negative prices, each unit gets weight 1. Quantities
			// 2 and 3 with a cost of 50 then give 10 per unit.
			if (destTotalPrice.IsZero() && prodGroup.Count > 0)
			{
				allZeroPrice = prodGroup.All(prod => prod.PriceOut <= 0);
				if (allZeroPrice)
					destTotalPrice += prodGroup.Sum(prod => prod.Quantity);
			}

			foreach (var prodDetail in prodGroup)
			{
				// Each product's share passes through SetWithoutVAT, is rounded as a purchase
				// price and is set as its original incoming price. A zero total yields 0.
				prodDetail.OriginalPriceInEvaluate(Currency.Round(
					prodDetail.SetWithoutVAT((destTotalPrice.IsZero() ? 0 : ((allZeroPrice ? 1 : prodDetail.PriceOut) * sourceTotalCost / destTotalPrice))),
					PriceType.Purchase), null);

			}
		}
		#endregion

		#region Business object basic methods

		public static LazyListModel<ComplexProduction> GetAll(DataQuery dataQuery)
		{
			// Partner and location filters are added to the query before it is passed on.
			AddPartnerLocationFilters(ref dataQuery, false, true);

			return BusinessDomain.DataAccessProvider.GetAllComplexProductions<ComplexProduction>(dataQuery);
		}

		public static ComplexProduction[] GetAllByProductId(long id)
		{
			return BusinessDomain.DataAccessProvider.GetAllComplexProductionsByProductId<ComplexProduction>(id);
		}
		public static ComplexProduction GetById(long id)
		{
			// A found operation has its details loaded and its dirty flag cleared. A missing one
			// returns null.
			ComplexProduction retValue = BusinessDomain.DataAccessProvider.GetOperationById<ComplexProduction>(OperationType.ComplexProduction, id);

			if (retValue != null)
			{
				retValue.LoadDetails(false);
				retValue.IsDirty = false;
			}

			return retValue;
		}

		public static ComplexProduction GetPending(long pId, long lId)
		{
			// Looks up the pending operation for the given partner and location ids and prepares
			// it the same way as GetById.
			ComplexProduction retValue = BusinessDomain.DataAccessProvider.GetPendingOperation<ComplexProduction>(OperationType.ComplexProduction, pId, lId);

			if (retValue != null)
			{
				retValue.LoadDetails(false);
				retValue.IsDirty = false;
			}

			return retValue;
		}
		public static KeyValuePair<int, string>[] GetAllOperationTypeFilters()
		{
			// A key of -1 with a translated label leads the list, ahead of the ingredient and
			// product operation types.
			return new KeyValuePair<int, string>[] 
			{ 
				new KeyValuePair<int, string>(-1, Translator.GetString(StringTable.GetString2(-1981915798), null)), 
				new KeyValuePair<int, string>((int)OperationType.ComplexProduction, Translator.GetOperationTypeName(OperationType.ComplexProduction)), 
				new KeyValuePair<int, string>((int)OperationType.ComplexProductionProd, Translator.GetOperationTypeName(OperationType.ComplexProductionProd)), 
			};
		}
		#endregion

		#region Internal members
		private void LoadPriceGroupFilter()
		{
			// Converts the document's price group into the data field that the detail loaders
			// filter by.
			priceGroupFilter = Item.GetPriceGroupField(GetPriceGroup());
		}
		#endregion
	}
}
