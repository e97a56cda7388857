namespace Warehouse.Data
{
    /// <summary>
    /// Where a promotion stands: by its dates (not started, started or ending today, ended, …) or by
    /// its own state.
    /// </summary>
    public enum PromotionStatus
    {
        Inactive = 0,
        NotStarted = 1,
        StartingTomorrow = 2,
        StartedToday = 3,
        StartedYesterday = 4,
        Active = 5,
        EndingToday = 6,
        EndingTomorrow = 7,
        EndedYesterday = 8,
        Ended = 9,
        Finished = 10,
        AwaitingActivation = 11,
        AwaitingExpiration = 12,
        AutoConfirm = 13,
        Suspended = 14,
        TransferRequested = 15,
        Deleted = 16
    }
}
