/*
 * One method that returns a SQLite.Net async database connection.
 */
using SQLite.Net.Async;

namespace AlroNia.Core.Repositories
{
    public interface ISqlite
    {
        SQLiteAsyncConnection GetConnection();
    }
}
