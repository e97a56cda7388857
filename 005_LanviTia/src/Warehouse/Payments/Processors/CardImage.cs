/*
 * Card prompt image choices: contactless, insert card, or none.
 */
namespace Warehouse.Payments.Processors {
    internal enum CardImage {
        Contactless,
        InsertCard,
        None
    }
}
