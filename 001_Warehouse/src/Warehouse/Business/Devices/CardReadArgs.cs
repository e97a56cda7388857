using System;

namespace Warehouse.Business.Devices
{
    public class CardReadArgs : EventArgs
    {
        public CardReadArgs (string cardId)
        {
            CardId = cardId;
        }

        /// <summary>
        /// Set only by the constructor; a null card id is kept.
        /// </summary>
        public string CardId { get; private set; }
    }
}
