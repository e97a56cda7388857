/*
 * Shows an operation screen's touch grid of buttons, each backed by a stored Entity record with a
 * type, a grid cell (X column, Y row) and a parent id. Nested pages use a group entity's Id as
 * their parent. LoadItems reads the grid size and the entities in the background, fills caches,
 * then rebuilds the TableLayout rows and places each entity through AddItemButton, padding gaps
 * with empty buttons. Long-pressing an empty cell creates an entity there, long-pressing a filled
 * one edits, removes or resizes, and tapping dispatches by entity type to the hosting
 * OperationBase activity. priceGroup, operationType and locationId shape prices and availability
 * and are carried through the saved-instance bundle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using LanviTia.Adapters;
using Newtonsoft.Json;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.TouchScreen;
using Fragment = Android.Support.V4.App.Fragment;
using Orientation = Android.Widget.Orientation;
using System.Reflection;
using Warehouse.Data.Model;

namespace LanviTia.Fragments
{
    /// <summary>
    /// One page of the grid. Each instance shows the entities whose ParentEntityId equals
    /// parentItemId, so a null parent is the top level and a group's page uses the group entity's
    /// Id.
    /// </summary>
    internal class ItemsLayout : BaseFragment
    {
        #region Constants

        /// <summary>
        /// Size given to a newly created ItemsGrid settings entity when none exists yet for this
        /// parent: 4 columns by 3 rows.
        /// </summary>
        const int ITEMS_GRID_DEF_WIDTH = 4;
        const int ITEMS_GRID_DEF_HEIGHT = 3;
        
        #endregion

        #region Members

        /// <summary>
        /// Maps each placed entity to its button so RefreshPaymentButtons and
        /// OnOperationPropertyChanged can redraw them. LoadItems clears and refills it, and the
        /// AddingItem result adds to it. Buttons made from the empty-button menu join it at the
        /// next LoadItems.
        /// </summary>
        readonly Dictionary<Entity, Button> itemButtons = new Dictionary<Entity, Button>();

        /// <summary>
        /// Minimum button size in pixels, set in OnCreate and used by GetEmptyItemButton, so
        /// OnCreate must run before any button is built.
        /// </summary>
        int itemBtnDefWidth;
        int itemBtnDefHeight;

        /// <summary>
        /// Cell chosen by the last SetSelectedPosition: X is the column index inside its row and Y
        /// is the row index. It is kept in the saved bundle because the AddingItem result arrives
        /// after another activity and reads it.
        /// </summary>
        Point selectedPosition;

        /// <summary>
        /// Set while a tap is being handled so further taps are ignored. Each tap branch clears it
        /// when done. For ItemSearch it stays set until OnActivityResult clears it.
        /// </summary>
        bool itemButtonClicked;

        /// <summary>
        /// Filled by ComponentHelper.LinkWidgets in OnCreateView from the inflated layout.
        /// LoadItems and AddItemButton read rows from it.
        /// </summary>
        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        TableLayout tableLayoutItems;

        #endregion

        // Used for activity recovery if destroyed
        public ItemsLayout() { }

        /// <summary>
        /// Builds a top-level or group page straight from the current operation.
        /// </summary>
        public ItemsLayout(long? parentItemId, Operation operation)
        {
            this.parentItemId = parentItemId;
            // Operation types that use the input price always show WholesaleWithVat prices; all
            // others use the operation's own price group.
            priceGroup = Operation.GetOperationTypeUsesPriceIn(operation.OperationType) ? PriceGroup.WholesaleWithVat : operation.GetPriceGroup();
            operationType = operation.OperationType;
            // For a transfer the stock is read from the source location; either way it is reduced
            // to its root location by Entity.GetRootLocation.
            locationId = Entity.GetRootLocation(operation is Transfer ? (operation as Transfer).SourceLocationId : operation.LocationId);
        }

        /// <summary>
        /// Used when a group button opens a nested page, so the child page reuses this page's price
        /// group, operation type and location.
        /// </summary>
        public ItemsLayout(long? parentItemId, PriceGroup priceGroup, OperationType operationType, long locationId)
        {
            this.parentItemId = parentItemId;
            this.priceGroup = priceGroup;
            this.operationType = operationType;
            this.locationId = locationId;
        }

        /// <summary>
        /// Null means the top level. It only changes through the constructors or the restore in
        /// OnCreate.
        /// </summary>
        long? parentItemId;
        public long? ParentItemId
        {
            get { return parentItemId; }
        }

        PriceGroup priceGroup;
        OperationType operationType;
        long locationId;
        /// <summary>
        /// Whether payment buttons are enabled. RefreshPaymentButtons changes it, and SetButtonIcon
        /// reads it.
        /// </summary>
        bool paymentButtonsAvailable;

        #region Events

        /// <summary>
        /// Restores state written by OnSaveInstanceState, which matters when the parameterless
        /// constructor recreated the fragment.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            itemBtnDefWidth = ComponentHelper.ToPixels(this, 48);
            itemBtnDefHeight = ComponentHelper.ToPixels(this, 48);

            HasOptionsMenu = true; // Required to Initialize loaders

            // The bundle's keys match those written in OnSaveInstanceState.
            if (savedInstanceState != null)
            {
                // A value already given by a constructor wins over the saved one. Price group,
                // operation type and location are always overwritten when present.
                if (parentItemId == null && savedInstanceState.ContainsKey("parentItemId"))
                    parentItemId = savedInstanceState.GetLong("parentItemId");

                if (selectedPosition == null && savedInstanceState.ContainsKey("selectedPositionX"))
                    selectedPosition = new Point(
                        savedInstanceState.GetInt("selectedPositionX"),
                        savedInstanceState.GetInt("selectedPositionY")
                        );

                if (savedInstanceState.ContainsKey("priceGroup"))
                    priceGroup = (PriceGroup)savedInstanceState.GetInt("priceGroup");

                if (savedInstanceState.ContainsKey("operationType"))
                    operationType = (OperationType)savedInstanceState.GetInt("operationType");

                if (savedInstanceState.ContainsKey("locationId"))
                    locationId = savedInstanceState.GetLong("locationId");
            }
        }

        /// <summary>
        /// LoadItems runs only after LinkWidgets has set tableLayoutItems, since its view pass adds
        /// rows to that table.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var rootView = inflater.Inflate(Resource.Layout.pg_items, container, false);
            ComponentHelper.LinkWidgets(rootView, this);
            LoadItems();
            return rootView;
        }

        /// <summary>
        /// Stores what the parameterless constructor can't supply, so OnCreate can rebuild the same
        /// page. Absent parent and position are simply not written.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            if (parentItemId != null)
                outState.PutLong("parentItemId", (long)parentItemId);

            if (selectedPosition != null)
            {
                outState.PutInt("selectedPositionX", selectedPosition.X);
                outState.PutInt("selectedPositionY", selectedPosition.Y);
            }

            outState.PutInt("priceGroup", (int)priceGroup);
            outState.PutInt("operationType", (int)operationType);
            outState.PutLong("locationId", (long)locationId);
        }

        /// <summary>
        /// Request codes for StartActivityForResult, matched again in OnActivityResult.
        /// </summary>
        enum RequestCodes
        {
            AddingItem = 100,
            EditingItem = 101,
            SearchingItem = 102
        }

        /// <summary>
        /// Handles results from the item chooser and item editor started by this fragment. The
        /// entity and cache work runs through InvokeBackgroundAction.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            // Cleared before the result check so a cancelled search also unlocks taps, since the
            // ItemSearch tap branch leaves the flag set.
            itemButtonClicked = false;

            base.OnActivityResult(requestCode, resultCode, data);

            // Cancelled or failed activities change nothing beyond the flag above.
            if (resultCode != (int)Result.Ok) return;

            ApplicationDomain.InvokeBackgroundAction(() =>
            {
                switch ((RequestCodes)requestCode)
                {
                    case RequestCodes.AddingItem:
                        {
                            // The chosen item id comes back in the "itemId" extra, read with 1 as
                            // the fallback.
                            var itemId = data.GetLongExtra("itemId", 1);

                            // An item already held by any Item entity, under any parent, is not
                            // placed a second time, and the call returns without a new button.
                            var entity = Entity.Get(true).FirstOrDefault(e => e.Type == "Item" && e.EntityId == itemId);
                            if (entity != null)
                                return;

                            // The new button goes to the cell recorded by SetSelectedPosition
                            // before the chooser was opened.
                            var ent = new Entity
                            {
                                Type = "Item",
                                EntityId = itemId,
                                X = selectedPosition.X,
                                Y = selectedPosition.Y,
                                ParentEntityId = parentItemId
                            };
                            ent.CommitChanges();
                            // The entity is committed first so its Id exists when AddItemButton
                            // writes it into the button Tag.
                            ApplicationDomain.Invoke(() => itemButtons.Add(ent, AddItemButton(ent)));
                        }
                        break;

                    // After an item edit, only items that already have a button are redrawn. The
                    // cache is refreshed first so the new name and price are shown.
                    case RequestCodes.EditingItem:
                        {
                            var itemId = data.GetLongExtra("itemId", 1);

                            var entity = Entity.Get(true).FirstOrDefault(e => e.Type == "Item" && e.EntityId == itemId);
                            if (entity == null)
                                return;

                            Item.Cache.EnsureByIds(new[] { itemId });

                            // AddItemButton finds the existing button at the entity's cell, which
                            // already has a Tag, so the handlers are not attached twice.
                            ApplicationDomain.Invoke(() => AddItemButton(entity));
                        }
                        break;

                    // The search screen returns a JSON array of selections. Each one is added to
                    // the current operation with its quantity and discount.
                    case RequestCodes.SearchingItem:
                        {
                            var selectedItems = JsonConvert.DeserializeObject<Controls.ItemSelectionInfo[]>(data.GetStringExtra("selectedItems"));

                            // All chosen items are loaded into the cache in one call before they
                            // are added one by one.
                            Item.Cache.EnsureByIds(selectedItems.Select(sel => sel.ItemId).ToArray());

                            var operation = (Activities.OperationBase)Activity;
                            foreach (var it in selectedItems)
                            {
                                operation.AddItemToOperation(it.ItemId, it.Quantity, it.Discount);
                            }
                        }
                        break;
                }
            }, null, 500, false);
        }

        #endregion

        #region Create and Fill Items Grid

        /// <summary>
        /// Handles the location or partner changed method.
        /// </summary>
        /// <param name="newPriceGroup">New operation price group.</param>
        /// <param name="newLocationId">New location id.</param>
        public void OnLocationOrPartnerChanged(PriceGroup newPriceGroup, long newLocationId)
        {
            // Reloads only when a change is visible: a new price group matters only if prices are
            // shown, and a new location only if availability can disable buttons. The values are
            // stored either way so later loads use them.
            bool reloadNeeded = (priceGroup != newPriceGroup && LayoutConfiguration.Addin.ShowPricesInTouchScreenItems ||
                                 locationId != newLocationId && LayoutConfiguration.Addin.DisableItemButtonsWithNoAvailabilityAndDisabledAutoProduction);

            priceGroup = newPriceGroup;
            locationId = newLocationId;

            if (reloadNeeded)
                LoadItems();
        }

        /// <summary>
        /// Loads the items.
        /// </summary>
        void LoadItems()
        {
            // Reads settings and entities in the background, then builds the views through
            // ApplicationDomain.Invoke. Calling it again rebuilds the whole grid from storage.
            ApplicationDomain.InvokeBackgroundAction(() =>
            {
                // Grid size is kept as an ItemsGrid entity per parent. On first load it is created
                // with the 4x3 default and committed.
                var panelSettings = Entity.Get(false).FirstOrDefault(e => e.Type == "ItemsGrid" && e.ParentEntityId == parentItemId);

                if (panelSettings == null)
                {
                    panelSettings = new Entity
                    {
                        Type = "ItemsGrid",
                        ParentEntityId = parentItemId,
                        Width = ITEMS_GRID_DEF_WIDTH,
                        Height = ITEMS_GRID_DEF_HEIGHT
                    };

                    panelSettings.CommitChanges();
                }

                // Only these eight types get buttons. The ItemsGrid settings entity shares the
                // parent id but is left out here.
                var entities = Entity.Get(false).Where(e => e.ParentEntityId == parentItemId &&
                    e.Type.IsIn("Item", "ItemGroup", "ItemSearch", "ItemOperatorReport", "ItemManagerReport", "PrintDuplicate", "Note", "Payment"))
                    .ToArray();

                // Items and their images are cached up front so AddItemButton's text and image
                // steps read from caches. An image is requested only when the Icon parses as an
                // integer; an "EID:" attachment is fetched later by SetButtonImage.
                Item.Cache.EnsureByIds(entities.Where(e => e.Type == "Item").Select(e => e.EntityId).ToArray());

                ItemImage.Cache.EnsureByIds(
                    entities.Where(e => e.Type == "Item").SelectMany(e =>
                    {
                        int imageId;
                        return e.Icon != null && int.TryParse(e.Icon, NumberStyles.Any, CultureInfo.InvariantCulture, out imageId) ?
                            new[] { new ObjectsContainer<long, int, bool>(e.EntityId, imageId, true) } :
                            new ObjectsContainer<long, int, bool>[0];
                    })
                    .ToArray());

                PromotionDescription.Cache.EnsureCompleteLoad();

                ApplicationDomain.Invoke(() =>
                {
                    // The map is rebuilt from scratch so it never holds buttons from a previous
                    // layout.
                    itemButtons.Clear();

                    var activity = Activity;
                    // If the fragment has left its activity by the time the background work ends,
                    // nothing is built.
                    if (activity == null) return;

                    tableLayoutItems.RemoveAllViews();

                    // One row per grid row, with a null Height giving a single row. Weight 1 on
                    // each row and WeightSum equal to the row count split the height evenly, so 3
                    // rows get a third each.
                    for (int i = 0; i < (panelSettings.Height ?? 1); i++)
                    {
                        var row = new TableRow(activity);
                        tableLayoutItems.AddView(row);
                        row.LayoutParameters = new TableRow.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent) { Weight = 1 };
                    }

                    tableLayoutItems.WeightSum = tableLayoutItems.ChildCount;

                    // Each entity is placed by its own X and Y. The row padding happens inside
                    // AddItemButton.
                    foreach (var entity in entities)
                    {
                        var btn = AddItemButton(entity);
                        // An entity that can't be shown, because its row is beyond the grid height
                        // or its item is missing from the cache, is deleted from storage, not just
                        // skipped.
                        if (btn == null)
                        {
                            Entity.Delete(entity.Id);
                        }
                        else
                        {
                            itemButtons.Add(entity, btn);
                        }
                    }

                    // Map unassigned item buttons
                    for (int i = 0; i < tableLayoutItems.ChildCount; i++){
                        // Pads each row with empty buttons up to Width. Children are added in
                        // order, so a null child means the row is shorter. For example, with Width
                        // 4 and one item at X 1, AddItemButton made cells 0 and 1 and this loop
                        // adds cells 2 and 3.
                        for (int j = 0; j < (panelSettings.Width ?? 1); j++)
                        {
                            var row = (TableRow)tableLayoutItems.GetChildAt(i);

                            var button = ((ViewGroup)row).GetChildAt(j);

                            if (button == null)
                            {
                                button = GetEmptyItemButton();
                                button.LongClick += EmptyItemButton_LongClick;
                                ((ViewGroup)row).AddView(button);
                            }
                        }
                    }
                });
            }, null, 500, true);
        }

		/// <summary>
		/// Places or redraws the button for one entity at its X, Y cell and returns it, or null
		/// when the row doesn't exist or the text step fails. It applies image, color, text and
		/// icon in that order, because color and text depend on whether an image was set.
		/// </summary>
		private Button AddItemButton(Entity entity)
		{
            var row = (TableRow)tableLayoutItems.GetChildAt(entity.Y.Value);
            if (row == null)
            {
				return null;
			}

			// The cell may not exist yet because rows fill left to right.
			var button = (Button)((ViewGroup)row).GetChildAt((int)entity.X);
			if (button == null)
			{
				// Fills every missing index from 0 to X with an empty button. The last one created
				// is the cell at X, so for X 2 in an empty row, three buttons are added and button
				// is the third.
				for (int i = 0; i <= entity.X; i++)
				{
					if (((ViewGroup)row).GetChildAt(i) == null)
					{
						button = GetEmptyItemButton();
						button.LongClick += EmptyItemButton_LongClick;
						((ViewGroup)row).AddView(button, i);
					}
				}
			}

            if (button == null)
            {
				return null;
			}

			// A null Tag means the button is still an empty cell with the empty-cell long-click
			// attached. Swapping the handlers only then keeps a redraw of a filled button from
			// subscribing twice.
			if (button.Tag == null)
			{
				button.LongClick -= EmptyItemButton_LongClick;
				button.Click += ItemButton_Click;
				button.LongClick += ItemButton_LongClick;
			}

			// The Tag holds the entity's storage Id, not its EntityId. The tap and long-click
			// handlers use it to look the entity up again.
			button.Tag = entity.Id;

			var hasImage = SetButtonImage(button, entity);

            var hasColor = SetButtonColor(button, entity, hasImage);

			// When the item for an Item entity isn't in the cache this returns null. LoadItems
			// then deletes the entity.
			if (!SetButtonText(button, entity, hasImage, hasColor))
            {
				return null;
			}

			SetButtonIcon(button, entity);

			return button;
		}
		#endregion

		/// <summary>
		/// Builds an unassigned cell. Weight 1 makes the cells share the row's width, and the
		/// minimum sizes come from the values set in OnCreate.
		/// </summary>
		private Button GetEmptyItemButton()
		{
			var button = new Button(Activity)
			{
				LayoutParameters = new TableRow.LayoutParams(
                    itemBtnDefWidth, 
                    ViewGroup.LayoutParams.MatchParent)
				{
					Gravity = GravityFlags.CenterVertical,
                    Weight = 1
				}
			};

			button.SetTextSize(Android.Util.ComplexUnitType.Sp, 14f);
            button.SetMinHeight(itemBtnDefHeight);
            button.SetMinWidth(itemBtnDefWidth);

			// A new button has no Tag, so SetButtonIcon clears any compound drawables.
			SetButtonIcon(button);

			return button;
		}
		/// <summary>
		/// Sets the button image.
		/// </summary>
		/// <param name="btnItem">Button item.</param>
		/// <param name="entity">Button entity.</param>
		static bool SetButtonImage(Button btnItem, Entity entity = null)
        {
			CustomConfig attachment = null;
			var hasImage = false;

			// Without an entity, as in RemoveItem, it returns false and leaves the background as
			// it is.
			if (entity != null)
			{
				if (entity.Icon != null)
				{
					// An Icon starting with "EID:" names a stored attachment. Any other Icon is
					// tried as an image id for this item in ItemImage.Cache.
					if (entity.Icon.StartsWith("EID:"))
					{
						attachment = Entity.GetAttachment(entity.Icon);
					}

					int imageId;
					ItemImage image = null;
					if (attachment == null)
					{
                        if (int.TryParse(entity.Icon, NumberStyles.Any, CultureInfo.InvariantCulture, out imageId))
                        {
							image = ItemImage.Cache.Get(entity.EntityId, imageId);
                        }
					}

                    // An attachment wins over a cached item image when both could apply.
                    byte[] data = null;
                    if (attachment != null)
                    {
                        data = attachment.Data;
                    }
                    else if (image != null)
                    {
                        data = image.Data;
                    }
                    
                    if (data != null)
					{
                        Bitmap bmp;
                        using (var s = new MemoryStream(data))
                        {
							bmp = BitmapFactory.DecodeStream(s);
                        }

						// The bitmap replaces the background with a 10-pixel inset on every side.
						var insetDrawable = new InsetDrawable(new BitmapDrawable(bmp), 10);
						btnItem.SetBackgroundDrawable(insetDrawable);
						hasImage = true;
                    }
                    else
                    {
                        // An Icon that gives no data is cleared on the in-memory entity, so
                        // OnOperationPropertyChanged treats the button as having no image.
                        entity.Icon = null;
                    }
				}
			}

			return hasImage;
		}

		/// <summary>
		/// Returns true only when the entity's own color was applied. That never happens when an
		/// image is shown, since the image is the background.
		/// </summary>
		bool SetButtonColor(Button btnItem, Entity entity, bool hasImage)
		{
			bool hasColor = false;

			if (!hasImage)
			{
				if (entity != null)
				{
					if(entity.Color != null)
					{
						var c = entity.Color.Value;
						// SrcAtop tints the existing background shape with the entity's RGB color.
						btnItem.Background.SetColorFilter(new global::Android.Graphics.Color(c.Red, c.Green, c.Blue), PorterDuff.Mode.SrcAtop);
						hasColor = true;
					}
				}
			}

			// Default look: groups get the group colors from resources, and every other type,
			// including a null entity for a cleared cell, loses any filter and gets the normal
			// text color.
			if (!hasImage && !hasColor)
			{
				if (entity?.Type == "ItemGroup")
				{
					btnItem.Background.SetColorFilter(ComponentHelper.GetColorFromResource(Context, Resource.Color.group_button_color), PorterDuff.Mode.SrcAtop);
					btnItem.SetTextColor(ComponentHelper.GetColorFromResource(Context, Resource.Color.group_button_text_color));
				}
				else
				{
					btnItem.Background.ClearColorFilter();
					btnItem.SetTextColor(ComponentHelper.GetColorFromResource(Context, Resource.Color.button_text));
				}
			}

			return hasColor;
		}

		/// <summary>
		/// Sets the button text.
		/// </summary>
		/// <param name="btnItem">Button item.</param>
		/// <param name="entity">Button entity.</param>
		/// <param name="hasImage">If set to <c>true</c> has image.</param>
		/// <param name="hasColor">If set to <c>true</c> has color.</param>
		/// <returns></returns>
		bool SetButtonText(Button btnItem, Entity entity, bool hasImage, bool hasColor)
        {
			// When an image is shown and labels with icons are off, the text is left untouched and
			// the result is still true. Only the Item branch can return false.
			if (!hasImage || LayoutConfiguration.Addin.ShowLabelWithItemIcon)
			{
				if(entity.Type == "ItemGroup" || entity.Type == "ItemOperatorReport" || entity.Type == "ItemManagerReport")
				{
					btnItem.Text = entity.Name;
				}
				else if(entity.Type == "PrintDuplicate")
				{
					btnItem.Text = Translator.GetString("Print duplicate");
				}
				else if(entity.Type == "ItemSearch")
				{
					btnItem.Text = Translator.GetString("Search for items");
				}
				else if (entity.Type == "Note")
				{
					SetNoteButtonText(btnItem);
				}
				else if (entity.Type == "Payment")
				{
					// Payment buttons take their label from the payment type's current name, or
					// empty when the type isn't in the cache.
					var payType = PaymentType.Cache.GetById(entity.EntityId);
					btnItem.Text = payType?.Name ?? string.Empty;
				}
				else
				{
					var item = EntityCache.GetItem(entity.EntityId);

					if (item == null)
					{
						return false;
					}

					SetItemButtonText(entity, btnItem, item);
				}

				// Text over an image or color gets the ButtonWithImage style.
				if (hasImage || hasColor)
					btnItem.SetTextAppearance(Resource.Style.ButtonWithImage);
			}

			return true;
		}

		/// <summary>
		/// Writes the item name, with an optional second line showing availability and price. The
		/// same call also enables or disables the button by stock.
		/// </summary>
		void SetItemButtonText(Entity entity, Button btnItem, Item item)
		{
            var itemName = item.Name;

			string price = null;
			var config = LayoutConfiguration.Addin;
			// Price is the item's price for this operation type and price group, with VAT. It is
			// formatted as an input price when the group is WholesaleWithVat.
			if (config.ShowPricesInTouchScreenItems)
			{
                var operationItem = item.GetForOperationType(operationType);
                price = Currency.ToString(operationItem.GetPriceWithVAT(operationItem.GetPriceGroupPrice(priceGroup), PriceType.Actual), priceGroup == PriceGroup.WholesaleWithVat ? PriceType.Input : PriceType.Actual);
			}

			string quantity = null;

			var operation = (Activities.OperationBase)Activity;
			// Stock is shown only when the option is on, the item is manual-production-only, a
			// location is known (above 0) and the operation's sign is negative.
			if (config.DisableItemButtonsWithNoAvailabilityAndDisabledAutoProduction && item.IsManualProductionOnly && (locationId > 0) && operation.GetOperationSign() < 0)
			{
				var operationDetails = operation.GetOperationDetails();

                var avail = Item.GetAvailability(item.Id, locationId);

                if (operationDetails != null && operationDetails.Count > 0)
                {
                    // Quantities already changed in this operation are subtracted. For example,
                    // stock 10 with a line whose Quantity is 3 and OriginalQuantity is 1 shows 10
                    // - 2 = 8.
                    avail -= operationDetails.Where(d => d.ItemId == item.Id).Sum(d => d.Quantity - d.OriginalQuantity);
                }

				quantity = Quantity.Round(avail).ToString();

				// ClearColorFilter also removes an entity tint, so image and color are applied
				// again after re-enabling.
				if (avail > 0)
				{
					btnItem.Background.ClearColorFilter();
					btnItem.Enabled = true;
					var hasImage = SetButtonImage(btnItem, entity);

					SetButtonColor(btnItem, entity, hasImage);
				}
				else
				{
					// Zero or negative stock greys the button with a multiply filter and disables
					// it.
					btnItem.Background.SetColorFilter(Android.Graphics.Color.Gray, PorterDuff.Mode.Multiply);
                    btnItem.Enabled = false;
				}
			}

			// With both parts the second line reads like "8 pcs x 2.50", using the item's unit and
			// the formatted price.
			if (quantity != null && price != null)
			{
				itemName += $"{System.Environment.NewLine}{quantity} {item.MUnit} x {price}";
			}
			else if (quantity != null)
			{
				itemName += $"{System.Environment.NewLine}{quantity} {item.MUnit}";
			}
			else if (price != null)
			{
				itemName += $"{System.Environment.NewLine}{price}";
			}

			btnItem.Text = itemName;
		}

		/// <summary>
		/// Sets the bottom compound drawable by entity type. When no entity is passed it finds one
		/// by the button's Tag, and an untagged button falls to the last branch.
		/// </summary>
		private void SetButtonIcon(Button button, Entity entity = null)
		{
			if(entity == null && button.Tag != null)
			{
				var entityId = (long)button.Tag;
				entity = Entity.Get(true).FirstOrDefault(e => e.Id == entityId);
			}

			if (entity?.Type == "ItemGroup")
			{
				Drawable img = ContextCompat.GetDrawable(Context, Resource.Drawable.photos);
				img.SetColorFilter(ComponentHelper.GetColorFromResource(Context, Resource.Color.group_button_text_color), PorterDuff.Mode.SrcAtop);
				button.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, img);
			}
			else if(entity?.Type == "ItemSearch")
			{
				Drawable img = ContextCompat.GetDrawable(Context, Resource.Drawable.touchscreen_search);
				img.SetColorFilter(ComponentHelper.GetColorFromResource(Context, Resource.Color.button_text), PorterDuff.Mode.SrcAtop);
				button.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, img);
			}
            else if (entity?.Type == "Payment")
            {
                // Payment buttons show an enabled or disabled drawable and follow
                // paymentButtonsAvailable. RefreshPaymentButtons calls this again when that
                // changes.
                Drawable img = ContextCompat.GetDrawable(Context, paymentButtonsAvailable ? Resource.Drawable.edit_enabled_background : Resource.Drawable.edit_disabled_background);
                img.SetColorFilter(ComponentHelper.GetColorFromResource(Context, Resource.Color.button_text), PorterDuff.Mode.SrcAtop);
                button.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, img);
                button.Enabled = paymentButtonsAvailable;
            }
			else
			{
				// Clears every compound drawable, which also removes an icon left by an earlier
				// type in this cell.
				button.SetCompoundDrawablesWithIntrinsicBounds(0, 0, 0, 0);
			}
		}

		#region Items Button Events

		/// <summary>
		/// Offers the create actions for an empty cell. Without the touch-screen edit permission
		/// the long press does nothing.
		/// </summary>
		private void EmptyItemButton_LongClick(object sender, View.LongClickEventArgs e)
		{
			if (!BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenEditUI"))
				return;

			// Entries pair a drawable id with a label. The drawable id is the dispatch key below,
			// so items that share a drawable are told apart by label.
			var items = new List<KeyValuePair<int, string>>();

			if (BusinessDomain.RestrictionTree.HasAccess("mnuEditGoods"))
			{
				items.Add(new KeyValuePair<int, string>(Resource.Drawable.AddItemAction, Translator.GetString("Add item")));
			}

			var operatorEndOfDayLabel = Translator.GetString("Add operator end of day report");
			items.Add(new KeyValuePair<int, string>(Resource.Drawable.AddEndOfDay, operatorEndOfDayLabel));

			var managerEndOfDayLabel = Translator.GetString("Add manager end of day report");
			items.Add(new KeyValuePair<int, string>(Resource.Drawable.AddEndOfDay, managerEndOfDayLabel));

			items.Add(new KeyValuePair<int, string>(Resource.Drawable.CreateGroupAction, Translator.GetString("Create group")));

			items.Add(new KeyValuePair<int, string>(Resource.Drawable.SearchItemsAction, Translator.GetString("Search for items")));

			var printDuplicateLabel = Translator.GetString("Add print duplicate button");
			items.Add(new KeyValuePair<int, string>(Resource.Drawable.AddItemAction, printDuplicateLabel));

			items.Add(new KeyValuePair<int, string>(Resource.Drawable.ChangeGridSizeAction, Translator.GetString("Change grid size")));

			var noteLabel = Translator.GetString("Add note button");
			items.Add(new KeyValuePair<int, string>(Resource.Drawable.AddEndOfDay, noteLabel));

			if (BusinessDomain.RestrictionTree.HasAccess("mnuEditPaysPayments"))
			{
				items.Add(new KeyValuePair<int, string>(Resource.Drawable.change_pay, Translator.GetString("Add payment button")));
			}

			new AlertDialog.Builder(Activity)
				.SetAdapter(new BasicActionsAdapter(Activity, items.ToArray()), delegate(object o, DialogClickEventArgs args)
				{
					// args.Which indexes the same list given to the adapter, so any
					// permission-dependent entry shifts the later indexes consistently.
					var action = items[args.Which];
					var button = (Button)sender;
					switch (action.Key)
					{
						case Resource.Drawable.AddItemAction:
							// AddItemAction is shared by "Add item" and the print-duplicate entry,
							// so the label decides. Adding an item records the cell first because
							// the result returns later through OnActivityResult.
							if (action.Value == printDuplicateLabel)
							{
								AddPrintDuplicateButton(button);
							}
							else
							{
								SetSelectedPosition((View)sender);

								var intent = new Intent(Activity, typeof(Activities.ChooseEditItems));
								intent.PutExtra("priceGroup", (int)priceGroup);
								StartActivityForResult(intent, (int)RequestCodes.AddingItem);
							}
							break;
						case Resource.Drawable.CreateGroupAction:
							CreateGroup(button);
							break;
						case Resource.Drawable.SearchItemsAction:
							CreateItemsSearch(button);
							break;
						// AddEndOfDay is shared by both report entries and the note entry.
						case Resource.Drawable.AddEndOfDay:
							if (action.Value == operatorEndOfDayLabel)
							{
								AddEndOfDayReportButton(button, "ItemOperatorReport");
							}
							else if(action.Value == managerEndOfDayLabel)
							{
								AddEndOfDayReportButton(button, "ItemManagerReport");
							}
							else if (action.Value == noteLabel)
							{
								CreateNoteButton(button);
							}
							break;
						case Resource.Drawable.ChangeGridSizeAction:
							ResizeGrid();
							break;
						case Resource.Drawable.change_pay:
							CreatePayment(button);
							break;
					}
				})
				.Show();
		}

		/// <summary>
		/// The report entity is committed and drawn only when its dialog is confirmed. Cancelling
		/// leaves the cell empty.
		/// </summary>
		void AddEndOfDayReportButton(Button button, string type)
		{
			SetSelectedPosition(button);

			var ent = new Entity
			{
				Type = type,
				Name = type == "ItemOperatorReport" ? Translator.GetString("Operator End Of Day Report") : Translator.GetString("Manager End Of Day Report"),
				X = selectedPosition.X,
				Y = selectedPosition.Y,
				ParentEntityId = parentItemId
			};

			EditNewEndOfDayReport(ent, () =>
			{
				ent.CommitChanges();
				// The clicked button is found again by the recorded cell and converted through
				// AddItemButton.
				AddItemButton(ent);
			});
		}

		/// <summary>
		/// Committed at once with no dialog, then drawn through AddItemButton at the recorded cell.
		/// </summary>
		private void AddPrintDuplicateButton(Button button)
		{
			SetSelectedPosition(button);
			var ent = new Entity
			{
				Type = "PrintDuplicate",
				Name = "PrintDuplicate",
                X = selectedPosition.X,
				Y = selectedPosition.Y,
				ParentEntityId = parentItemId
			};
			ent.CommitChanges();
			AddItemButton(ent);
		}

		/// <summary>
		/// Asks for a group name and turns the clicked cell into a group button. The group's own
		/// page is created on its first tap.
		/// </summary>
		private void CreateGroup(Button button)
		{
			SetSelectedPosition(button);
			var input = new EditText(Activity);

			input.LayoutParameters = new LinearLayout.LayoutParams(
				ViewGroup.LayoutParams.MatchParent,
				ViewGroup.LayoutParams.WrapContent)
			{
				LeftMargin = ComponentHelper.ToPixels(this, 5),
				RightMargin = ComponentHelper.ToPixels(this, 5),
				TopMargin = ComponentHelper.ToPixels(this, 5),
				BottomMargin = ComponentHelper.ToPixels(this, 5)
			};

			var dialogLayout = new LinearLayout(Activity) { Orientation = Orientation.Vertical };
			dialogLayout.AddView(input);

			new AlertDialog.Builder(Activity)
				.SetTitle(Translator.GetString("Create Group"))
				.SetView(dialogLayout)
				.SetPositiveButton(Translator.GetString("OK"), delegate(object s, DialogClickEventArgs a)
				{
					// A name that is empty or blank after emoji filtering cancels silently.
					var value = Str.FilterEmojis(input.Text);
					if (string.IsNullOrWhiteSpace(value))
					{
						return;
					}

					// First save entity to get Id
					var ent = new Entity
					{
						Type = "ItemGroup",
						Name = value,
						X = selectedPosition.X,
						Y = selectedPosition.Y,
						ParentEntityId = parentItemId
					};
					ent.CommitChanges();

					button.Text = value;

					button.Tag = ent.Id;
					// This path doesn't go through AddItemButton, so the handlers are swapped here
					// the same way.
					button.LongClick -= EmptyItemButton_LongClick;
					button.Click += ItemButton_Click;
					button.LongClick += ItemButton_LongClick;
					SetButtonColor(button, ent, false);
					SetButtonIcon(button, ent);
				})
				.SetNegativeButton(Translator.GetString("Cancel"), delegate (object s, DialogClickEventArgs a) { })
				.Show();
		}

		/// <summary>
		/// Creates a search button at once and converts the cell by hand. The tap later opens the
		/// multi-select chooser.
		/// </summary>
		private void CreateItemsSearch(Button button)
		{
			SetSelectedPosition(button);
			// First save entity to get Id
			var ent = new Entity
			{
				Type = "ItemSearch",
				Name = "ItemSearch",
				X = selectedPosition.X,
				Y = selectedPosition.Y,
				ParentEntityId = parentItemId
			};
			ent.CommitChanges();

			button.Text = Translator.GetString("Search for items");
			button.Tag = ent.Id;
			button.LongClick -= EmptyItemButton_LongClick;
			button.Click += ItemButton_Click;
			button.LongClick += ItemButton_LongClick;
			SetButtonIcon(button, ent);
		}

		/// <summary>
		/// The note itself lives on the operation, not on the entity. The entity only marks the
		/// cell.
		/// </summary>
		void CreateNoteButton(Button button)
		{
			SetSelectedPosition(button);

			var entity = new Entity
			{
				Type = "Note",
				X = selectedPosition.X,
				Y = selectedPosition.Y,
				ParentEntityId = parentItemId
			};
			entity.CommitChanges();

			SetNoteButtonText(button);
			button.Tag = entity.Id;
			button.LongClick -= EmptyItemButton_LongClick;
			button.Click += ItemButton_Click;
			button.LongClick += ItemButton_LongClick;
			SetButtonIcon(button, entity);
		}

		/// <summary>
		/// Label is "Note", plus a second line with the current operation note when it isn't blank.
		/// </summary>
		void SetNoteButtonText(Button btnItem)
		{
			var noteText = Translator.GetString("Note");

			var activity = (LanviTia.Activities.OperationBase)Activity;
			var operationNote = activity.GetOperationNote();

			if (!string.IsNullOrWhiteSpace(operationNote))
			{
				noteText += $"{System.Environment.NewLine}{operationNote}";
			}

			btnItem.Text = noteText;
		}

		/// <summary>
		/// Edits the operation's note through the hosting activity and refreshes this button's
		/// label on OK.
		/// </summary>
		void EditNote(Button button)
		{
			var activity = (Activities.OperationBase)Activity;
			var input = new EditText(Activity)
			{
				Text = activity.GetOperationNote()
			};

			input.LayoutParameters = new LinearLayout.LayoutParams(
				ViewGroup.LayoutParams.MatchParent,
				ViewGroup.LayoutParams.WrapContent)
			{
				LeftMargin = ComponentHelper.ToPixels(this, 5),
				RightMargin = ComponentHelper.ToPixels(this, 5),
				TopMargin = ComponentHelper.ToPixels(this, 5),
				BottomMargin = ComponentHelper.ToPixels(this, 5)
			};

			var dialogLayout = new LinearLayout(Activity) { Orientation = Orientation.Vertical };
			dialogLayout.AddView(input);

			new AlertDialog.Builder(Activity)
				.SetTitle(Translator.GetString("Edit Note"))
				.SetView(dialogLayout)
				.SetPositiveButton(Translator.GetString("OK"), delegate (object s, DialogClickEventArgs a)
				{
					// Activity is read again inside the handler instead of reusing the earlier
					// reference.
					activity = (Activities.OperationBase)Activity;
					activity.SetOperationNote(Str.FilterEmojis(input.Text));
					SetNoteButtonText(button);
				})
				.SetNegativeButton(Translator.GetString("Cancel"), delegate (object s, DialogClickEventArgs a) { })
				.Show();
		}

		/// <summary>
		/// Lets the user pick a payment type for the clicked cell. The entity stores the type id in
		/// EntityId and its name in Name.
		/// </summary>
		private void CreatePayment(Button button)
		{
			SetSelectedPosition(button);

			var input = new Spinner(Activity);

			input.LayoutParameters = new LinearLayout.LayoutParams(
				ViewGroup.LayoutParams.MatchParent,
				ViewGroup.LayoutParams.WrapContent)
			{
				LeftMargin = ComponentHelper.ToPixels(this, 5),
				RightMargin = ComponentHelper.ToPixels(this, 5),
				TopMargin = ComponentHelper.ToPixels(this, 5),
				BottomMargin = ComponentHelper.ToPixels(this, 5)
			};

			var paymentTypes = PaymentType.GetAll().Select(p => new KeyValuePair<long, string>(p.Id, p.Name)).ToArray();
			ComponentHelper.Load(input, Activity, paymentTypes, "Key", "Value");

			var dialogLayout = new LinearLayout(Activity) { Orientation = Orientation.Vertical };
			dialogLayout.AddView(input);

			new AlertDialog.Builder(Activity)
				.SetTitle(Translator.GetString("Payment"))
				.SetView(dialogLayout)
				.SetPositiveButton(Translator.GetString("OK"), delegate (object s, DialogClickEventArgs a)
				{
					// The spinner was loaded from paymentTypes, so its selected position indexes
					// that array.
					var selPaymentPair = paymentTypes[input.SelectedItemPosition];
                    
					// First save entity to get Id
					var ent = new Entity
					{
						Type = "Payment",
						Name = selPaymentPair.Value,
						X = selectedPosition.X,
						Y = selectedPosition.Y,
						ParentEntityId = parentItemId,
                        EntityId = selPaymentPair.Key

					};
					ent.CommitChanges();

					button.Text = selPaymentPair.Value;
					button.Tag = ent.Id;
					button.LongClick -= EmptyItemButton_LongClick;
					button.Click += ItemButton_Click;
					button.LongClick += ItemButton_LongClick;
					SetButtonIcon(button, ent);
				})
				.SetNegativeButton(Translator.GetString("Cancel"), delegate (object s, DialogClickEventArgs a) { })
				.Show();
		}

		/// <summary>
		/// Changes only the payment type id and the label. The stored Name stays as it was, and
		/// SetButtonText reads the name from PaymentType.Cache on reload.
		/// </summary>
		private void EditPayment(Button button, Entity entity)
		{
			var input = new Spinner(Activity);

			input.LayoutParameters = new LinearLayout.LayoutParams(
				ViewGroup.LayoutParams.MatchParent,
				ViewGroup.LayoutParams.WrapContent)
			{
				LeftMargin = ComponentHelper.ToPixels(this, 5),
				RightMargin = ComponentHelper.ToPixels(this, 5),
				TopMargin = ComponentHelper.ToPixels(this, 5),
				BottomMargin = ComponentHelper.ToPixels(this, 5)
			};

			var paymentTypes = PaymentType.GetAll().Select(p => new KeyValuePair<long, string>(p.Id, p.Name)).ToArray();
			// The extra argument is the current type id, passed so the spinner opens on it.
			ComponentHelper.Load(input, Activity, paymentTypes, "Key", "Value", entity.EntityId);

			var dialogLayout = new LinearLayout(Activity) { Orientation = Orientation.Vertical };
			dialogLayout.AddView(input);

			new AlertDialog.Builder(Activity)
				.SetTitle(Translator.GetString("Edit Payment"))
				.SetView(dialogLayout)
				.SetPositiveButton(Translator.GetString("OK"), delegate (object s, DialogClickEventArgs a)
				{
					var selPaymentPair = paymentTypes[input.SelectedItemPosition];
					entity.EntityId = selPaymentPair.Key;
                    entity.CommitChanges();
                    button.Text = selPaymentPair.Value;
				})
				.SetNegativeButton(Translator.GetString("Cancel"), delegate (object s, DialogClickEventArgs a) { })
				.Show();
		}

		/// <summary>
		/// Dispatches a tap by entity type, with lookup and work done in the background.
		/// itemButtonClicked blocks further taps until the branch clears it.
		/// </summary>
		private void ItemButton_Click(object sender, EventArgs e)
		{
			if (itemButtonClicked)
			{
				return;
			}

			itemButtonClicked = true;

			var button = (Button)sender;

			var entityId = (long)button.Tag;

			ApplicationDomain.InvokeBackgroundAction(() =>
			{
				// The entity may have been removed since the button was drawn. In that case the
				// flag is cleared and nothing happens.
				var entity = Entity.Get(true).FirstOrDefault(ent => ent.Id == entityId);

				if (entity == null)
				{
					itemButtonClicked = false;
					return;
				}

				var activity = (Activities.OperationBase)Activity;
				switch (entity.Type)
				{
					// Opens the group as a new page with the group entity's Id as parent, appended
					// to the pager and made current. This runs on the UI thread because it touches
					// views.
					case "ItemGroup":
						((Android.App.Activity)activity).RunOnUiThread(() =>
						{
							var pager = activity.ViewPager;
							var adapter = (OperationPagerAdapter)pager.Adapter;
							var pgLayout = new ItemsLayout(entity.Id, priceGroup, operationType, locationId);
							adapter.AppendFragment(pgLayout);
							pager.CurrentItem = adapter.Count - 1;

							itemButtonClicked = false;
						});
						break;
					case "PrintDuplicate":
						var printer = BusinessDomain.DeviceManager.CashReceiptPrinterDriver;
						// The duplicate is printed only when the receipt printer driver lists that
						// command.
						if (printer != null && printer.SupportedCommands.Contains(DeviceCommands.PrintDuplicate))
						{
							BusinessDomain.DeviceManager.TryReceiptPrinterCommand(obj => printer.PrintDuplicate(), false);
						}
						itemButtonClicked = false;
						break;
					case "ItemOperatorReport":
					case "ItemManagerReport":
						activity.RunEndOfDayReport(entity);
						itemButtonClicked = false;
						break;
					// The flag stays set here and is cleared in OnActivityResult when the chooser
					// returns.
					case "ItemSearch":
						{
							var intent = new Intent(Activity, typeof(Activities.ChooseEditItems));
							intent.PutExtra("showAvailability", true);
							intent.PutExtra("priceGroup", (int)priceGroup);
							intent.PutExtra("multiSelect", true);
							// Discounts are offered only outside basket sales, when percent
							// discounts are allowed and order corrections are enabled.
							intent.PutExtra("showDiscount", activity.GetOperationType() != OperationType.BasketSales && BusinessDomain.AppConfiguration.AllowPercentDiscounts && LayoutConfiguration.AllowNewOrderCorrections);
							StartActivityForResult(intent, (int)RequestCodes.SearchingItem);
						}
						break;
                    case "Note":
						((Android.App.Activity)activity).RunOnUiThread(() =>
						{
							EditNote(button);
							itemButtonClicked = false;

						});

                    break;
                    case "Payment":
                        ((Android.App.Activity)activity).RunOnUiThread(() =>
                        {
                            // The payment button passes its payment type id to the activity's
                            // finish handler.
                            activity.OnMenuFinishSelected(entity.EntityId);
                            itemButtonClicked = false;

                        });
                        break;
					// Quantity and discount are passed as 0 for a plain item tap.
					case "Item":
						activity.AddItemToOperation(entity.EntityId, 0, 0);
						itemButtonClicked = false;
						break;
				}
			}, null, 500, false);
		}

		/// <summary>
		/// Offers edit, remove and resize for a filled cell, gated by the touch-screen edit
		/// permission.
		/// </summary>
		private void ItemButton_LongClick(object sender, View.LongClickEventArgs e)
		{
			if (!BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenEditUI"))
				return;

			var button = (Button)sender;
			var entityId = (long)button.Tag;
			var entity = Entity.Get(true).FirstOrDefault(ent => ent.Id == entityId);
			if (entity == null)
			{
				return;
			}

			var items = new List<KeyValuePair<int, string>>();

			// Edit appears only for item-like types with the goods edit permission, or for
			// payments with the payments permission. Remove and resize are always offered.
			if ((entity.Type.IsIn("Item", "ItemGroup", "ItemOperatorReport", "ItemManagerReport") && BusinessDomain.RestrictionTree.HasAccess("mnuEditGoodsbtnEdit")) || 
                        (entity.Type == "Payment" && BusinessDomain.RestrictionTree.HasAccess("mnuEditPaysPayments")))
			{
				items.Add(new KeyValuePair<int, string>(Resource.Drawable.ic_menu_edit, Translator.GetString("Edit")));
			}

			items.Add(new KeyValuePair<int, string>(Resource.Drawable.RemoveItemAction, Translator.GetString("Remove")));
			items.Add(new KeyValuePair<int, string>(Resource.Drawable.ChangeGridSizeAction, Translator.GetString("Change grid size")));

			// Types with no stored name, such as plain items, fall back to the cached item's name
			// for the title.
			var entityName = entity.Name;
            if (string.IsNullOrWhiteSpace(entityName))
            {
                var item = EntityCache.GetItem(entity.EntityId);
                if (item != null)
                {
                    entityName = item.Name;
                }
            }

			new AlertDialog.Builder(Activity)
				.SetTitle(entityName)
				.SetAdapter(new BasicActionsAdapter(Activity, items.ToArray()), delegate(object o, DialogClickEventArgs args)
				{
					var action = items[args.Which];
					switch (action.Key)
					{
						case Resource.Drawable.ic_menu_edit:
							EditItem(entity, button);
							break;
						case Resource.Drawable.RemoveItemAction:
							RemoveItem(entity, button);
							break;
						case Resource.Drawable.ChangeGridSizeAction:
							ResizeGrid();
							break;
					}
				}).Show();
		}

		/// <summary>
		/// Each editable type has its own editor. Other types have none, and the menu doesn't offer
		/// Edit for them.
		/// </summary>
		private void EditItem(Entity entity, Button button)
		{
			if(entity.Type == "ItemGroup")
			{
				var input = new EditText(Activity)
				{
					Text = entity.Name
				};

				input.LayoutParameters = new LinearLayout.LayoutParams(
					ViewGroup.LayoutParams.MatchParent,
					ViewGroup.LayoutParams.WrapContent)
				{
					LeftMargin = ComponentHelper.ToPixels(this, 5),
					RightMargin = ComponentHelper.ToPixels(this, 5),
					TopMargin = ComponentHelper.ToPixels(this, 5),
					BottomMargin = ComponentHelper.ToPixels(this, 5)
				};

				var dialogLayout = new LinearLayout(Activity) { Orientation = Orientation.Vertical };
				dialogLayout.AddView(input);

				new AlertDialog.Builder(Activity)
				.SetTitle(Translator.GetString("Edit Group"))
				.SetView(dialogLayout)
				.SetPositiveButton(Translator.GetString("OK"), delegate (object s, DialogClickEventArgs a)
				{
					// Unlike group creation, a blank name is accepted here.
					var txt = Str.FilterEmojis(input.Text);
					entity.Name = txt;
					entity.CommitChanges();
					button.Text = txt;
				})
				.SetNegativeButton(Translator.GetString("Cancel"), delegate (object s, DialogClickEventArgs a) { })
				.Show();
			}
			else if(entity.Type == "Item")
			{
				// The editor's result comes back under EditingItem, which redraws the button.
				var intent = new Intent(Activity, typeof(Activities.EditNewItem));
				intent.PutExtra("itemId", entity.EntityId);
				StartActivityForResult(intent, (int)RequestCodes.EditingItem);
			}
			else if(entity.Type == "ItemOperatorReport" || entity.Type == "ItemManagerReport")
			{
				// The report dialog writes name and report ids into the entity, then this commits
				// and updates the label.
				EditNewEndOfDayReport(entity, () =>
				{
					entity.CommitChanges();
					button.Text = entity.Name;
				});
			}
			else if(entity.Type == "Payment")
			{
				EditPayment(button, entity);
			}
		}

		/// <summary>
		/// Deletes the entity and turns the button back into an empty cell in place, without a
		/// reload.
		/// </summary>
		private void RemoveItem(Entity entity, Button button)
		{
			if(entity.Type == "ItemGroup")
			{
				// A group that still holds Item or ItemGroup children is kept and a toast is
				// shown. Other child types don't block removal.
				var notEmpty = Entity.Get(true).Any(e => e.ParentEntityId == entity.Id && (e.Type == "Item" || e.Type == "ItemGroup"));

				if(notEmpty)
				{
					ComponentHelper.LongToast(Activity, string.Format(Translator.GetString("Group {0} is not empty!"), entity.Name));
					return;
				}

				// The group's own grid-size entity is deleted along with it.
				var gridEntity = Entity.Get(true).FirstOrDefault(e => e.ParentEntityId == entity.Id && e.Type == "ItemsGrid");
				if (gridEntity != null)
				{
					Entity.Delete(gridEntity.Id);
				}
			}

			Entity.Delete(entity.Id);
			itemButtons.Remove(entity);
			button.Tag = null;
			button.Text = string.Empty; 
			button.Click -= ItemButton_Click;
			button.LongClick -= ItemButton_LongClick;
			// Handlers are swapped back so the cell offers the create menu again.
			button.LongClick += EmptyItemButton_LongClick;
			SetButtonImage(button);
			SetButtonColor(button, null, false);
			SetButtonIcon(button);
		}

		/// <summary>
		/// Shows width and height sliders limited so the grid can't shrink below any placed button,
		/// then saves and reloads.
		/// </summary>
		private void ResizeGrid()
		{
			var itemGrid = Entity.Get(true).FirstOrDefault(e => e.ParentEntityId == parentItemId && e.Type == "ItemsGrid");

			// Finds the largest X and Y in use, and the increments turn them into the smallest
			// size that still fits. With no entities both minimums become 1.
			int minWidth = 0, minHeight = 0;

			foreach (var entity in Entity.GetAllItemGridEntities(parentItemId, false))
			{
				var x = entity.X ?? 0;
				if (x > minWidth)
					minWidth = x;

				var y = entity.Y ?? 0;
				if (y > minHeight)
					minHeight = y;
			}

			minWidth++;
			minHeight++;

			var view = Activity.LayoutInflater.Inflate(Resource.Layout.touchscreen_layout_config_btnGridSettings, null);

			view.FindViewById<TextView>(Resource.Id.lblWidth).Text = Translator.GetString("Width");
			var lblWidthValue = view.FindViewById<TextView>(Resource.Id.lblWidthValue);
			lblWidthValue.Text = itemGrid.Width.Value.ToString(CultureInfo.InvariantCulture);

			// Width runs from minWidth up to 20. The slider's 0–100 progress maps linearly onto
			// that range, and the slider is disabled when there is no room.
			var widthRange = 20 - minWidth;
			var seekBarWidth = view.FindViewById<SeekBar>(Resource.Id.sbWidth);
			if (widthRange > 0)
			{
				// For example, minWidth 4 gives widthRange 16. A width of 8 starts the slider at
				// (8-4)*100/16 = 25, and progress 50 maps back to 4+50*16/100 = 12.
				seekBarWidth.Progress = (itemGrid.Width.Value - minWidth) * 100 / widthRange;
				seekBarWidth.ProgressChanged += (Object sender1, SeekBar.ProgressChangedEventArgs eventArgs) =>
				{
					itemGrid.Width = minWidth + eventArgs.Progress * widthRange / 100;
					lblWidthValue.Text = itemGrid.Width.Value.ToString(CultureInfo.InvariantCulture);
				};
			}
			else
			{
				seekBarWidth.Enabled = false;
			}

			view.FindViewById<TextView>(Resource.Id.lblHeight).Text = Translator.GetString("Height");
			var lblHeightValue = view.FindViewById<TextView>(Resource.Id.lblHeightValue);
			lblHeightValue.Text = itemGrid.Height.Value.ToString(CultureInfo.InvariantCulture);
								  
			// Height uses the same mapping with 15 as the upper bound.
			var heightRange = 15 - minHeight;
			var seekBarHeight = view.FindViewById<SeekBar>(Resource.Id.sbHeight);
			if (heightRange > 0)
			{
				seekBarHeight.Progress = (itemGrid.Height.Value - minHeight) * 100 / heightRange;
				seekBarHeight.ProgressChanged += (Object sender1, SeekBar.ProgressChangedEventArgs eventArgs) =>
				{
					itemGrid.Height = minHeight + eventArgs.Progress * heightRange / 100;
					lblHeightValue.Text = itemGrid.Height.Value.ToString(CultureInfo.InvariantCulture);
				};
			}
			else
			{
				seekBarHeight.Enabled = false;
			}

			new AlertDialog.Builder(Activity)
			 .SetView(view)
			.SetPositiveButton(Translator.GetString("Save"), delegate(object obj, DialogClickEventArgs args1)
			{
				// Slider moves change itemGrid in memory only. Save commits them and rebuilds the
				// grid.
				itemGrid.CommitChanges();
				LoadItems();
			}).Show();
		}

		#endregion

		/// <summary>
		/// Sets the selected position.
		/// </summary>
		/// <param name="button">Button.</param>
		void SetSelectedPosition(View button)
		{
			var row = (TableRow)button.Parent;

			// The entity-creating helpers call this before building an entity, since they read
			// selectedPosition for X and Y.
			selectedPosition = new Point(
				((ViewGroup)row).IndexOfChild(button),
				((ViewGroup)row.Parent).IndexOfChild(row)
			);
		}


		/// <summary>
		/// Edits the new end of day report.
		/// </summary>
		/// <param name="entity">Report entity.</param>
		/// <param name="onConfirm">On confirm.</param>
		void EditNewEndOfDayReport(Entity entity, Action onConfirm)
		{
			// Builds a scrollable dialog with a name field and one check box per report action,
			// then hands confirmation to onConfirm.
			var dialogLayout = new LinearLayout(Activity) { Orientation = Orientation.Vertical };

			var txtReportName = new EditText(Activity) { Text = entity.Name, Hint = Translator.GetString("Report name") };
			dialogLayout.AddView(txtReportName);

			var layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ComponentHelper.ToPixels(Activity, 1));
			var margin = ComponentHelper.ToPixels(Activity, 5);
			layoutParams.SetMargins(margin, margin, margin, margin);
			var divider = Activity.LayoutInflater.Inflate(Resource.Layout.divider_line, null);
			divider.LayoutParameters = layoutParams;
			dialogLayout.AddView(divider);

			int[] defOperator = new[] { 2, 6 };
			int[] defManager = new[] { 2, 6, 5 };

			// Saved ReportIds win. Otherwise operator reports start with the tags for "Print sales
			// by payment type" and "End shift" checked, and manager reports also get "Print fiscal
			// Z report".
			int[] selEntries;
			if (entity.ReportIds != null)
			{
				selEntries = entity.ReportIds;
			}
			else
			{	
                if (entity.Type == "ItemOperatorReport")
				{
					selEntries = defOperator;
				}
                else
				if (entity.Type == "ItemManagerReport")
				{
					selEntries = defManager;
				}
				else
				{
					selEntries = new int[] { };
				}
			}

			// Each box's Tag is the report id stored in ReportIds, and the list keeps display
			// order.
			var checkBoxes = new List<CheckBox>();
			CheckBox cb;

			// OPER_ITEM_SHIFT_CASH = 1,
			cb = new CheckBox(Activity) { Text = Translator.GetString("Print all sales"), Tag = 1 };
			cb.Checked = selEntries.Contains((int)cb.Tag);
			dialogLayout.AddView(cb);
			checkBoxes.Add(cb);

			// OPER_ITEM_SHIFT_CASH_BY_PAYTYPE = 2,
			cb = new CheckBox(Activity) { Text = Translator.GetString("Print sales by payment type"), Tag = 2 };
			cb.Checked = selEntries.Contains((int)cb.Tag);
			dialogLayout.AddView(cb);
			checkBoxes.Add(cb);

			// OPER_USER_OPERATOR_CASH_BY_PAYTYPE = 11
			if(entity.Type == "ItemManagerReport")
			{
				// Shown only for manager reports.
				cb = new CheckBox(Activity) { Text = Translator.GetString("Print sales by operator and payment type"), Tag = 11 };
				cb.Checked = selEntries.Contains((int)cb.Tag);
				dialogLayout.AddView(cb);
				checkBoxes.Add(cb);
			}

			// OPER_ITEM_SHIFT_CASH_BY_LOCATION = 3,
			cb = new CheckBox(Activity) { Text = Translator.GetString("Print sales by location"), Tag = 3 };
			cb.Checked = selEntries.Contains((int)cb.Tag);
			dialogLayout.AddView(cb);
			checkBoxes.Add(cb);

			// OPER_ITEM_SHIFT_CASH_BY_ITEM = 12,
			cb = new CheckBox(Activity) { Text = Translator.GetString("Print sales by item"), Tag = 12 };
			cb.Checked = selEntries.Contains((int)cb.Tag);
			dialogLayout.AddView(cb);
			checkBoxes.Add(cb);

            // OPER_ITEM_SHIFT_CASH_BY_GROUP = 8
            cb = new CheckBox(Activity) { Text = Translator.GetString("Print sales by item group"), Tag = 8 };
            cb.Checked = selEntries.Contains((int)cb.Tag);
            dialogLayout.AddView(cb);
            checkBoxes.Add(cb);

			// OPER_ITEM_SHIFT_CASH_BY_MAIN_GROUP = 10
			cb = new CheckBox(Activity) { Text = Translator.GetString("Print sales by main item group"), Tag = 10 };
			cb.Checked = selEntries.Contains((int)cb.Tag);
			dialogLayout.AddView(cb);
			checkBoxes.Add(cb);

			cb = new CheckBox(Activity) { Text = Translator.GetString("Print corrections"), Tag = 7 };
			cb.Checked = selEntries.Contains((int)cb.Tag);
			dialogLayout.AddView(cb);
			checkBoxes.Add(cb);

			// OPER_ITEM_TOTAL_DISCOUNTS
			cb = new CheckBox(Activity) { Text = Translator.GetString("Print discounts"), Tag = 9 };
			cb.Checked = selEntries.Contains((int)cb.Tag);
			dialogLayout.AddView(cb);
			checkBoxes.Add(cb);

			cb = new CheckBox(Activity) { Text = Translator.GetString("End shift"), Tag = 6 };
			cb.Checked = selEntries.Contains((int)cb.Tag);
			dialogLayout.AddView(cb);
			checkBoxes.Add(cb);

			// OPER_ITEM_PRINT_X_REPORT = 4,
			cb = new CheckBox(Activity) { Text = Translator.GetString("Print fiscal X report"), Tag = 4 };
			cb.Checked = selEntries.Contains((int)cb.Tag);
			dialogLayout.AddView(cb);
			checkBoxes.Add(cb);

			// OPER_ITEM_PRINT_Z_REPORT = 5,
			if(entity.Type == "ItemManagerReport")
			{
				cb = new CheckBox(Activity) { Text = Translator.GetString("Print fiscal Z report"), Tag = 5 };
				cb.Checked = selEntries.Contains((int)cb.Tag);
				dialogLayout.AddView(cb);
				checkBoxes.Add(cb);
			}

			// Extra actions are shown in their Order, skipping ones that are unavailable or not
			// allowed for this report type.
			foreach (var customAction in LanviTia.TouchScreen.EndOfDayReport.CustomActions.OrderBy(r => r.Order))
			{
				if (!customAction.Available)
					continue;

				if (entity.Type == "ItemOperatorReport" && !customAction.AvailableForOperatorReport)
					continue;

				if (entity.Type == "ItemManagerReport" && !customAction.AvailableForManagerReport)
					continue;

				cb = new CheckBox(Activity) { Text = customAction.ActionLabel, Tag = customAction.Type };
				cb.Checked = selEntries.Contains((int)cb.Tag);
				dialogLayout.AddView(cb);
				checkBoxes.Add(cb);
			}

			var scrollView = new ScrollView(Activity);
			scrollView.LayoutParameters = new ViewGroup.LayoutParams(
				ViewGroup.LayoutParams.MatchParent,
				ViewGroup.LayoutParams.MatchParent);
			scrollView.AddView(dialogLayout);

			new AlertDialog.Builder(Activity)
			.SetTitle(entity.Type == "ItemManagerReport" ? Translator.GetString("Manager End Of Day Report") : Translator.GetString("Operator End Of Day Report"))
			.SetView(scrollView)
			.SetPositiveButton(Translator.GetString("OK"), delegate (object o, DialogClickEventArgs args)
			{
				// Only OK writes back the name and the checked tags, in display order. onConfirm
				// then commits and draws.
				entity.Name = Str.FilterEmojis(txtReportName.Text);
				entity.ReportIds = checkBoxes.Where(c => c.Checked).Select(c => (int)c.Tag).ToArray();
				onConfirm();
			})
			.SetNegativeButton(Translator.GetString("Cancel"), delegate (object o, DialogClickEventArgs args)
			{
			}).Show();
		}

        /// <summary>
        /// Does nothing when the value is unchanged. Otherwise only the payment buttons in
        /// itemButtons are restyled.
        /// </summary>
        public void RefreshPaymentButtons(bool available)
        {
            if (paymentButtonsAvailable == available)
                return;

            paymentButtonsAvailable = available;

            foreach(var btn in itemButtons)
            {
                if(btn.Key.Type == "Payment")
                {
                    SetButtonIcon(btn.Value, btn.Key);
                }
            }
        }

        /// <summary>
        /// Redraws the text of manual-production-only item buttons after the operation changes,
        /// since their shown stock subtracts the operation's lines.
        /// </summary>
        public void OnOperationPropertyChanged()
        {
            foreach(var kv in itemButtons)
            {
                var entity = kv.Key;
                if(entity.Type != "Item")
                {
                    continue;
                }

                // Buttons showing only an image have no text to update.
                if(entity.Icon != null && !LayoutConfiguration.Addin.ShowLabelWithItemIcon)
                {
                    continue;
                }

                var item = Item.Cache.GetById(entity.EntityId);
                if (item?.IsManualProductionOnly != true)
                {
                    continue;
                }

                // The text update runs through RunOnUiThread because it changes view state.
                Activity.RunOnUiThread(() => SetItemButtonText(entity, kv.Value, item));
            }
        }
    }
}
