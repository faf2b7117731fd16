using System;
using System.Collections.Generic;
using System.Linq;
using AlroNia.Core.Data;
using AlroNia.Core.Repositories;

namespace AlroNia.Core.Services
{
    /// <summary>
    /// Platform subclasses supply the scheduling calls; RepositoriesContainer must be set before
    /// RescheduleAllPendingNotifications runs.
    /// </summary>
    public abstract class NotificationServiceBase : INotificationService
    {
        public RepositoriesContainer RepositoriesContainer { get; set; }

        public abstract void ScheduleTextNotification(int callelorSmartSpaceId, string title, string message, DateTime? triggerDateTime = null);
        public abstract void ScheduleUrlNotification(int callelorSmartSpaceId, string title, string message, string url, DateTime? triggerDateTime = null);
        public abstract void ScheduleSurveyNotification(int callelorSmartSpaceId, string title, string message, DateTime? triggerDateTime = null);
        public abstract void SchedulePrizeNotification();
        public abstract void DeleteAllPendingNotifications();

        protected NotificationServiceBase()
        {
            
        }
        
        /// <summary>
        /// Takes all the CALLELOR smart spaces that have been visited and schedules:
        /// <list type="bullet">
        /// <item>A notification for additional text (for those that have it)</item>
        /// <item>A notification to fill-in a group survey.</item>
        /// </list>
        /// With the following restrictions:
        /// <list type="bullet">
        /// <item>CALLELOR Smart Spaces that do NOT have anything in their <c>LocalizedAdditionalNotificationText</c> property get no additional text notification.</item>
        /// <item>Group survey notifications will only be scheduled once per group.</item>
        /// </list>
        /// At the end of that, a notification will be scheduled for collecting prizes.
        /// </summary>
        public async void RescheduleAllPendingNotifications()
        {
            // The method is async void, so callers cannot await it and an exception from this
            // fetch or the loop is not returned to them.
            var completeCallelorSmartSpacesProgressList = await RepositoriesContainer.CallelorSmartSpacesRepository.GetAllAsync();

            // Only visited spaces add their GroupId here, so unvisited spaces never block a
            // group's survey.
            var alreadyScheduledSurveyGroups = new List<Guid>();

            foreach (var callelorSmartSpace in completeCallelorSmartSpacesProgressList)
            {
                if (callelorSmartSpace.HasBeenVisited)
                {
                    // Null and empty text both mean no extra message, so those spaces get only the
                    // survey step.
                    if (!string.IsNullOrEmpty(callelorSmartSpace.LocalizedAdditionalNotificationText))
                    {
                        var title = callelorSmartSpace.LocalizedEventNameForSurveyNotification;
                        var message = callelorSmartSpace.LocalizedAdditionalNotificationText;
                        // A null trigger time is passed through unchanged; what null means is up
                        // to the platform implementation.
                        var triggerDateTime = GetAdditionalNotificationTriggerDateTime(callelorSmartSpace);

                        ScheduleTextNotification(callelorSmartSpace.Id, title, message, triggerDateTime);
                    }

                    // A group's survey is scheduled from the first visited space of that group in
                    // repository order, so its title, id and survey time come from that space;
                    // later visited spaces in the same group are skipped.
                    if (!alreadyScheduledSurveyGroups.Contains(callelorSmartSpace.GroupId))
                    {
                        var eventName = callelorSmartSpace.LocalizedEventNameForSurveyNotification;
                        var message = string.Format(AppResources.CALLELORSurveyNotificationTextFormat, eventName);
                        var triggerDateTime = callelorSmartSpace.SurveryDateTime;
                        ScheduleSurveyNotification(callelorSmartSpace.Id, eventName, message, triggerDateTime);

                        alreadyScheduledSurveyGroups.Add(callelorSmartSpace.GroupId);
                    }
                }
            }

            // The prize reminder is scheduled once after the loop, even when no space has been
            // visited.
            SchedulePrizeNotification();
        }

        static DateTime? GetAdditionalNotificationTriggerDateTime(CallelorSmartSpace callelorSmartSpace)
        {
            DateTime? additionalNotificationTriggerDateTime = null;

            if (callelorSmartSpace.AdditionalNotificationDateTime != null)
            {
                additionalNotificationTriggerDateTime = callelorSmartSpace.AdditionalNotificationDateTime;
            }

            return additionalNotificationTriggerDateTime;
        }
    }
}
