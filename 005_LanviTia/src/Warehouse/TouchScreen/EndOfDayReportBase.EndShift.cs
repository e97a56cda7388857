#nullable enable
using System.Globalization;
using Warehouse.Business;
using Warehouse.Business.Entities;

namespace Warehouse.TouchScreen
{
    internal partial class EndOfDayReportBase
    {
        /// <summary>
        /// Closes the shift after the end-of-day reports printed: of the location when
        /// <paramref name="locationId"/> is set, of one user when <paramref name="userId"/> is set.
        /// The database keeps no shift of its own, so the close is recorded in the application
        /// log, under the user whose shift ends (else the logged-in user).
        /// </summary>
        protected void EndShift(long? locationId, long? userId)
        {
            string scope = locationId.HasValue
                ? string.Format(Translator.GetString("Shift ended for location {0}"), locationId.Value.ToString(CultureInfo.InvariantCulture))
                : Translator.GetString("Shift ended");

            ApplicationLogEntry.AddNew(scope, userId ?? BusinessDomain.LoggedInUser.Id);
        }
    }
}
