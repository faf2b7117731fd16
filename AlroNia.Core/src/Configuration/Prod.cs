/*
 * Supplies the release build's settings through IConfiguration; ConfigurationManager.Current
 * returns a new Prod on each read when DEBUG is not defined. Its thresholds are larger than Dev's:
 * 14 days before the survey, 21 days or 50 uses before the rate prompt, and a ten-minute distance
 * refresh. The event window and prize trigger are fixed calendar values. The prize URL comes from
 * AppResources instead of a literal, unlike Dev.
 */
using System;
using AlroNia.Core.Helpers;

namespace AlroNia.Core.Configuration
{
    public class Prod : IConfiguration
    {
        public Prod()
        {
        }

        public string BaseAdminApiUrl { get { return "http://admin.company.example/api"; } }
        public string AdminClientId { get { return "YOUR_ADMIN_CLIENT_ID"; } }
        public string AdminApplicationId { get { return "YOUR_ADMIN_APPLICATION_ID"; } }
        public string SurveyApiURL { get { return "https://docs.google.com/a/company.example/forms/d/YOUR_SURVEY_FORM_ID/formResponse"; } }
        public string SurveyAnswerEntryKey { get { return "entry.918625130"; } }
        public int MinimumDaysToShowSurveyAfterFirstLaunch { get { return 14; } }
        public TimeSpan TimeUntilRateAppPrompt { get { return new TimeSpan(21, 0, 0, 0); } }
        public int UsesUntilRateAppPrompt { get { return 50; } }
        public int DurationInMinutesToUpdateDistanceToSites { get { return 10; } }

        // CALLELOR
        public string BaseDrupalCALLELORApiUrl { get { return "http://www.eventsite.example/api"; } }

        /// <summary>
        /// Fixed bounds: anything outside them is outside the event window, unlike Dev where no
        /// time is.
        /// </summary>
        public DateTime CALLELORStartTime { get { return new DateTime(2015, 5, 16); } }

        public DateTime CALLELOREndTime { get { return new DateTime(2015, 6, 6); } }

        public string XamarinInsightsApiKey
        {
            get { return "YOUR_INSIGHTS_API_KEY"; }
        }

        public string AdminCallelorApplicationId
        {
            get { return "YOUR_ADMIN_EVENT_APPLICATION_ID"; }
        }

        // CALLELOR Prize Notification
        public string CALLELORPrizeUrl { get { return AppResources.CALLELORPrizeUrl; } }
        /// <summary>
        /// A constant moment rather than one read from the clock, so every read returns the same
        /// value.
        /// </summary>
        public DateTime CALLELORPrizeNotificationTriggerDateTime { get { return new DateTime(2015, 6, 6, 16, 0, 0); } }

        public string CALLELORSurveyApiURL { get
        {
            return "https://docs.google.com/forms/d/YOUR_EVENT_SURVEY_FORM_ID/formResponse";
        }}

        /// <summary>
        /// These two keys match Dev, while SurveyAnswerEntryKey differs between the two builds.
        /// </summary>
        public string CALLELORSmartSpaceIdSurveyEntryKey { get { return "entry.535060547"; } }

        public string CALLELORAnswerSurveyEntryKey { get { return "entry.1056605083"; } }
    }
}
