/*
 * Shows the locations and location groups under one parent as freely placed buttons on a
 * RelativeLayout, and lets the user pick, enter, add, edit, remove or convert them.
 * OnActivityCreated loads the child entities of the parent id from the activity intent in a
 * background action. It then either auto-selects a lone allowed entry, or builds one button per
 * entity, arranges them and refreshes their colors. Adding is a mode toggled from the options
 * menu: a touch records the spot, a click opens the chooser, and OnActivityResult creates the
 * entity centered on that spot. Selection and group entry are forwarded to the hosting activity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;

using LanviTia.Activities;
using LanviTia.Adapters;

using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Data;
using Warehouse.TouchScreen;

namespace LanviTia.Fragments
{
	internal class LocationsLayout: BaseFragment
	{
		/// <summary>
		/// Default button size in dp. It is used when an entity has no stored Width or Height, and
		/// as the size of newly added entities; GetLocationButton converts it to pixels.
		/// </summary>
		private const int LOCATION_DEF_WIDTH = 100;
		private const int LOCATION_DEF_HEIGHT = 60;

		/// <summary>
		/// Request codes that tell OnActivityResult whether the result came from the chooser opened
		/// for adding or from the editor opened from the long-press menu.
		/// </summary>
		private const int REQUEST_CODE_ADD_LOCATION = 1;
		private const int REQUEST_CODE_EDIT_LOCATION = 2;

		/// <summary>
		/// Touch position in layout pixels, recorded only while in Adding mode; OnActivityResult
		/// converts it to dp to center the new entity.
		/// </summary>
		private Point clickedAt;
		/// <summary>
		/// One button per shown entity, kept in the same order as the layout's children; each
		/// button's Tag holds the EntityId as a boxed long, which the click handlers and
		/// RefreshButtonIcons unbox.
		/// </summary>
		private readonly List<TextView> locations = new List<TextView>();
		/// <summary>
		/// Starts in Selling; the Add menu item toggles Adding, in which clicks on the empty layout
		/// open the location chooser, while button clicks select in either state.
		/// </summary>
		private LocationsState locationsState = LocationsState.Selling;

		[AndroidView, System.Reflection.Obfuscation(Feature = "renaming")]
		private RelativeLayout relativeLayoutLocations;

		public LocationsLayout()
		{
			// Arguments is created up front so OnCreate can store AutoChooseLocation in it;
			// fragment arguments survive recreation, which is how the flag comes back.
			this.Arguments = new Bundle();
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			this.HasOptionsMenu = true;

			// On first creation the value set by the caller is saved; on recreation the property
			// starts at its default, so it is read back from the saved arguments.
			if (savedInstanceState == null)
				this.Arguments.PutBoolean("autoChooseLocation", this.AutoChooseLocation);
			else
				this.AutoChooseLocation = this.Arguments.GetBoolean("autoChooseLocation", false);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// attachToRoot is false because the fragment manager attaches the returned view
			// itself.
			View view = inflater.Inflate(Resource.Layout.locations, container, false);

			ComponentHelper.LinkWidgets(view, this);

			return view;
		}

		public override void OnActivityCreated(Bundle savedInstanceState)
		{
			base.OnActivityCreated(savedInstanceState);

			ApplicationDomain.InvokeBackgroundAction(() =>
			{
				long? parentId = null;
				// A missing or non-positive extra means the top level, e.g. -1 leaves parentId
				// null and matches entities whose ParentEntityId is null.
				long locationGroupId = this.Activity.Intent.GetLongExtra("parentLocationId", -1L);

				if (locationGroupId > 0L)
					parentId = locationGroupId;

				// Only Location and LocationGroup entities become buttons; other types under the
				// same parent, such as a LocationsGrid, are excluded.
				Entity[] allEntities = Entity.Get().Where(e => e.ParentEntityId == parentId && (e.Type == "Location" || e.Type == "LocationGroup"))
					.OrderBy(e => e.Order).ToArray();

				// остался только 1 вариант, выбираем его автоматически
				if (LayoutConfiguration.Addin.AutoChooseSingleLocations && allEntities.Length == 1 && this.AutoChooseLocation)
				{
					// Auto-choice also needs the host setting and the AutoChooseLocation flag; if
					// the lone entry is not allowed, the normal button list is built instead.
					Entity location = allEntities[0];

					if (ChooseEditLocations.IsLocationAllowed((BaseActivity)this.Activity, OperationType.Undefined, location.EntityId))
					{
						if (location.Type == "LocationGroup")
							this.EnterLocationGroup(location.EntityId, autoChooseLocations: true);
						else
						{
							this.SelectLocation(location.EntityId);
						}
						// Returning here leaves the layout empty and never subscribes the layout
						// handlers.
						return;
					}
				}

				// Loads all shown ids into the location cache in one call before GetLocationButton
				// looks them up one at a time.
				Location.Cache.EnsureByIds(allEntities.Select(e => e.EntityId).ToArray());

				this.Activity.RunOnUiThread(() =>
				{
					this.locations.Clear();
					// Entities whose location cannot be found, or built while the fragment is
					// detached, yield null and are dropped, so the list can be shorter than
					// allEntities.
					this.locations.AddRange(allEntities.Select(this.GetLocationButton).Where(view => view != null));

					this.ArrangeLocations();
					this.relativeLayoutLocations.Touch += layout_Touch;
					this.relativeLayoutLocations.Click += layout_Click;

					this.RefreshButtonIcons();
				});
			}, waitBeforeMessage: 500);
		}

		/// <summary>
		/// Touch fires before Click for the same tap, so clickedAt already holds the tap position
		/// when layout_Click starts the chooser.
		/// </summary>
		private void layout_Touch(object sender, View.TouchEventArgs e)
		{
			if (this.locationsState == LocationsState.Adding)
			{
				this.clickedAt = new Point((int)e.Event.GetX(), (int)e.Event.GetY());
			}

			// Leaving the event unhandled lets the layout go on to raise its Click.
			e.Handled = false;
		}

		private void layout_Click(object sender, EventArgs e)
		{
			if (this.locationsState != LocationsState.Adding)
				return;

			var intent = new Intent(this.Activity, typeof(ChooseEditLocations));
			intent.PutExtra("showAllLocations", true);
			this.StartActivityForResult(intent, REQUEST_CODE_ADD_LOCATION);
		}

		public override void OnResume()
		{
			base.OnResume();

			// On the first resume the list may still be empty and the call returns at once; later
			// resumes recompute the order highlights.
			this.RefreshButtonIcons();
		}

		private void RefreshButtonIcons()
		{
			if (this.locations.Count == 0)
				return;

			ApplicationDomain.InvokeBackgroundAction(() =>
			{
				List<long> locationsWithOrders;
				// Only the two restaurant cash operation types look up locations with open orders;
				// for any other operation the empty list makes each button fall back to group or
				// plain styling.
				var operationType = (OperationType)this.Activity.Intent.GetIntExtra("operationType", (int)OperationType.Undefined);

				if (operationType == OperationType.RestaurantCashOperation || operationType==OperationType.RestaurantCashOperationByWaiters)
				{
					// When operators may be managed, null asks for orders of all operators;
					// otherwise only the logged-in user's orders count.
					long? operatorId = LayoutConfiguration.AllowOperatorsManage ? (long?)null : BusinessDomain.LoggedInUser.Id;
					locationsWithOrders = Location.GetAllLocationsWithRestaurantOrders(operatorId);
				}
				else
					locationsWithOrders = new List<long>();

				this.Activity.RunOnUiThread(() =>
				{
					foreach (TextView location in this.locations)
					{
						long? locationId = (long)location.Tag;
						bool hasOrders = locationsWithOrders.Contains(locationId.Value);
						location.SetTag(Resource.Id.tagKeyRestaurantOrders, hasOrders);
						this.SetButtonIconAndText(location, hasOrders);
					}
				});
			}, waitBeforeMessage: 500);
		}

		/// <summary>
		/// Open orders take precedence over group styling, so a group with orders shows the order
		/// colors and arrow; a plain location has its tint, text color and icons reset.
		/// </summary>
		private void SetButtonIconAndText(TextView location, bool hasOrders)
		{
			FragmentActivity activity = this.Activity;

			// Returns when the fragment is detached, since the color and drawable lookups need the
			// activity as context.
			if (activity == null)
				return;

			if (hasOrders)
			{
				// SrcAtop tints the existing background shape while keeping its transparent areas.
				location.Background.SetColorFilter(ComponentHelper.GetColorFromResource(activity, Resource.Color.restaurant_location_with_restaurant_orders_background), PorterDuff.Mode.SrcAtop);
				location.SetTextColor(ComponentHelper.GetColorFromResource(activity, Resource.Color.restaurant_location_with_restaurant_orders_foreground));

				Drawable drawable = ContextCompat.GetDrawable(activity, Resource.Drawable.arrow_right);
				drawable.SetColorFilter(ComponentHelper.GetColorFromResource(activity, Resource.Color.restaurant_location_with_restaurant_orders_foreground), PorterDuff.Mode.SrcAtop);
				// The icon goes in the bottom compound slot, below the name.
				location.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, drawable);
			}
			else if ((bool)location.GetTag(Resource.Id.tagKeyIsLocationGroup))
			{
				location.Background.SetColorFilter(ComponentHelper.GetColorFromResource(activity, Resource.Color.restaurant_location_group_background), PorterDuff.Mode.SrcAtop);
				location.SetTextColor(ComponentHelper.GetColorFromResource(activity, Resource.Color.restaurant_location_group_foreground));

				Drawable drawable = ContextCompat.GetDrawable(activity, Resource.Drawable.ic_location_group);
				drawable.SetColorFilter(ComponentHelper.GetColorFromResource(activity, Resource.Color.restaurant_location_group_foreground), PorterDuff.Mode.SrcAtop);
				location.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, drawable);
			}
			else
			{
				location.Background.ClearColorFilter();
				location.SetTextColor(ComponentHelper.GetColorFromResource(this.Context, Resource.Color.foreground));
				location.SetCompoundDrawablesWithIntrinsicBounds(0, 0, 0, 0);
			}
		}

		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
			inflater.Inflate(Resource.Menu.edit_locations_menu, menu);

			// Without the edit UI right the Add item is hidden, so Adding mode cannot be entered.
			if (BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenEditUI"))
				ComponentHelper.SetTitle(menu.FindItem(Resource.Id.menuAdd), Translator.GetString("Add"));
			else
				menu.FindItem(Resource.Id.menuAdd).SetVisible(false);

			base.OnCreateOptionsMenu(menu, inflater);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId)
			{
				case Resource.Id.menuAdd:
					// Each tap flips the mode and announces the new state with a toast.
					if (this.locationsState == LocationsState.Adding)
					{
						this.locationsState = LocationsState.Selling;
						ComponentHelper.LongToast(this.Activity, Translator.GetString("Adding of locations turned off"));
					}
					else
					{
						this.locationsState = LocationsState.Adding;
						ComponentHelper.LongToast(this.Activity, Translator.GetString("Select a spot for the new location"));
					}
					return true;
				default:
					return base.OnOptionsItemSelected(item);
			}
		}

		public bool AutoChooseLocation { get; set; }

		public override void OnActivityResult(int requestCode, int resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			// Cancelled results leave the layout unchanged.
			if (resultCode != (int)Result.Ok)
				return;

			switch (requestCode)
			{
				case REQUEST_CODE_ADD_LOCATION:
					long locationId = data.GetLongExtra("locationId", 1L);

					// The lookup ignores ParentEntityId, so a location that already has an entity
					// at any level is refused.
					Entity entity = Entity.Get().FirstOrDefault(e => e.EntityId == locationId && (e.Type == "Location" || e.Type == "LocationGroup"));

					if (entity != null)
					{
						ComponentHelper.LongToast(this.Activity, Translator.GetString("This location is already added"));
						return;
					}

					Location location = Location.Cache.GetById(locationId);

					entity = new Entity { Type = "Location", EntityId = location.Id, Name = location.Name, Width = LOCATION_DEF_WIDTH, Height = LOCATION_DEF_HEIGHT };
					// Centers the default box on the tap: a tap that converts to 150,100 dp gives
					// X = 150 - 100/2 = 100 and Y = 100 - 60/2 = 70.
					entity.X = ComponentHelper.ToDips(this, clickedAt.X) - entity.Width / 2;
					entity.Y = ComponentHelper.ToDips(this, clickedAt.Y) - entity.Height / 2;

					// Same parent rule as loading: the new entity goes under the current group, or
					// stays top level when the extra is missing or non-positive.
					long parentLocationId = this.Activity.Intent.GetLongExtra("parentLocationId", -1);

					if (parentLocationId > 0)
						entity.ParentEntityId = parentLocationId;

					entity.CommitChanges();

					// The new button is appended and the whole layout rebuilt; it is not re-sorted
					// by Order.
					this.locations.Add(this.GetLocationButton(entity));

					this.ArrangeLocations();
					break;
				case REQUEST_CODE_EDIT_LOCATION:
					locationId = data.GetLongExtra("locationId", 1L);
					entity = Entity.Get().FirstOrDefault(e => e.EntityId == locationId && (e.Type == "Location" || e.Type == "LocationGroup"));

					if (entity == null)
						return;

					location = Location.Cache.GetById(locationId);
					// Finds the shown button by the EntityId in its Tag and updates only its
					// caption; position and styling stay as they were.
					var view = this.locations.First(t => (long)t.Tag == entity.EntityId);
					view.Text = location.Name;
					break;
			}
		}

		/// <summary>
		/// Builds a button from the stored geometry in dp converted to pixels; a missing X or Y
		/// leaves a zero margin, and a missing size uses the defaults. Returns null when the
		/// location is unknown or the fragment is detached.
		/// </summary>
		private TextView GetLocationButton(EntityBase<Entity> entity)
		{
			Location location = EntityCache.GetLocation(entity.EntityId);

			if (location == null)
				return null;

			FragmentActivity activity = this.Activity;

			if (activity == null)
				return null;

			var lp = new RelativeLayout.LayoutParams(LOCATION_DEF_WIDTH, LOCATION_DEF_HEIGHT);

			if (entity.X.HasValue)
				lp.LeftMargin = entity.X.Value;

			if (entity.Y.HasValue)
				lp.TopMargin = entity.Y.Value;

			if (entity.Width.HasValue)
				lp.Width = entity.Width.Value;

			if (entity.Height.HasValue)
				lp.Height = entity.Height.Value;

			lp.LeftMargin = ComponentHelper.ToPixels(activity, lp.LeftMargin);
			lp.TopMargin = ComponentHelper.ToPixels(activity, lp.TopMargin);
			lp.Width = ComponentHelper.ToPixels(activity, lp.Width);
			lp.Height = ComponentHelper.ToPixels(activity, lp.Height);

			var button = new Button(this.Activity) { LayoutParameters = lp, Text = location.Name, Tag = entity.EntityId };
			// Both tags start false; RefreshButtonIcons and the Make Group action update them, and
			// SetButtonIconAndText reads the group tag.
			button.SetTag(Resource.Id.tagKeyRestaurantOrders, false);
			button.SetTag(Resource.Id.tagKeyIsLocationGroup, entity.Type == "LocationGroup");
			button.Click += this.location_Click;
			button.LongClick += button_LongClick;
			return button;
		}

		private void ArrangeLocations()
		{
			// Removing and re-adding every view keeps the layout's children in the same order as
			// the list.
			this.relativeLayoutLocations.RemoveAllViews();

			foreach (TextView location in this.locations)
				this.relativeLayoutLocations.AddView(location);
		}

		private void location_Click(object sender, EventArgs e)
		{
			var view = (TextView)sender;

			long locationId = (long)view.Tag;

			ApplicationDomain.InvokeBackgroundAction(() =>
			{
				// Whether the entry is a group is read from the stored entity, not the button tag;
				// a missing entity is treated as a plain location and selected.
				Entity entity = Entity.Get().FirstOrDefault(ent => ent.EntityId == locationId && (ent.Type == "Location" || ent.Type == "LocationGroup"));

				if (entity != null && entity.Type == "LocationGroup")
				{
					this.EnterLocationGroup(entity.EntityId, autoChooseLocations: false);
				}
				else
				{
					this.SelectLocation(locationId);
				}
			}, waitBeforeMessage: 500);
		}

		private void button_LongClick(object sender, View.LongClickEventArgs e)
		{
			if (!BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenEditUI"))
				return;

			var view = (TextView)sender;
			long locationId = (long)view.Tag;

			ApplicationDomain.InvokeBackgroundAction(() =>
			{
				Entity entity = Entity.Get().FirstOrDefault(ent => ent.EntityId == locationId && (ent.Type == "Location" || ent.Type == "LocationGroup"));

				if (entity == null)
					return;

				var items = new List<KeyValuePair<int, string>>();

				if (BusinessDomain.RestrictionTree.HasAccess("mnuEditObjectsbtnEdit"))
					items.Add(new KeyValuePair<int, string>(Resource.Id.menuEdit, Translator.GetString("Edit")));
				
				items.Add(new KeyValuePair<int, string>(Resource.Id.menuRemove, Translator.GetString("Remove")));

				if (entity.Type == "Location") // только локации можно преобразовать в группу
					items.Add(new KeyValuePair<int, string>(Resource.Id.menuMakeGroup, Translator.GetString("Make Group")));

				if (items.Count == 0)
					return;

				// Falls back to the location's own name when the entity has no name.
				string title = entity.Name;

				if (string.IsNullOrWhiteSpace(title))
				{
					Location location = EntityCache.GetLocation(entity.EntityId);

					if (location != null)
						title = location.Name;
				}

				// The menu is shown while this background action is still running, so its progress
				// dialog is hidden first.
				ApplicationDomain.HideBackgroundActionDialog();
				this.Activity.RunOnUiThread(() =>
				{
					new AlertDialog.Builder(this.Activity).SetTitle(title).SetAdapter(new BasicActionsAdapter(this.Activity, items.ToArray()), (o, args) =>
					{
						ApplicationDomain.InvokeBackgroundAction(() =>
						{
							// args.Which indexes items in the order they were added, so it maps
							// straight back to the menu id.
							int menuItemId = items[args.Which].Key;

							switch (menuItemId)
							{
								case Resource.Id.menuEdit:
									var intent = new Intent(this.Activity, typeof(EditNewLocation));
									intent.PutExtra("locationId", locationId);
									this.StartActivityForResult(intent, REQUEST_CODE_EDIT_LOCATION);
									break;
								case Resource.Id.menuRemove:
									// A group can be removed only when it has no Location or
									// LocationGroup children, and any entry only when it has no
									// unfinished restaurant orders.
									if (entity.Type == "LocationGroup")
									{
										bool isNotEmpty = Entity.Get().Any(ent => ent.ParentEntityId == entity.EntityId && (ent.Type == "Location" || ent.Type == "LocationGroup"));

										if (isNotEmpty)
										{
											ComponentHelper.LongToast(this.Activity, string.Format(Translator.GetString("{0} is not empty!", "Location group"), entity.Name));
											return;
										}
									}

									if (Location.HasRestaurantOrders(entity.EntityId))
									{
										ComponentHelper.LongToast(this.Activity, string.Format(Translator.GetString("{0} has unfinished orders!", "Location"), entity.Name));
										return;
									}

									// A LocationsGrid child of the entry is deleted together with
									// it.
									Entity locationsGrid = Entity.Get().FirstOrDefault(ent => ent.ParentEntityId == entity.EntityId && ent.Type == "LocationsGrid");

									if (locationsGrid != null)
										Entity.Delete(locationsGrid.Id);

									Entity.Delete(entity.Id);
									this.Activity.RunOnUiThread(() =>
									{
										// Both the list and the layout drop the button, keeping
										// them in step without a full ArrangeLocations.
										this.locations.Remove(view);
										this.relativeLayoutLocations.RemoveView(view);
									});
									break;
								case Resource.Id.menuMakeGroup:
									if (Location.HasRestaurantOrders(entity.EntityId))
									{
										ComponentHelper.LongToast(this.Activity, string.Format(Translator.GetString("{0} has unfinished orders!", "Location"), entity.Name));
										return;
									}

									// Conversion only changes the stored type; the button is
									// restyled in place with group colors, and its group tag is
									// set so later refreshes keep that styling.
									entity.Type = "LocationGroup";
									entity.CommitChanges();
									this.Activity.RunOnUiThread(() =>
									{
										view.SetTag(Resource.Id.tagKeyIsLocationGroup, true);
										view.Background.SetColorFilter(ComponentHelper.GetColorFromResource(this.Context, Resource.Color.restaurant_location_group_background), PorterDuff.Mode.SrcAtop);
										view.SetTextColor(ComponentHelper.GetColorFromResource(this.Context, Resource.Color.restaurant_location_group_foreground));

										Drawable d = ContextCompat.GetDrawable(this.Context, Resource.Drawable.ic_location_group);
										d.SetColorFilter(ComponentHelper.GetColorFromResource(this.Context, Resource.Color.restaurant_location_group_foreground), PorterDuff.Mode.SrcAtop);
										view.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, d);
									});
									break;
							}
						}, waitBeforeMessage: 500);
					}).Show();
				});
			}, waitBeforeMessage: 500);
		}

		private void SelectLocation(long locationId)
		{
			// Both forwarding helpers do nothing unless the host is ChooseEditLocations.
			var activity = this.Activity as ChooseEditLocations;

			if (activity == null)
				return;

			activity.SelectLocation(locationId);
		}

		private void EnterLocationGroup(long locationId, bool autoChooseLocations)
		{
			var activity = this.Activity as ChooseEditLocations;

			if (activity == null)
				return;

			activity.EnterLocationGroup(locationId, autoChooseLocations);
		}
	}
}
