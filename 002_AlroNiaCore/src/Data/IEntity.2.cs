using Newtonsoft.Json;
using SQLite.Net.Attributes;

namespace AlroNia.Core.Data
{
    /// <summary>
    /// Every stored entity exposes its key through Id, which repositories use for lookups.
    /// </summary>
    public interface IEntity<T>
    {
        T Id
        {
            get;
            set;
        }
    }
}
