// Stands in for SQLite.Net-PCL's SQLite.Net.Async.SQLiteAsyncConnection: sqlite-net-pcl's own async
// connection (namespace SQLite) under the old name, opened on a database file path.
namespace SQLite.Net.Async
{
    using System;
    using System.Threading.Tasks;
    using SQLite.Net.Attributes;

    public class SQLiteAsyncConnection : global::SQLite.SQLiteAsyncConnection
    {
        /// <summary>Opens (creating it if needed) the database file at databasePath.</summary>
        public SQLiteAsyncConnection(string databasePath) : base(databasePath)
        {
        }

        /// <summary>Creates T's table, its key taken from a [PrimaryKey] Id (see Flags).</summary>
        public Task<CreateTableResult> CreateTableAsync<T>() where T : new()
        {
            return CreateTableAsync<T>(Flags(typeof(T)));
        }

        /// <summary>
        /// sqlite-net recognises only its own PrimaryKeyAttribute, not subclasses; every key in the app is
        /// an Id property, which sqlite-net's ImplicitPK flag makes the primary key.
        /// </summary>
        internal static CreateFlags Flags(Type type)
        {
            var id = type.GetProperty(Orm.ImplicitPkName);
            return id != null && id.IsDefined(typeof(PrimaryKeyAttribute), true) ? CreateFlags.ImplicitPK : CreateFlags.None;
        }
    }
}
