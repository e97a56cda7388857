/*
 * Fills a Counters object with per-VAT-group net, tax and gross totals and a running GrossSales
 * sum, for the groups coded A to E. GetCountersFromEJ reads aggregated rows from an electronic
 * journal table, keyed by the registration serial, and resets the counters it fills first.
 * GetCountersFromSales groups the detail lines of in-memory sales and adds to whatever the
 * counters already hold. Both methods match a result row to a group by comparing the row's first
 * value with the group's cached Rate, and round every total to two decimals.
 */
using System;
using Warehouse.Data;
using Warehouse.Hardware;
using System.Linq;
using Mono.Addins;
using Newtonsoft.Json;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Hardware.Drivers;
using Warehouse.Hardware.Obrarix.Tanzania;
using System.Collections.Generic;

sealed partial class EcrPrinterDriver : CashReceiptPrinterBase<EmptyDeviceConnector>, ICommonCashRegisterDevice, ISalesDataController
{
    /// <summary>
    /// Only groups A to C get net and tax totals; D and E get a gross total alone. A group missing
    /// from the VAT cache, or with no matching row, keeps the zero set just before its block.
    /// </summary>
    private void GetCountersFromEJ(Warehouse.Hardware.Obrarix.Tanzania.Counters counters)
    {
        Warehouse.Business.Entities.VATGroup vatGroup;
        // Must run before the GetFieldFullName calls below, because it changes the names they
        // return. It also stays set on the shared FieldsTable after this method returns.
        BusinessDomain.DataAccessProvider.FieldsTable.UseAltNames = BusinessDomain.AppConfiguration.VATIncluded;
        // The table name and the filter column both come from the same string-table entry. @0 is
        // the registration serial and @1 restricts rows to FROZEN = 1. The fourth column adds the
        // percentage in the second field to each row's first field, so a row with 100 and 18
        // contributes 118.
        var salesA = BusinessDomain.DataAccessProvider.ExecuteList<ObjectsContainer<long, double, double, double>>(string.Format("SELECT 1, Sum(r.{0}), Sum(r.{1}), Sum(r.{0} * (1 + (r.{1} / 100))) FROM ej{2} r WHERE r.{2} = @0 AND r.FROZEN = @1", new object[]
        {
            BusinessDomain.DataAccessProvider.FieldsTable.GetFieldFullName(DataField.BP_FRMNUM),
            BusinessDomain.DataAccessProvider.FieldsTable.GetFieldFullName(DataField.BP_FRMCOD),
            StringTable.GetString2(-1981903656)
        }), new DbParam("0", registration.Serial), new DbParam("1", 1));
        counters.TotalNetA = 0;
        counters.TotalTaxA = 0;
        counters.TotalGrossA = 0;
        // GrossSales is reset only here. Each group block below adds its gross total to it, so
        // after A = 118 and B = 50 it holds 168.
        counters.GrossSales = 0;
        vatGroup = Warehouse.Business.Entities.VATGroup.Cache.GetByCode("A");
        if (vatGroup != null)
        {
            // For this query, Value2 goes to net and Value3 goes to tax. GetCountersFromSales maps
            // its own Value2 and Value3 the other way round.
            var salesAA = salesA.FirstOrDefault(totals => totals.Value1 == vatGroup.Rate);
            if (salesAA != null)
            {
                counters.TotalNetA = Number.Round(salesAA.Value2, 2);
                counters.TotalTaxA = Number.Round(salesAA.Value3, 2);
                counters.TotalGrossA = Number.Round(salesAA.Value4, 2);
                counters.GrossSales = Number.Round(counters.GrossSales + salesAA.Value4, 2);
            }
        }
      
        counters.TotalNetB = 0; counters.TotalTaxB = 0; counters.TotalGrossB = 0;
        vatGroup = Warehouse.Business.Entities.VATGroup.Cache.GetByCode("B");
        if (vatGroup != null)
        {
            var salesBB = salesA.FirstOrDefault(totals => totals.Value1 == vatGroup.Rate);
            if (salesBB != null)
            {
                counters.TotalNetB = Number.Round(salesBB.Value2, 2);
                counters.TotalTaxB = Number.Round(salesBB.Value3, 2);
                counters.TotalGrossB = Number.Round(salesBB.Value4, 2);
                counters.GrossSales = Number.Round(counters.GrossSales + salesBB.Value4, 2);
            }
        }


        counters.TotalNetC = 0; counters.TotalTaxC = 0; counters.TotalGrossC = 0;
        vatGroup = Warehouse.Business.Entities.VATGroup.Cache.GetByCode("C");
        if (vatGroup != null)
        {
            var salesCC = salesA.FirstOrDefault(totals => totals.Value1 == vatGroup.Rate);
            if (salesCC != null)
            {
                counters.TotalNetC = Number.Round(salesCC.Value2, 2);
                counters.TotalTaxC = Number.Round(salesCC.Value3, 2);
                counters.TotalGrossC = Number.Round(salesCC.Value4, 2);
                counters.GrossSales = Number.Round(counters.GrossSales + salesCC.Value4, 2);
            }
        }

        // For D, only the gross field is reset and filled. TotalNetD and TotalTaxD keep whatever
        // value they held before.
        counters.TotalGrossD = 0;
        vatGroup = Warehouse.Business.Entities.VATGroup.Cache.GetByCode("D");
        if (vatGroup != null)
        {
            var salesDD = salesA.FirstOrDefault(totals => totals.Value1 == vatGroup.Rate);
            if (salesDD != null)
            {
                counters.TotalGrossD = Number.Round(salesDD.Value4, 2);
                counters.GrossSales = Number.Round(counters.GrossSales + salesDD.Value4, 2);
            }
        }

        counters.TotalGrossE = 0;
        vatGroup = Warehouse.Business.Entities.VATGroup.Cache.GetByCode("E");
        if (vatGroup != null)
        {
            var salesEE = salesA.FirstOrDefault(totals => totals.Value1 == vatGroup.Rate);
            if (salesEE != null)
            {
                counters.TotalGrossE = Number.Round(salesEE.Value4, 2);
                counters.GrossSales = Number.Round(counters.GrossSales + salesEE.Value4, 2);
            }
        }
    }
    /// <summary>
    /// Nothing is reset here. Each total is added to its current value, so running this after
    /// GetCountersFromEJ gives journal totals plus these sales.
    /// </summary>
    private void GetCountersFromSales(Warehouse.Hardware.Obrarix.Tanzania.Counters counters, List<Warehouse.Business.Operations.Sale> currentShiftSales)
    {
        Warehouse.Business.Entities.VATGroup vatGroup;

        // Service sales are skipped. Detail lines are grouped by SP_NEWPR, whose key is later
        // compared with a group's Rate. Each group yields the HLP_TVA sum, the HLP_VAL sum, and
        // the sum of HLP_VAL + HLP_VTV as its gross.
        var salesA = currentShiftSales.Where(r => r.SalesType != SaleType.Service).SelectMany(r => r.SalesDetail).GroupBy(r => r.SP_NEWPR)
            .Select(r => new ObjectsContainer<long, double, double, double>(r.Key, r.Sum(d => d.HLP_TVA), r.Sum(d => d.HLP_VAL), r.Sum(d => d.HLP_VAL + d.HLP_VTV))).ToList();

        vatGroup = Warehouse.Business.Entities.VATGroup.Cache.GetByCode("A");
        if (vatGroup != null)
        {
            // GroupBy keys are unique, so at most one entry matches a rate, and FirstOrDefault
            // only serves to return null when no entry matches.
            var totals = salesA.FirstOrDefault(r => r.Value1 == vatGroup.Rate);
            if (totals != null)
            {
                // Value2, the HLP_TVA sum, is added to tax, and Value3, the HLP_VAL sum, is added
                // to net.
                counters.TotalTaxA = Number.Round(counters.TotalTaxA + totals.Value2, 2);
                counters.TotalNetA = Number.Round(counters.TotalNetA + totals.Value3, 2);
                // The gross fields are nullable, so the sum is unwrapped with GetValueOrDefault
                // before rounding.
                counters.TotalGrossA = Number.Round((counters.TotalGrossA + totals.Value4).GetValueOrDefault(), 2);
                counters.GrossSales = Number.Round(counters.GrossSales + totals.Value4, 2);
            }
        }

        vatGroup = Warehouse.Business.Entities.VATGroup.Cache.GetByCode("B");
        if (vatGroup != null)
        {
            var totals = salesA.FirstOrDefault(r => r.Value1 == vatGroup.Rate);
            if (totals != null)
            {
                counters.TotalTaxB = Number.Round(counters.TotalTaxB + totals.Value2, 2);
                counters.TotalNetB = Number.Round(counters.TotalNetB + totals.Value3, 2);
                counters.TotalGrossB = Number.Round((counters.TotalGrossB + totals.Value4).GetValueOrDefault(), 2);
                counters.GrossSales = Number.Round(counters.GrossSales + totals.Value4, 2);
            }
        }

        vatGroup = Warehouse.Business.Entities.VATGroup.Cache.GetByCode("C");
        if (vatGroup != null)
        {
            var totals = salesA.FirstOrDefault(r => r.Value1 == vatGroup.Rate);
            if (totals != null)
            {
                counters.TotalTaxC = Number.Round(counters.TotalTaxC + totals.Value2, 2);
                counters.TotalNetC = Number.Round(counters.TotalNetC + totals.Value3, 2);
                counters.TotalGrossC = Number.Round((counters.TotalGrossC + totals.Value4).GetValueOrDefault(), 2);
                counters.GrossSales = Number.Round(counters.GrossSales + totals.Value4, 2);
            }
        }

        // As in the journal method, D and E only add to their gross total and to GrossSales.
        vatGroup = Warehouse.Business.Entities.VATGroup.Cache.GetByCode("D");
        if (vatGroup != null)
        {
            var totals = salesA.FirstOrDefault(r => r.Value1 == vatGroup.Rate);
            if (totals != null)
            {
                counters.TotalGrossD = Number.Round((counters.TotalGrossD + totals.Value4).GetValueOrDefault(), 2);
                counters.GrossSales = Number.Round(counters.GrossSales + totals.Value4, 2);
            }
        }

        vatGroup = Warehouse.Business.Entities.VATGroup.Cache.GetByCode("E");
        if (vatGroup != null)
        {
            var totals = salesA.FirstOrDefault(r => r.Value1 == vatGroup.Rate);
            if (totals != null)
            {
                // E is the last group handled. A detail line whose SP_NEWPR matches none of the
                // rates of A to E adds to no counter.
                counters.TotalGrossE = Number.Round((counters.TotalGrossE + totals.Value4).GetValueOrDefault(), 2);
                counters.GrossSales = Number.Round(counters.GrossSales + totals.Value4, 2);
            }
        }
    }
}
