/*
 * Works on the device calendar through the content resolver. AddActivityToCalendar inserts an
 * event row and keeps the row id the provider returns on the activity. The check and the removal
 * rebuild the event's uri from that id, so they find nothing for an activity that never got one.
 * Each method calls its callback before it returns.
 */
[assembly: Xamarin.Forms.Dependency(typeof(AlroNia.Droid.Services.DTWCalendarAndroid))]
namespace AlroNia.Droid.Services
{
    using System;
    using Android.App;
    using Android.Content;
    using Android.Provider;
    using Core.Data;
    using Core.Services;
    using Activity = Core.Data.Activity;

    /// <summary>
    /// Keeps an activity's reminder as an event in the device calendar; the event's id is kept in
    /// Activity.CalenderEventID.
    /// </summary>
    public class DTWCalendarAndroid: IDTWCalendar
    {
        public void AddActivityToCalendar(Activity activity, Action<bool> completedAction)
        {
            var eventValues = new ContentValues();
            eventValues.Put(CalendarContract.Events.InterfaceConsts.CalendarId, 1);
            eventValues.Put(CalendarContract.Events.InterfaceConsts.Title, activity.Title);
            eventValues.Put(CalendarContract.Events.InterfaceConsts.EventLocation, activity.LocationName);
            // DateTimeOffset takes its offset from the DateTime's kind, so a local or unspecified
            // StartDateTime is read as local time before it becomes epoch milliseconds;
            // EndDateTime is treated the same way.
            eventValues.Put(CalendarContract.Events.InterfaceConsts.Dtstart, new DateTimeOffset(activity.StartDateTime).ToUnixTimeMilliseconds());
            eventValues.Put(CalendarContract.Events.InterfaceConsts.Dtend, new DateTimeOffset(activity.EndDateTime).ToUnixTimeMilliseconds());
            // The calendar provider refuses an event insert that has no time zone.
            eventValues.Put(CalendarContract.Events.InterfaceConsts.EventTimezone, TimeZoneInfo.Local.Id);

            var eventUri = Application.Context.ContentResolver.Insert(CalendarContract.Events.ContentUri, eventValues);
            if (eventUri != null)
            {
                // For an inserted uri ending in /events/42, the stored id is "42".
                activity.CalenderEventID = eventUri.LastPathSegment;
            }
            // The callback gets true only when the provider returned a uri for the new row.
            completedAction(eventUri != null);
        }

        public void RemoveActivityFromCalendar(Activity activity, Action<bool> completedAction)
        {
            var deletedRows = 0;
            // A missing id, or one whose event is gone, skips the delete and leaves deletedRows at
            // 0, so the callback gets false.
            if (ActivityHasEventInCalender(activity))
            {
                deletedRows = Application.Context.ContentResolver.Delete(EventUri(activity), null, null);
            }
            completedAction(deletedRows > 0);
        }

        public bool ActivityHasEventInCalender(Activity activity)
        {
            if (string.IsNullOrEmpty(activity.CalenderEventID))
            {
                return false;
            }

            // Only the id column is read; one or more rows means the event still exists.
            var cursor = Application.Context.ContentResolver.Query(EventUri(activity), new[] { CalendarContract.Events.InterfaceConsts.Id }, null, null, null);
            var hasEvent = cursor.Count > 0;
            cursor.Close();
            return hasEvent;
        }

        private static Android.Net.Uri EventUri(Activity activity)
        {
            // long.Parse needs CalenderEventID to hold the numeric row id stored by the insert.
            return ContentUris.WithAppendedId(CalendarContract.Events.ContentUri, long.Parse(activity.CalenderEventID));
        }
    }
}
