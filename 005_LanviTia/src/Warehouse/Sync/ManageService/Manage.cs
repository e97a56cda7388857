using System;
using System.ComponentModel;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace Warehouse.Sync.ManageService
{
    /// <summary>
    /// Client proxy of the SeldaNex account and replica service (Manage.asmx), SOAP 1.1 document/literal over HTTP.
    /// Every operation takes the same three base64 byte arrays: the RSA-wrapped AES IV, the RSA-wrapped AES key and
    /// the AES-encrypted JSON parameters (see SyncHelper); it returns one byte array, the AES-encrypted JSON reply.
    /// The address comes from SyncConfigurationBase.ManageServiceUrl (set by the caller through Url).
    /// </summary>
    [WebServiceBinding(Name = "ManageSoap", Namespace = Manage.ServiceNamespace)]
    public class Manage : SoapHttpClientProtocol
    {
        /// <summary>
        /// Used in every SOAP action and as the request and response namespace. It has to match the
        /// service exactly, or calls are rejected.
        /// </summary>
        internal const string ServiceNamespace = "http://obrarix.net/";

        #region AddReplica

        /// <summary>
        /// Raised when AddReplicaAsync completes, through the synchronization context captured at
        /// the call, so a UI-thread caller gets it on that thread.
        /// </summary>
        public event EventHandler<AddReplicaCompletedEventArgs> AddReplicaCompleted;

        /// <summary>
        /// The action is the namespace plus the operation name. In wrapped literal style the
        /// parameter names become element names, so renaming encIV, encKey or encParams breaks the
        /// call.
        /// </summary>
        [SoapDocumentMethod(ServiceNamespace + "AddReplica", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] AddReplica(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            // Invoke returns the return value first and any out parameters after it. There are
            // none here, so index 0 is the encrypted reply. A SOAP fault is thrown, not returned.
            return (byte[])Invoke("AddReplica", new object[] { encIV, encKey, encParams })[0];
        }

        public void AddReplicaAsync(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            // No user state is passed. Errors and cancellation arrive in the event args instead of
            // being thrown here.
            InvokeAsync("AddReplica", new object[] { encIV, encKey, encParams }, arg =>
                {
                    InvokeCompletedEventArgs a = (InvokeCompletedEventArgs)arg;
                    // Results, error and cancel flag are passed on unchanged. Reading Result on a
                    // failed call throws.
                    AddReplicaCompleted?.Invoke(this, new AddReplicaCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
                }, null);
        }

        #endregion

        #region DeleteReplica

        /// <summary>
        /// Raised on completion of DeleteReplicaAsync, in the same way as AddReplicaCompleted.
        /// </summary>
        public event EventHandler<DeleteReplicaCompletedEventArgs> DeleteReplicaCompleted;

        /// <summary>
        /// Same wire contract as AddReplica: three encrypted arrays in, one encrypted array out.
        /// </summary>
        [SoapDocumentMethod(ServiceNamespace + "DeleteReplica", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] DeleteReplica(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            return (byte[])Invoke("DeleteReplica", new object[] { encIV, encKey, encParams })[0];
        }

        public void DeleteReplicaAsync(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            // A failure here reaches the caller only through DeleteReplicaCompleted.
            InvokeAsync("DeleteReplica", new object[] { encIV, encKey, encParams }, arg =>
                {
                    InvokeCompletedEventArgs a = (InvokeCompletedEventArgs)arg;
                    DeleteReplicaCompleted?.Invoke(this, new DeleteReplicaCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
                }, null);
        }

        #endregion

        #region EditGroupInfo

        /// <summary>
        /// Raised on completion of EditGroupInfoAsync.
        /// </summary>
        public event EventHandler<EditGroupInfoCompletedEventArgs> EditGroupInfoCompleted;

        /// <summary>
        /// The operation name appears both in the action and as the request element name, so both
        /// must match the service.
        /// </summary>
        [SoapDocumentMethod(ServiceNamespace + "EditGroupInfo", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] EditGroupInfo(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            return (byte[])Invoke("EditGroupInfo", new object[] { encIV, encKey, encParams })[0];
        }

        public void EditGroupInfoAsync(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            // Nothing is thrown from this method for a failed call. Subscribers see the error
            // through Result.
            InvokeAsync("EditGroupInfo", new object[] { encIV, encKey, encParams }, arg =>
                {
                    InvokeCompletedEventArgs a = (InvokeCompletedEventArgs)arg;
                    EditGroupInfoCompleted?.Invoke(this, new EditGroupInfoCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
                }, null);
        }

        #endregion

        #region DeleteGroup

        /// <summary>
        /// Raised on completion of DeleteGroupAsync.
        /// </summary>
        public event EventHandler<DeleteGroupCompletedEventArgs> DeleteGroupCompleted;

        /// <summary>
        /// Same three encrypted arrays in and one out. The meaning of the reply is decided by the
        /// caller after decryption.
        /// </summary>
        [SoapDocumentMethod(ServiceNamespace + "DeleteGroup", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] DeleteGroup(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            return (byte[])Invoke("DeleteGroup", new object[] { encIV, encKey, encParams })[0];
        }

        public void DeleteGroupAsync(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            InvokeAsync("DeleteGroup", new object[] { encIV, encKey, encParams }, arg =>
                {
                    InvokeCompletedEventArgs a = (InvokeCompletedEventArgs)arg;
                    DeleteGroupCompleted?.Invoke(this, new DeleteGroupCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
                }, null);
        }

        #endregion

        #region GetAccessTokenTimeStamp

        /// <summary>
        /// Raised on completion of GetAccessTokenTimeStampAsync.
        /// </summary>
        public event EventHandler<GetAccessTokenTimeStampCompletedEventArgs> GetAccessTokenTimeStampCompleted;

        /// <summary>
        /// Like every operation here, the reply is still encrypted and must go through SyncHelper
        /// before use.
        /// </summary>
        [SoapDocumentMethod(ServiceNamespace + "GetAccessTokenTimeStamp", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] GetAccessTokenTimeStamp(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            return (byte[])Invoke("GetAccessTokenTimeStamp", new object[] { encIV, encKey, encParams })[0];
        }

        public void GetAccessTokenTimeStampAsync(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            InvokeAsync("GetAccessTokenTimeStamp", new object[] { encIV, encKey, encParams }, arg =>
                {
                    InvokeCompletedEventArgs a = (InvokeCompletedEventArgs)arg;
                    GetAccessTokenTimeStampCompleted?.Invoke(this, new GetAccessTokenTimeStampCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
                }, null);
        }

        #endregion

        #region ReqestAccessToken

        /// <summary>
        /// Raised on completion of ReqestAccessTokenAsync.
        /// </summary>
        public event EventHandler<ReqestAccessTokenCompletedEventArgs> ReqestAccessTokenCompleted;

        /// <summary>
        /// The operation name is sent exactly as spelled here, in the action and the request
        /// element, and must keep the service's spelling.
        /// </summary>
        [SoapDocumentMethod(ServiceNamespace + "ReqestAccessToken", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] ReqestAccessToken(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            return (byte[])Invoke("ReqestAccessToken", new object[] { encIV, encKey, encParams })[0];
        }

        public void ReqestAccessTokenAsync(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            InvokeAsync("ReqestAccessToken", new object[] { encIV, encKey, encParams }, arg =>
                {
                    InvokeCompletedEventArgs a = (InvokeCompletedEventArgs)arg;
                    ReqestAccessTokenCompleted?.Invoke(this, new ReqestAccessTokenCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
                }, null);
        }

        #endregion

        #region CheckAccessToken

        /// <summary>
        /// Raised on completion of CheckAccessTokenAsync.
        /// </summary>
        public event EventHandler<CheckAccessTokenCompletedEventArgs> CheckAccessTokenCompleted;

        /// <summary>
        /// A null reply is returned as null and not turned into an exception here.
        /// </summary>
        [SoapDocumentMethod(ServiceNamespace + "CheckAccessToken", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] CheckAccessToken(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            return (byte[])Invoke("CheckAccessToken", new object[] { encIV, encKey, encParams })[0];
        }

        public void CheckAccessTokenAsync(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            InvokeAsync("CheckAccessToken", new object[] { encIV, encKey, encParams }, arg =>
                {
                    InvokeCompletedEventArgs a = (InvokeCompletedEventArgs)arg;
                    CheckAccessTokenCompleted?.Invoke(this, new CheckAccessTokenCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
                }, null);
        }

        #endregion

        #region DeleteAccessToken

        /// <summary>
        /// Raised on completion of DeleteAccessTokenAsync.
        /// </summary>
        public event EventHandler<DeleteAccessTokenCompletedEventArgs> DeleteAccessTokenCompleted;

        /// <summary>
        /// Same contract as the other operations. Only the operation name differs.
        /// </summary>
        [SoapDocumentMethod(ServiceNamespace + "DeleteAccessToken", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] DeleteAccessToken(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            return (byte[])Invoke("DeleteAccessToken", new object[] { encIV, encKey, encParams })[0];
        }

        public void DeleteAccessTokenAsync(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            InvokeAsync("DeleteAccessToken", new object[] { encIV, encKey, encParams }, arg =>
                {
                    InvokeCompletedEventArgs a = (InvokeCompletedEventArgs)arg;
                    DeleteAccessTokenCompleted?.Invoke(this, new DeleteAccessTokenCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
                }, null);
        }

        #endregion

        #region ResetRegistrationPassword

        /// <summary>
        /// Raised on completion of ResetRegistrationPasswordAsync.
        /// </summary>
        public event EventHandler<ResetRegistrationPasswordCompletedEventArgs> ResetRegistrationPasswordCompleted;

        /// <summary>
        /// Blocks until the reply arrives or the proxy's Timeout elapses, which throws.
        /// </summary>
        [SoapDocumentMethod(ServiceNamespace + "ResetRegistrationPassword", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] ResetRegistrationPassword(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            return (byte[])Invoke("ResetRegistrationPassword", new object[] { encIV, encKey, encParams })[0];
        }

        public void ResetRegistrationPasswordAsync(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            InvokeAsync("ResetRegistrationPassword", new object[] { encIV, encKey, encParams }, arg =>
                {
                    InvokeCompletedEventArgs a = (InvokeCompletedEventArgs)arg;
                    ResetRegistrationPasswordCompleted?.Invoke(this, new ResetRegistrationPasswordCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
                }, null);
        }

        #endregion

        #region RequestUserProfile

        /// <summary>
        /// Raised on completion of RequestUserProfileAsync.
        /// </summary>
        public event EventHandler<RequestUserProfileCompletedEventArgs> RequestUserProfileCompleted;

        /// <summary>
        /// The three arrays are sent as base64 elements in the order given here.
        /// </summary>
        [SoapDocumentMethod(ServiceNamespace + "RequestUserProfile", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] RequestUserProfile(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            return (byte[])Invoke("RequestUserProfile", new object[] { encIV, encKey, encParams })[0];
        }

        public void RequestUserProfileAsync(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            InvokeAsync("RequestUserProfile", new object[] { encIV, encKey, encParams }, arg =>
                {
                    InvokeCompletedEventArgs a = (InvokeCompletedEventArgs)arg;
                    RequestUserProfileCompleted?.Invoke(this, new RequestUserProfileCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
                }, null);
        }

        #endregion

        #region GetGDPRSettings

        /// <summary>
        /// Raised on completion of GetGDPRSettingsAsync.
        /// </summary>
        public event EventHandler<GetGDPRSettingsCompletedEventArgs> GetGDPRSettingsCompleted;

        /// <summary>
        /// Same contract: three encrypted arrays in, one encrypted array out.
        /// </summary>
        [SoapDocumentMethod(ServiceNamespace + "GetGDPRSettings", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] GetGDPRSettings(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            return (byte[])Invoke("GetGDPRSettings", new object[] { encIV, encKey, encParams })[0];
        }

        public void GetGDPRSettingsAsync(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            InvokeAsync("GetGDPRSettings", new object[] { encIV, encKey, encParams }, arg =>
                {
                    InvokeCompletedEventArgs a = (InvokeCompletedEventArgs)arg;
                    GetGDPRSettingsCompleted?.Invoke(this, new GetGDPRSettingsCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
                }, null);
        }

        #endregion

        #region GetRsGeConnectorSettings

        /// <summary>
        /// Raised on completion of GetRsGeConnectorSettingsAsync.
        /// </summary>
        public event EventHandler<GetRsGeConnectorSettingsCompletedEventArgs> GetRsGeConnectorSettingsCompleted;

        /// <summary>
        /// The operation name is used as it stands, both in the action and in the request element.
        /// </summary>
        [SoapDocumentMethod(ServiceNamespace + "GetRsGeConnectorSettings", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] GetRsGeConnectorSettings(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            return (byte[])Invoke("GetRsGeConnectorSettings", new object[] { encIV, encKey, encParams })[0];
        }

        public void GetRsGeConnectorSettingsAsync(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            InvokeAsync("GetRsGeConnectorSettings", new object[] { encIV, encKey, encParams }, arg =>
                {
                    InvokeCompletedEventArgs a = (InvokeCompletedEventArgs)arg;
                    GetRsGeConnectorSettingsCompleted?.Invoke(this, new GetRsGeConnectorSettingsCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
                }, null);
        }

        #endregion

        #region ActivateLicenseByCode

        /// <summary>
        /// Raised on completion of ActivateLicenseByCodeAsync.
        /// </summary>
        public event EventHandler<ActivateLicenseByCodeCompletedEventArgs> ActivateLicenseByCodeCompleted;

        /// <summary>
        /// A SOAP fault from the service is thrown by Invoke, not returned as a reply.
        /// </summary>
        [SoapDocumentMethod(ServiceNamespace + "ActivateLicenseByCode", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] ActivateLicenseByCode(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            return (byte[])Invoke("ActivateLicenseByCode", new object[] { encIV, encKey, encParams })[0];
        }

        public void ActivateLicenseByCodeAsync(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            InvokeAsync("ActivateLicenseByCode", new object[] { encIV, encKey, encParams }, arg =>
                {
                    InvokeCompletedEventArgs a = (InvokeCompletedEventArgs)arg;
                    ActivateLicenseByCodeCompleted?.Invoke(this, new ActivateLicenseByCodeCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
                }, null);
        }

        #endregion

        #region AnnullSaleForPortalLocation

        /// <summary>
        /// Raised on completion of AnnullSaleForPortalLocationAsync.
        /// </summary>
        public event EventHandler<AnnullSaleForPortalLocationCompletedEventArgs> AnnullSaleForPortalLocationCompleted;

        /// <summary>
        /// The operation name is used as it stands. The three encrypted arrays form the whole
        /// request.
        /// </summary>
        [SoapDocumentMethod(ServiceNamespace + "AnnullSaleForPortalLocation", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] AnnullSaleForPortalLocation(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            return (byte[])Invoke("AnnullSaleForPortalLocation", new object[] { encIV, encKey, encParams })[0];
        }

        public void AnnullSaleForPortalLocationAsync(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            InvokeAsync("AnnullSaleForPortalLocation", new object[] { encIV, encKey, encParams }, arg =>
                {
                    InvokeCompletedEventArgs a = (InvokeCompletedEventArgs)arg;
                    AnnullSaleForPortalLocationCompleted?.Invoke(this, new AnnullSaleForPortalLocationCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
                }, null);
        }

        #endregion

        #region AnnullTransferForPortalLocation

        /// <summary>
        /// Raised on completion of AnnullTransferForPortalLocationAsync.
        /// </summary>
        public event EventHandler<AnnullTransferForPortalLocationCompletedEventArgs> AnnullTransferForPortalLocationCompleted;

        /// <summary>
        /// Same contract as AnnullSaleForPortalLocation. Only the operation name differs.
        /// </summary>
        [SoapDocumentMethod(ServiceNamespace + "AnnullTransferForPortalLocation", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] AnnullTransferForPortalLocation(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            return (byte[])Invoke("AnnullTransferForPortalLocation", new object[] { encIV, encKey, encParams })[0];
        }

        public void AnnullTransferForPortalLocationAsync(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            InvokeAsync("AnnullTransferForPortalLocation", new object[] { encIV, encKey, encParams }, arg =>
                {
                    InvokeCompletedEventArgs a = (InvokeCompletedEventArgs)arg;
                    AnnullTransferForPortalLocationCompleted?.Invoke(this, new AnnullTransferForPortalLocationCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
                }, null);
        }

        #endregion

        #region AnnullStockTakingForPortalLocation

        /// <summary>
        /// Raised on completion of AnnullStockTakingForPortalLocationAsync.
        /// </summary>
        public event EventHandler<AnnullStockTakingForPortalLocationCompletedEventArgs> AnnullStockTakingForPortalLocationCompleted;

        /// <summary>
        /// Same contract as the other operations: one encrypted reply array, or null.
        /// </summary>
        [SoapDocumentMethod(ServiceNamespace + "AnnullStockTakingForPortalLocation", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] AnnullStockTakingForPortalLocation(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            return (byte[])Invoke("AnnullStockTakingForPortalLocation", new object[] { encIV, encKey, encParams })[0];
        }

        public void AnnullStockTakingForPortalLocationAsync(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            InvokeAsync("AnnullStockTakingForPortalLocation", new object[] { encIV, encKey, encParams }, arg =>
                {
                    InvokeCompletedEventArgs a = (InvokeCompletedEventArgs)arg;
                    AnnullStockTakingForPortalLocationCompleted?.Invoke(this, new AnnullStockTakingForPortalLocationCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
                }, null);
        }

        #endregion
    }

    /// <summary>
    /// Result of an asynchronous Manage call: the encrypted reply (null when the call failed).
    /// AsyncHelper reads the Result property by reflection.
    /// </summary>
    public abstract class ManageCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Kept as the proxy handed it over. Only the first element is ever read.
        /// </summary>
        private readonly object[] results;

        protected ManageCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public byte[] Result
        {
            get
            {
                // Throws if the call failed or was cancelled, so the results of a failed call are
                // never indexed.
                RaiseExceptionIfNecessary();
                // A null reply stays null here. Callers check for it before decrypting.
                return (byte[])results[0];
            }
        }
    }

    /// <summary>
    /// Each operation has its own args type, so its event has its own signature. The internal
    /// constructor leaves creation to this assembly.
    /// </summary>
    public class AddReplicaCompletedEventArgs : ManageCompletedEventArgs
    {
        internal AddReplicaCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState)
        {
        }
    }

    /// <summary>
    /// Same as the other args types: carries only the base class state.
    /// </summary>
    public class DeleteReplicaCompletedEventArgs : ManageCompletedEventArgs
    {
        internal DeleteReplicaCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState)
        {
        }
    }

    /// <summary>
    /// Same as the other args types: carries only the base class state.
    /// </summary>
    public class EditGroupInfoCompletedEventArgs : ManageCompletedEventArgs
    {
        internal EditGroupInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState)
        {
        }
    }

    public class DeleteGroupCompletedEventArgs : ManageCompletedEventArgs
    {
        internal DeleteGroupCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState)
        {
        }
    }

    public class GetAccessTokenTimeStampCompletedEventArgs : ManageCompletedEventArgs
    {
        internal GetAccessTokenTimeStampCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState)
        {
        }
    }

    public class ReqestAccessTokenCompletedEventArgs : ManageCompletedEventArgs
    {
        internal ReqestAccessTokenCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState)
        {
        }
    }

    public class CheckAccessTokenCompletedEventArgs : ManageCompletedEventArgs
    {
        internal CheckAccessTokenCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState)
        {
        }
    }

    public class DeleteAccessTokenCompletedEventArgs : ManageCompletedEventArgs
    {
        internal DeleteAccessTokenCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState)
        {
        }
    }

    public class ResetRegistrationPasswordCompletedEventArgs : ManageCompletedEventArgs
    {
        internal ResetRegistrationPasswordCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState)
        {
        }
    }

    public class RequestUserProfileCompletedEventArgs : ManageCompletedEventArgs
    {
        internal RequestUserProfileCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState)
        {
        }
    }

    public class GetGDPRSettingsCompletedEventArgs : ManageCompletedEventArgs
    {
        internal GetGDPRSettingsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState)
        {
        }
    }

    public class GetRsGeConnectorSettingsCompletedEventArgs : ManageCompletedEventArgs
    {
        internal GetRsGeConnectorSettingsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState)
        {
        }
    }

    public class ActivateLicenseByCodeCompletedEventArgs : ManageCompletedEventArgs
    {
        internal ActivateLicenseByCodeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState)
        {
        }
    }

    public class AnnullSaleForPortalLocationCompletedEventArgs : ManageCompletedEventArgs
    {
        internal AnnullSaleForPortalLocationCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState)
        {
        }
    }

    public class AnnullTransferForPortalLocationCompletedEventArgs : ManageCompletedEventArgs
    {
        internal AnnullTransferForPortalLocationCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState)
        {
        }
    }

    public class AnnullStockTakingForPortalLocationCompletedEventArgs : ManageCompletedEventArgs
    {
        internal AnnullStockTakingForPortalLocationCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState)
        {
        }
    }
}
