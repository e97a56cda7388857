using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace Warehouse.Sync.SyncPollService
{
    /// <summary>
    /// Client proxy of the SeldaNex sync channel (SyncPoll.asmx), SOAP 1.1 document/literal over HTTP, used by
    /// AdapterProxyServerRest. Like Manage, every operation takes the RSA-wrapped AES IV and key and the
    /// AES-encrypted JSON parameters (a string dictionary), and returns the AES-encrypted JSON reply.
    /// The address comes from SyncConfigurationBase.SyncServiceUrl.
    /// </summary>
    [WebServiceBinding(Name = "SyncPollSoap", Namespace = SyncPoll.ServiceNamespace)]
    public class SyncPoll : SoapHttpClientProtocol
    {
        internal const string ServiceNamespace = "http://obrarix.net/";

        /// <summary>
        /// Opens a sync session for a replica. The reply tells whether the user is support staff and how the
        /// replica is configured.
        /// </summary>
        [SoapDocumentMethod(ServiceNamespace + "Connect", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] Connect(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            return (byte[])Invoke("Connect", new object[] { encIV, encKey, encParams })[0];
        }

        /// <summary>
        /// Asks for the next command the server wants the replica to run; the reply has an empty command when
        /// there is none.
        /// </summary>
        [SoapDocumentMethod(ServiceNamespace + "Poll", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] Poll(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            return (byte[])Invoke("Poll", new object[] { encIV, encKey, encParams })[0];
        }

        /// <summary>
        /// Returns the result of a command to the server.
        /// </summary>
        [SoapDocumentMethod(ServiceNamespace + "PostResult", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] PostResult(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            return (byte[])Invoke("PostResult", new object[] { encIV, encKey, encParams })[0];
        }

        /// <summary>
        /// Closes the sync session of a replica.
        /// </summary>
        [SoapDocumentMethod(ServiceNamespace + "Disconnect", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] Disconnect(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            return (byte[])Invoke("Disconnect", new object[] { encIV, encKey, encParams })[0];
        }
    }
}
