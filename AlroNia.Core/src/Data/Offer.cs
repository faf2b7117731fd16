/*
 * Stores a site's offer text and links it to one image Resource through ResourceId and to one Site
 * through SiteId.
 */
using SQLite.Net.Attributes;
using SQLiteNetExtensions.Attributes;

namespace AlroNia.Core.Data
{
    public class Offer : IEntity<int>
    {
        public Offer()
        {
        }

        public string Description { get; set; }

        public string TagLine { get; set; }

        /// <summary>
        /// CascadeOperation.All means writing or deleting the offer with children also writes or
        /// deletes its image Resource.
        /// </summary>
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public Resource Image { get; set; }

        [ForeignKey(typeof(Resource))]
        public string ResourceId { get; set; }

        [ForeignKey(typeof(Site))]
        public int SiteId { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.CascadeRead)]
        public Site Site { get; set; }

        [PrimaryKey]
        public int Id { get; set; }
    }
}
