/*
 * Gathers image asset names as string constants grouped by screen, with CALLELOR-prefixed entries
 * alongside. Most values are .png file names, but the site map pin and both zoom-button entries
 * carry no extension, so callers cannot add or strip the extension uniformly. Being const, each
 * value is copied into every assembly that references it at compile time, so a changed value needs
 * those assemblies rebuilt.
 */
namespace AlroNia.Core.Constants
{
    public static class Images
    {
        #region Sites View

        /// <summary>
        /// This is the site overview placeholder; the site detail header has its own placeholder
        /// file, so the two can differ.
        /// </summary>
        public const string SiteOverviewPlaceHolderImageFileName = "siteOverviewPlaceholderImage.png";
        /// <summary>
        /// A constant's suffix doesn't tell whether its value has an extension: this ImageName
        /// entry ends in .png, while the next IconName entry does not.
        /// </summary>
        public const string SiteDistanceToCurrentLocationIconImageName = "siteDistanceToCurrentLocationIcon.png";
        public const string SiteMapPinIconName = "siteMapPinIcon";

        #endregion


        #region Tie Site View

        /// <summary>
        /// TIE counterpart of CallelorZoomToCurrentLocationButtonImageName; both lack an extension,
        /// like SiteMapPinIconName.
        /// </summary>
        public const string TieZoomToCurrentLocationButtonImageName = "zoomToCurrentLocationButtonImage";
        public const string SurveyHeaderImageFileName = "surveyHeaderImage.png";
        /// <summary>
        /// CALLELOR counterpart of SurveyHeaderImageFileName. It is a separate file, so each mode
        /// can carry its own survey header.
        /// </summary>
        public const string CALLELORSurveyHeaderImageFileName = "callelorSurveyHeaderImage.png";
        /// <summary>
        /// These are the plain cancel and done icons; the CALLELOR navigation bar uses its own ok
        /// and cancel files further down.
        /// </summary>
        public const string CancelButtonIconFileName = "cancelButtonIcon.png";
        public const string DoneButtonIconFileName = "doneButtonIcon.png";

        /// <summary>
        /// Controls for the sites list; the activity page's filter, map and list buttons have their
        /// own Activity-prefixed files, so the two pages can use different artwork.
        /// </summary>
        public const string FilterButtonIconFileName = "filterButtonIcon.png";
        public const string ShowMapButtonIconFileName = "showMapButtonIcon.png";
        public const string ShowListButtonIconFileName = "showListButtonIcon.png";

        /// <summary>
        /// Two background patterns, a white variant and a dark one.
        /// </summary>
        public const string WhitePatternImageFileName = "whitePatternBackgroundImage.png";
        public const string DarkPatternImageFileName = "darkPatternBackgroundImage.png";

        /// <summary>
        /// Tab bar icons come in Selected and Unselected pairs, one file for each tab state, for
        /// the sites, offers and settings tabs.
        /// </summary>
        public const string SitesSelectedTabBarIconFileName = "sitesSelectedTabBarIcon.png";
        public const string SitesUnselectedTabBarIconFileName = "sitesUnselectedTabBarIcon.png";

        public const string OffersSelectedTabBarIconFileName = "offersSelectedTabBarIcon.png";
        public const string OffersUnselectedTabBarIconFileName = "offersUnselectedTabBarIcon.png";

        public const string SettingsSelectedTabBarIconFileName = "settingsSelectedTabBarIcon.png";
        public const string SettingsUnselectedTabBarIconFileName = "settingsUnselectedTabBarIcon.png";

        public const string AlroNiaTitleImageFileName = "alroNiaTitleImage.png";

        /// <summary>
        /// General Taltetra logo; CALLELOR settings uses a separate file,
        /// CALLELORSettingsTaltetraLogoImageFileName.
        /// </summary>
        public const string TaltetraLogoImageFileName = "taltetraLogo.png";

