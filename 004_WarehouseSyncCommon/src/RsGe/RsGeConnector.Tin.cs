using System.Linq;

namespace Warehouse.Sync.Common.RsGe
{
    public partial class RsGeConnector
    {
        /// <summary>
        /// Whether a taxpayer id has the form of a Georgian one: 9 digits (an organisation) or 11 digits (a
        /// person). The waybill marks such buyers and drivers as confirmed.
        /// </summary>
        static bool IsUin(string tin)
        {
            if (string.IsNullOrWhiteSpace(tin))
                return false;

            tin = tin.Trim();
            return (tin.Length == 9 || tin.Length == 11) && tin.All(char.IsDigit);
        }
    }
}
