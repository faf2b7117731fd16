/*
 * Label subclasses that preset a font family on iOS only. Device.OnPlatform returns null for
 * Android and Windows Phone, so those platforms keep their default font.
 */
using Xamarin.Forms;

namespace AlroNia.Forms.Views
{
    public class NittiRalrilioLightFontLabel : Label
    {
        public NittiRalrilioLightFontLabel()
        {
            FontFamily = Device.OnPlatform("NittiRalrilio-Light", null, null);
        }
    }


    public class NittiRalrilioBoldFontLabel : Label
    {
        public NittiRalrilioBoldFontLabel()
        {
            FontFamily = Device.OnPlatform("NittiRalrilio-Bold", null, null);
        }
    }


    /// <summary>
    /// Same pattern, but with system font names instead of bundled ones.
    /// </summary>
    public class CALLELORMainFontLabel : Label
    {
        public CALLELORMainFontLabel()
        { 
            FontFamily = Device.OnPlatform("Verdana", null, null);
        }
    }

    public class CALLELORBodyFontLabel : Label
    {
        public CALLELORBodyFontLabel()
        { 
            FontFamily = Device.OnPlatform("Arial", null, null);
        }
    }
}
