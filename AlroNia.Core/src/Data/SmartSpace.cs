/*
 * Stores a smart space with an Uuid and optional Major and Minor numbers. It owns a cascaded list
 * of ProximityEvent and points back to its Site through SiteId.
 */
using System.Collections.Generic;

using SQLite.Net.Attributes;
using SQLiteNetExtensions.Attributes;
using SQLiteNetExtensions.Extensions;

namespace AlroNia.Core.Data
{
	public class SmartSpace : IEntity<int>
	{
		public SmartSpace()
		{
			LocalProximityEvents = new List<ProximityEvent>();
		}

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
			
		public string Uuid
		{
			get;
			set;
		}

		public ushort? Major
		{
			get;
			set;
		}

		public ushort? Minor
		{
			get;
			set;
		}

		[OneToMany(CascadeOperations = CascadeOperation.CascadeRead | CascadeOperation.CascadeInsert | CascadeOperation.CascadeDelete)]
		public List<ProximityEvent> LocalProximityEvents
		{
			get;
			set;
		}

		#region foreign key attributes

        [ForeignKey(typeof(Site))]
        public int SiteId
        {
            get;
            set;
        }

        /// <summary>
        /// Only read cascades here, so saving or deleting a smart space never inserts or deletes
        /// its Site.
        /// </summary>
        [ManyToOne(CascadeOperations = CascadeOperation.CascadeRead)]
        public Site Site
        {
            get;
            set;
        }

		#endregion

		[PrimaryKey]
		public int Id
		{
			get;
			set;
		}

		/// <summary>
		/// Not stored as a column. It exposes Id as a string: "42" sets Id to 42, while a
		/// non-numeric string makes int.Parse throw.
		/// </summary>
		[Ignore]
		public string Identifier
		{
			get
			{
				return Id.ToString();
			}
			set
			{
				Id = int.Parse(value);
			}
		}


	}

}