        /// <summary>
        /// Icons for settings rows: beacon notifications, survey, rate app, feedback and going to
        /// CALLELOR.
        /// </summary>
        public const string IbeaconNotificationsEnabledSettingsIconFileName = "ibeaconNotificationsEnabledSettingsIcon.png";
        public const string SurveySettingsIconFileName = "surveySettingsIcon.png";
        public const string RateAppSettingsIconFileName = "rateAppSettingsIcon.png";
        public const string FeedbackSettingsIconFileName = "feedbackSettingsIcon.png";
        public const string GoToCALLELORSettingsIconFileName = "goToCALLELORSettingsIcon.png";

        #endregion

        #region TIE Site Detail

        /// <summary>
        /// Each site detail section button has a selected and an unselected image, giving three
        /// pairs for summary, contact and offers.
        /// </summary>
        public const string SiteSummaryDetailSelectedButtonImageFileName = "siteSummaryDetailSelectedButtonImage.png";
        public const string SiteSummaryDetailUnselectedButtonImageFileName = "siteSummaryDetailUnselectedButtonImage.png";

        public const string SiteContactDetailSelectedButtonImageFileName = "sitesContactDetailSelectedButtonImage.png";
        public const string SiteContactDetailUnselectedButtonImageFileName = "sitesContactDetailUnselectedButtonImage.png";

        public const string SiteOffersDetailSelectedButtonImageFileName = "sitesOffersDetailSelectedButtonImage.png";
        public const string SiteOffersDetailUnselectedButtonImageFileName = "sitesOffersDetailUnselectedButtonImage.png";

        /// <summary>
        /// Icons shown beside the site's phone number, email, home page and address.
        /// </summary>
        public const string SiteDetailPhoneNumberIconFileName = "siteDetailPhoneNumberIcon.png";
        public const string SiteDetailEmailIconFileName = "siteDetailEmailIcon.png";
        public const string SiteDetailHomePageIconFileName = "siteDetailHomePageIcon.png";
        public const string SiteDetailAddressIconFileName = "siteDetailAddresstsiteIcon.png";

        public const string OfferOverlayImageFileName = "offerOverlayImage.png";

        public const string SiteDetailHeaderPlaceHolderImageFileName = "siteDetailHeaderPlaceholderImage.png";

        #endregion

        #region Activity Detail View

        /// <summary>
        /// Three tab images on the activity detail page: contact, directions and reminder.
        /// </summary>
        public const string ActivityDetailContactTabImageFileName = "activityDetailContactTabImage.png";
        public const string ActivityDetailGetDirectionsTabImageFileName = "activityDetailDirectionsTabImage.png";
        public const string ActivityDetailReminderTabImageFileName = "activityDetailReminderTabImage.png";

        /// <summary>
        /// Location and time icons for the detail page; the activity cell uses separate files for
        /// the same two icons.
        /// </summary>
        public const string ActivityDetailLocationIconFileName = "activityDetailLocationIcon.png";
        public const string ActivityDetailStartEndTimeIconFileName = "activityDetailStartEndTimeIcon.png";

        /// <summary>
        /// Placeholder for the detail page; the activity cell has its own
        /// ActivityCellPlaceHolderImageFileName.
        /// </summary>
        public const string ActivityDetailPlaceHolderImageFileName = "activityDetailPlaceHolderImage.png";
        public const string CALLELORActivityDetailbackButtonImageFileName = "callelorActivityDetailbackButtonImage.png";

        #endregion

        #region Activities Page

        public const string ActivityCellLocationIconFileName = "activityCellLocationIcon.png";
        public const string ActivityCellStartEndTimeIconFileName = "activityCellStartEndTimeIcon.png";
        /// <summary>
        /// Add and remove reminder icons, a pair covering the two reminder states of an activity
        /// cell.
        /// </summary>
        public const string ActivityCellAddReminderIconFileName = "activityCellAddReminderIcon.png";
        public const string ActivityCellRemoveReminderIconFileName = "activityCellRemoveReminderIcon.png";
        public const string ActivityCellPlaceHolderImageFileName = "activityCellPlaceHolderImage.png";

        public const string ActivityFilterButtonIconFileName = "activityFilterButtonIcon.png";
        public const string ActivityShowMapButtonIconFileName = "activityShowMapButtonIcon.png";
        public const string ActivityShowListButtonIconFileName = "activityShowListButtonIcon.png";

