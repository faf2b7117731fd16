/*
 * Stores a category whose only column is its string key.
 */
using SQLite.Net.Attributes;

namespace AlroNia.Core.Data
{
    public class Category : IEntity<string>
    {
        public Category()
        {
        }

        [PrimaryKey]
        public string Id { get; set; }
    }
}
