/*
 * Turns operation types, document types, item-management types, booking and operation statuses,
 * weekdays and time spans into display text, always through the class's GetString lookups on
 * resource ids or StringTable entries. Operation-type names come from two dictionaries kept in
 * static fields. Each is built on its first use and reused afterwards. The global-name lookup
 * checks its own smaller table first and then falls back to GetOperationTypeName for every type it
 * does not list. The time-left helpers form a chain: a progress overload estimates an end time,
 * the DateTime overload turns that into a remaining span, and the TimeSpan overload picks the
 * wording.
 */
using System;
using System.Collections.Generic;
using Warehouse.Data;

namespace Warehouse.Business
{
    public static partial class Translator
    {
        /// <summary>
        /// Returns the display name for an operation type, or an empty string when the type has no
        /// entry in the table. The caller gets no exception for an unlisted type.
        /// </summary>
        public static string GetOperationTypeName(OperationType operationType)
        {
            // The table is built only while the static field is null. Every text is resolved by
            // GetString once, at build time, and that same string is returned on all later calls.
            if (operationNames == null)
            {
                // A key listed twice in this initializer would make Dictionary.Add throw
                // ArgumentException on the first call. Several types share one StringTable
                // argument and so show the same text, for example productionExpend and BOMOut, or
                // CrossDocking and receiptNoMovement.
                operationNames = new Dictionary<OperationType, string>
                {
                    {OperationType.movementIn, GetString(StringTable.GetString2(-1981864958), null) },
                    {OperationType.movementOut, GetString(StringTable.GetString2(-1981864899), null) },
                    {OperationType.movementDocument, GetString(StringTable.GetString2(-1981852752), null) },
                    {OperationType.productionReceipt, GetString(StringTable.GetString2(-1981864639), null) },
                    {OperationType.productionExpend, GetString(StringTable.GetString2(-1981864494), null) },
                    {OperationType.BOMOut, GetString(StringTable.GetString2(-1981864494), null) },
                    {OperationType.productionOrderAssignment, GetString(StringTable.GetString2(-1981864592), null) },
                    {OperationType.productionOrderRelease, GetString(StringTable.GetString2(-1981864592), null) },
                    {OperationType.pickingDocument, GetString(StringTable.GetString2(-1981852796), null) },
                    {OperationType.pickinQualityControl, GetString(StringTable.GetString2(-1981852784), null) },
                    {OperationType.pickingApprove, GetString(StringTable.GetString2(-1981852819), null) },
                    {OperationType.pickingNoMovement, GetString(StringTable.GetString2(-1981852803), null) },
                    {OperationType.pickingReservation, GetString(StringTable.GetString2(-1981852856), null) },
                    {OperationType.consolidating, GetString(StringTable.GetString2(-1981852836), null) },
                    {OperationType.pickingCancelDocument, GetString(StringTable.GetString2(-1981852875), null) },
                    {OperationType.receiptConsolidation, GetString(StringTable.GetString2(-1981852925), null) },
                    {OperationType.receiptInputDocument, GetString(StringTable.GetString2(-1981852900), null) },
                    {OperationType.receiptQualityControl, GetString(StringTable.GetString2(-1981853453), null) },
                    {OperationType.receiptApprove, GetString(StringTable.GetString2(-1981853484), null) },
                    {OperationType.receiptNoMovement, GetString(StringTable.GetString2(-1981853534), null) },
                    {OperationType.CrossDocking, GetString(StringTable.GetString2(-1981853534), null) },
                    {OperationType.receiptCancelDocument, GetString(StringTable.GetString2(-1981853510), null) },
                    {OperationType.ASNReceipt, GetString(StringTable.GetString2(-1981853510), null) },
                    {OperationType.DeconsolidatingStartTransaction, GetString(StringTable.GetString2(-1981869682), null) },
                    {OperationType.DeconsolidateWithNoMovement, GetString(StringTable.GetString2(-1981869726), null) },
                    {OperationType.PickingPutAway, GetString(StringTable.GetString2(-1981853547), null) },
                    {OperationType.PickingPutAwayCancel, GetString(StringTable.GetString2(-1981853596), null) },
                    {OperationType.PickingPutAwayNoMovement, GetString(StringTable.GetString2(-1981853582), null) },
                    {OperationType.PickingPutAwayCancelNoMovement, GetString(StringTable.GetString2(-1981853618), null) },
                    {OperationType.ReceiptTransferLoad, GetString(StringTable.GetString2(-1981853661), null) },
                    {OperationType.ReceiptTransferLoadCancel, GetString(StringTable.GetString2(-1981853635), null) },
                    {OperationType.ReceiptTransferLoadNoMovement, GetString(StringTable.GetString2(-1981853686), null) },
                    {OperationType.ReceiptTransferLoadNoMovementCancel, GetString(StringTable.GetString2(-1981853211), null) },
                    {OperationType.InventoryCount, GetString(StringTable.GetString2(-1981853186), null) },
                    {OperationType.BinCapacitySetting, GetString(StringTable.GetString2(-1981853247), null) },
                    {OperationType.StockMovePreparation, GetString(StringTable.GetString2(-1981836319), null) },
                    {OperationType.StockMoveExecution, GetString(StringTable.GetString2(-1981853217), null) },
                    {OperationType.StockMovePreAllocation, GetString(StringTable.GetString2(-1981853262), null) },
                    {OperationType.StockMoveSourceLPNValidation, GetString(StringTable.GetString2(-1981853292), null) },
                    {OperationType.StockMoveDestinationLPNValidation, GetString(StringTable.GetString2(-1981853330), null) },
                    {OperationType.StockMoveSourceLocationValidation, GetString(StringTable.GetString2(-1981853313), null) },
                    {OperationType.StockMoveDestinationLocationValidation, GetString(StringTable.GetString2(-1981915319), null) },
                    {OperationType.StockMoveTransportLoad, GetString(StringTable.GetString2(-1981853361), null) },
                    {OperationType.StockMoveTransportUnload, GetString(StringTable.GetString2(-1981853408), null) },
                    {OperationType.StockMoveTransportCancel, GetString(StringTable.GetString2(-1981853435), null) },
                    {OperationType.UnKnown, GetString(StringTable.GetString2(-1981853417), null) },
                    {OperationType.UserLogin, GetString(StringTable.GetString2(-1981820189), null) },
                    {OperationType.UserLogout, GetString(StringTable.GetString2(-1981853416), null) },
                    {OperationType.DoTransaction, GetString(StringTable.GetString2(-1981851914), null) },
                    {OperationType.DoMovementIn, GetString(StringTable.GetString2(-1981851953), null) },
                    {OperationType.DoMovementOut, GetString(StringTable.GetString2(-1981851943), null) },
                    {OperationType.DoInventoryMovement, GetString(StringTable.GetString2(-1981851977), null) },
                    {OperationType.DoProductionReceipt, GetString(StringTable.GetString2(-1981852028), null) },
                    {OperationType.DoProductionOrderAssignment, GetString(StringTable.GetString2(-1981852006), null) },
                    {OperationType.DoProductionOrderRelease, GetString(StringTable.GetString2(-1981852006), null) },
                    {OperationType.DoPickingApproveTransaction, GetString(StringTable.GetString2(-1981852044), null) },
                    {OperationType.DoPickingNoMovement, GetString(StringTable.GetString2(-1981852083), null) },
                    {OperationType.DoPickingReservation, GetString(StringTable.GetString2(-1981852127), null) },
                    {OperationType.DoConsolidating, GetString(StringTable.GetString2(-1981852098), null) },
                    {OperationType.DoPickingCancel, GetString(StringTable.GetString2(-1981852144), null) },
                    {OperationType.DoReceiptConsolidating, GetString(StringTable.GetString2(-1981851657), null) },
                    {OperationType.DoReceiptInput, GetString(StringTable.GetString2(-1981851703), null) },
                    {OperationType.DoReceiptApprove, GetString(StringTable.GetString2(-1981851735), null) },
                    {OperationType.DoReceiptCrossDocking, GetString(StringTable.GetString2(-1981851776), null) },
                    {OperationType.DoASNReceipt, GetString(StringTable.GetString2(-1981851807), null) },
                    {OperationType.DoDeconsolidateStartTransaction, GetString(StringTable.GetString2(-1981851835), null) },
                    {OperationType.DoDeconsolidateWithNoMovement, GetString(StringTable.GetString2(-1981851870), null) },
                    {OperationType.DoPickingPutAway, GetString(StringTable.GetString2(-1981851902), null) },
                    {OperationType.DoPickingPutAwayCancel, GetString(StringTable.GetString2(-1981851878), null) },
                    {OperationType.DoPickingPutAwayNoMovement, GetString(StringTable.GetString2(-1981852431), null) },
                    {OperationType.DoReceiptTransferLoadNoMovementCancel, GetString(StringTable.GetString2(-1981852458), null) },
                    {OperationType.DoInventoryCount, GetString(StringTable.GetString2(-1981852504), null) },
                    {OperationType.DoStockMovePreparation, GetString(StringTable.GetString2(-1981852540), null) },
                    {OperationType.DoStockMoveSourceLPNValidation, GetString(StringTable.GetString2(-1981852569), null) },
                    {OperationType.DoStockMoveDestinationLPNValidation, GetString(StringTable.GetString2(-1981852550), null) },
                    {OperationType.DoStockMoveSourceLocationValidation, GetString(StringTable.GetString2(-1981852588), null) },
                    {OperationType.DoStockMoveTransportLoad, GetString(StringTable.GetString2(-1981852627), null) },
                    {OperationType.DoBinCapacitySetting, GetString(StringTable.GetString2(-1981852649), null) },
                    {OperationType.DoStockMoveTransportUnload, GetString(StringTable.GetString2(-1981852178), null) },
                    {OperationType.DoStockMoveTransportCancel, GetString(StringTable.GetString2(-1981852212), null) },
                    {OperationType.DoUserLogin, GetString(StringTable.GetString2(-1981852249), null) },
                    {OperationType.DoUserLogout, GetString(StringTable.GetString2(-1981852240), null) },
                    {OperationType.UndoTransaction, GetString(StringTable.GetString2(-1981852265), null) },
                    {OperationType.UndoMovementIn, GetString(StringTable.GetString2(-1981852305), null) },
                    {OperationType.UndoMovementOut, GetString(StringTable.GetString2(-1981852296), null) },
                    {OperationType.UndoInventoryMovement, GetString(StringTable.GetString2(-1981852331), null) },
                    {OperationType.UndoProductionReceipt, GetString(StringTable.GetString2(-1981852383), null) },
                    {OperationType.UndoProductionOrderAssignment, GetString(StringTable.GetString2(-1981852410), null) },
                    {OperationType.UndoProductionOrderRelease, GetString(StringTable.GetString2(-1981852410), null) },
                    {OperationType.UndoPickingApproveTransaction, GetString(StringTable.GetString2(-1981852385), null) },
                    {OperationType.UndoPickingNoMovement, GetString(StringTable.GetString2(-1981850889), null) },
                    {OperationType.UndoPickingReservation, GetString(StringTable.GetString2(-1981850934), null) },
                    {OperationType.UndoConsolidating, GetString(StringTable.GetString2(-1981850970), null) },
                    {OperationType.UndoPickingCancel, GetString(StringTable.GetString2(-1981851001), null) },
                    {OperationType.UndoReceiptConsolidating, GetString(StringTable.GetString2(-1981850979), null) },
                    {OperationType.UndoReceiptInput, GetString(StringTable.GetString2(-1981851010), null) },
                    {OperationType.UndoReceiptApprove, GetString(StringTable.GetString2(-1981851043), null) },
                    {OperationType.UndoReceiptCrossDocking, GetString(StringTable.GetString2(-1981851085), null) },
                    {OperationType.UndoASNReceipt, GetString(StringTable.GetString2(-1981851117), null) },
                    {OperationType.UndoDeconsolidateStartTransaction, GetString(StringTable.GetString2(-1981850634), null) },
                    {OperationType.UndoDeconsolidateWithNoMovement, GetString(StringTable.GetString2(-1981850670), null) },
                    {OperationType.UndoPickingPutAway, GetString(StringTable.GetString2(-1981850703), null) },
                    {OperationType.UndoPickingPutAwayCancel, GetString(StringTable.GetString2(-1981850744), null) },
                    {OperationType.UndoPickingPutAwayNoMovement, GetString(StringTable.GetString2(-1981850770), null) },
                    {OperationType.UndoReceiptTransferLoadNoMovementCancel, GetString(StringTable.GetString2(-1981850814), null) },
                    {OperationType.UndoInventoryCount, GetString(StringTable.GetString2(-1981850845), null) },
                    {OperationType.UndoStockMovePreparation, GetString(StringTable.GetString2(-1981850818), null) },
                    {OperationType.UndoStockMoveSourceLPNValidation, GetString(StringTable.GetString2(-1981850864), null) },
                    {OperationType.UndoStockMoveDestinationLPNValidation, GetString(StringTable.GetString2(-1981851406), null) },
                    {OperationType.UndoStockMoveSourceLocationValidation, GetString(StringTable.GetString2(-1981851445), null) },
                    {OperationType.UndoStockMoveTransportLoad, GetString(StringTable.GetString2(-1981851485), null) },
                    {OperationType.UndoBinCapacitySetting, GetString(StringTable.GetString2(-1981851508), null) },
                    {OperationType.UndoStockMoveTransportUnload, GetString(StringTable.GetString2(-1981851550), null) },
                    {OperationType.UndoStockMoveTransportCancel, GetString(StringTable.GetString2(-1981851569), null) },
                    {OperationType.UndoUserLogin, GetString(StringTable.GetString2(-1981851559), null) },
                    {OperationType.UndoUserLogout, GetString(StringTable.GetString2(-1981851599), null) }
                };
            }

            // A type with no entry here, such as DoReceiptNoMovement, falls through to the empty
            // string below.
            if (!operationNames.TryGetValue(operationType, out var value))
            {
                // Callers must accept an empty label; GetOperationTypeGlobalName hands this result
                // through unchanged for types that neither table lists.
                return string.Empty;
            }

            return value;
        }

