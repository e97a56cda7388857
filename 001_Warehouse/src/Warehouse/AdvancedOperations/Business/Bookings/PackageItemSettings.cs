/*
 * Describes one item in a package: its id, a display name, quantity, quantity multiplier and
 * price. The display name is kept out of JSON. Each setter ignores equal values and otherwise
 * raises PropertyChanged with the property's name through a privately stored handler. ItemEvaluate
 * fills the fields from an item in one step.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;
using Warehouse.Business.Entities;
using Warehouse.AdvancedOperations.Business.Operations;

namespace Warehouse.AdvancedOperations.Business.Bookings
{
    public partial class PackageItemSettings : ICloneable, INotifyPropertyChanged
    {
        private long m_itemId;
        private string m_itemName;
        private double m_quantity;
        private QuantityMultiplier m_quantityMultiplier;
        private double m_price;

        private PropertyChangedEventHandler m_propertyChanged;

        public long ItemId
        {
            get { return m_itemId; }
            set
            {
                if (value == m_itemId)
                    return;

                m_itemId = value;

                OnPropertyChanged("ItemId");
            }
        }

        /// <summary>
        /// Not serialized, so after deserialization it stays null until it is set again, for
        /// example through ItemEvaluate.
        /// </summary>
        [JsonIgnore]
        public string ItemName
        {
            get { return m_itemName; }
            set
            {
                if (value == m_itemName)
                    return;

                m_itemName = value;

                OnPropertyChanged("ItemName");
            }
        }

        public double Quantity
        {
            get { return m_quantity; }
            set
            {
                // Doubles are compared with Equals, so NaN counts as equal to NaN and assigning
                // NaN again raises no event.
                if (value.Equals(m_quantity))
                    return;

                m_quantity = value;

                OnPropertyChanged("Quantity");
            }
        }

        public QuantityMultiplier QuantityMultiplier
        {
            get { return m_quantityMultiplier; }
            set
            {
                if (value == m_quantityMultiplier)
                    return;

                m_quantityMultiplier = value;

                OnPropertyChanged("QuantityMultiplier");
            }
        }

        public double Price
        {
            get { return m_price; }
            set
            {
                if (value.Equals(m_price))
                    return;

                m_price = value;

                OnPropertyChanged("Price");
            }
        }

        /// <summary>
        /// Copies the id, name and retail price from the item and resets the quantity to 1. A null
        /// item gives id -1, an empty name and price 0, and the method returns false. Each changed
        /// field raises its own PropertyChanged event.
        /// </summary>
        public bool ItemEvaluate(Item item)
        {
            ItemId = item?.Id ?? -1;
            ItemName = item?.Name ?? string.Empty;
            Quantity = 1;
            Price = item?.RetailPrice ?? 0;
            return item != null;
        }

        /// <summary>
        /// The memberwise copy shares the handler field, so the clone notifies the same subscribers
        /// as the source object.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { m_propertyChanged += value; }
            remove { m_propertyChanged -= value; }
        }

        private void OnPropertyChanged(string name)
        {
            m_propertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
