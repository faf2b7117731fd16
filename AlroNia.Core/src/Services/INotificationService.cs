using System;
using AlroNia.Core.Repositories;

namespace AlroNia.Core.Services
{
    /// <summary>
    /// Local notifications tied to a CALLELOR smart space id; a null trigger time means no set time is
    /// given.
    /// </summary>
    public interface INotificationService
    {

        /// <summary>
        /// Must be set before notifications are scheduled.
        /// </summary>
        RepositoriesContainer RepositoriesContainer { get; set; }


        void ScheduleTextNotification(int callelorSmartSpaceId, string title, string message, DateTime? triggerDateTime = null);
        void ScheduleUrlNotification(int callelorSmartSpaceId, string title, string message, string url, DateTime? triggerDateTime = null);
        void ScheduleSurveyNotification(int callelorSmartSpaceId, string title, string message, DateTime? triggerDateTime = null);
        void SchedulePrizeNotification();

        void DeleteAllPendingNotifications();
        /// <summary>
        /// Restores pending notifications, for example after they were cleared.
        /// </summary>
        void RescheduleAllPendingNotifications();
    }
}
