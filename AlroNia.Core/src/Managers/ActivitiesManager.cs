/*
 * Keeps the local activities repository in line with a remote API, using an HTTP HEAD request and
 * its Last-Modified header as a cheap change check before downloading JSON. The stamp for the
 * whole list lives in Settings.ActivitiesListLastModified, and each Activity carries its own stamp
 * in LastModified. Flurl HTTP errors go to ExceptionHandlers and return the "no change" result
 * instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Flurl;
using Flurl.Http;
using AlroNia.Core.Configuration;
using AlroNia.Core.Data;
using AlroNia.Core.Helpers;
using AlroNia.Core.Repositories;

namespace AlroNia.Core.Managers
{
	public class ActivitiesManager
	{
		private readonly RepositoriesContainer _repositoriesContainer;

		public ActivitiesManager(RepositoriesContainer repositoriesContainer)
		{
			_repositoriesContainer = repositoriesContainer;
		}

		/// <summary>
		/// Returns true only when a new list was downloaded and stored; it returns false when the
		/// stamp is unchanged or an HTTP error occurs.
		/// </summary>
		public async Task<bool> SyncActivitiesList()
		{
			bool returnValue = false;
			try
			{
				var lastModifiedString = Helpers.Settings.ActivitiesListLastModified;

				var baseUri = ConfigurationManager.Current.BaseDrupalCALLELORApiUrl;
				var url = baseUri.AppendPathSegments("head", "overview");
				var response = await url.HeadAsync();

				var lastModifiedResponse = response.Content.Headers.LastModified;
				// The header is nullable, and a missing header becomes "", which equals the empty
				// stored default, so no download happens in that case.
				var lastModified = lastModifiedResponse.ToString();

				if (lastModifiedString != lastModified)
				{
					url = baseUri.AppendPathSegments("events", "overview.json").SetQueryParam("language", Helpers.Settings.SelectedCulture);
					var jsonString = await url.GetStringAsync();

					var activities = Parser.ParseActivityList(jsonString);

					// The table is cleared and refilled as a whole, and the stamp is saved only
					// after both steps, so a failure before that keeps the old stamp and the next
					// call tries again.
					await _repositoriesContainer.ActivitiesRepository.DeleteAllAsync();
					await _repositoriesContainer.ActivitiesRepository.InsertAllAsync(activities);

					Helpers.Settings.ActivitiesListLastModified = lastModified;

					returnValue = true;
				}
			}
			catch (FlurlHttpException ex)
			{
				ExceptionHandlers.HandleFlurlHttpException(ex);
			}
			return returnValue;
		}

		public async Task DeleteAllActivities()
		{
			await _repositoriesContainer.ActivitiesRepository.DeleteAllAsync();
		}

		public async Task<IEnumerable<Activity>> GetLocalActivities()
		{
			return await _repositoriesContainer.ActivitiesRepository.GetAllAsync();
		}

		/// <summary>
		/// Asynchronously syncs the activity details.
		/// </summary>
		/// <returns>The activity.asynchronously selects the activity details.</returns>
		/// <param name="id">Identifier.</param>
		public async Task<Activity> SyncActivity(int id)
		{
			Activity activity = await _repositoriesContainer.ActivitiesRepository.GetByIdAsync(id);
			try
			{
				// A row whose LastModified is null, the state AreAllActivitiesSynced counts, never
				// equals the header text, so its details are always fetched.
				var lastModified = activity.LastModified;

				var baseUri = ConfigurationManager.Current.BaseDrupalCALLELORApiUrl;
				var url = baseUri.AppendPathSegments("head", id.ToString());
				var response = await url.HeadAsync();

				var lastModifiedResponse = response.Content.Headers.LastModified;
				var newLastModified = lastModifiedResponse.ToString();

				if (lastModified != newLastModified)
				{
					url = baseUri.AppendPathSegments("events", id + ".json").SetQueryParam("language", Helpers.Settings.SelectedCulture);
					var jsonString = await url.GetStringAsync();
					var newActivity = Parser.ParseActivity(jsonString);
					// Bug in API: thumbnail for a specific activity is empty, so we use the thumbnail from the overview for now
					newActivity.Thumbnail = activity.Thumbnail;
					// These fields are copied from the stored row because InsertOrReplaceAsync
					// overwrites the whole record with the downloaded one.
					newActivity.CalenderEventID = activity.CalenderEventID;
					newActivity.LastModified = newLastModified;
					await _repositoriesContainer.ActivitiesRepository.InsertOrReplaceAsync(newActivity);
					activity = newActivity;
				}
			}
			catch (FlurlHttpException ex)
			{
				ExceptionHandlers.HandleFlurlHttpException(ex);
			}
			return activity;
		}

		public async Task SaveActivity(Activity activity)
		{
			await _repositoriesContainer.ActivitiesRepository.InsertOrReplaceAsync(activity);
		}

		public async Task<bool> AreAllActivitiesSynced() {
			// A notSyncedCount of 0 means every stored activity has had its details fetched at
			// least once.
			var notSyncedCount = await _repositoriesContainer.ActivitiesRepository.CountAsync("LastModified is null");
			return notSyncedCount == 0;
		}
	}
}
