/*
 * Describes the sync database in code: tracked tables, each with its id column, the columns that
 * point at other tables, and optional blob or date columns, plus a separate set of system tables.
 * Both sets are built once in the static constructor and exposed read-only.
 * LocationReferencingTables is derived from the tracked set on first read and then cached. Three
 * predicates decide, for each operation type, whether it may be created as pending, edited as
 * pending or edited without restriction; only the creation check looks at a location id and at the
 * pending handlers registered in Operation.
 */
namespace Warehouse.Sync.Common
{
	using Business.Operations;
	using Data;
	using System.Collections.Generic;
	using System.Linq;

	public static class DatabaseRegistry
	{
		/// <summary>
		/// Assigned once in the static constructor and never replaced, so every reader of
		/// TrackedTables sees the same descriptor instance.
		/// </summary>
		private static readonly DatabaseDescriptor _trackedTables;
		private static readonly DatabaseDescriptor _systemTables;
		/// <summary>
		/// Not readonly because it starts null and is filled on the first read of
		/// LocationReferencingTables.
		/// </summary>
		private static Dictionary<string, string> _locationReferencingTables;


		/// <summary>
		/// Runs once before the first use of the class and fills both descriptor sets; nothing adds
		/// tables afterwards.
		/// </summary>
		static DatabaseRegistry()
		{
			var tables = new DatabaseDescriptor();

			// Reused for tables that need BlobFields or DateFields set after construction and
			// before Add; tables without them are built inline in the Add call.
			TableDescriptor table;
			// The tables of this program's schema (001 DataProvider.Schema), named as the sync
			// adapter's switches name them. The mandatory ones, which a new replica needs before
			// it can be used, come first; each table's id is its auto-increment column.
			tables.Add(new TableDescriptor("configuration", "ConfigurationID", new[]
				{
					new ForeignIdDescriptor("users", "UserID"),
					new ForeignIdDescriptor("workstations", "ConfigurationWorkstationID")
				}){IsMandatory = true});
			tables.Add(new TableDescriptor("usersgroups", "UsersGroupId"){IsMandatory = true});
			tables.Add(new TableDescriptor("users", "UserId", new[]
				{
					new ForeignIdDescriptor("usersgroups", "GroupId")
				}){IsMandatory = true, ReservedId = "1"});
			tables.Add(new TableDescriptor("workstationsgroups", "WorkstationsGroupId"){IsMandatory = true});
			tables.Add(new TableDescriptor("workstations", "WorkstationId", new[]
				{
					new ForeignIdDescriptor("workstationsgroups", "WorkstationGroupId")
				}){IsMandatory = true});
			tables.Add(new TableDescriptor("objectsgroups", "LocationsGroupId"){IsMandatory = true});
			tables.Add(new TableDescriptor("objects", "ID", new[]
				{
					new ForeignIdDescriptor("objectsgroups", "GroupId")
				}){IsMandatory = true, ReservedId = "1"});
			tables.Add(new TableDescriptor("partnersgroups", "PartnersGroupId"){IsMandatory = true});
			tables.Add(new TableDescriptor("partners", "PartnerId", new[]
				{
					new ForeignIdDescriptor("partnersgroups", "GroupId")
				}){IsMandatory = true, ReservedId = "1"});
			tables.Add(new TableDescriptor("vatgroups", "VATGroupId"){IsMandatory = true, ReservedId = "1"});
			tables.Add(new TableDescriptor("paymenttypes", "PaymentTypeId"){IsMandatory = true, ReservedId = "1"});
			tables.Add(new TableDescriptor("paymentaccounts", "PaymentAccountId"){IsMandatory = true, ReservedId = "1"});
			// turnovertypes reserves eight ids, "1" through "8", through ReservedIds instead of
			// the single ReservedId used by the other tables.
			tables.Add(new TableDescriptor("turnovertypes", "TurnoverTypeId"){IsMandatory = true, ReservedIds = new[] { "1", "2", "3", "4", "5", "6", "7", "8" }});
			tables.Add(new TableDescriptor("currencies", "CurrencyId"){IsMandatory = true});
			tables.Add(new TableDescriptor("companyrecords", "CompanyId"){IsMandatory = true});

			tables.Add(new TableDescriptor("goodsgroups", "ItemsGroupId"));
			// goods lists itself as a target: ItemParentId points at another row of the same
			// table.
			tables.Add(new TableDescriptor("goods", "ItemId", new[]
				{
					new ForeignIdDescriptor("goodsgroups", "GroupId"),
					new ForeignIdDescriptor("vatgroups", "ItemVatGroupId"),
					new ForeignIdDescriptor("goods", "ItemParentId")
				}){ReservedId = "1"});
			tables.Add(new TableDescriptor("goodstags", "ItemsTagId"));
			tables.Add(new TableDescriptor("objectstags", "LocationsTag_Id"));
			tables.Add(new TableDescriptor("partnerstags", "Partners_Tags_Id"));
			tables.Add(new TableDescriptor("userstags", "UsersTagId"));
			// ParentId and TagId point at the table that TagKind names.
			tables.Add(new TableDescriptor("tagsconnections", "TagsConnectionId"));

			// Each image table points at its owner table and marks its data column as a blob.
			table = new TableDescriptor("usersimages", "user_image_id", new[]
				{
					new ForeignIdDescriptor("users", "user_id")
				});
			table.BlobFields = new[] { "user_image_data" };
			tables.Add(table);
			table = new TableDescriptor("goodsimages", "Id_ItemImage", new[]
				{
					new ForeignIdDescriptor("goods", "Id_ItemImage_Item")
				});
			table.BlobFields = new[] { "Id_ItemImage_Data" };
			tables.Add(table);
			table = new TableDescriptor("objectsimages", "LocationImageId", new[]
				{
					new ForeignIdDescriptor("objects", "LocationImageLocationId")
				});
			table.BlobFields = new[] { "LocationImageData" };
			tables.Add(table);
			table = new TableDescriptor("partnersimages", "PartnerImage_Id", new[]
				{
					new ForeignIdDescriptor("partners", "PartnerImage_PartnerId")
				});
			table.BlobFields = new[] { "PartnerImage_Data" };
			tables.Add(table);

			// Each property table lists three date columns (value, creation and timestamp) and
			// points at its owner table.
			table = new TableDescriptor("usersproperties", "user_property_id", new[]
				{
					new ForeignIdDescriptor("users", "user_property_user_id")
				});
			table.DateFields = new[] { "user_property_date_value", "user_property_created_at", "user_property_timestamp" };
			tables.Add(table);
			table = new TableDescriptor("goodsproperties", "Id_ItemProperty", new[]
				{
					new ForeignIdDescriptor("goods", "Id_ItemProperty_Item")
				});
			table.DateFields = new[] { "Id_ItemProperty_DateValue", "Id_ItemProperty_CreatedAt", "Id_ItemProperty_Timestamp" };
			tables.Add(table);
			table = new TableDescriptor("objectsproperties", "LocationPropertyId", new[]
				{
					new ForeignIdDescriptor("objects", "LocationPropertyLocationId")
				});
			table.DateFields = new[] { "LocationPropertyDateValue", "LocationPropertyCreatedAt", "LocationPropertyTimeStamp" };
			tables.Add(table);
			table = new TableDescriptor("partnersproperties", "Id", new[]
				{
					new ForeignIdDescriptor("partners", "PartnerId")
				});
			table.DateFields = new[] { "DateValue", "CreatedAt", "TimeStamp" };
			tables.Add(table);

			tables.Add(new TableDescriptor("pricerules", "PriceRule_Id"));
			tables.Add(new TableDescriptor("paymentaccountrules", "PriceRuleId"));
			table = new TableDescriptor("vouchers", "VoucherId", new[]
				{
					new ForeignIdDescriptor("paymenttypes", "VoucherPaymentTypeId")
				});
			table.DateFields = new[] { "VoucherCreatedAt", "VoucherTimestamp", "VoucherValidUntil" };
			tables.Add(table);
			table = new TableDescriptor("applicationlog", "AppLogId", new[]
				{
					new ForeignIdDescriptor("users", "AppLogUserId")
				});
			table.DateFields = new[] { "AppLogTimeStamp" };
			tables.Add(table);
			tables.Add(new TableDescriptor("internallog", "LogId"));
			table = new TableDescriptor("customconfig", "Id", new[]
				{
					new ForeignIdDescriptor("users", "UserId"),
					new ForeignIdDescriptor("workstations", "WorkstationId")
				});
			table.BlobFields = new[] { "Data" };
			tables.Add(table);
			tables.Add(new TableDescriptor("localizations", "LocalizationId"));

			table = new TableDescriptor("lots", "LotId");
			table.DateFields = new[] { "LotExpirationDate" };
			tables.Add(table);
			tables.Add(new TableDescriptor("operationnumbers", "Id", new[]
				{
					new ForeignIdDescriptor("objects", "LocationId")
				}));
			// operations names objects twice, once through LocationId and once through
			// TargetLocationId, so one row can point at two locations.
			table = new TableDescriptor("operations", "OperationDetailId", new[]
				{
					new ForeignIdDescriptor("partners", "PartnerId"),
					new ForeignIdDescriptor("objects", "LocationId"),
					new ForeignIdDescriptor("users", "UserId"),
					new ForeignIdDescriptor("goods", "ItemId"),
					new ForeignIdDescriptor("lots", "LotId"),
					new ForeignIdDescriptor("objects", "TargetLocationId")
				});
			table.DateFields = new[] { "OperationDate", "CreatedAt", "TimeStamp", "Arrival" };
			tables.Add(table);
			table = new TableDescriptor("operationsproperties", "Id", new[]
				{
					new ForeignIdDescriptor("operations", "OperationDetailId")
				});
			table.DateFields = new[] { "DateValue", "CreatedAt", "Timestamp" };
			tables.Add(table);
			tables.Add(new TableDescriptor("store", "StoreId", new[]
				{
					new ForeignIdDescriptor("goods", "ItemId"),
					new ForeignIdDescriptor("objects", "LocationId"),
					new ForeignIdDescriptor("lots", "LotId")
				}));
			table = new TableDescriptor("payments", "PaymentId", new[]
				{
					new ForeignIdDescriptor("partners", "PaymentPartnerId"),
					new ForeignIdDescriptor("users", "PaymentUserId"),
					new ForeignIdDescriptor("objects", "PaymentLocationId"),
					new ForeignIdDescriptor("paymenttypes", "PaymentType"),
					new ForeignIdDescriptor("paymentaccounts", "AccountId")
				});
			table.DateFields = new[] { "PaymentDate", "PaymentTimeStamp", "PaymentCreateDate", "PaymentEndDate" };
			tables.Add(table);
			table = new TableDescriptor("cashbook", "CashBookEntryId", new[]
				{
					new ForeignIdDescriptor("objects", "CashBookEntryLocationId"),
					new ForeignIdDescriptor("users", "CashBookEntryUserId"),
					new ForeignIdDescriptor("turnovertypes", "CashBookEntryTurnoverType")
				});
			table.DateFields = new[] { "CashBookEntryDate" };
			tables.Add(table);
			tables.Add(new TableDescriptor("documentnumbers", "DocumentId", new[]
				{
					new ForeignIdDescriptor("objects", "LocationId")
				}));
			table = new TableDescriptor("documents", "DocumentDocumentId", new[]
				{
					new ForeignIdDescriptor("partners", "PartnerId")
				});
			table.DateFields = new[] { "DocumentDate", "TaxDate" };
			tables.Add(table);
			tables.Add(new TableDescriptor("documentoperations", "Id", new[]
				{
					new ForeignIdDescriptor("documents", "DocumentId")
				}));
			table = new TableDescriptor("priceruleusages", "Id", new[]
				{
					new ForeignIdDescriptor("pricerules", "PriceRuleId"),
					new ForeignIdDescriptor("partners", "PartnerId")
				});
			table.DateFields = new[] { "UsageDate" };
			tables.Add(table);
			tables.Add(new TableDescriptor("fiscalsaleids", "Id"));
			table = new TableDescriptor("ecrreceipts", "ECRReceiptId");
			table.DateFields = new[] { "ECRReceiptTimestamp", "ECRReceiptExecutionTime", "ECRReceiptActualExecutionTime" };
			tables.Add(table);
			// Everything added up to here is the tracked set; the variable is then pointed at a
			// new descriptor for the system tables.
			_trackedTables = tables;

			tables = new DatabaseDescriptor();
			// application is the only table that sets CustomIdGeneration, and it passes an
			// explicitly empty foreign id array.
			tables.Add(new TableDescriptor("application", "key", new ForeignIdDescriptor[0]){CustomIdGeneration = true});
			// schema_version and update_history both use scheme_ver as their id column.
			tables.Add(new TableDescriptor("schema_version", "scheme_ver"));
			tables.Add(new TableDescriptor("update_history", "scheme_ver"));
			_systemTables = tables;
		}

