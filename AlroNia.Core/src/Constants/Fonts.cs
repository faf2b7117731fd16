/*
 * Pairs each of three custom font family names with the .otf file that provides it, and names two
 * CALLELOR fonts that have no file entry here. Family names use hyphens, while file names use
 * spaces.
 */
using System;

namespace AlroNia.Core.Constants
{
    public static class Fonts
    {

        public const string NittiRalrilioLightFontFamily = "NittiRalrilio-Light";
        public const string NittiRalrilioLightFileName = "Nitti Ralrilio Light.otf";

        public const string NittiRalrilioBoldFontFamily = "NittiRalrilio-Bold";
        public const string NittiRalrilioBoldFileName = "Nitti Ralrilio Bold.otf";

        public const string RalrilioTypeFontFamily = "Ralrilio-Type";
        public const string RalrilioTypeFileName = "Ralrilio Type.otf";

        public const string CALLELORMainFont = "Verdana";
        public const string CALLELORBodyFont = "Arial";

    }
}
