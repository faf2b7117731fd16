/*
 * Builds one SqliteRepository per entity type over a single shared ISqlite instance and exposes
 * each through its IRepository interface, so managers such as the survey code reach their tables
 * through one object; the second generic argument is each entity's key type.
 */
using AlroNia.Core.Data;

namespace AlroNia.Core.Repositories
{
    public class RepositoriesContainer
    {
        public RepositoriesContainer(ISqlite sqlite)
        {
            SitesRepository = new SqliteRepository<Site, int>(sqlite);
            OffersRepository = new SqliteRepository<Offer, int>(sqlite);
            AddressesRepository = new SqliteRepository<Address, int>(sqlite);
            // Resources and, below, categories are keyed by string, while the other entities use
            // int keys.
            ResourcesRepository = new SqliteRepository<Resource, string>(sqlite);
            SmartSpacesRepository = new SqliteRepository<SmartSpace, int>(sqlite);
            ProximityEventsRepository = new SqliteRepository<ProximityEvent, int>(sqlite);
            CategoriesRepository = new SqliteRepository<Category, string>(sqlite);
            ActivitiesRepository = new SqliteRepository<Activity, int>(sqlite);
            CallelorSmartSpacesRepository = new SqliteRepository<CallelorSmartSpace, int>(sqlite);
            // SiteCategory gets no repository; its table is created directly, and Wait blocks
            // until that finishes, so the table exists once construction returns.
            sqlite.GetConnection().CreateTableAsync<SiteCategory>().Wait();
        }

        public IRepository<Site, int> SitesRepository { get; private set; }
        public IRepository<Offer, int> OffersRepository { get; private set; }
        public IRepository<Address, int> AddressesRepository { get; private set; }
        public IRepository<Resource, string> ResourcesRepository { get; private set; }
        public IRepository<SmartSpace, int> SmartSpacesRepository { get; private set; }
        public IRepository<ProximityEvent, int> ProximityEventsRepository { get; private set; }
        public IRepository<Category, string> CategoriesRepository { get; private set; }
        /// <summary>
        /// Unlike the others, this setter is public, so outside code can replace the activities
        /// repository.
        /// </summary>
        public IRepository<Activity, int> ActivitiesRepository { get; set; }
        public IRepository<CallelorSmartSpace, int> CallelorSmartSpacesRepository { get; private set; }
    }
}
