[assembly: Xamarin.Forms.Dependency(typeof(AlroNia.Droid.Repositories.SqliteAndroid))]
namespace AlroNia.Droid.Repositories
{
    using System.IO;
    using Android.App;
    using Core.Constants;
    using Core.Repositories;
    using SQLite.Net.Async;

    /// <summary>
    /// One connection to the database file in the app's files folder, shared by every repository
    /// and by the receivers and services that build their own SqliteAndroid.
    /// </summary>
    public class SqliteAndroid: ISqlite
    {
        private static SQLiteAsyncConnection _connection;
        private static string _path;

        public SQLiteAsyncConnection GetConnection()
        {
            var path = Path.Combine(Application.Context.FilesDir.AbsolutePath, Persistence.SqliteFileName);
            if (_connection == null || _path != path)
            {
                _connection = new SQLiteAsyncConnection(path);
                _path = path;
            }
            return _connection;
        }
    }
}
