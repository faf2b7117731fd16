// The resource ids of the drawables the app names (the file the Android build generates from
// Resources/drawable).
namespace AlroNia.Droid
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int icon = 2130837504;
            public const int tabbar_messages = 2130837505;
            public const int tabbar_messages_active = 2130837506;
            public const int tabbar_middle_until_now = 2130837507;
            public const int tabbar_middle_until_now_active = 2130837508;
            public const int tabbar_my_accounts = 2130837509;
            public const int tabbar_my_accounts_active = 2130837510;
            public const int transparant_layer = 2130837511;
        }
    }
}
