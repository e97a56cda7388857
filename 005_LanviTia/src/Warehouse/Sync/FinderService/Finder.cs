using System.Web.Services;
using System.Web.Services.Protocols;

namespace Warehouse.Sync.FinderService
{
    /// <summary>
    /// Client proxy of the SeldaNex finder service (Finder.asmx). The code only creates it with an address
    /// (SyncConfigurationBase.FinderServiceUrl) and a timeout; no operation of it is called anywhere.
    /// </summary>
    [WebServiceBinding(Name = "FinderSoap", Namespace = "http://obrarix.net/")]
    public class Finder : SoapHttpClientProtocol
    {
    }
}