        /// <summary>
        /// Returns a label shared by a pair of related operation types, for example
        /// receiptNoMovement and receiptCancelDocument, or DoBOMOut and DoProductionExpend. Any
        /// type not paired here gets its ordinary name.
        /// </summary>
        public static string GetOperationTypeGlobalName(OperationType operationType)
        {
            // Built lazily on first call, like the name table, and kept in a separate static
            // field. Its texts are therefore resolved independently of GetOperationTypeName's
            // table.
            if (operationLabels == null)
            {
                // Every key appears once, and each pair of related types uses the same StringTable
                // argument, so both members of a pair resolve to identical text.
                operationLabels = new Dictionary<OperationType, string>
                {
                    {OperationType.productionOrderAssignment, GetString(StringTable.GetString2(-1981864592), null) },
                    {OperationType.productionOrderRelease, GetString(StringTable.GetString2(-1981864592), null) },
                    {OperationType.receiptNoMovement, GetString(StringTable.GetString2(-1981851625), null) },
                    {OperationType.receiptCancelDocument, GetString(StringTable.GetString2(-1981851625), null) },
                    {OperationType.CrossDocking, GetString(StringTable.GetString2(-1981864528), null) },
                    {OperationType.ASNReceipt, GetString(StringTable.GetString2(-1981864528), null) },
                    {OperationType.productionExpend, GetString(StringTable.GetString2(-1981851165), null) },
                    {OperationType.BOMOut, GetString(StringTable.GetString2(-1981851165), null) },
                    {OperationType.DeconsolidatingStartTransaction, GetString(StringTable.GetString2(-1981864494), null) },
                    {OperationType.DeconsolidateWithNoMovement, GetString(StringTable.GetString2(-1981864494), null) },
                    {OperationType.DoProductionOrderAssignment, GetString(StringTable.GetString2(-1981852006), null) },
                    {OperationType.DoProductionOrderRelease, GetString(StringTable.GetString2(-1981852006), null) },
                    {OperationType.DoReceiptNoMovement, GetString(StringTable.GetString2(-1981851141), null) },
                    {OperationType.DoReceiptCancel, GetString(StringTable.GetString2(-1981851141), null) },
                    {OperationType.DoReceiptCrossDocking, GetString(StringTable.GetString2(-1981851184), null) },
                    {OperationType.DoASNReceipt, GetString(StringTable.GetString2(-1981851184), null) },
                    {OperationType.DoProductionExpend, GetString(StringTable.GetString2(-1981851220), null) },
                    {OperationType.DoBOMOut, GetString(StringTable.GetString2(-1981851220), null) },
                    {OperationType.DoDeconsolidateStartTransaction, GetString(StringTable.GetString2(-1981851251), null) },
                    {OperationType.DoDeconsolidateWithNoMovement, GetString(StringTable.GetString2(-1981851251), null) },
                    {OperationType.UndoProductionOrderAssignment, GetString(StringTable.GetString2(-1981852410), null) },
                    {OperationType.UndoProductionOrderRelease, GetString(StringTable.GetString2(-1981852410), null) },
                    {OperationType.UndoReceiptNoMovement, GetString(StringTable.GetString2(-1981851291), null) },
                    {OperationType.UndoReceiptCancel, GetString(StringTable.GetString2(-1981851291), null) },
                    {OperationType.UndoReceiptCrossDocking, GetString(StringTable.GetString2(-1981851271), null) },
                    {OperationType.UndoASNReceipt, GetString(StringTable.GetString2(-1981851271), null) },
                    {OperationType.UndoProductionExpend, GetString(StringTable.GetString2(-1981851308), null) },
                    {OperationType.UndoBOMOut, GetString(StringTable.GetString2(-1981851308), null) },
                    {OperationType.UndoDeconsolidateStartTransaction, GetString(StringTable.GetString2(-1981851340), null) },
                    {OperationType.UndoDeconsolidateWithNoMovement, GetString(StringTable.GetString2(-1981851340), null) }
                };
            }

            // The fallback means the result is empty only when GetOperationTypeName also has no
            // entry for the type.
            if (!operationLabels.TryGetValue(operationType, out var value))
            {
                // No local specialization, use typename.
                return GetOperationTypeName(operationType);
            }

            return value;
        }

