using System;
using AlroNia.Core.Helpers;

namespace AlroNia.Core.Data
{
    public class CallelorSmartSpace : SmartSpace
    {
        public CallelorSmartSpace()
        {
        }

        public int DrupalId { get; set; }

        /// <summary>
        ///     Indicates wether this SmartSpace has been detected at least once
        /// </summary>
        public bool HasBeenVisited { get; set; }

        /// <summary>
        ///     Predefined action that is executed when a user receives a notification from this SmartSpace.
        /// </summary>
        public string NotificationAction { get; set; }

        /// <summary>
        ///     The URL that is triggered when the SmartSpaceNotificationAction is set to 'open url'
        /// </summary>
        public string ActionUrlEnglish { get; set; }

        public string ActionUrlDutch { get; set; }

        /// <summary>
        ///     The text that is displayed when the SmartSpaceNotificationAction is set to 'show text'
        /// </summary>
        public string FirstEntryEnglishText { get; set; }

        public string FirstEntryDutchText { get; set; }

        /// <summary>
        ///     The name that is used in notifications that show the survey action 
        /// </summary>
        public string EventNameForSurveyNotificationInEnglish { get; set; }

        public string EventNameForSurveyNotificationInDutch { get; set; }

        /// <summary>
        ///     The Id of the notifcationGroup to which this SMartSpace belongs
        /// </summary>
        public Guid GroupId { get; set; }

        /// <summary>
        ///     The DateTime at which a BeaconSighting should be interpreted as a survery answer. Other values for the same NotificationGroup will be ignored.
        /// </summary>
        public DateTime SurveryDateTime { get; set; }

        public string FirstEntryNotificationDelayInMinutes { get; set; }

        /// <summary>
        ///     The DateTime at which an additional notification (that is not triggered by a BeaconSighting) is send
        /// </summary>
        public DateTime? AdditionalNotificationDateTime { get; set; }

        public string AdditionalNotificationEnglishText { get; set; }

        public string AdditionalNotificationDutchText { get; set; }

        /// <summary>
        /// Dutch is the default, and only a culture of exactly "en" picks the English value, so
        /// "en-US" or null also gets Dutch. The English value is returned even when it is null or
        /// empty.
        /// </summary>
        public string LocalizedEventNameForSurveyNotification
        {
            get
            {
                var localizedEventNameForSurveyNotification = EventNameForSurveyNotificationInDutch;
                if (Settings.SelectedCulture == "en")
                {
                    localizedEventNameForSurveyNotification = EventNameForSurveyNotificationInEnglish;
                }
                return localizedEventNameForSurveyNotification;
            }
        }

        /// <summary>
        /// This uses the same rule as LocalizedEventNameForSurveyNotification: English only for
        /// exactly "en", otherwise Dutch.
        /// </summary>
        public string LocalizedFirstEntryText
        {
            get
            {
                var firstEntryText = FirstEntryDutchText;
                if (Settings.SelectedCulture == "en")
                {
                    firstEntryText = FirstEntryEnglishText;
                }
                return firstEntryText;
            }
        }

        /// <summary>
        /// This uses the same rule: English only for exactly "en", otherwise Dutch.
        /// </summary>
        public string LocalizedAdditionalNotificationText
        {
            get
            {
                var additionalNotificationText = AdditionalNotificationDutchText;
                if (Settings.SelectedCulture == "en")
                {
                    additionalNotificationText = AdditionalNotificationEnglishText;
                }
                return additionalNotificationText;
            }
        }

        /// <summary>
        /// This uses the same rule: English only for exactly "en", otherwise Dutch, with no
        /// fallback when the chosen URL is empty.
        /// </summary>
        public string LocalizedActionUrl
        {
            get
            {
                var localizedActionUrl = ActionUrlDutch;
                if (Settings.SelectedCulture == "en")
                {
                    localizedActionUrl = ActionUrlEnglish;
                }
                return localizedActionUrl;
            }
        }
    }
}
