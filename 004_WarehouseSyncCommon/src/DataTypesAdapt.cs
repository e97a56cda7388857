namespace Warehouse.Sync.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Warehouse.Business;

    public class LicensingStatus
    {
 
        public string Owner { get; set; }
 
        public string Plan { get; set; }
 
        public DateTime? ValidFrom { get; set; }
 
        public DateTime? ValidUntil { get; set; }
 
        public int EmptyGroups { get; set; }
 
        public int CurrentReplicas { get; set; }
 
        public int MaxReplicas { get; set; }
 
        public bool AllowRemoteWipe { get; set; }
 
        public bool TrialUsed { get; set; }

        public WarehouseLicenseInfo[] WarehouseLicenses { get; set; }
 
        public bool MineLorProTrialUsed { get; set; }
 
        public DateTime? VCValidFrom { get; set; }
 
        public DateTime? VCValidUntil { get; set; }
 
        public int VCCurrentMachines { get; set; }
 
        public int VCMaxMachines { get; set; }
 
        /// <summary>
        /// Only the exact, case-sensitive plan text "Trialware" counts as free, and a null Plan
        /// does not.
        /// </summary>
        public bool CheckIsFree() => this.Plan == "Trialware";
    }

    public class LocationDescription
    {
        public long Id { get; set; }
 
        public string Name { get; set; }
 
        /// <summary>
        /// Null when no copy manages this location.
        /// </summary>
        public Guid? ManagedByReplicaId { get; set; }
    }

    /// <summary>
    /// A remote database SQL query result.
    /// </summary>
    public class QueryResult
    {
        /// <summary>
        /// Number of affected records (for DML queries).
        /// </summary>
        public int RecordsAffected { get; set; }
        
        /// <summary>
        /// Column names in the same order as the <cref>Data</cref> fields.
        /// </summary>
        public string[] ColumnNames { get; set; }
        
        /// <summary>
        /// Column data types in the SQL invariant format in the same order as the <cref>Data</cref> fields.
        /// </summary>
        public string[] ColumnTypeNames { get; set; }

        /// <summary>
        /// Data rows of the result: a list of arrays where each array represents a data row of the same length.
        /// </summary>
        public List<object[]> Data { get; set; }
        
        /// <summary>
        /// Formats the query result as text.
        /// </summary>
        /// <returns>Query result formatted as a tab-separated text table: column names first, data rows follows.</returns>
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();

            sb.AppendLine("RecordsAffected = " + this.RecordsAffected);
            
            // This reads ColumnNames and Data with no null check, so a result without columns or
            // rows must carry empty arrays and lists, not null.
            sb.AppendLine(string.Join("\t", this.ColumnNames));
            // Each row's cells are joined in array order, so rows line up under the headers only
            // if every row has as many cells as ColumnNames has names.
            foreach (var dataRow in this.Data)
                sb.AppendLine(string.Join("\t", dataRow.Select(item => item == null ? "null" : item.ToString())));

            return sb.ToString();
        }
    }

    /// <summary>
    /// Replica description.
    /// </summary>
    public class ReplicaDescription
    {
        /// <summary>
        /// Fixed identifier of the cloud-side copy, so it can be told apart from device copies by
        /// Id.
        /// </summary>
        public static readonly Guid SeldaNexReplicaId = new Guid("917819CA-8877-4264-8B37-5B942095C704");

        public Guid Id { get; set; }

        public string Name { get; set; }

        public ReplicationMode Mode { get; set; }

        public bool LocalDataOnly { get; set; }

        public SyncPriority SyncPriority { get; set; }

        public DateTime? LastSyncTimestamp { get; set; }

        public ReplicaStatus Status { get; set; }

        public bool IsWipePending { get; set; }

        public bool IsSupport { get; set; }

        public bool OptimizeAvailable { get; set; }

        public bool Optimize { get; set; }

        public int OptimizeRunAfter { get; set; }

        public bool OptimizeOperations { get; set; }

        public int OptimizeDeletionPeriod { get; set; }

        public OptimizationPeriodType OptimizePeriodType { get; set; }

        public bool OptimizeKeepUnpaidOperations { get; set; }

        public bool OptimizeKeepOperationsBeforeManagerEndOfDayReport { get; set; }

        public bool OptimizeKeepOperationsWithCashReceipts { get; set; }

        public string GetSyncMode()
        {
            var syncModeTokens = new List<string>();
            if (this.LocalDataOnly)
                syncModeTokens.Add(Translator.GetString("LocalDataOnly"));
            if (this.Mode == ReplicationMode.ReadOnly)
                syncModeTokens.Add(Translator.GetString("ReadOnly"));
            // Bidirectional is used only when neither restriction applies, so a local-only
            // read-only copy shows "LocalDataOnly | ReadOnly".
            if (syncModeTokens.Count == 0)
                syncModeTokens.Add(Translator.GetString("Bidirectional"));

            return string.Join(" | ", syncModeTokens);
        }

        /// <summary>
        /// Returns the priority string
        /// </summary>
        public string GetPriorityString()
        {
            switch (this.SyncPriority)
            {
                case SyncPriority.Low:
                    // Low priority is shown to the user as "Normal", not "Low".
                    return Translator.GetString("Normal");
                case SyncPriority.High:
                    return Translator.GetString("Priority");
            }

            // Any priority other than Low or High gives an empty string rather than an error.
            return string.Empty;
        }
 
        /// <summary>
        /// The name is wrapped in double quotes, giving text like "Shop" (id: ...), so a blank name
        /// still shows.
        /// </summary>
        public override string ToString() => string.Format(
        @"""{0}"" (id: {1})",
            this.Name,
            this.Id);
    }
}
