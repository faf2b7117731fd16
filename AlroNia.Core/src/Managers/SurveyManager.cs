using System;
using System.Net.Http;
using System.Collections.Generic;
using Newtonsoft.Json;
using Refractored.Xam.Settings;
using Refractored.Xam.Settings.Abstractions;
using AlroNia.Core.Configuration;
using AlroNia.Core.Helpers;
using System.Linq;
using AlroNia.Core.Data;
using AlroNia.Core.Repositories;

namespace AlroNia.Core.Managers
{
    public class SurveyManager
    {
        private readonly RepositoriesContainer _repositoriesContainer;

        private const string _hasSurveyReminderBeenShownKey = "hasSurveyReminderBeenShownKey";

        /// <summary>
        ///     Initializes a new instance of the <see cref="SurveyManager" /> class.
        /// </summary>
        public SurveyManager (RepositoriesContainer repositoriesContainer)
        {
            _repositoriesContainer = repositoriesContainer;
        }

        public bool HasSurveyReminderBeenShown {
            // Persisted in app settings across launches; reads false until a value is first
            // written.
            get { return CrossSettings.Current.GetValueOrDefault (_hasSurveyReminderBeenShownKey, false); }
            set { CrossSettings.Current.AddOrUpdateValue (_hasSurveyReminderBeenShownKey, value); }
        }

        public bool ShouldShowSurvey ()
        {
            var firstLaunchDate = Settings.ApplicationFirstLaunchDate;
            // TimeSpan.Days counts whole days only, so a first launch 3.9 days ago gives 3 and a
            // minimum of 4 still hides the survey. The reminder flag must also be unset.
            return (DateTime.Now - firstLaunchDate).Days >= ConfigurationManager.Current.MinimumDaysToShowSurveyAfterFirstLaunch && !HasSurveyReminderBeenShown;
        }

        public async System.Threading.Tasks.Task SendSurvey (string selectedScore)
        {
            var client = new HttpClient ();

            var uri = new Uri ($"{ConfigurationManager.Current.SurveyApiURL}");

            var parameters = new List<KeyValuePair<string, string>> ();

            parameters.Add (new KeyValuePair<string, string> (ConfigurationManager.Current.SurveyAnswerEntryKey, selectedScore));

            var formContent = new FormUrlEncodedContent (parameters);

            // Network failures and error statuses surface as exceptions and reach the caller. The
            // continuation does not resume on the calling context.
            var response = await client.PostAsync (uri, formContent).ConfigureAwait(false);
            response.EnsureSuccessStatusCode ();
        }

        /// <summary>
        ///     Returns whenever the survey description box should be visible when visiting the CALLELOR survey page or not.
        /// </summary>
        /// <returns><c>true</c>, if show survey description box was shoulded, <c>false</c> otherwise.</returns>
        public bool ShouldShowSurveyDescriptionBox ()
        {
            var date = ConfigurationManager.Current.CALLELOREndTime;
            var now = DateTime.Now;

            // Compares calendar dates only, so the box hides for the whole end day: with an end
            // time of 10:00 on some day, it is already hidden at 08:00 that day.
            return now.Date < date.Date;
        }

        /// <summary>
        ///     Localizes the survey description.
        /// </summary>
        /// <returns>The survey description async.</returns>
        /// <param name="callelorSmartSpaceId">The callelor smart space identifier.</param>
        public async System.Threading.Tasks.Task<string> SurveyDescriptionAsync (int callelorSmartSpaceId)
        {
            // Returned unchanged when no smart space has the given id.
            var desc = "N/A";

            // If several rows share the id, the first one returned by the store is used.
            var callelorSmartSpace = (await _repositoriesContainer.CallelorSmartSpacesRepository.FindAllAsync (p => p.Id == callelorSmartSpaceId)).FirstOrDefault ();
            if (callelorSmartSpace != null) {
                var eventName = callelorSmartSpace.LocalizedEventNameForSurveyNotification;
                desc = string.Format (AppResources.CALLELORSurveyPageDescriptionFormat, eventName);
            }

            return desc;
        }

        /// <summary>
        ///     Localizes the survey question.
        /// </summary>
        /// <returns>The survey question async.</returns>
        /// <param name="callelorSmartSpaceId">The callelor smart space identifier.</param>
        public async System.Threading.Tasks.Task<string> SurveyQuestionAsync (int callelorSmartSpaceId)
        {
            var desc = "N/A";

            var callelorSmartSpace = (await _repositoriesContainer.CallelorSmartSpacesRepository.FindAllAsync (p => p.Id == callelorSmartSpaceId)).FirstOrDefault ();
            if (callelorSmartSpace != null) {
                var eventName = callelorSmartSpace.LocalizedEventNameForSurveyNotification;
                desc = string.Format (AppResources.CALLELORSurveyPageQuestionFormat, eventName);
            }

            return desc;
        }

        /// <summary>
        ///     Sends the survey async.
        /// </summary>
        /// <returns>The survey async.</returns>
        /// <param name="selectedScore">Selected score.</param>
        public async System.Threading.Tasks.Task SendSurvey(int callelorSmartSpaceId, string selectedScore)
        {
            var client = new HttpClient();

            var uri = new Uri($"{ConfigurationManager.Current.CALLELORSurveyApiURL}");

            var parameters = new List<KeyValuePair<string, string>>();

            // The smart space id and the score go under the festival form's configured entry
            // keys.
            parameters.Add(new KeyValuePair<string, string>(ConfigurationManager.Current.CALLELORSmartSpaceIdSurveyEntryKey, callelorSmartSpaceId.ToString()));
            parameters.Add(new KeyValuePair<string, string>(ConfigurationManager.Current.CALLELORAnswerSurveyEntryKey, selectedScore));

            var formContent = new FormUrlEncodedContent (parameters);

            var response = await client.PostAsync (uri, formContent).ConfigureAwait (false);
            response.EnsureSuccessStatusCode ();
        }
    }
}
