/*
 * Records one proximity event with its type and timestamp as a SQLite row. It links to the
 * SmartSpace it happened at, and EventKey combines the parts named in its summary into a single
 * string.
 */
using System;
using SQLite.Net.Attributes;
using SQLiteNetExtensions.Attributes;

namespace AlroNia.Core.Data
{
    public class ProximityEvent : IEntity<int>
    {
        public ProximityEvent()
        {
        }

        /// <summary>
        ///     SmartSpaceId-EventType-BeaconMajor-BeaconMinor
        /// </summary>
        public string EventKey { get; set; }

        public ProximityEventType EventType { get; set; }

        public DateTime EventTimeStamp { get; set; }

        [ForeignKey(typeof(Site))]
        public int SmartSpaceId { get; set; }

        /// <summary>
        /// ManyToOne: one SmartSpace can have many events; reading with children loads it, and
        /// writes don't cascade.
        /// </summary>
        [ManyToOne(CascadeOperations = CascadeOperation.CascadeRead)]
        public SmartSpace SmartSpace { get; set; }

        [PrimaryKey]
        public int Id { get; set; }
    }
}
