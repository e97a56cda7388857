/*
 * Numeric codes for a card terminal exchange: data field identifiers, error codes, request or
 * response class, and message types. Every member has an explicit value, so casting an integer to
 * one of these types gives the listed member, and an unlisted integer still casts but matches no
 * name.
 */
namespace Warehouse.Payments.Processors.BGBank {
    /// <summary>
    /// Members are not in numeric order, for example TerminalId 81 follows CurrencyCode 84. This
    /// has no effect because each value is set explicitly.
    /// </summary>
    internal enum DataFieldId {
        Amount                      = 66,
        SecondaryAmount             = 67,
        ApprovalCode                = 70,
        CurrencyCode                = 84,
        TerminalId                  = 81,
        HoldTime                    = 75,
        LoyaltyId                   = 76,
        SystemId                    = 77,
        PanStart                    = 113
    }

    internal enum ErrorCode {
        OK                          = 0,
        UnsupportedProtocolVersion  = 1,
        MessageFormatError          = 2,
        TransactionDeclined         = 3,
        CurrencyNotSupported        = 4,
        UnableToVoid                = 5,
        TimeoutToHost               = 6,
        UserBreak                   = 7,
        Busy                        = 8,
        GeneralError                = 88,

        MessageNumberMismatch       = 100,
        InvalidMessageSequence      = 101,

        NoLoyaltyId                 = 120,
        NA                          = 999
    }

    internal enum MessageClass {
        Request                     = 0,
        Response                    = 1
    }

    internal enum MessageType {
        Handshake                   = 0,
        Hold                        = 1,
        SaleTransaction             = 10,
        CashbackTransaction         = 11,
        VoidLast                    = 20,
        GetLoyaltyId                = 30,
        ACK                         = 1006
    }
}