        /// <summary>
        /// Only Reception, Movement and Sale have names. Any other DocumentType value returns an
        /// empty string rather than throwing.
        /// </summary>
        public static string GetDocumentTypeName(DocumentType documentType)
        {
            switch (documentType)
            {
                case DocumentType.Reception: return GetString(Resource.String.ReceiptASN);
                case DocumentType.Movement: return GetString(Resource.String.MovementDocument);
                case DocumentType.Sale: return GetString(Resource.String.Sale);
            }

            // Reached for every DocumentType value not handled by the switch above.
            return string.Empty;
        }

        /// <summary>
        /// Builds a new array on every call, in a fixed order that starts with Undefined. The
        /// labels match GetItemManagementTypeName case for case, so a list entry and the
        /// single-value lookup show the same text. Undefined is shown with the FilterNone resource,
        /// and Expiration is read from StringTable rather than from a resource id.
        /// </summary>
        public static KeyValuePair<ItemsManagementType, string>[] GetAllItemManagementTypes()
        {
            return new[]
            {
                new KeyValuePair<ItemsManagementType, string>(ItemsManagementType.Undefined, GetString(Resource.String.FilterNone)),
                new KeyValuePair<ItemsManagementType, string>(ItemsManagementType.EAN, GetString(Resource.String.ItemsManagementTypeEAN)),
                new KeyValuePair<ItemsManagementType, string>(ItemsManagementType.Referenced, GetString(Resource.String.ItemsManagementTypeReferenced)),
                new KeyValuePair<ItemsManagementType, string>(ItemsManagementType.Serial, GetString(Resource.String.ItemsManagementTypeSerial)),
                new KeyValuePair<ItemsManagementType, string>(ItemsManagementType.Lot, GetString(Resource.String.ItemsManagementTypeLot)),
                new KeyValuePair<ItemsManagementType, string>(ItemsManagementType.UPC, GetString(Resource.String.ItemsManagementTypeUPC)),
                new KeyValuePair<ItemsManagementType, string>(ItemsManagementType.SKU, GetString(Resource.String.ItemsManagementTypeSKU)),
                new KeyValuePair<ItemsManagementType, string>(ItemsManagementType.Expiration, GetString(StringTable.GetString2(-1981849953), null)),
            };
        }

