using XLabs.Ioc;

namespace AlroNia.Core.Configuration
{
    public static class ConfigurationManager
    {
        public static IConfiguration Current
        {
#if DEBUG
            get { return new Dev(); }
#else
            get { return new Prod(); }
#endif
        }
    }
}
