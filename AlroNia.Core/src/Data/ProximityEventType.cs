/*
 * Two proximity event kinds with explicit values: entry is 0 and exit is 1.
 */
namespace AlroNia.Core.Data
{
    public enum ProximityEventType
    {
        Entry = 0,
        Exit = 1
    }
}
