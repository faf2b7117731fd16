/*
 * Names the SQLite database file, which has a .db3 extension.
 */
namespace AlroNia.Core.Constants
{
    public static class Persistence
    {
        public const string SqliteFileName = "AlroNia.db3";
    }
}
