/*
 * Label that uses the Ralrilio-Type font on iOS and the platform default elsewhere.
 */
using Xamarin.Forms;

namespace AlroNia.Forms.Views
{
    public class RalrilioTypeFontLabel : Label
    {
        #region constructor

        public RalrilioTypeFontLabel()
        {
            FontFamily = Device.OnPlatform("Ralrilio-Type", null, null);
        }


        #endregion constructor
    }
}
