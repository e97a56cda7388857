/*
 * Holds availability figures per location type tag: BookingTypeAvailability keeps one count and
 * BookingTypeDetailedAvailability keeps a list of counts. Name is copied from the tag when the
 * object is built and can then be changed on its own, while the tag and the counts stay fixed.
 */
using System.Collections.Generic;
using Warehouse.Business.Entities;

namespace Warehouse.AdvancedOperations.Business.Operations
{
    public class BookingTypeAvailability
    {
        private readonly LocationsTag _type;
        private string _name;
        private readonly int _availability;

        /// <summary>
        /// A null tag makes the constructor throw when it reads Name.
        /// </summary>
        public BookingTypeAvailability(LocationsTag tag, int availability)
        {
            _type = tag;
            Name = tag.Name;
            _availability = availability;
        }

        public LocationsTag Type
        {
            get { return _type; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int Availability
        {
            get { return _availability; }
        }
    }

    public class BookingTypeDetailedAvailability
    {
        private readonly LocationsTag _type;
        private string _name;
        private readonly List<int> _availability;

        /// <summary>
        /// The list is kept by reference, so later changes the caller makes to it show up in
        /// Availability.
        /// </summary>
        public BookingTypeDetailedAvailability(LocationsTag tag, List<int> availability)
        {
            _type = tag;
            Name = tag.Name;
            _availability = availability;
        }

        public LocationsTag Type
        {
            get { return _type; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public List<int> Availability
        {
            get { return _availability; }
        }
    }
}