        /// <summary>
        /// Mirrors the labels of GetAllItemManagementTypes. A new ItemsManagementType needs a case
        /// here and an entry there, or this method throws for it.
        /// </summary>
        public static string GetItemManagementTypeName(ItemsManagementType type)
        {
            switch (type)
            {
                case ItemsManagementType.Undefined: return GetString(Resource.String.FilterNone);
                case ItemsManagementType.EAN: return GetString(Resource.String.ItemsManagementTypeEAN);
                case ItemsManagementType.Referenced: return GetString(Resource.String.ItemsManagementTypeReferenced);
                case ItemsManagementType.Serial: return GetString(Resource.String.ItemsManagementTypeSerial);
                case ItemsManagementType.Lot: return GetString(Resource.String.ItemsManagementTypeLot);
                case ItemsManagementType.UPC: return GetString(Resource.String.ItemsManagementTypeUPC);
                case ItemsManagementType.SKU: return GetString(Resource.String.ItemsManagementTypeSKU);
                case ItemsManagementType.Expiration: return GetString(StringTable.GetString2(-1981849953), null);
            }

            // Reached only for a value outside the eight handled members, for example an integer
            // cast to the enum.
            throw new ArgumentOutOfRangeException(nameof(type));
        }

        /// <summary>
        /// Maps each of the seven DayOfWeek members to its resource text, whatever the current
        /// culture's first day of the week is.
        /// </summary>
        public static string GetDayOfWeek(DayOfWeek dayOfWeek)
        {
            switch (dayOfWeek)
            {
                case DayOfWeek.Monday: return GetString(Resource.String.DayOfWeekMonday);
                case DayOfWeek.Tuesday: return GetString(Resource.String.DayOfWeekTuesday);
                case DayOfWeek.Wednesday: return GetString(Resource.String.DayOfWeekWednesday);
                case DayOfWeek.Thursday: return GetString(Resource.String.DayOfWeekThursday);
                case DayOfWeek.Friday: return GetString(Resource.String.DayOfWeekFriday);
                case DayOfWeek.Saturday: return GetString(Resource.String.DayOfWeekSaturday);
                case DayOfWeek.Sunday: return GetString(Resource.String.DayOfWeekSunday);
            }

            // Only an out-of-range cast value, such as (DayOfWeek)7, gets here.
            throw new ArgumentOutOfRangeException(nameof(dayOfWeek));
        }

