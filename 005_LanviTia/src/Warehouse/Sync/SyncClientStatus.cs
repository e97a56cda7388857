/*
 * Lists the states and events a sync client can report, from connecting, upgrading and authorizing
 * through command handling and progress changes to failures such as license limits, missing
 * provisioning or an invalid hosting environment name.
 */
using System.Security.Cryptography;
using Warehouse.Business;
using Warehouse.Data;

namespace Warehouse.Sync
{
    internal enum SyncClientStatus
    {
        Disconnected,
        Connecting,
        Upgrading,
        Connected,
        ReplicaIdNotSet,
        WaitingForCommand,
        ExecutingCommand,
        ErrorReceived,
        WaitingForReconnect,
        NotProvisioned,
        DbDisconnected,
        UploadProgressChanged,
        DownloadProgressChanged,
        WorkProgressChanged,
        LicenseLimitationReached,
        NoSessionToken,
        ClientUpdateRequired,
        Authorizing,
        NoAccess,
        HostingEnvironmentRequestFailed,
        InvalidHostingEnvironmentName
    }
}
