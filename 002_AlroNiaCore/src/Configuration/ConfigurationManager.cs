using XLabs.Ioc;

namespace AlroNia.Core.Configuration
{
    public static class ConfigurationManager
    {
        public static IConfiguration Current
        {
            get { return new Prod(); }
        }
    }
}
