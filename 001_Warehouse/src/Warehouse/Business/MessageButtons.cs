using System;

namespace Warehouse.Business
{
    /// <summary>
    /// Buttons offered with a hardware error message and the one the user chose. Abort and ignore
    /// are offered as Cancel, the only way out of the operation the dialog has.
    /// </summary>
    [Flags]
    public enum MessageButtons
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Retry = 4,
        Yes = 8,
        No = 16,
        Restart = 32,
        Remember = 64,
        All = OK | Cancel | Retry | Yes | No | Restart | Remember,
        RetryCancel = Retry | Cancel,
        RetryAbort = Retry | Cancel,
        AbortIgnore = Cancel,
        AbortRetryIgnore = Cancel | Retry,
        CancelCancelIgnoreRetry = Cancel | Retry
    }
}
