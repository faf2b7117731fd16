/*
 * Supplies the development build's settings through IConfiguration; ConfigurationManager.Current
 * returns a new Dev on each read when DEBUG is defined. Compared with Prod, its thresholds are
 * small so prompts and refreshes come quickly: zero days before the survey, one day or 10 uses
 * before the rate prompt, and a two-minute distance refresh. The event window is unbounded, and
 * the prize trigger is measured from the current clock.
 */
using System;

namespace AlroNia.Core.Configuration
{
    public class Dev : IConfiguration
    {
        public Dev()
        {
        }

        public string BaseAdminApiUrl { get { return "http://localhost:5080/admin/api"; } }
        public string AdminClientId { get { return "YOUR_DEV_ADMIN_CLIENT_ID"; } }
        public string AdminApplicationId { get { return "YOUR_DEV_ADMIN_APPLICATION_ID"; } }
        public string SurveyApiURL { get { return "http://localhost:5080/survey/forms/d/YOUR_DEV_SURVEY_FORM_ID/formResponse"; } }
        public string SurveyAnswerEntryKey { get { return "entry.1056605083"; } }
        public int MinimumDaysToShowSurveyAfterFirstLaunch { get { return 0; } }
        /// <summary>
        /// TimeSpan(days, hours, minutes, seconds) gives one day here, against 21 days in Prod.
        /// </summary>
        public TimeSpan TimeUntilRateAppPrompt { get { return new TimeSpan(1, 0, 0, 0); } }
        public int UsesUntilRateAppPrompt { get { return 10; } }
        public int DurationInMinutesToUpdateDistanceToSites { get { return 2; } }

        // CALLELOR
        public string BaseDrupalCALLELORApiUrl { get { return "http://localhost:5080/events/api"; } }

        /// <summary>
        /// MinValue and MaxValue as the bounds mean every DateTime falls inside the event window.
        /// </summary>
        public DateTime CALLELORStartTime { get { return DateTime.MinValue; } }

        public DateTime CALLELOREndTime { get { return DateTime.MaxValue; } }

        public string XamarinInsightsApiKey { get {  return "YOUR_DEV_INSIGHTS_API_KEY"; } }

        public string AdminCallelorApplicationId { get { return "YOUR_DEV_ADMIN_EVENT_APPLICATION_ID"; } }

        // CALLELOR Prize Notification
        public string CALLELORPrizeUrl { get { return "http://localhost:5080/prize";}}
        /// <summary>
        /// Computed from DateTime.Now on every read, so the moment keeps moving: two reads a minute
        /// apart return values a minute apart, and it never comes due on a later read.
        /// </summary>
        public DateTime CALLELORPrizeNotificationTriggerDateTime { get { return DateTime.Now.AddMinutes(10); } }

        public string CALLELORSurveyApiURL { get {
                return "http://localhost:5080/callelor-survey/forms/d/YOUR_DEV_EVENT_SURVEY_FORM_ID/formResponse"; }
        }
        public string CALLELORSmartSpaceIdSurveyEntryKey { get { return "entry.535060547"; } }

        public string CALLELORAnswerSurveyEntryKey { get { return "entry.1056605083"; } }
    }
}