        #region Properties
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
				// Built on first access only; later reads return the cached dictionary without
				// rescanning TrackedTables.
				if(_locationReferencingTables == null)
				{
					_locationReferencingTables = new Dictionary<string, string>();
					foreach (var table in TrackedTables)
					{
						// Tables with these names, or any name that passes the IsIn check against
						// the four further names, are left out of the map.
						if(table.Table == "linked_items" || table.Table == "datalogic_device_config"
							|| table.Table.IsIn(new[] { "data_entity_field_history", "location_history", "data_entity_lookup", "identyx_device_config_history" }))
							continue;
						// Only the first foreign id whose target table is "location" is used, so a
						// table with two such columns maps to the first one listed. A table with
						// none is skipped.
						var foreignId = table.ForeignIds.FirstOrDefault(f => f.Table == "location");
						// Dictionary.Add throws if two tracked tables share a name.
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
		/// The first group of operation types needs both a positive location id and a pending
		/// handler registered for that type in Operation.GetPendingHandlers. Feed needs only the
		/// handler, and every other type returns false. For example, Load with locationId 0 returns
		/// false even when a handler exists, while Feed with locationId 0 returns true if its
		/// handler is registered.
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
					// A zero or negative locationId rejects the request before the handler lookup
					// runs.
					return locationId > 0 && Operation.GetPendingHandlers.ContainsKey(oper);
				case OperationType.Feed:
					// Feed ignores locationId entirely.
					return Operation.GetPendingHandlers.ContainsKey(oper);
			}
			return false;
		}

		/// <summary>
		/// Answers from the operation type alone, without handlers or a location. The list is
		/// narrower than the creation list: Neutralize, PrepareTransportWithFilter, ItemState,
		/// TransportCheck and Feed can pass IsPendingCreationAvailable but return false here.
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
		/// Covers Items and the preassign types. None of them appears in either pending list, so
		/// for these types both pending checks return false and only this one returns true.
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
