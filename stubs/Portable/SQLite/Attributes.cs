// Stands in for SQLite.Net-PCL's SQLite.Net.Attributes: the attributes the entities carry, handed on to
// sqlite-net-pcl's own (namespace SQLite), from which they derive.
namespace SQLite.Net.Attributes
{
    using System;

    /// <summary>sqlite-net matches its own PrimaryKey type exactly, so SQLiteAsyncConnection.CreateTableAsync passes this one on as a flag.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : global::SQLite.PrimaryKeyAttribute
    {
    }

    /// <summary>sqlite-net leaves a property marked with a subclass of its Ignore out of the table.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreAttribute : global::SQLite.IgnoreAttribute
    {
    }
}
