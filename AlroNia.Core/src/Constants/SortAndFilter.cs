/*
 * Holds sort and filter constants for sites: a category value meaning all locations, and the two
 * site sort orders.
 */
namespace AlroNia.Core.Constants
{
    public class SortAndFilter
    {
        public class Site
        {
            public const string AllCategoriesID = "Alle locaties";

            public enum SortOptions
            {
                Distance,
                Alfabet
            }
        }

        public class Activity
        {
        }
    }
}
