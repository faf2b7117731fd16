// Stands in for SQLiteNetExtensions' relationship attributes (SQLiteNetExtensions.Attributes). A
// relationship property is left out of its table (a subclass of sqlite-net's Ignore); its rows are
// reached through the [ForeignKey] columns by SQLiteNetExtensions.Extensions.
namespace SQLiteNetExtensions.Attributes
{
    using System;

    /// <summary>Which operations on the owner carry through to the related rows.</summary>
    [Flags]
    public enum CascadeOperation
    {
        None = 0,
        CascadeRead = 1,
        CascadeInsert = 2,
        CascadeDelete = 4,
        All = CascadeRead | CascadeInsert | CascadeDelete
    }

    /// <summary>A column holding the primary key of a row of foreignType.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ForeignKeyAttribute : Attribute
    {
        public ForeignKeyAttribute(Type foreignType)
        {
            ForeignType = foreignType;
        }

        public Type ForeignType { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public abstract class RelationshipAttribute : global::SQLite.IgnoreAttribute
    {
        public CascadeOperation CascadeOperations { get; set; }
    }

    /// <summary>The key is on this side if it has a foreign key to the other type, otherwise on the other side.</summary>
    public class OneToOneAttribute : RelationshipAttribute
    {
    }

    /// <summary>A List of rows whose foreign key points at this one.</summary>
    public class OneToManyAttribute : RelationshipAttribute
    {
    }

    /// <summary>The row this one's foreign key points at.</summary>
    public class ManyToOneAttribute : RelationshipAttribute
    {
    }
}