        /// <summary>
        /// Estimates when a run of total items will finish, given its start time and the counter of
        /// items already done, then formats the remaining time. Worked example: the run started 10
        /// s ago with counter 4 and total 10. The average is 2500 ms per item, 6 items remain, so
        /// msLeft is 15000 and the text is the seconds form of about 15.
        /// </summary>
        public static string ToFriendlyTimeLeftString(this DateTime start, int counter, int total)
        {
            // Keeps zero out of the divisor below; dividing there would give an infinite or
            // undefined per-item time. Before any item completes, the caller gets an empty string.
            if (counter == 0)
            {
                return string.Empty;
            }

            // This is the average time per completed item, in milliseconds, measured against the
            // local clock. The start time is therefore expected to be local as well.
            var elapsedMs = ((DateTime.Now - start).TotalMilliseconds / counter);
            // If counter is larger than total, this is negative, the predicted end lies in the
            // past, and the next overload returns the time-is-up text.
            var msLeft = (total - counter) * elapsedMs;
            var endTimePredicted = DateTime.Now.AddMilliseconds(msLeft);
            // The predicted time comes from DateTime.Now, so it is local, and the overload below
            // compares it with DateTime.Now.
            return endTimePredicted.ToFriendlyTimeLeftString();
        }

        /// <summary>
        /// Formats how long remains until the given time. It returns the time-is-up text once that
        /// time has passed.
        /// </summary>
        public static string ToFriendlyTimeLeftString(this DateTime time, DateTime? now = null)
        {
            // A supplied now is always converted with ToUniversalTime, whatever the Kind of time
            // is. Without it, the current clock is chosen to match the Kind of time: UtcNow for a
            // UTC value, Now for anything else.
            now = now != null ? now.Value.ToUniversalTime() : (time.Kind == DateTimeKind.Utc ? DateTime.UtcNow : DateTime.Now);
            // The check is strictly greater, so an equal moment is not treated as up. It goes on
            // as a zero span and gets the less-than-five-seconds text.
            if (now > time)
            {
                return GetString(Resource.String.TimeIsUp);
            }

            // now cannot be null here because the line above always assigns it, so .Value is safe
            // to read.
            return ToFriendlyTimeLeftString(time - now.Value);
        }

