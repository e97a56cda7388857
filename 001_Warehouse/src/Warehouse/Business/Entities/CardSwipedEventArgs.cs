using System;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Raised while a swipe card prompt is open, when the terminal has read a card.
    /// </summary>
    public class CardSwipedEventArgs : EventArgs
    {
        public CardSwipedEventArgs()
        {
        }

        public CardSwipedEventArgs(string cardNumber)
        {
            CardNumber = cardNumber;
        }

        /// <summary>
        /// The card number as the terminal gives it (usually masked); null when unknown.
        /// </summary>
        public string CardNumber { get; set; }
    }
}
