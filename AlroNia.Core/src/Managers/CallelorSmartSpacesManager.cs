/*
 * Keeps a local store of smart spaces in step with a remote application endpoint and reacts to
 * devices entering and leaving those spaces. SyncCallelorSmartSpaces fetches and parses the list
 * and saves each space. DidEnterAsync and DidExitAsync then look spaces up by id. On a first
 * visit, entry schedules local notifications through the shared notification service and marks the
 * space visited. Both entry and exit post a proximity event, and entry events are kept in a local
 * repository so a later exit can reuse the entry's key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Net.Http;
using DeviceInfo.Plugin;
using Geolocator.Plugin;
using Newtonsoft.Json;
using AlroNia.Core.Data;
using AlroNia.Core.Repositories;
using AlroNia.Core.Services;
using AlroNia.Core.Web;
using AlroNia.Core.Configuration;
using AlroNia.Core.Helpers;

namespace AlroNia.Core.Managers
{
	public class CallelorSmartSpacesManager
	{
		readonly RepositoriesContainer _repositoriesContainer;
		readonly OAuth2WebClient _oAuth2WebClient;
		readonly INotificationService _notificationService;

		public CallelorSmartSpacesManager (OAuth2WebClient oAuth2WebClient, RepositoriesContainer repositoriesContainer, INotificationService notificationService)
		{
			_oAuth2WebClient = oAuth2WebClient;
			_repositoriesContainer = repositoriesContainer;
			_notificationService = notificationService;
			// The notification service is given the same repository container, so it works against
			// the same stores as this manager.
			_notificationService.RepositoriesContainer = repositoriesContainer;
		}

		/// <summary>
		/// Syncs the smartspaces.
		/// </summary>
		public async Task SyncCallelorSmartSpaces()
		{
			var smartSpacesJson = await _oAuth2WebClient.Get (false, "v1", "applications", ConfigurationManager.Current.AdminCallelorApplicationId, "smartspaces");

			var smartSpaces = Parser.ParseCallelorSmartSpaces (smartSpacesJson).ToList ();

			var insertTasks = new List<Task>();

			// Saves run concurrently and are awaited together; if one save fails, WhenAll throws
			// after all have finished. Stored spaces missing from the response stay in the store,
			// since nothing here deletes them.
			foreach (var callelorSmartSpace in smartSpaces) {
				insertTasks.Add (_repositoriesContainer.CallelorSmartSpacesRepository.InsertOrReplaceAsync (callelorSmartSpace));
			}

			await Task.WhenAll (insertTasks);
		}

		/// <summary>
		/// Gets all CALLELOR smart spaces from the db.
		/// </summary>
		/// <returns>All CALLELOR smart spaces.</returns>
		public async Task<IEnumerable<CallelorSmartSpace>> GetAllCallelorSmartSpacesAsync()
		{
			return await _repositoriesContainer.CallelorSmartSpacesRepository.GetAllAsync ();
		}

		/// <summary>
		/// Did enter smart space.
		/// </summary>
		/// <returns>The did enter.</returns>
		/// <param name="callelorSmartSpaceId">Smart space identifier.</param>
		public async Task DidEnterAsync (int callelorSmartSpaceId)
		{
			// First throws InvalidOperationException when no stored space has this id.
			var callelorSmartSpace = (await _repositoriesContainer.CallelorSmartSpacesRepository.FindAllAsync (s => s.Id == callelorSmartSpaceId)).First ();

			// Notifications are scheduled only on the first entry; later entries just save the
			// space again and push the event.
			if(callelorSmartSpace.HasBeenVisited == false) {
				// Check if its connected to a notification schedule
				// Text
				// Url
				switch (callelorSmartSpace.NotificationAction) {
				case "text":
					string eventNameFor_text = callelorSmartSpace.LocalizedEventNameForSurveyNotification;
					string firstEntryText = callelorSmartSpace.LocalizedFirstEntryText;
					DateTime? firstEntryNotificationTriggerDateTime_text = GetFirstEntryNotificationTriggerDateTime (callelorSmartSpace);
					_notificationService.ScheduleTextNotification (callelorSmartSpace.Id, eventNameFor_text, firstEntryText, firstEntryNotificationTriggerDateTime_text);
					break;
				case "url":
					string eventNameFor_url = callelorSmartSpace.LocalizedEventNameForSurveyNotification;
					string firstEntryText_url = callelorSmartSpace.LocalizedFirstEntryText;
					string actionUrl = callelorSmartSpace.LocalizedActionUrl;
					DateTime? firstEntryNotificationTriggerDateTime_url = GetFirstEntryNotificationTriggerDateTime (callelorSmartSpace);
					_notificationService.ScheduleUrlNotification (callelorSmartSpace.Id, eventNameFor_url, firstEntryText_url, actionUrl, firstEntryNotificationTriggerDateTime_url);
					break;
				}

				// Add additional notification (it has no action)
				if(!string.IsNullOrEmpty(callelorSmartSpace.LocalizedAdditionalNotificationText)) {
					string eventNameFor_additional = callelorSmartSpace.LocalizedEventNameForSurveyNotification;
					string additionalNotificationText = callelorSmartSpace.LocalizedAdditionalNotificationText;
					DateTime? additionTrigger = GetAdditionalNotificationTriggerDateTime(callelorSmartSpace);
					_notificationService.ScheduleTextNotification (callelorSmartSpace.Id, eventNameFor_additional, additionalNotificationText, additionTrigger);
				}

				// This query runs before the current space is marked visited below, so it counts
				// only other visited spaces in the group. If the update came first, the current
				// space would always match and no survey would ever be scheduled.
				var callelorSmartSpacesInSameGroup = await _repositoriesContainer.CallelorSmartSpacesRepository.FindAllAsync (s => s.HasBeenVisited && s.GroupId == callelorSmartSpace.GroupId);

				// Check if this is the first visited smart space of the group, then schedule a survey
				if(callelorSmartSpacesInSameGroup.Any() == false) {
					var eventName = callelorSmartSpace.LocalizedEventNameForSurveyNotification;
					var surveyText = string.Format (AppResources.CALLELORSurveyNotificationTextFormat, eventName);
					var surveyDateTime = callelorSmartSpace.SurveryDateTime;
					_notificationService.ScheduleSurveyNotification (callelorSmartSpace.Id, eventName, surveyText, surveyDateTime);
				}
			}

			// Update visit state
			callelorSmartSpace.HasBeenVisited = true;
			// The space is saved as visited on every entry, whether or not notifications were
			// scheduled.
			await _repositoriesContainer.CallelorSmartSpacesRepository.InsertOrReplaceAsync (callelorSmartSpace);

			// Push event to cloud
			await PushSmartSpaceEventsToCloudAsync (callelorSmartSpace, "DidEnter");
		}

		/// <summary>
		/// Did exit smart space.
		/// </summary>
		/// <returns>The did exit.</returns>
		/// <param name="callelorSmartSpaceId">Smart space identifier.</param>
		public async Task DidExitAsync (int callelorSmartSpaceId)
		{
			// Only the id is needed here, because the event push reads nothing else from the
			// space.
			var smartSpace = new CallelorSmartSpace { Id = callelorSmartSpaceId };
			await PushSmartSpaceEventsToCloudAsync (smartSpace, "DidExit");
		}

		/// <summary>
		/// Did determine state.
		/// </summary>
		/// <param name="callelorSmartSpace">Smart space.</param>
		/// <param name="state">State.</param>
		public void DidDetermineState(CallelorSmartSpace callelorSmartSpace, string state)
		{
		}

		/// <summary>
		/// Gets the first entry notification trigger date time.
		/// </summary>
		/// <returns>The first entry notification trigger date time.</returns>
		/// <param name="callelorSmartSpace">Callelor smart space.</param>
		private static DateTime? GetFirstEntryNotificationTriggerDateTime(CallelorSmartSpace callelorSmartSpace)
		{
			DateTime? firstEntryNotificationTriggerDateTime = null;

			// Returns now plus the delay when the text parses to a positive number; for example,
			// "15" gives now plus 15 minutes. Empty text, "0" or a negative number give null.
			// Non-numeric text makes int.Parse throw FormatException.
			if (!String.IsNullOrEmpty (callelorSmartSpace.FirstEntryNotificationDelayInMinutes)) {
				int firstEntryNotificationTriggerTimeInMinutes = int.Parse (callelorSmartSpace.FirstEntryNotificationDelayInMinutes);
				if(firstEntryNotificationTriggerTimeInMinutes > 0) {
					firstEntryNotificationTriggerDateTime = DateTime.Now.AddMinutes(firstEntryNotificationTriggerTimeInMinutes);
				}
			}

			return firstEntryNotificationTriggerDateTime;
		}

		/// <summary>
		/// Gets the additional notification trigger date time.
		/// </summary>
		/// <returns>The additional notification trigger date time.</returns>
		/// <param name="callelorSmartSpace">Callelor smart space.</param>
		private static DateTime? GetAdditionalNotificationTriggerDateTime(CallelorSmartSpace callelorSmartSpace)
		{
			DateTime?  additionalNotificationDateTime = null;

			// Returns the stored date unchanged, or null when none is set.
			if (callelorSmartSpace.AdditionalNotificationDateTime.HasValue) {
				additionalNotificationDateTime = callelorSmartSpace.AdditionalNotificationDateTime;
			}

			return additionalNotificationDateTime;
		}

		/// <summary>
		/// Pushes the smart space events to cloud asynchronous.
		/// </summary>
		/// <returns>The smart space events to cloud asynchronous.</returns>
		/// <param name="smartSpace">Smart space.</param>
		/// <param name="beaconEvent">Beacon event.</param>
		private async Task PushSmartSpaceEventsToCloudAsync(SmartSpace smartSpace, string beaconEvent)
		{
			var proximityEvent = new ProximityEvent {
				SmartSpaceId = smartSpace.Id,
			};

			ProximityEvent exitProximityEvent = null;

			// An entry gets a fresh GUID key, which the locally saved entry event carries so that
			// a later exit can pair with it.
			if (beaconEvent == "DidEnter") {
				proximityEvent.EventKey = Guid.NewGuid ().ToString ();
				proximityEvent.EventType = ProximityEventType.Entry;
			}

			if (beaconEvent == "DidExit") {
				// An exit reuses the key of the newest stored entry for this space. For example,
				// with entries at 10:00 and 10:05, the 10:05 key is used. With no stored entry, a
				// fresh key is made.
				var matchingEvents = await _repositoriesContainer.ProximityEventsRepository.FindAllAsync (e => e.SmartSpaceId == smartSpace.Id && e.EventType == ProximityEventType.Entry);

				var sortedEvents = matchingEvents.OrderByDescending (e => e.EventTimeStamp);

				// Get the latest
				exitProximityEvent = sortedEvents.FirstOrDefault ();

				if (exitProximityEvent != null) {
					proximityEvent.EventKey = exitProximityEvent.EventKey;
				} else {
					proximityEvent.EventKey = Guid.NewGuid ().ToString ();
				}

				proximityEvent.EventType = ProximityEventType.Exit;
			}

			// This is set after the lookups, and the same value is sent as both the server and the
			// client timestamp.
			proximityEvent.EventTimeStamp = DateTime.Now;

			// Get device info
			var device = string.Format ("{0} {1} {2}", CrossDeviceInfo.Current.Platform, CrossDeviceInfo.Current.Model, CrossDeviceInfo.Current.Version);

			var jsonBody = new {
				SmartSpaceId = proximityEvent.SmartSpaceId,
				EventKey = proximityEvent.EventKey,
				EventType = proximityEvent.EventType.ToString(),
				EventTimeStamp = proximityEvent.EventTimeStamp,
				ClientEventTimeStamp = proximityEvent.EventTimeStamp,
				Device = device,
				Token = Settings.DeviceId,
			};

			HttpResponseMessage response = await _oAuth2WebClient.Post (jsonBody, "v1", "applications", ConfigurationManager.Current.AdminCallelorApplicationId, "events");

			// Only a successful exit that matched an entry deletes that entry. Every other outcome
			// saves this event locally, including every entry and any non-OK response. Entries
			// must be saved so that later exits can find their key.
			if (response.StatusCode == System.Net.HttpStatusCode.OK && proximityEvent.EventType == ProximityEventType.Exit && exitProximityEvent != null) {
				// Delete the matching entry event
				await _repositoriesContainer.ProximityEventsRepository.DeleteAsync (new List<ProximityEvent> { exitProximityEvent });
			} else {
				// insert/update event for upload
				await _repositoriesContainer.ProximityEventsRepository.InsertOrReplaceAsync (proximityEvent);
			}
		}
	}
}
