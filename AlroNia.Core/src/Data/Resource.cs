/*
 * Stores a remote file and its local copy, keyed by a string Id. It belongs to a Site through
 * SiteId and can serve as an Offer's image.
 */
using System;
using SQLite.Net.Attributes;
using SQLiteNetExtensions.Attributes;

namespace AlroNia.Core.Data
{
    public class Resource : IEntity<string>
    {
        public Resource()
        {
        }

        public string RemoteUrl { get; set; }

        public string LocalUrl { get; set; }

        public DateTime LastModified { get; set; }

        [ForeignKey(typeof(Site))]
        public int SiteId { get; set; }

        [ManyToOne(CascadeOperations = CascadeOperation.CascadeRead)]
        public Site Site { get; set; }

        /// <summary>
        /// Resource has no column for its Offer; the key for this link lives in Offer.ResourceId.
        /// </summary>
        [OneToOne(CascadeOperations = CascadeOperation.CascadeRead)]
        public Offer Offer { get; set; }

        [PrimaryKey]
        public string Id { get; set; }
    }
}
