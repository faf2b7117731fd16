/*
 * Tests the core's repositories against a real SQLite file. xUnit builds a new instance of the
 * class for each test, so each test gets its own folder under the temp directory, a connection
 * opened there and a RepositoriesContainer built on it. SaveSiteAsync writes one site with its
 * address, offer, resources and smart space, plus an address that belongs to no saved site. The
 * first two tests read that graph back and delete it through the with-children calls. The last two
 * check deletion by predicate and counting with a where clause on activities.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AlroNia.Core.Constants;
using AlroNia.Core.Data;
using AlroNia.Core.Repositories;
using Xunit;

namespace AlroNia.Tests
{
    /// <summary>The core's repositories over a real SQLite file in a fresh app folder per test.</summary>
    public class RepositoryTests
    {
        /// <summary>ISqlite as the platform gives it: one connection to the database file in the app folder.</summary>
        private class FileSqlite : ISqlite
        {
            /// <summary>
            /// The connection is opened when the field is initialised, so Stubs.AppFolder.Path must
            /// already point at the test's folder when FileSqlite is constructed.
            /// </summary>
            private readonly SQLite.Net.Async.SQLiteAsyncConnection _connection =
                new SQLite.Net.Async.SQLiteAsyncConnection(Path.Combine(Stubs.AppFolder.Path, Persistence.SqliteFileName));

            public SQLite.Net.Async.SQLiteAsyncConnection GetConnection()
            {
                // Every call returns the same connection.
                return _connection;
            }
        }

        private readonly RepositoriesContainer _repositories;

        public RepositoryTests()
        {
            // Must run before the next line, whose FileSqlite reads this path. The "N" format
            // gives 32 hex digits with no dashes.
            Stubs.AppFolder.Path = Path.Combine(Path.GetTempPath(), "alronia-tests", Guid.NewGuid().ToString("N"));
            _repositories = new RepositoriesContainer(new FileSqlite());
        }

        /// <summary>Saved table by table, as SitesManager stores a sync: the foreign keys tie the rows together.</summary>
        private async Task SaveSiteAsync()
        {
            await _repositories.SitesRepository.InsertAllAsync(new[] { new Site { Id = 7, Name = "Museum", OverviewImageId = "r1" } });
            // Address 2 points at site 99, which is never saved, so it belongs to no site in the
            // graph.
            await _repositories.AddressesRepository.InsertAllAsync(new[] { new Address { Id = 1, SiteId = 7, City = "Gent" }, new Address { Id = 2, SiteId = 99, City = "Elders" } });
            await _repositories.OffersRepository.InsertAllAsync(new[] { new Offer { Id = 3, SiteId = 7, ResourceId = "o1", TagLine = "Gratis koffie" } });
            // Resource "o1" has no SiteId; it is reached only through the offer's ResourceId.
            await _repositories.ResourcesRepository.InsertAllAsync(new[] { new Resource { Id = "r1", SiteId = 7 }, new Resource { Id = "r2", SiteId = 7 }, new Resource { Id = "o1" } });
            await _repositories.SmartSpacesRepository.InsertAllAsync(new[] { new SmartSpace { Id = 5, SiteId = 7, Uuid = "f7826da6" } });
        }

        [Fact]
        public async Task SiteComesBackWithItsChildren()
        {
            await SaveSiteAsync();

            var site = (await _repositories.SitesRepository.GetAllWithChildrenAsync(true)).Single();
            var offer = (await _repositories.OffersRepository.GetAllWithChildrenAsync(true)).Single();

            Assert.Equal("Gent", site.Address.City);
            Assert.Equal("Gratis koffie", site.Offer.TagLine);
            Assert.Equal("o1", site.Offer.Image.Id);
            // Same, not Equal: the offer's back reference must be the very site object that was
            // returned, not a second copy.
            Assert.Same(site, site.Offer.Site);
            Assert.Equal("r1", site.OverviewImage.Id);
            // Ordered before comparing, so the test does not depend on the order the images come
            // back in.
            Assert.Equal(new[] { "r1", "r2" }, site.Images.Select(i => i.Id).OrderBy(i => i));
            Assert.Equal("f7826da6", site.SmartSpace.Uuid);
            Assert.Equal("Museum", offer.Site.Name);
        }

        [Fact]
        public async Task DeleteAllWithChildrenRemovesTheChildrenOnly()
        {
            await SaveSiteAsync();

            await _repositories.SitesRepository.DeleteAllWithChildrenAsync(true);

            // Resource "o1" has no SiteId, yet the resource count is zero, so the delete also
            // follows the offer to its image.
            Assert.Equal(0, await _repositories.SitesRepository.CountAsync());
            Assert.Equal(0, await _repositories.OffersRepository.CountAsync());
            Assert.Equal(0, await _repositories.ResourcesRepository.CountAsync());
            Assert.Equal(0, await _repositories.SmartSpacesRepository.CountAsync());
            // The address of site 99 survives, so only rows reached from the deleted site go.
            Assert.Equal("Elders", (await _repositories.AddressesRepository.GetAllAsync()).Single().City);
        }

        [Fact]
        public async Task DeleteAllAsyncWithAPredicateDeletesTheMatchingRowsOnly()
        {
            await _repositories.ActivitiesRepository.InsertAllAsync(new[] { new Activity { Id = 1 }, new Activity { Id = 2 }, new Activity { Id = 3 } });

            // Deletes ids 1 and 3 and keeps id 2.
            await _repositories.ActivitiesRepository.DeleteAllAsync(a => a.Id != 2);

            Assert.Equal(2, (await _repositories.ActivitiesRepository.GetAllAsync()).Single().Id);
        }

        [Fact]
        public async Task CountAsyncAppliesTheWhereClause()
        {
            await _repositories.ActivitiesRepository.InsertAllAsync(new[] { new Activity { Id = 1 }, new Activity { Id = 2, LastModified = "1433000000" }, new Activity { Id = 3 } });

            // Activities 1 and 3 have no LastModified, so the raw where text counts 2. Without it
            // all 3 are counted.
            Assert.Equal(2, await _repositories.ActivitiesRepository.CountAsync("LastModified is null"));
            Assert.Equal(3, await _repositories.ActivitiesRepository.CountAsync());
        }
    }
}
