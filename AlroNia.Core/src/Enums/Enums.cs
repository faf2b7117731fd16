/*
 * Nests AppMode, which holds the two app modes: TIE is 0 and CALLELOR is 1.
 */
namespace AlroNia.Core.Enums
{
    public static class Enums
    {
        public enum AppMode
        {
            TIE =0,
            CALLELOR=1
        }
    }
}
