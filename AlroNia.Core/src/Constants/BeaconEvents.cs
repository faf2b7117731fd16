/*
 * Names beacon lifecycle events and, nested in Action, three action kinds whose values match
 * INotificationService's text, URL and survey scheduling methods.
 */
using System;

namespace AlroNia.Core.Constants
{
    public static class BeaconEvents
    {

        public const string OnReady = "OnReady";
        public const string DidEnter = "DidEnter";
        public const string DidExit = "DidExit";

        public static class Action
        {
            public const string Text = "text";
            public const string Url = "url";
            public const string ShowSurvey = "showSurvey";
        }
    }
}
