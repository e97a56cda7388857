/*
 * Keeps per-device fiscal receipt counters, stored as JSON in a CustomConfig record keyed by the
 * registration serial. Each new receipt goes through SetForNewReceipt, which compares today's
 * yyMMdd Z report number with the stored one to detect a day change. On a day change it restarts
 * the daily counter at the receipt's id. It then stamps the receipt with a code and a description
 * line. TryGetReceiptCounters parses that description back into the daily counter, Z number and
 * time. Load, CommitChanges and Delete all find the record by the same category, key and subkey.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;

namespace Warehouse.Hardware.Obrarix.Tanzania
{
    public class Counters : ICloneable
    {
        public Counters() { }

        /// <summary>
        /// Exposed for callers to lock; none of the methods here take it themselves.
        /// </summary>
        private static readonly object syncRoot = new object();
        public static object SyncRoot { get { return syncRoot; } }

        /// <summary>
        /// Receipt id of the first receipt in the current Z period; the daily counter is counted
        /// from here.
        /// </summary>
        [JsonProperty("DailyCounterStart")]
        public long DailyCounterStart { get; set; }

        /// <summary>
        /// Serialized under the name LastZReportNumber, not the property name.
        /// </summary>
        [JsonProperty("LastZReportNumber")]
        public int CurrentZReportNumber { get; set; }

        [JsonProperty("LastCreatedZReportNumber")]
        public int LastCreatedZReportNumber { get; set; }

        [JsonProperty("LastZReportExecution")]
        public DateTime? LastZReportExecution { get; set; }

        [JsonProperty("LastZReportSent")]
        public DateTime? LastZReportSent { get; set; }

        [JsonProperty("GrossSales")]
        public double GrossSales { get; set; }

        [JsonProperty("TotalGrossA")]
        public double? TotalGrossA { get; set; }
        [JsonProperty("TotalNetA")]
        public double TotalNetA { get; set; }
        [JsonProperty("TotalTaxA")]
        public double TotalTaxA { get; set; }

        [JsonProperty("TotalGrossB")]
        public double? TotalGrossB { get; set; }
        [JsonProperty("TotalNetB")]
        public double TotalNetB { get; set; }
        [JsonProperty("TotalTaxB")]
        public double TotalTaxB { get; set; }

        [JsonProperty("TotalGrossC")]
        public double? TotalGrossC { get; set; }
        [JsonProperty("TotalNetC")]
        public double TotalNetC { get; set; }
        [JsonProperty("TotalTaxC")]
        public double TotalTaxC { get; set; }

        [JsonProperty("TotalGrossD")]
        public double? TotalGrossD { get; set; }

        [JsonProperty("TotalGrossE")]
        public double? TotalGrossE { get; set; }

        /// <summary>
        /// Returns false and leaves the receipt untouched when the clock has gone back to an
        /// earlier day. It also returns false when a new day begins before the current day's Z
        /// report was created. Example: stored 240101, today 240102, and LastCreatedZReportNumber
        /// equal to 240101, so receipt 57 becomes the new DailyCounterStart.
        /// </summary>
        public bool SetForNewReceipt(RegistrationResponse registration, Sale sale)
        {
            var receipt = sale.Receipt;
            var save = false;
            var zNum = GetZReportNumber();

            if (zNum > CurrentZReportNumber)
            {
                if (LastCreatedZReportNumber != CurrentZReportNumber)
                {
                    return false;
                }

                DailyCounterStart = receipt.ReceiptId;
                CurrentZReportNumber = zNum;
                save = true;
            }
            else if (zNum < CurrentZReportNumber)
            {
                return false;
            }

            // Example: start 50, receipt id 57 gives OP 8.
            long dailyCounter = (receipt.ReceiptId - DailyCounterStart + 1);
            receipt.ECRReceiptID = registration.ReceiptCode + (receipt.ReceiptId).ToString();
            // TryGetReceiptCounters reads this text back; the tabs satisfy its \s+. Parsing
            // succeeds only if ReceiptCode starts with "AK-".
            receipt.Description = $"RC: {registration.ReceiptCode}{receipt.ReceiptId}\tOP: {dailyCounter}\tDC: {zNum}\tDATE: {sale.TimeStamp:HH':'mm':'ss}";

            // The counters are persisted only on a day change; receipts within the same day change
            // nothing stored.
            if (save)
            {
                CommitChanges(registration);
            }

            return true;
        }

        public static int GetZReportNumber(DateTime? dateTime = null)
        {
            // For example, 2 March 2024 gives "240302", which becomes 240302.
            return Convert.ToInt32((dateTime ?? BusinessDomain.Now).ToString("yyMMdd"));
        }

        public static DateTime GetZReportDate(int zNum)
        {
            // Only six-digit values are treated as dates; anything else falls back to yesterday.
            if (zNum >= 100_000 && zNum <= 999_999)
            {
                return DateTime.ParseExact(zNum.ToString(System.Globalization.CultureInfo.InvariantCulture), "yyMMdd", null, System.Globalization.DateTimeStyles.AssumeLocal);
            }
            else
            {
                return BusinessDomain.Today.AddDays(-1);
            }
        }

        public static int GetNextZReportNumber(int zNum)
        {
            // Stepping through a real date handles month ends: 240131 becomes 240201.
            return GetZReportNumber(GetZReportDate(zNum).AddDays(1));
        }

        public static int GetPrevZReportNumber(int zNum)
        {
            return GetZReportNumber(GetZReportDate(zNum).AddDays(-1));
        }

        public void CommitChanges(RegistrationResponse registration)
        {
            // Reuses the existing record, or builds one with the same lookup fields so that Load
            // finds it later.
            var cfg = Warehouse.Business.Entities.CustomConfig.Get(nameof(Counters), string.Empty, registration.Serial, nameof(Counters), null, null, false).FirstOrDefault() ?? new CustomConfig
            {
                Category = nameof(Counters),
                Profile = string.Empty,
                Key = registration.Serial,
                SubKey = nameof(Counters),
                Format = CustomConfig.FormatNames.JSON,
            };

            cfg.SetJsonData(this);
            cfg.CommitChanges();
        }

        public static Counters Load(RegistrationResponse registration)
        {
            var cfg = Warehouse.Business.Entities.CustomConfig.Get(nameof(Counters), string.Empty, registration.Serial, nameof(Counters), null, null, false).FirstOrDefault();
            // With no stored record, all counters start at zero. The next SetForNewReceipt then
            // sees a newer Z number and both report numbers equal, so it resets.
            return cfg?.GetJsonData<Counters>() ?? new Counters();
        }

        public static void Delete(RegistrationResponse registration)
        {
            // Removes every matching record, not just the first.
            var cfgs = Warehouse.Business.Entities.CustomConfig.Get(nameof(Counters), string.Empty, registration.Serial, nameof(Counters), null, null, true);

            foreach (var cfg in cfgs)
            {
                Warehouse.Business.Entities.CustomConfig.Delete(cfg.Id);
            }
        }

        public static bool TryGetReceiptCounters(Warehouse.Business.Entities.ECRReceipt receipt, out string dailyCounter, out string zNumber, out DateTime receiptDateTime)
        {
            var regexMatch = Regex.Match(receipt.Description, @"RC:\s?(?<Prefix>AK-[-a-zA-Z0-9]+)\s+OP:\s?(?<DailyCounter>[0-9]+)\s+DC:\s?(?<ZNumber>[0-9]+)\s+DATE:\s?(?<Time>[0-9]{2}:[0-9]{2}:[0-9]{2})");

            if (!regexMatch.Success)
            {
                dailyCounter = null;
                zNumber = null;
                receiptDateTime = DateTime.Now;
                return false;
            }

            dailyCounter = regexMatch.Groups["DailyCounter"].Value;
            zNumber = regexMatch.Groups["ZNumber"].Value;
            var time = regexMatch.Groups["Time"].Value;
            // Joins the date and time, as in "240302" plus "14:05:09". Returns false if the Z
            // number is not a valid date.
            if (!DateTime.TryParseExact(zNumber + time, "yyMMddHH:mm:ss", null, System.Globalization.DateTimeStyles.AssumeLocal, out receiptDateTime))
            {
                return false;
            }

            return true;
        }

        public object Clone()
        {
            // A shallow copy is enough because every field is a value type, so the copy is
            // independent.
            return MemberwiseClone();
        }
    }
}
