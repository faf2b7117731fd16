/*
 * Keeps colours as six-digit hex strings with no leading '#': one general colour and a seven-entry
 * CALLELOR palette. Any prefix or alpha channel that a colour parser expects has to be added by
 * the caller.
 */
namespace AlroNia.Core.Constants
{
    public static class Colors
    {
        #region General Colors
        public const string TieMainRedHexColor = "e0282f";

        #endregion

        #region CALLELOR Colors

        /// <summary>
        /// Palette used when the app runs in CALLELOR mode.
        /// </summary>
        public const string CallelorGreenHexColor = "ABAC68";
        public const string CallelorPinkHexColor = "E90078";
        public const string CallelorBrownHexColor = "622B10";
        public const string CallelorBlueHexColor = "7FCFDD";
        public const string CallelorDarkGrayHexColor = "808183";
        public const string CallelorMediumGrayHexColor = "CED1D1";
        public const string CallelorLightGrayHexColor = "F7F7F7";

        #endregion
    }
}
