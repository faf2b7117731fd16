/*
 * Pairs the two-letter codes nl and en with each language's own name.
 */
namespace AlroNia.Core.Constants
{
    public static class Culture
    {
        public const string Dutch = "nl";
        public const string English = "en";

        public const string DutchLanguageString = "Nederlands";
        public const string EnglishLanguageString = "English";
    }
}
