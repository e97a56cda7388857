using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using static Warehouse.AdvancedOperations.Business.Configuration;
using BusinessDomain = Warehouse.Business.BusinessDomain;

namespace Warehouse.AdvancedOperations.Operations
{
    partial class HistoryEraser
    {
        /// <summary>
        /// Replaces the cash book entries of the location dated before the period's end with one
        /// entry on that date holding their balance (income minus expense), so the cash desk keeps
        /// its amount after the deletion.
        /// </summary>
        private void AddPeriodBalanceToCashbook(long locationId)
        {
            ObjectsContainer<double, double> before = DataProviderExtender.GetCashBookBalances(locationId);
            DataProviderExtender.DeleteCashBookEntries(date, locationId);
            ObjectsContainer<double, double> after = DataProviderExtender.GetCashBookBalances(locationId);

            double balance = (before.Value1 - after.Value1) - (before.Value2 - after.Value2);
            if (Number.IsZero(balance))
                return;

            User user = BusinessDomain.LoggedInUser;
            var entry = new CashBookEntry
            {
                Date = date,
                LocationId = locationId,
                UserId = user != null ? user.Id : 0,
                Amount = Math.Abs(balance),
                PaymentDirection = balance > 0 ? TurnoverDirection.In : TurnoverDirection.Out,
                TurnoverType = balance > 0 ? BaseTurnoverType.Income : BaseTurnoverType.Expense,
                Description = Translator.GetString("Balance of the deleted period")
            };
            entry.CommitChanges();
        }

        /// <summary>
        /// Records what the deleted operations left in each location (the quantities reduced by
        /// UpdateAvailabilityAfterDeletion) as stock-takings dated at the period's end, at most
        /// MAX_STOCKTAKING_DETAILS lines each. They are written as plain rows: the stock itself
        /// already holds these quantities.
        /// </summary>
        private void CreatePeriodStockTakings(bool useLots, List<ObjectsContainer<long, long, double, double, double, long, string>> quantities,
            params long[] locationIds)
        {
            User user = BusinessDomain.LoggedInUser;
            long userId = user != null ? user.Id : 0;
            foreach (long locationId in locationIds)
            {
                long id = locationId;
                var rows = quantities.Where(q => q.Value1 == id && !Number.IsZero(q.Value5)).ToList();
                for (int start = 0; start < rows.Count; start += MAX_STOCKTAKING_DETAILS)
                {
                    var stockTaking = new StockTaking
                    {
                        Date = date,
                        LocationId = locationId,
                        UserId = userId,
                        LoggedInUserId = userId,
                        State = OperationState.Saved
                    };
                    stockTaking.Id = stockTaking.CreateNewId();

                    var details = new List<object>();
                    foreach (var row in rows.Skip(start).Take(MAX_STOCKTAKING_DETAILS))
                    {
                        var detail = new StockTakingDetail
                        {
                            ItemId = row.Value2,
                            Quantity = row.Value5,
                            PriceIn = row.Value3
                        };
                        if (useLots)
                        {
                            detail.LotId = row.Value6;
                            detail.LotNumber = row.Value7;
                        }
                        details.Add(detail);
                    }

                    DataProviderExtender.AddUpdateOperation(stockTaking, details);
                }
            }
        }
    }
}
