/*
 * Holds one site record for SQLite-Net Extensions: plain text columns plus linked resources,
 * address, offer and smart space. Every relation cascades read, insert and delete. Reading the
 * site with its children loads them, inserting it inserts them, and deleting it deletes them.
 * OverviewImage is reached through OverviewImageId.
 */
using System.Collections.Generic;
using SQLiteNetExtensions.Attributes;
using SQLite.Net.Attributes;
using SQLiteNetExtensions.Extensions;

namespace AlroNia.Core.Data
{
	public class Site : IEntity<int>
	{
		/// <summary>
		/// Images starts as an empty list, so callers can add to it straight away without a null
		/// check.
		/// </summary>
		public Site()
		{
            Images = new List<Resource>();
		}

		#region simple attributes

		public string Name
		{
			get;
			set;
		}

		public string Description
		{
			get;
			set;
		}

		public string Summary
		{
			get;
			set;
		}

		public string PhoneNumber
		{
			get;
			set;
		}

		public string Email
		{
			get;
			set;
		}

		public string Homepage
		{
			get;
			set;
		}

        public string Categories
        {
            get;
            set;
        }

		#endregion

		#region foreign key + relations

        [OneToOne(CascadeOperations = CascadeOperation.CascadeRead | CascadeOperation.CascadeInsert | CascadeOperation.CascadeDelete)]
        public Resource OverviewImage
        {
            get;
            set;
        }

        /// <summary>
        /// String key to the Resource table, through which the OverviewImage relation is resolved.
        /// </summary>
        [ForeignKey(typeof(Resource))]
        public string OverviewImageId
	    {
	        get;
	        set;
	    }

        [OneToMany(CascadeOperations = CascadeOperation.CascadeRead | CascadeOperation.CascadeInsert | CascadeOperation.CascadeDelete)]
        public List<Resource> Images
	    {
	        get;
	        set;
	    }

	    [OneToOne(CascadeOperations = CascadeOperation.CascadeRead | CascadeOperation.CascadeInsert | CascadeOperation.CascadeDelete)]
		public Address Address
		{
			get;
			set;
		}

		[OneToOne(CascadeOperations = CascadeOperation.CascadeRead | CascadeOperation.CascadeInsert | CascadeOperation.CascadeDelete)]
		public Offer Offer
		{
			get;
			set;
		}

		[OneToOne(CascadeOperations = CascadeOperation.CascadeRead | CascadeOperation.CascadeInsert | CascadeOperation.CascadeDelete)]
		public SmartSpace SmartSpace
		{
			get;
			set;
		}

		#endregion

		/// <summary>
		/// The key is not marked auto-increment, so whatever value the caller assigns is stored as
		/// is.
		/// </summary>
		[PrimaryKey]
		public int Id
		{
			get;
			set;
		}
	}
}