        public const string CALLELORMenuButtonIconFileName = "callelorMenuButtonIcon.png";

        #endregion

        #region CALLELOR Activity Map


        /// <summary>
        /// CALLELOR map pin, a .png file, unlike the extension-less SiteMapPinIconName.
        /// </summary>
        public const string CALLELORActivityMapPinIconFileName = "callelorActivityMapPinIcon.png";
        public const string CallelorZoomToCurrentLocationButtonImageName = "callelorZoomToCurrentLocationButtonImage";

        #endregion

        #region CALLELOR Menu View

        /// <summary>
        /// Header image for the CALLELOR menu; the menu's cell icons and arrow follow.
        /// </summary>
        public const string CALLELORMenuHeaderImageFileName = "callelorMenuHeaderImage.png";
        public const string CALLELORMenuCellProgramIconFileName = "callelorMenuCellProgramIconn.png";
        public const string CALLELORMenuCellAboutCALLELORIconFileName = "callelorMenuCellAboutCALLELORIconn.png";
        public const string CALLELORMenuCellSettingsCALLELORIconFileName = "callelorMenuCellSettingsIconn.png";
        /// <summary>
        /// Red arrow for the menu; the welcome page has its own, separate red arrow file.
        /// </summary>
        public const string CALLELORMenuRedArrowImageFileName = "callelorMenuRedArrowImage.png";
                
        #endregion

        #region CALLELOR Activity Filter

        public const string ActivitySortAndFilterBackgroundImageFileName = "activitySortAndFilterBackgroundImage.png";
        public const string CALLELORFilterCheckImageFileName = "callelorFilterCheckImage.png";

        /// <summary>
        /// Ok and cancel icons for the CALLELOR navigation bar.
        /// </summary>
        public const string CALLELOROkNavigationBarIconFileName = "callelorOkNavigationBarIcon.png";
        public const string CALLELORCancelNavigationBarIconFileName = "callelorCancelNavigationBarIcon.png";

        #endregion

        #region CALLELOR Welcome Page

        /// <summary>
        /// Welcome page background and two arrows, one red and one white.
        /// </summary>
        public const string CALLELORWelcomePageBackgroundImageFileName = "callelorWelcomePageBackgroundImage.png";
        public const string CALLELORWelcomePageRedArrowImageFileName = "callelorWelcomePageRedArrowImage.png";
        public const string CALLELORWelcomePageWhiteArrowImageFileName = "callelorWelcomePageWhiteArrowImage.png";

        #endregion

        #region CALLELOR Settings

        /// <summary>
        /// Settings header images and three logos: Taltetra, CALLELOR and E365.
        /// </summary>
        public const string CALLELORSettingsHeaderBackgroundImageFileName = "callelorSettingsHeaderBackgroundImage.png";
        public const string CALLELORSettingsHeaderCALLELORImageFileName = "callelorSettingsHeaderCALLELORImage.png";
        public const string CALLELORSettingsTaltetraLogoImageFileName = "callelorSettingsTaltetraLogo.png";
        public const string CALLELORSettingsCALLELORLogoImageFileName = "callelorSettingsCALLELORLogo.png";
        public const string CALLELORSettingsE365LogoImageFileName = "callelorSettingsE365Logo.png";
        public const string CALLELORSettingsCellArrowImageFileName = "callelorSettingsCellArrowImage.png";

        //About CALLELOR
        public const string CALLELORAboutCALLELOREmailTabImageFileName = "callelorAboutCALLELOREmailTabImage.png";
        /// <summary>
        /// With the email tab above, the About CALLELOR page has three tab images, for email, phone
        /// and website, plus one background.
        /// </summary>
        public const string CALLELORAboutCALLELORPhoneTabImageFileName = "callelorAboutCALLELORPhoneTabImage.png";
        public const string CALLELORAboutCALLELORWebsiteTabImageFileName = "callelorAboutCALLELORWebsiteTabImage.png";
        public const string CALLELORAboutCALLELORBackgroundImageFileName = "callelorAboutCALLELORBackgroundImage.png";

        #endregion
    }
}
