using System;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace LanviTia.UpdateServer
{
    /// <summary>
    /// Client proxy of the update server (UpdateServer.asmx, namespace http://obrarix.net/), SOAP 1.1
    /// document/literal over HTTP. GetUpdates takes the RSA-wrapped DES IV and key and the DES-encrypted JSON
    /// parameters ("Licenses": JSON array of the installed licence files as base64) and returns the DES-encrypted
    /// JSON reply ("InvalidLicenses", "UpgradeLicenses"); see UpdatesHelper.
    /// </summary>
    [WebServiceBinding(Name = "UpdateServerSoap", Namespace = UpdateServer.ServiceNamespace)]
    public class UpdateServer : SoapHttpClientProtocol
    {
        internal const string ServiceNamespace = "http://obrarix.net/";

        [SoapDocumentMethod(ServiceNamespace + "GetUpdates", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] GetUpdates(byte[] encIV, byte[] encKey, byte[] encParams)
        {
            return (byte[])Invoke("GetUpdates", new object[] { encIV, encKey, encParams })[0];
        }
    }

    /// <summary>
    /// Arguments of the GetAvailableUpdate completion delegate in Reference.cs; no call of that operation exists.
    /// </summary>
    public class GetAvailableUpdateCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal GetAvailableUpdateCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    /// <summary>
    /// Arguments of the GetUpdateUrl completion delegate in Reference.cs; no call of that operation exists.
    /// </summary>
    public class GetUpdateUrlCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal GetUpdateUrlCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    /// <summary>
    /// Arguments of the GetUpdates completion delegate in Reference.cs; GetUpdates is only called synchronously.
    /// </summary>
    public class GetUpdatesCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal GetUpdatesCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }
}
