/*
 * Exposes read-only settings: admin and survey API addresses, ids and entry keys, thresholds for
 * the survey and rate-app prompts, and the interval for refreshing distances to sites. A CALLELOR
 * group adds its time window, prize URL, prize notification time and its own survey keys. All
 * members are get-only, so nothing here lets a caller change a value.
 */
using System;

namespace AlroNia.Core.Configuration
{
    public interface IConfiguration
    {
        #region configuration

        string BaseAdminApiUrl { get; }
        string AdminClientId { get; }
        string AdminApplicationId { get; }
        string SurveyApiURL { get; }
        string SurveyAnswerEntryKey { get; }
        int MinimumDaysToShowSurveyAfterFirstLaunch { get; }
        /// <summary>
        /// This delay is a TimeSpan, while its neighbours are plain ints counted in days, uses or
        /// minutes.
        /// </summary>
        TimeSpan TimeUntilRateAppPrompt { get; }
        int UsesUntilRateAppPrompt { get; }
        int DurationInMinutesToUpdateDistanceToSites { get; }

        string BaseDrupalCALLELORApiUrl { get; }

        #endregion


        #region CALLELOR Configuration

        /// <summary>
        /// Start and end of the CALLELOR festival window.
        /// </summary>
        DateTime CALLELORStartTime { get; }
        DateTime CALLELOREndTime { get; }
        string XamarinInsightsApiKey { get; }
        string AdminCallelorApplicationId { get; }
        string CALLELORPrizeUrl { get; }
        DateTime CALLELORPrizeNotificationTriggerDateTime { get; }
        string CALLELORSurveyApiURL { get; }
        string CALLELORSmartSpaceIdSurveyEntryKey { get; }
        string CALLELORAnswerSurveyEntryKey { get; }

        #endregion
    }
}