        /// <summary>
        /// Picks the largest unit whose threshold is exceeded, always with strict greater-than
        /// comparisons. The count is truncated by the int cast and formatted with the invariant
        /// culture, so the digits do not follow the user's number format. A zero or negative span
        /// fails every test and gets the less-than-five-seconds text.
        /// </summary>
        public static string ToFriendlyTimeLeftString(this TimeSpan span)
        {
            // Exactly 2 days is not greater than 2, so it falls to the one-day branch and shows 24
            // remaining hours.
            if (span.TotalDays > 2)
            {
                return string.Format(GetString(Resource.String.TimeLeftDays), ((int)span.TotalDays).ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            if (span.TotalDays > 1)
            {
                // The one-day form receives only the hours beyond the first day. For example, 1
                // day 5 h gives TotalHours 29, and 29 - 24 = 5.
                return string.Format(GetString(Resource.String.TimeLeftOneDay), ((int)span.TotalHours - 24).ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            if (span.TotalHours > 2)
            {
                return string.Format(GetString(Resource.String.TimeLeftHours), ((int)span.TotalHours).ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            if (span.TotalHours > 1)
            {
                // The one-hour form receives the minutes beyond the first hour. For example, 90
                // minutes gives 90 - 60 = 30.
                return string.Format(GetString(Resource.String.TimeLeftOneHour), ((int)span.TotalMinutes - 60).ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            if (span.TotalMinutes > 2)
            {
                return string.Format(GetString(Resource.String.TimeLeftMinutes), ((int)span.TotalMinutes).ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            if (span.TotalMinutes > 1)
            {
                // The one-minute form receives the seconds beyond the first minute. For example,
                // 75 seconds gives 75 - 60 = 15.
                return string.Format(GetString(Resource.String.TimeLeftOneMinute), ((int)span.TotalSeconds - 60).ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            // From just over 5 seconds up to 2 minutes, whole seconds are shown. For example,
            // 110.7 s is shown as 110.
            if (span.TotalSeconds > 5)
            {
                return string.Format(GetString(Resource.String.TimeLeftSeconds), ((int)span.TotalSeconds).ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            // Covers spans of 5 seconds or less, including zero and negative spans.
            return GetString(Resource.String.TimeLeftLessThanFiveSeconds);
        }

        /// <summary>
        /// Describes how long ago a time was, relative to now or to the local clock. It moves
        /// through seconds, minutes, hours, yesterday, days and last month, then falls back to a
        /// full formatted date.
        /// </summary>
        public static string ToFriendlyTimeAgoString(this DateTime time, DateTime? now = null)
        {
            // No Kind conversion happens here. A time later than now gives a negative span, which
            // lands in the seconds branch with a negative count.
            var span = (now ?? DateTime.Now) - time;
            // Under one minute the seconds are truncated, so 59.9 s shows as 59.
            if (span.TotalMinutes < 1)
            {
                return string.Format(GetString(Resource.String.TimeAgoXSeconds), (int)span.TotalSeconds);
            }

            if (span.TotalHours < 1)
            {
                var minutes = (int)span.TotalMinutes;
                // The singular text is used only when the truncated count is exactly 1. For
                // example, 1 min 59 s gives 1 and uses TimeAgoOneMinute, while 2 min 0 s uses the
                // plural format.
                return minutes != 1
                    ? string.Format(GetString(Resource.String.TimeAgoXMinutes), minutes)
                    : GetString(Resource.String.TimeAgoOneMinute);
            }

            if (span.TotalDays < 1)
            {
                var hours = (int)span.TotalHours;
                return hours != 1
                    ? string.Format(GetString(Resource.String.TimeAgoXHours), hours)
                    : GetString(Resource.String.TimeAgoOneHour);
            }

            // Any span from 1 day up to, but not including, 2 days counts as yesterday. For
            // example, 1.9 days gives floor 1.
            if ((int)Math.Floor(span.TotalDays) == 1)
            {
                return GetString(Resource.String.TimeAgoYesterday);
            }

            // Spans from 2 days up to, but not including, 28 days show a truncated day count.
            if (span.TotalDays < 28)
            {
                return string.Format(GetString(Resource.String.TimeAgoXDays), (int)span.TotalDays);
            }

            // True only for spans strictly between 28 and 32 days. For example, 29.5 days shows
            // last month, while exactly 28 or 32 days does not.
            if (Math.Abs(span.TotalDays - 30) < 2)
            {
                return GetString(Resource.String.TimeAgoLastMonth);
            }

            // Used for spans of 32 days or more, and for exactly 28 days. The original time is
            // passed, not the span, so the date format is left to BusinessDomain.
            return BusinessDomain.GetFormattedDateTime(time);
        }

        /// <summary>
        /// Returns a new array of integer-keyed booking statuses in the order Pending, InProgress,
        /// Cancelled, Completed. GetAllBookingStatusFilters builds on this list.
        /// </summary>
        public static KeyValuePair<int, string>[] GetAllBookingStatuses()
        {
            return new[]
            {
                new KeyValuePair<int, string>((int)BookingStatus.Pending, GetString(Resource.String.Pending)),
                new KeyValuePair<int, string>((int)BookingStatus.InProgress, GetString(Resource.String.InProgress)),
                new KeyValuePair<int, string>((int)BookingStatus.Cancelled, GetString(Resource.String.Cancelled)),
                new KeyValuePair<int, string>((int)BookingStatus.Completed, GetString(Resource.String.Completed)),
            };
        }

        /// <summary>
        /// Produces the booking status list with an extra leading entry that carries the FilterNone
        /// text.
        /// </summary>
        public static KeyValuePair<int, string>[] GetAllBookingStatusFilters()
        {
            // The key -1 is paired with the FilterNone text and placed first, ahead of the cast
            // BookingStatus values that follow.
            var result = new List<KeyValuePair<int, string>>
            {
                new KeyValuePair<int, string>(-1, GetString(Resource.String.FilterNone))
            };
            // Reuses GetAllBookingStatuses, so any change to that list's order or labels also
            // shows up here.
            result.AddRange(GetAllBookingStatuses());
            return result.ToArray();
        }

        /// <summary>
        /// Returns a new array of integer-keyed operation statuses. Every label lookup passes
        /// Resource.String.Pending as a second argument next to its own status resource.
        /// </summary>
        public static KeyValuePair<int, string>[] GetAllOperationStatuses()
        {
            // Authorizing is labelled with the OperationStatusAwaitingAuthorization resource, so
            // the enum member and resource names differ for that entry.
            return new[]
            {
                new KeyValuePair<int, string>((int)OperationStatus.Pending, GetString(Resource.String.OperationStatusPending, Resource.String.Pending)),
                new KeyValuePair<int, string>((int)OperationStatus.Completed, GetString(Resource.String.OperationStatusCompleted, Resource.String.Pending)),
                new KeyValuePair<int, string>((int)OperationStatus.Error, GetString(Resource.String.OperationStatusError, Resource.String.Pending)),
                new KeyValuePair<int, string>((int)OperationStatus.ErrorProcessing, GetString(Resource.String.OperationStatusErrorProcessing, Resource.String.Pending)),
                new KeyValuePair<int, string>((int)OperationStatus.Authorizing, GetString(Resource.String.OperationStatusAwaitingAuthorization, Resource.String.Pending)),
            };
        }
    }
}
