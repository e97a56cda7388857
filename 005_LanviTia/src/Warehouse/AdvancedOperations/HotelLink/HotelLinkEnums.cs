/*
 * Lists the kinds of hotel system link and the fields a reservation search can match on: room,
 * guest, key, company or event.
 */
using System.Reflection;

namespace Warehouse.AdvancedOperations.HotelLink {
    [Obfuscation(Feature = "renaming")]
    internal enum HotelLinkType {
        ProtelApi,
        MewsSystemsConnectorApi,
        FidelioOperaM87,
        MineLor,
        ClockPMSPlus
    }

    [Obfuscation(Feature = "renaming")]
    internal enum HotelReservationSearchType {
        Room,
        Guest,
        Key,
        Company,
        Event
    }
}
