/*
 * Rebuilds a booking's per-period sale lines from one booking detail's stay. AdjustSaleDetails
 * walks every day or hour from the earliest existing auto-calculated line, or the arrival if
 * earlier, to the latest line or the departure. Inside the stay it picks or creates one active
 * line per period; outside the stay it drops unsaved lines and zeroes saved ones. ApplyPackages
 * adds package item lines and can lower the rate by their total. The shared details list is then
 * replaced, price rules are reapplied per operation, and a second pass applies package discounts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Schema;
using Mono.Addins;
using Newtonsoft.Json;
using Warehouse.AdvancedOperations.Business.Bookings;
using Warehouse.Business;
using Warehouse.Business.Documents;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Business.Entities;

namespace Warehouse.AdvancedOperations.Business.Operations
{
	public partial class Booking : OperationWithPropertiesBase<BookingSaleDetail, BookingDetail>, IReceiptOperation, IAdditionalOperation
	{
		public void AdjustSaleDetails(BookingProfile profile, BookingDetail detail, long? oldItemId = null)
		{
			// Without both dates there is no range, so the lines stay untouched.
			if (detail.Arrival == null || detail.Departure == null)
				return;

			// Lines locked to this detail are never recalculated; they only follow its location.
			var associatedItems = details.Where(d => d.LockedToLinkedSaleDetail && d.LinkedSaleDetailId == detail.DetailId).ToArray();
			foreach (var linkedDetail in associatedItems)
			{
				linkedDetail.LocationId = detail.LocationId;
				linkedDetail.LocationName = detail.LocationName;
			}

			var autoCalculatedDetails = details.Where(d => !d.LockedToLinkedSaleDetail).ToList();
			// With no auto lines, MaxValue and MinValue make the comparisons below fall back to
			// arrival and departure.
			var minDate = autoCalculatedDetails.Count > 0 ? autoCalculatedDetails.Min(d => d.SaleDate) : DateTime.MaxValue;
			var maxDate = autoCalculatedDetails.Count > 0 ? autoCalculatedDetails.Max(d => d.SaleDate) : DateTime.MinValue;

			DateTime startProcessingDate, endProcessingDate;
			switch (profile.BillingInterval)
			{
				case BillingInterval.Daily:
					// The range also covers existing lines outside the stay, so lines left by a
					// shortened stay are still cleared. Example: lines on the 1st to 5th and a
					// stay of the 3rd to 4th give a walk over the 1st to 5th.
					startProcessingDate = (minDate < detail.Arrival.Value.Date) ? minDate.Date : detail.Arrival.Value.Date;
					endProcessingDate = (maxDate > detail.Departure.Value.Date) ? maxDate.Date : detail.Departure.Value.Date;
					break;

				case BillingInterval.Hourly:
					startProcessingDate = (minDate < detail.Arrival.Value) ? minDate : detail.Arrival.Value;
					endProcessingDate = (maxDate > detail.Departure.Value) ? maxDate : detail.Departure.Value;
					break;

				default:
					throw new ArgumentOutOfRangeException(nameof(profile.BillingInterval), profile.BillingInterval, null);
			}

			var newDetails = new List<BookingSaleDetail>();

			// Departure is exclusive: a daily stay from the 3rd to the 5th bills the 3rd and the
			// 4th.
			bool IsWithinStay(DateTime date)
			{
				switch (profile.BillingInterval)
				{
					case BillingInterval.Daily:
						return detail.Arrival.Value.Date <= date && date < detail.Departure.Value.Date;

					case BillingInterval.Hourly:
						return detail.Arrival.Value <= date && date < detail.Departure.Value;

					default:
						return false;
				}
			}

			// The default case cannot be reached, because the switch above already threw for any
			// other interval.
			DateTime GetNextProcessDate(DateTime date)
			{
				switch (profile.BillingInterval)
				{
					case BillingInterval.Daily:
						return date.AddDays(1);

					case BillingInterval.Hourly:
						return date.AddHours(1);

					default:
						return date;
				}
			}

			var updatedItemDetails = new List<BookingSaleDetail>();

			for (var currentProcessDate = startProcessingDate; currentProcessDate <= endProcessingDate; currentProcessDate = GetNextProcessDate(currentProcessDate))
			{
				var _autoCalculatedDetails = autoCalculatedDetails.Where(s => s.ProcessDate == currentProcessDate).ToList();

				// Prefers the line for this period and the detail's item, then any line with a
				// positive quantity.
				var activeDetail =
					_autoCalculatedDetails.FirstOrDefault(d => d.SaleDate == currentProcessDate && d.ProductId == detail.ItemId) ??
					_autoCalculatedDetails.FirstOrDefault(d => d.Quantity > 0);

				BookingSaleDetail newActiveDetail;
				// A period inside the stay with no adults is handled like one outside it and gets
				// cleared.
				if (IsWithinStay(currentProcessDate) && detail.Adults > 0)
				{
					if (activeDetail == null)
					{
						newActiveDetail = new BookingSaleDetail
						{
							SaleDate = currentProcessDate
						};
						newDetails.Add(newActiveDetail);
					}
					else
						newActiveDetail = activeDetail;

					// Every change to a line is wrapped between EnableAutoCheckForEditing and
					// DisableAutoCheckForEditing, here and in ApplyPackages.
					newActiveDetail.EnableAutoCheckForEditing();
					newActiveDetail.ItemEvaluate(new ItemEvaluateArgs { Item = Warehouse.Business.Entities.Item.Cache.GetById(detail.ItemId) });
					// The room line carries quantity 1 per period, and package quantities are
					// multiplied from it.
					newActiveDetail.Quantity = 1;
					newActiveDetail.LocationId = detail.LocationId;
					newActiveDetail.LocationName = detail.LocationName;
					newActiveDetail.SourceDetail = detail;
					newActiveDetail.SourceDetailId = detail.DetailId;

					// Если пользователь указывал цену - переносим ее в ручное поле
					if (detail.ManualSalePrice)
					{
						newActiveDetail.OriginalPriceOut = detail.OriginalPriceOut;
						newActiveDetail.OriginalPriceOutBeforePackages = detail.OriginalPriceOut;
						newActiveDetail.ManualSalePrice = true;
					}

					// Устанавливаем количество для не активных строк
					foreach (var _detail in _autoCalculatedDetails)
						if (!ReferenceEquals(_detail, newActiveDetail) && _detail.Quantity.IsZero())
							_detail.Quantity = 1;

					ApplyPackages(profile, detail, newActiveDetail, _autoCalculatedDetails, newDetails);

					newActiveDetail.DisableAutoCheckForEditing();

					continue;
				}

				newActiveDetail = activeDetail;

				newActiveDetail?.EnableAutoCheckForEditing();

				foreach (var _detail in _autoCalculatedDetails)
				{
					if (ReferenceEquals(newActiveDetail, _detail) && _detail.DetailId > 0)
						newActiveDetail.ItemEvaluate(new ItemEvaluateArgs { Item = Warehouse.Business.Entities.Item.Cache.GetById(detail.ItemId) });

					_detail.CheckEditingAllowed();

					// Unsaved lines are collected and removed after the loop. Saved lines keep
					// their row with quantity 0, but only for the current item or oldItemId, so
					// saved lines of other products keep their quantities.
					if (_detail.DetailId <= 0)
					{
						// Запись еще не была сохранена - ее можно удалить из списка
						updatedItemDetails.Add(_detail);
					}
					else
					{
						// Запись была сохранена, просто устанавливаем количество 0

						if (_detail.ItemId != detail.ItemId && _detail.ItemId != oldItemId)
							continue;

						_detail.Quantity = 0;
					}
				}

				if (newActiveDetail != null)
				{
					// When the active line was just zeroed, package quantities computed from it
					// become zero too.
					ApplyPackages(profile, detail, newActiveDetail, _autoCalculatedDetails, newDetails);

					newActiveDetail.DisableAutoCheckForEditing();
				}
			}

			autoCalculatedDetails = details
				.Except(updatedItemDetails)
				.Union(newDetails)
				.OrderBy(d => d.SaleDate)
				.ThenBy(d => d.DetailId)
				.ToList();

			// Clear and AddRange refill the same list instance instead of replacing it.
			details.Clear();
			details.AddRange(autoCalculatedDetails);

			// Price rules run after the merge, so they see the final set of lines.
			RefreshOperationPrices(detail);

			// This pass uses the merged list and adds a fallback to the first line, so
			// ApplyPackageDiscounts gets a line even when every quantity is zero.
			for (var currentProcessDate = startProcessingDate; currentProcessDate <= endProcessingDate; currentProcessDate = GetNextProcessDate(currentProcessDate))
			{
				var _autoCalculatedDetails = autoCalculatedDetails.Where(s => s.ProcessDate == currentProcessDate).ToList();

				var activeDetail =
					_autoCalculatedDetails.FirstOrDefault(d => d.SaleDate == currentProcessDate && d.ProductId == detail.ItemId) ??
					_autoCalculatedDetails.FirstOrDefault(d => d.Quantity > 0) ??
					_autoCalculatedDetails.FirstOrDefault();

				if (IsWithinStay(currentProcessDate) && detail.Adults > 0)
					ApplyPackageDiscounts(profile, detail, activeDetail, _autoCalculatedDetails);
			}
		}

		/// <summary>
		/// Добавляет и обновляет пакеты активной записи
		/// </summary>
		void ApplyPackages(BookingProfile profile, BookingDetail parentDetail, BookingSaleDetail activeDetail, List<BookingSaleDetail> existingDetails, List<BookingSaleDetail> newDetails)
		{
			// Only auto-applied packages whose date, period and room type match values taken from
			// the parent detail are used.
			var packages = profile.PackageSettings
				.Where(p => p.AutoApply && p.Date == parentDetail.LocationId && p.Period == parentDetail.LocationName.ToBookingPeriod() && p.RoomType == (RoomType)parentDetail.ItemId)
				.ToList();

			if (packages.Count == 0)
				return;

			// Captured once before the loop. When the active line already holds a pre-package
			// price, no package subtracts again, so repeated runs do not lower the rate twice.
			var originalPriceOutIsEmpty = !activeDetail.OriginalPriceOutBeforePackages.HasValue;

			foreach (var package in packages)
			{
				var packageTotal = 0.0;

				foreach (var packageItem in package.Items)
				{
					// An existing line for the package item in this period is reused, so reruns
					// update it instead of adding a duplicate.
					var packageDetail = existingDetails.FirstOrDefault(d => d.ItemId == packageItem.ItemId);

					if (packageDetail == null)
					{
						packageDetail = new BookingSaleDetail
						{
							SaleDate = activeDetail.SaleDate
						};
						newDetails.Add(packageDetail);
					}

					packageDetail.EnableAutoCheckForEditing();
					packageDetail.ItemEvaluate(new ItemEvaluateArgs { Item = Warehouse.Business.Entities.Item.Cache.GetById(packageItem.ItemId) });
					switch (packageItem.QuantityMultiplier)
					{
						case QuantityMultiplier.One:
							packageDetail.Quantity = activeDetail.Quantity * packageItem.Quantity;
							break;

						case QuantityMultiplier.PerAdult:
							// A null Adults counts as one. Example: active quantity 1, package
							// item quantity 2 and 3 adults give 6.
							packageDetail.Quantity = activeDetail.Quantity * packageItem.Quantity * (parentDetail.Adults ?? 1);
							break;

						default:
							throw new ArgumentOutOfRangeException();
					}

					packageDetail.LocationId = parentDetail.LocationId;
					packageDetail.LocationName = parentDetail.LocationName;
					packageDetail.SourceDetail = parentDetail;
					packageDetail.SourceDetailId = parentDetail.DetailId;
					packageDetail.SourceSaleDetail = activeDetail;
					packageDetail.DisableAutoCheckForEditing();

					packageTotal += packageDetail.Total;
				}

				if (package.SubtractFromRate && originalPriceOutIsEmpty)
				{
					// For a new line with a base of 100 and packages totalling 30, the rate
					// becomes 70 and 100 is kept as the pre-package price. If the packages total
					// 120, the rate stays at 100. A saved line keeps its base as the rate and
					// stores base plus the total.
					var baseOutPrice = activeDetail.OriginalPriceOutBeforePackages ?? activeDetail.OriginalPriceOut;
					if (activeDetail.DetailId > 0)
					{
						activeDetail.OriginalPriceOut = baseOutPrice;
						activeDetail.OriginalPriceOutBeforePackages = baseOutPrice + packageTotal;
					}
					else
					{
						if (baseOutPrice > packageTotal)
							activeDetail.OriginalPriceOut = baseOutPrice - packageTotal;
						if (baseOutPrice > 0)
							activeDetail.OriginalPriceOutBeforePackages = baseOutPrice;
					}
				}
			}
		}

		private void RefreshOperationPrices(BookingDetail bookingDetail)
		{
			var operations = GroupDetailsByOperation(bookingDetail);
			foreach (var operation in operations)
			{
				// Price rule changes are undone in reverse order before the rules run once more,
				// so their effects do not stack across calls.
				for (var i = operation.Details.Count - 1; i >= 0; i--)
					operation.Details[i].UndoPriceRuleChanges(operation);

				Warehouse.Business.Entities.PriceRule.ApplyBeforeOperationSaved(operation);

				// Writes the repriced operation lines back into this booking's details.
				SyncDetailsWithOperation(operation, bookingDetail);
			}
		}
	}
}
