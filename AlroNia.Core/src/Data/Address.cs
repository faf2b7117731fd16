/*
 * Stores a postal address with coordinates as a SQLite row keyed by Id. Through SiteId it belongs
 * to one Site.
 */
using SQLite.Net.Attributes;
using SQLiteNetExtensions.Attributes;

namespace AlroNia.Core.Data
{
    public class Address : IEntity<int>
    {
        public Address()
        {
        }

        public string AddressLine1 { get; set; }

        public string AddressLine2 { get; set; }

        public string PostalCode { get; set; }

        public string City { get; set; }

        public string Country { get; set; }

        public string Region { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        [ForeignKey(typeof(Site))]
        public int SiteId { get; set; }

        /// <summary>
        /// CascadeRead loads the Site when the address is read with children; writing the address
        /// doesn't write the Site.
        /// </summary>
        [OneToOne(CascadeOperations = CascadeOperation.CascadeRead)]
        public Site Site { get; set; }

        [PrimaryKey]
        public int Id { get; set; }
    }
}
