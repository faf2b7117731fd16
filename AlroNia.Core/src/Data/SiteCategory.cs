/*
 * Link row tying a Site to a Category by their keys, the shape of a many-to-many join table.
 */
using SQLiteNetExtensions.Attributes;
using SQLite.Net.Attributes;

namespace AlroNia.Core.Data
{
	public class SiteCategory
	{
		public SiteCategory()
		{
		}

        [ForeignKey(typeof(Site))]
        public int SiteId
        {
            get;
            set;
        }

        [ForeignKey(typeof(Category))]
        public string CategoryId
        {
            get;
            set;
        }
    }
}
