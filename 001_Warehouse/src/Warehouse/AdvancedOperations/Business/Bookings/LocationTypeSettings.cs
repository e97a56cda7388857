/*
 * Holds one location type's settings: the tag id that marks a location as that type, and the
 * maximum number of adults it allows. Clone returns a shallow memberwise copy.
 */
using System;
using Warehouse.Business.Entities;

namespace Warehouse.AdvancedOperations.Business.Bookings
{
    public class LocationTypeSettings : ICloneable
    {
        public const int DEFAULT_MAX_ADULTS = 1;

        private long m_tagId;
        private int m_maxAdults;

        public long TagId
        {
            get { return m_tagId; }
            set { m_tagId = value; }
        }

        public int MaxAdults
        {
            get { return m_maxAdults; }
            set { m_maxAdults = value; }
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
