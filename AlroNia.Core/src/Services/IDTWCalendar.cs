/*
 * Adds or removes an activity's calendar event and reports success through a bool callback; a
 * third method checks synchronously whether an event exists.
 */
using System;
using AlroNia.Core.Data;

namespace AlroNia.Core.Services
{
    public interface IDTWCalendar
    {
        void AddActivityToCalendar(Activity activity, Action<bool> completedAction);
        void RemoveActivityFromCalendar(Activity activity, Action<bool> completedAction);
        bool ActivityHasEventInCalender(Activity activity);
    }
}
