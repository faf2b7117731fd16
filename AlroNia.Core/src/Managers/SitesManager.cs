/*
 * Pulls categories and sites from a remote service into local repositories, and also offers reads
 * and deletes of the stored sites. SyncSites sends two requests in parallel, parses both responses
 * on thread-pool tasks, and then saves the data in a fixed order. Categories are merged with the
 * stored ones, while the site, offer, resource, smart-space and address tables are emptied and
 * refilled from Parser's collections. Three instance fields record how long each phase of a sync
 * takes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AlroNia.Core.Data;
using AlroNia.Core.Helpers;
using AlroNia.Core.Repositories;
using AlroNia.Core.Web;
using AlroNia.Core.Configuration;

namespace AlroNia.Core.Managers
{
	public class SitesManager
	{

		#region Fields

		private readonly RepositoriesContainer _repositoriesContainer;
		private readonly OAuth2WebClient _webClient;

		#endregion Fields

		#region Constructors

		public SitesManager(OAuth2WebClient webClient, RepositoriesContainer repositoriesContainer)
		{
			_webClient = webClient;
			_repositoriesContainer = repositoriesContainer;
		}

		#endregion Constructors
		/// <summary>
		/// elapsedTime marks the start of the current phase, diffTime holds the last phase's length
		/// in seconds, and totalTime sums those lengths; SyncSites resets all three when it starts.
		/// </summary>
		double diffTime, totalTime;
		DateTime elapsedTime = DateTime.Now;
		#region Methods

		public async Task SyncSites()
		{
			totalTime = 0;
			diffTime = 0;
			elapsedTime = DateTime.Now;
			var getCategoriesTask = _webClient.Get (false, new[]
			{
				"v1",
				"applications",
				ConfigurationManager.Current.AdminApplicationId,
				"contents"
			});

			var getSitesTask = _webClient.Get (true, new[]
			{
				"v1",
				"applications",
				ConfigurationManager.Current.AdminApplicationId,
				"smartspaces"
			});

			// Waiting on both requests here means the later .Result reads on them are already
			// complete and do not block.
			await Task.WhenAll (getCategoriesTask, getSitesTask);
			this.diffTime = (DateTime.Now - elapsedTime).TotalSeconds;
			elapsedTime = DateTime.Now;
			totalTime += this.diffTime;

			// Each parse runs on the thread pool, so the two responses are parsed concurrently.
			var parseCategoriesTask = Task.Run (() => Parser.ParseCategories (getCategoriesTask.Result));
			var parseSitesTask = Task.Run (() => Parser.ParseSites (getSitesTask.Result));

			await Task.WhenAll (parseCategoriesTask, parseSitesTask);
			this.diffTime = (DateTime.Now - elapsedTime).TotalSeconds;
			elapsedTime = DateTime.Now;
			totalTime += this.diffTime;

			// Categories are saved before sites, and the two saves run one after the other.
			await this.saveParsedCategories (parseCategoriesTask.Result);
			this.diffTime = (DateTime.Now - elapsedTime).TotalSeconds;
			elapsedTime = DateTime.Now;
			totalTime += this.diffTime;

			await saveParsedSites (parseSitesTask.Result);
			this.diffTime = (DateTime.Now - elapsedTime).TotalSeconds;
			elapsedTime = DateTime.Now;
			totalTime += this.diffTime;

			// This runs only after both saves, because saveParsedSites reads Parser's Sites,
			// Offers, Resources, SmartSpaces and Addresses; an exception in any earlier step skips
			// it.
			Parser.ClearAll ();
		}


		public async Task<IEnumerable<Site>> GetLocalSites ()
		{
			return await _repositoriesContainer.SitesRepository.GetAllAsync ();
		}

		public async Task<IEnumerable<Site>> GetLocalSitesWithChildren()
		{
			return await _repositoriesContainer.SitesRepository.GetAllWithChildrenAsync(true);
		}

		public async Task<IEnumerable<Site>> GetLocalSitesWithChildren(Func<Site, bool> predicate)
		{
			return await _repositoriesContainer.SitesRepository.FindAllWithChildrenAsync (predicate, false);
		}

		public async Task DeleteAllLocalSites()
		{
			await _repositoriesContainer.SitesRepository.DeleteAllAsync ().ConfigureAwait (false);
		}

		public async Task DeleteAllLocalSitesWithChildren()
		{
			await _repositoriesContainer.SitesRepository.DeleteAllWithChildrenAsync (true).ConfigureAwait (false);
		}

		#region Private Methods

		/// <summary>
		/// Merges parsed categories into storage by Id: stored ones missing from the parsed list
		/// are deleted, and every parsed one is inserted or replaced. For example, stored {1,2,3}
		/// and parsed {2,4} deletes 1 and 3 and upserts 2 and 4.
		/// </summary>
		private async Task saveParsedCategories(List<Category> parsedCategories)
		{
			//Fetch 


			var oldCategories = await _repositoriesContainer.CategoriesRepository.GetAllAsync ().ConfigureAwait (false);


			var tasks = new List<Task> ();

			//Remove

			var catsToRemove = oldCategories.Where (c => parsedCategories.All (p => p.Id != c.Id));

			var delTask = _repositoriesContainer.CategoriesRepository.DeleteAsync (catsToRemove);
			tasks.Add (delTask);

			//new & replace

			foreach (var category in parsedCategories)
				tasks.Add (_repositoriesContainer.CategoriesRepository.InsertOrReplaceAsync (category));
			// The delete and all the upserts run concurrently and are awaited together.
			await Task.WhenAll (tasks).ConfigureAwait (false);
		}

		private async Task saveParsedSites(List<Site> parsedSites)
		{
			// Empties the five tables one at a time, then refills them from Parser's collections.
			// No transaction is opened here, so an exception between the deletes and the inserts
			// leaves the tables empty or partly filled.
			await _repositoriesContainer.SitesRepository.DeleteAllAsync ().ConfigureAwait (false);
			await _repositoriesContainer.OffersRepository.DeleteAllAsync ().ConfigureAwait (false);
			await _repositoriesContainer.ResourcesRepository.DeleteAllAsync ().ConfigureAwait (false);
			await _repositoriesContainer.SmartSpacesRepository.DeleteAllAsync ().ConfigureAwait (false);
			await _repositoriesContainer.AddressesRepository.DeleteAllAsync ().ConfigureAwait (false);

			// Ends a timing phase here, so the deletions are counted separately and the next
			// measurement in SyncSites covers only the inserts.
			this.diffTime = (DateTime.Now - elapsedTime).TotalSeconds;
			elapsedTime = DateTime.Now;
			totalTime += this.diffTime;
			// Insert
			await _repositoriesContainer.SitesRepository.InsertAllAsync (Parser.Sites).ConfigureAwait (false);
			await _repositoriesContainer.OffersRepository.InsertAllAsync (Parser.Offers).ConfigureAwait (false);
			await _repositoriesContainer.ResourcesRepository.InsertAllAsync (Parser.Resources).ConfigureAwait (false);
			await _repositoriesContainer.SmartSpacesRepository.InsertAllAsync (Parser.SmartSpaces).ConfigureAwait (false);
			await _repositoriesContainer.AddressesRepository.InsertAllAsync (Parser.Addresses).ConfigureAwait (false);
		}
		#endregion Private Methods
		#endregion Methods
	}
}
