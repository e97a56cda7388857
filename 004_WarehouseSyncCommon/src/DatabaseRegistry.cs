namespace Warehouse.Sync.Common
{
	using Business.Operations;
	using Data;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// Fixed catalogue of the database schema: the tables mirrored with the server (TrackedTables)
	/// and the local bookkeeping tables (SystemTables), each with its key column, reserved rows,
	/// date/binary columns and links to other tables.
	/// </summary>
	public static class DatabaseRegistry
	{
		private static readonly DatabaseDescriptor _trackedTables;
		private static readonly DatabaseDescriptor _systemTables;
		private static Dictionary<string, string> _locationReferencingTables;


		/// <summary>
		/// A single TableDescriptor variable is reused for the tables that need several properties
		/// set, so each one must be added before the variable is reassigned.
		/// </summary>
		static DatabaseRegistry()
		{
			var tables = new DatabaseDescriptor();

			var table = new TableDescriptor("operation_type", "id");
			// operation_type uses its own id generation and keeps row "0" reserved.
			table.IsMandatory = true;
			table.CustomIdGeneration = true;
			table.ReservedId = "0";
			table.DateFields = new[] { "last_changed" };
			tables.Add(table);

			tables.Add(new TableDescriptor("department_group", "id"){IsMandatory = true, ReservedId = "0"});
			tables.Add(new TableDescriptor("person", "id", new[]
				{
					new ForeignIdDescriptor("department_group", "group_id")
				}){IsMandatory = true});
			tables.Add(new TableDescriptor("department", "id"){IsMandatory = true, ReservedId = "0"});
			tables.Add(new TableDescriptor("department_history", "id"));
			tables.Add(new TableDescriptor("supplier", "id", new[]
				{
					new ForeignIdDescriptor("department", "group_id")
				}){IsMandatory = true, ReservedId = "0"});
			tables.Add(new TableDescriptor("supplier_history", "id", new[]
				{
					new ForeignIdDescriptor("department_history", "change_id"),
					new ForeignIdDescriptor("supplier", "supplier_id")
				}));
			tables.Add(new TableDescriptor("transport", "id", new[]
				{
					new ForeignIdDescriptor("department_history", "change_id"),
					new ForeignIdDescriptor("department", "group_id")
				}));
			tables.Add(new TableDescriptor("transport_history", "id", new[]
				{
					new ForeignIdDescriptor("supplier", "supplier_id")
				}){IsMandatory = true});

			var datasheetTable = new TableDescriptor("datasheet", "id", new[]
			{
				new ForeignIdDescriptor("supplier", "supplier_id")
			});
			datasheetTable.IsMandatory = true;
			datasheetTable.ReservedId = "0";
			datasheetTable.DateFields = new[] { "last_changed" };
			tables.Add(datasheetTable);

			tables.Add(new TableDescriptor("datasheet_history", "id", new[]
				{
					new ForeignIdDescriptor("supplier", "supplier_id"),
					new ForeignIdDescriptor("person", "person_id")
				}){IsMandatory = true});

			var datasheetPhotoTable = new TableDescriptor("datasheet_photo", "id", new[]
			{
				new ForeignIdDescriptor("supplier", "supplier_id"),
				new ForeignIdDescriptor("person", "person_id")
			});
			datasheetPhotoTable.IsMandatory = true;
			datasheetPhotoTable.BlobFields = new[] { "data" };
			tables.Add(datasheetPhotoTable);

			var customerGroupTable = new TableDescriptor("customer_group", "id");
			customerGroupTable.ReservedId = "0";
			customerGroupTable.DateFields = new[] { "changed", "modified" };
			tables.Add(customerGroupTable);

			var settingsTable = new TableDescriptor("settings", "id");
			// Besides row "0", these named rows are reserved keys that carry state flags rather
			// than ordinary data.
			settingsTable.ReservedIds = new[] { "0", "create_completed", "update_completed", "sync_completed" };
			tables.Add(settingsTable);

			var actionLogTable = new TableDescriptor("action_log", "id");
			// Reserved keys in action_log: the completion markers shared with settings plus the
			// sync and reservation status rows.
			actionLogTable.ReservedIds = new[] { "0", "create_completed", "update_completed", "sync_completed", "sync_details", "pending_reservation", "last_reservation_time", "last_reservation_log", "last_reservation_error", "last_reservation" };
			tables.Add(actionLogTable);

			tables.Add(new TableDescriptor("data_cache", "id"){ReservedId = "0"});
			tables.Add(new TableDescriptor("data_entity_type", "id", new[]
				{
					new ForeignIdDescriptor("data_cache", "group_id")
				}){ReservedId = "0"});
			tables.Add(new TableDescriptor("data_entity_class", "id"){ReservedId = "0"});
			// group_id and parent_id both point at data_entity_class.
			tables.Add(new TableDescriptor("data_entity", "id", new[]
				{
					new ForeignIdDescriptor("data_entity_class", "group_id"),
					new ForeignIdDescriptor("data_entity_class", "parent_id"),
				}));
			tables.Add(new TableDescriptor("data_entity_master", "id"){ReservedId = "0"});
			tables.Add(new TableDescriptor("data_entity_master_history", "id"));

			// parent_id refers back to data_entity_history itself, so rows can form a parent
			// chain.
			table = new TableDescriptor("data_entity_history", "id", new[]
				{
					new ForeignIdDescriptor("supplier", "supplier_id"),
					new ForeignIdDescriptor("data_entity_master", "group_id"),
					new ForeignIdDescriptor("data_entity_history", "parent_id"),
				});
			table.ReservedId = "0";
			table.DateFields = new[] { "last_changed" };
			tables.Add(table);

			tables.Add(new TableDescriptor("data_cache_history", "id", new[]
				{
					new ForeignIdDescriptor("data_entity_master_history", "change_id"),
					new ForeignIdDescriptor("data_entity_history", "entity_id")
				}));
			tables.Add(new TableDescriptor("data_entity_field", "id", new[]
				{
					new ForeignIdDescriptor("data_entity_master_history", "change_id"),
					new ForeignIdDescriptor("data_entity_master", "group_id"),
				}));

			table = new TableDescriptor("data_entity_field_group", "id", new[]
				{
					new ForeignIdDescriptor("data_entity_history", "entity_id"),
				});
			table.DateFields = new[] { "timestamp" };
			tables.Add(table);

			// linked_items references location and settings_element, which are registered further
			// down; the list here does not require a target to be added before the tables that
			// point at it.
			tables.Add(new TableDescriptor("linked_items", "id", new[]
				{
					new ForeignIdDescriptor("location", "location_id"),
					new ForeignIdDescriptor("settings_element", "settings_element_id"),
					new ForeignIdDescriptor("customer_group", "customer_group_id")
				}));
			tables.Add(new TableDescriptor("customer", "id"){ReservedId = "0"});
			tables.Add(new TableDescriptor("customer_history", "id"));
			tables.Add(new TableDescriptor("location", "id", new[]
				{
					new ForeignIdDescriptor("customer", "group_id")
				}){ReservedId = "0"});
			tables.Add(new TableDescriptor("location_history", "id", new[]
				{
					new ForeignIdDescriptor("customer_history", "change_id"),
					new ForeignIdDescriptor("location", "location_id")
				}));
			tables.Add(new TableDescriptor("customer_contact", "id", new[]
				{
					new ForeignIdDescriptor("customer_history", "change_id"),
					new ForeignIdDescriptor("customer", "group_id")
				}));

			table = new TableDescriptor("data_entity_lookup", "id", new[]
				{
					new ForeignIdDescriptor("location", "location_id")
				});
			table.DateFields = new[] { "timestamp" };
			tables.Add(table);

			tables.Add(new TableDescriptor("settings_group", "id"){ReservedId = "0"});
			tables.Add(new TableDescriptor("settings_history", "id"));
			// parent_id refers back to settings_element, allowing a tree of elements.
			tables.Add(new TableDescriptor("settings_element", "id", new[]
				{
					new ForeignIdDescriptor("settings_group", "group_id"),
					new ForeignIdDescriptor("data_entity_class", "entity_class_id"),
					new ForeignIdDescriptor("settings_element", "parent_id")
				}){ReservedId = "0"});
			tables.Add(new TableDescriptor("settings_element_history", "id", new[]
				{
					new ForeignIdDescriptor("settings_history", "change_id"),
					new ForeignIdDescriptor("settings_element", "element_id")
				}));
			tables.Add(new TableDescriptor("settings_group_history", "id", new[]
				{
					new ForeignIdDescriptor("settings_history", "change_id"),
					new ForeignIdDescriptor("settings_group", "group_id")
				}));

			table = new TableDescriptor("settings_element_value", "id", new[]
				{
					new ForeignIdDescriptor("settings_element", "element_id")
				});
			table.DateFields = new[] { "timestamp" };
			tables.Add(table);

			tables.Add(new TableDescriptor("symbol_device_config", "id"){CustomIdGeneration = true});

			// linked_item_id refers back to item. stock_place is referenced here but is not
			// registered as a tracked table.
			table = new TableDescriptor("item", "id", new[]
				{
					new ForeignIdDescriptor("symbol_device_config", "config_id"),
					new ForeignIdDescriptor("stock_place", "stock_place_id"),
					new ForeignIdDescriptor("settings_element", "settings_element_id"),
					new ForeignIdDescriptor("data_entity_history", "entity_id"),
					new ForeignIdDescriptor("location", "location_id"),
					new ForeignIdDescriptor("location", "target_location_id"),
					new ForeignIdDescriptor("supplier", "target_supplier_id"),
					new ForeignIdDescriptor("data_entity_class", "class_id"),
					new ForeignIdDescriptor("printerdevice", "printer_id"),
					new ForeignIdDescriptor("customer_group", "customer_group_id"),
					new ForeignIdDescriptor("item", "linked_item_id"),
					new ForeignIdDescriptor("supplier", "supplier_id"),
					new ForeignIdDescriptor("person", "person_id")
				});
			table.DateFields = new[] { "created", "updated", "last_changed" };
			tables.Add(table);

			table = new TableDescriptor("item_in", "id", new[]
				{
					new ForeignIdDescriptor("stock_place", "stock_place_id"),
					new ForeignIdDescriptor("symbol_device_config", "config_id"),
					new ForeignIdDescriptor("item", "item_id")
				});
			table.DateFields = new[] { "timestamp", "updated" };
			tables.Add(table);

			table = new TableDescriptor("item_in_history", "id", new[]
				{
					new ForeignIdDescriptor("symbol_device_config", "config_id"),
					new ForeignIdDescriptor("stock_place", "stock_place_id"),
					new ForeignIdDescriptor("data_entity_history", "entity_id"),
					new ForeignIdDescriptor("location", "location_id"),
					new ForeignIdDescriptor("supplier", "supplier_id"),
					new ForeignIdDescriptor("settings", "settings_id")
				});
			table.DateFields = new[] { "created", "last_changed", "changed" };
			tables.Add(table);

			table = new TableDescriptor("datalogic_device_config", "id", new[]
				{
					new ForeignIdDescriptor("supplier", "supplier_id"),
					new ForeignIdDescriptor("location", "location_id"),
				});
			table.DateFields = new[] { "created", "last_changed" };
			tables.Add(table);

			table = new TableDescriptor("voucher", "id", new[]
				{
					new ForeignIdDescriptor("symbol_device_config", "source_config_id"),
					new ForeignIdDescriptor("symbol_device_config", "config_id"),
					new ForeignIdDescriptor("stock_place", "stock_place_id"),
					new ForeignIdDescriptor("data_entity_history", "entity_id")
				});
			table.DateFields = new[] { "planned_date", "start_date", "end_date" };
			tables.Add(table);

			table = new TableDescriptor("voucher_history", "id", new[]
				{
					new ForeignIdDescriptor("settings", "settings_key")
				});
			table.DateFields = new[] { "updated", "last_changed", "entry_date" };
			tables.Add(table);

			tables.Add(new TableDescriptor("stock", "id"));
			tables.Add(new TableDescriptor("unitech_device_config", "id"));

			table = new TableDescriptor("symbol_device_config_history", "id", new[]
				{
					new ForeignIdDescriptor("settings_element", "element_id"),
				});
			table.BlobFields = new[] { "data" };
			tables.Add(table);

			table = new TableDescriptor("identyx_device_config_history", "id", new[]
				{
					new ForeignIdDescriptor("location", "location_id"),
				});
			table.BlobFields = new[] { "data" };
			tables.Add(table);

			table = new TableDescriptor("unitech_device_config_history", "id", new[]
				{
					new ForeignIdDescriptor("data_entity_history", "entity_id"),
				});
			table.BlobFields = new[] { "data" };
			tables.Add(table);

			table = new TableDescriptor("datalogic_device_config_history", "id", new[]
				{
					new ForeignIdDescriptor("supplier", "supplier_id"),
				});
			table.BlobFields = new[] { "data" };
			tables.Add(table);

			tables.Add(new TableDescriptor("printerdevice", "id"){ReservedId = "0"});
			tables.Add(new TableDescriptor("printerdevice_history", "id", new[]
				{
					new ForeignIdDescriptor("printerdevice", "printer_id"),
					new ForeignIdDescriptor("supplier", "supplier_id"),
				}));

			// Each route stage (from, via, to) is linked as a pair: a stock_place column and a
			// symbol_device_config column.
			table = new TableDescriptor("symbol_device_config_field", "id", new[]
				{
					new ForeignIdDescriptor("stock_place", "from_place_id"),
					new ForeignIdDescriptor("symbol_device_config", "from_config_id"),
					new ForeignIdDescriptor("stock_place", "via_place_id"),
					new ForeignIdDescriptor("symbol_device_config", "via_config_id"),
					new ForeignIdDescriptor("stock_place", "to_place_id"),
					new ForeignIdDescriptor("symbol_device_config", "to_config_id"),
					new ForeignIdDescriptor("supplier", "supplier_id")
				});
			table.DateFields = new[] { "last_changed" };
			tables.Add(table);

			// The empty table name marks external_id as an id column that is not tied to any
			// tracked table.
			tables.Add(new TableDescriptor("symbol_device_config_field_section", "id", new[]
				{
					new ForeignIdDescriptor("stock_place", "stock_place_id"),
					new ForeignIdDescriptor("symbol_device_config", "config_id"),
					new ForeignIdDescriptor(string.Empty, "external_id"),
					new ForeignIdDescriptor("supplier", "supplier_id")
				}));
			tables.Add(new TableDescriptor("identyx_device_config", "id"));

			table = new TableDescriptor("symbol_device_config_field_section_history", "id", new[]
				{
					new ForeignIdDescriptor("supplier", "supplier_id")
				});
			table.DateFields = new[] { "last_changed" };
			tables.Add(table);

			// record_id is polymorphic: record_table names which table it points at, so each
			// ForeignIdDescriptor with TableField = "record_table" covers one possible target. The
			// first entry, with an empty table name, marks record_table itself as a linked column.
			tables.Add(new TableDescriptor("data_entity_field_history", "id", new[]
				{
					new ForeignIdDescriptor(string.Empty, "record_table"),
					new ForeignIdDescriptor("settings_element", "record_id"){TableField = "record_table"},
					new ForeignIdDescriptor("location", "record_id"){TableField = "record_table"},
					new ForeignIdDescriptor("data_entity_history", "record_id"){TableField = "record_table"},
					new ForeignIdDescriptor("datasheet", "record_id"){TableField = "record_table"}
				}));

			table = new TableDescriptor("unitech_device_softscan_history", "id", new[]
				{
					new ForeignIdDescriptor("settings_element", "element_id"),
					new ForeignIdDescriptor("symbol_device_config", "config_id"),
					new ForeignIdDescriptor("supplier", "supplier_id")
				});
			table.DateFields = new[] { "created", "last_changed" };
			tables.Add(table);
			// Everything added above forms TrackedTables; a fresh descriptor follows for the
			// system tables.
			_trackedTables = tables;

			tables = new DatabaseDescriptor();
			// application is keyed by "key" with an explicitly empty link list and its own id
			// generation.
			tables.Add(new TableDescriptor("application", "key", new ForeignIdDescriptor[0]){CustomIdGeneration = true});
			// schema_version and update_history are both keyed by the schema version column rather
			// than "id".
			tables.Add(new TableDescriptor("schema_version", "scheme_ver"));
			tables.Add(new TableDescriptor("update_history", "scheme_ver"));
			_systemTables = tables;
		}

        #region Properties
		/// <summary>
		/// Filled once in the static constructor. The descriptor object itself is returned, so
		/// callers share that single instance.
		/// </summary>
		public static DatabaseDescriptor TrackedTables => _trackedTables;

		public static DatabaseDescriptor SystemTables => _systemTables;

		/// <summary>
		/// key: table name
		/// value: name of the foreign key field referencing the location table
		/// </summary>
		public static Dictionary<string, string> LocationReferencingTables
		{
			get
			{
				// Built lazily on first access and cached; later changes to TrackedTables are not
				// reflected. The check and assignment are not synchronized, so concurrent first
				// calls may each build a map.
				if(_locationReferencingTables == null)
				{
					_locationReferencingTables = new Dictionary<string, string>();
					foreach (var table in TrackedTables)
					{
						// These tables hold a "location" foreign key but are deliberately left out
						// of the map; every other tracked table with one is added.
						if(table.Table == "linked_items" || table.Table == "datalogic_device_config"
							|| table.Table.IsIn(new[] { "data_entity_field_history", "location_history", "data_entity_lookup", "identyx_device_config_history" }))
							continue;
						// Only the first "location" link is taken, so for "item" (location_id and
						// target_location_id) the map stores "location_id", the earlier entry in
						// its list.
						var foreignId = table.ForeignIds.FirstOrDefault(f => f.Table == "location");
						// Dictionary.Add throws on a duplicate key, so each tracked table name is
						// expected to appear at most once in TrackedTables.
						if(foreignId != null)
							_locationReferencingTables.Add(table.Table, foreignId.LocalIdField);
					}
				}
				return _locationReferencingTables;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Tells whether parked (pending) work may be started for the operation at the given
		/// location.
		/// </summary>
		public static bool IsPendingCreationAvailable(OperationType oper, long locationId)
		{
			switch (oper)
			{
				case OperationType.ReceiveInWaitingFree:
				case OperationType.ReceiveOut:
				case OperationType.ReceiveInFree:
				case OperationType.ReceiveFree:
				case OperationType.Neutralize:
				case OperationType.PrepareTransportWithFilter:
				case OperationType.SupplierTransfer:
				case OperationType.CreateTransport:
				case OperationType.PrepareTransport:
				case OperationType.PrepareTransportWithFreeInput:
				case OperationType.Load:
				case OperationType.LoadOutside:
				case OperationType.Shipment:
				case OperationType.ShipmentOut:
				case OperationType.ItemState:
				case OperationType.TransportCheck:
				case OperationType.Dismantle:
				case OperationType.LoadUnload:
				case OperationType.LoadFree:
					// Creating parked work for these operations needs a positive location id (0 or
					// negative means none) and a registered pending handler.
					return locationId > 0 && Operation.GetPendingHandlers.ContainsKey(oper);
				// Feed is the one operation that may create parked work without a location; it
				// still needs a registered pending handler.
				case OperationType.Feed:
					return Operation.GetPendingHandlers.ContainsKey(oper);
			}
			// Any operation not listed never allows parked work to be created.
			return false;
		}

		/// <summary>
		/// Tells whether existing parked work of this operation may be reopened for editing. This
		/// is a fixed list that does not check for a pending handler, so it is not the same set as
		/// IsPendingCreationAvailable: for example Neutralize, ItemState, TransportCheck and Feed
		/// can be created there but are not listed here.
		/// </summary>
		public static bool IsPendingEditAvailable(OperationType oper)
		{
			switch (oper)
			{
				case OperationType.ReceiveInWaitingFree:
				case OperationType.ReceiveOut:
				case OperationType.ReceiveInFree:
				case OperationType.ReceiveFree:
				case OperationType.SupplierTransfer:
				case OperationType.CreateTransport:
				case OperationType.PrepareTransport:
				case OperationType.PrepareTransportWithFreeInput:
				case OperationType.Load:
				case OperationType.LoadOutside:
				case OperationType.Shipment:
				case OperationType.ShipmentOut:
				case OperationType.Dismantle:
				case OperationType.LoadUnload:
				case OperationType.LoadFree:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Operations whose data may be edited freely, independent of the parked-work lists above.
		/// </summary>
		public static bool IsUnrestrictedEditAvailable(OperationType oper)
		{
			switch (oper)
			{
				case OperationType.Items:
				case OperationType.PreassignReceipts:
				case OperationType.PreassignTransport:
				case OperationType.PreassignDirectOutTransport:
				case OperationType.PreassignReceiveIn:
				case OperationType.PreassignReceiveFree:
				case OperationType.ConfirmPreassignedReceipt:
					return true;
			}
			return false;
		}
		#endregion
	}
}
