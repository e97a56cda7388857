/*
 * Identifies custom end-of-day actions in two ways: by fixed codes 1001 to 1010, and by an
 * ordering position from 0 that groups ActiveX, REST and other payment processor actions.
 */
using Mono.Addins;

namespace Warehouse.Presentation
{
    public enum CustomEndOfDayActionType
    {
        InpasSlartSaleReconciliation = 1001,
        AddMewsOutletBill = 1002,
        TranslinkActiveXConnectReconciliation = 1003,
        TranslinkActiveXConnectTotalsReport = 1004,
        BoricaReconciliation = 1005,
        ClockPMSPlus = 1006,
        SybedorPayReconciliation = 1007,
        ProtelApi = 1008,

        TranslinkRESTConnectReconciliation = 1009,
        TranslinkRESTConnectTotalsReport = 1010,
    }

    /// <summary>
    /// Positions are implicit, so inserting a member renumbers all later ones; ProtelApi is 9 here
    /// but 1008 as a type, and totals reports sit before reconciliations.
    /// </summary>
    public enum CustomEndOfDayActionOrder
    {
        // ACTIVE X ACTIONS
        InpasSlartSaleReconciliation,
        TranslinkActiveXConnectTotalsReport,
        TranslinkActiveXConnectReconciliation,
        
        // REST CONNECT ACTIONS
        TranslinkRESTConnectTotalsReport,
        TranslinkRESTConnectReconciliation,
        
        // OTHER PAYMENT PROCESSORS
        BoricaReconciliation,
        
        SybedorPayReconciliation,
        AddMewsOutletBill,
        ClockPMSPlus,
        ProtelApi
    }
}
