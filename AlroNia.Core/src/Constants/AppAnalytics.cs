/*
 * Holds analytics event names as lowercase snake_case strings, and in the nested Parameters class
 * the parameter keys, which repeat their constant names verbatim. For example,
 * AddedActivityToCalendar maps to added_activity_calendar.
 */
namespace AlroNia.Core.Constants

{
    public static class AppAnalytics

    {
        #region General

        public const string ViewedOfferDetail = "viewed_offer_detail";
        public const string ViewedActivityDetail = "viewed_activity_detail";
        public const string AddedActivityToCalendar = "added_activity_calendar";

        public const string MonitoringFailed = "monitoring_failed";

        public static class Parameters

        {
            public const string OfferIdName = "OfferIdName";
            public const string ActivityIdTitle = "ActivityIdTitle";
            public const string SmartSpaceIdentifierAndError = "SmartSpaceIdentifierAndError";
        }

        #endregion
    }

}
