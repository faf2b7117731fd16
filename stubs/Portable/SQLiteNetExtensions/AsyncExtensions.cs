// Stands in for SQLiteNetExtensions' async extension methods (SQLiteNetExtensions.Extensions) that
// SqliteRepository calls: the rows related through the relationship attributes are read, inserted,
// updated and deleted for real by following the [ForeignKey] columns, over sqlite-net-pcl.
namespace SQLiteNetExtensions.Extensions
{
    using System;
    using System.Collections;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Threading.Tasks;
    using SQLite;
    using SQLiteNetExtensions.Attributes;

    /// <summary>
    /// Relations of the element itself are always handled; recursive also follows, from the related rows,
    /// the relations whose cascade flag allows the operation. Rows already met are reused, not revisited.
    /// </summary>
    public static class AsyncExtensions
    {
        private class Relation
        {
            public PropertyInfo Property, ForeignKey;
            public Type Target;
            public bool OwnKey, Many;
            public CascadeOperation Cascade;
        }

        private static readonly ConcurrentDictionary<Type, Relation[]> Relations = new ConcurrentDictionary<Type, Relation[]>();

        public static async Task<List<T>> GetAllWithChildrenAsync<T>(this SQLiteAsyncConnection connection, Expression<Func<T, bool>> filter = null, bool recursive = false) where T : new()
        {
            List<T> items = null;
            await connection.RunInTransactionAsync(c =>
            {
                items = (filter == null ? c.Table<T>() : c.Table<T>().Where(filter)).ToList();
                var loaded = items.ToDictionary(i => ((Type)typeof(T), Key(c, i)), i => (object)i);
                foreach (var item in items)
                    Load(c, item, null, recursive, loaded, true);
            }).ConfigureAwait(false);
            return items;
        }

        public static Task GetChildrenAsync<T>(this SQLiteAsyncConnection connection, T element, bool recursive = false)
        {
            return connection.RunInTransactionAsync(c => Load(c, element, null, recursive, Loaded(c, element), true));
        }

        public static Task GetChildAsync<T>(this SQLiteAsyncConnection connection, T element, Expression<Func<T, object>> propertyExpression, bool recursive = false)
        {
            var body = propertyExpression.Body is UnaryExpression u ? u.Operand : propertyExpression.Body;
            var name = ((MemberExpression)body).Member.Name;
            return connection.RunInTransactionAsync(c => Load(c, element, name, recursive, Loaded(c, element), true));
        }

        public static Task InsertAllWithChildrenAsync(this SQLiteAsyncConnection connection, IEnumerable elements, bool recursive = false)
        {
            return Write(connection, elements, (c, o) => c.Insert(o), recursive);
        }

        public static Task InsertOrReplaceWithChildrenAsync(this SQLiteAsyncConnection connection, IEnumerable elements, bool recursive = false)
        {
            return Write(connection, elements, (c, o) => c.InsertOrReplace(o), recursive);
        }

        /// <summary>Updates the element and the foreign keys that tie it to its related rows.</summary>
        public static Task UpdateWithChildrenAsync(this SQLiteAsyncConnection connection, object element)
        {
            return Write(connection, new[] { element }, (c, o) => c.Update(o), false);
        }

        /// <summary>Deletes the elements and, through CascadeDelete relations, the related rows they hold.</summary>
        public static Task DeleteAllRecursiveAsync(this SQLiteAsyncConnection connection, IEnumerable elements, bool recursive = false)
        {
            var done = new HashSet<object>(ReferenceEqualityComparer.Instance);
            return connection.RunInTransactionAsync(c =>
            {
                foreach (var element in elements)
                    Delete(c, element, recursive, done, true);
            });
        }

        private static void Load(SQLiteConnection c, object item, string only, bool recursive, Dictionary<(Type, object), object> loaded, bool top)
        {
            foreach (var r in RelationsOf(item.GetType()))
            {
                if (only != null && r.Property.Name != only || !top && !r.Cascade.HasFlag(CascadeOperation.CascadeRead))
                    continue;
                var map = Map(c, r.Target);
                var rows = new List<object>();
                if (!r.OwnKey)
                    rows = c.Query(map, "select * from \"" + map.TableName + "\" where \"" + map.FindColumnWithPropertyName(r.ForeignKey.Name).Name + "\" = ?", Key(c, item));
                else if (r.ForeignKey.GetValue(item) is object key && c.Find(key, map) is object row)
                    rows.Add(row);
                var children = new List<object>();
                foreach (var row in rows)
                {
                    var id = (r.Target, map.PK.GetValue(row));
                    if (loaded.TryGetValue(id, out var known))
                    {
                        children.Add(known);
                        continue;
                    }
                    loaded[id] = row;
                    children.Add(row);
                    if (recursive)
                        Load(c, row, null, true, loaded, false);
                }
                if (!r.Many)
                    r.Property.SetValue(item, children.FirstOrDefault());
                else
                {
                    var list = (IList)Activator.CreateInstance(r.Property.PropertyType);
                    children.ForEach(child => list.Add(child));
                    r.Property.SetValue(item, list);
                }
            }
        }

        private static Task Write(SQLiteAsyncConnection connection, IEnumerable elements, Func<SQLiteConnection, object, int> write, bool recursive)
        {
            var done = new HashSet<object>(ReferenceEqualityComparer.Instance);
            return connection.RunInTransactionAsync(c =>
            {
                foreach (var element in elements)
                    Save(c, element, write, recursive, done);
            });
        }

        /// <summary>Keys held by the item are set from its related rows before it is written, keys held by related rows after.</summary>
        private static void Save(SQLiteConnection c, object item, Func<SQLiteConnection, object, int> write, bool recursive, HashSet<object> done)
        {
            done.Add(item);
            var relations = RelationsOf(item.GetType());
            foreach (var r in relations.Where(r => r.OwnKey))
                foreach (var child in Values(r, item))
                {
                    if (recursive && r.Cascade.HasFlag(CascadeOperation.CascadeInsert) && !done.Contains(child))
                        Save(c, child, write, true, done);
                    r.ForeignKey.SetValue(item, Key(c, child));
                }
            write(c, item);
            foreach (var r in relations.Where(r => !r.OwnKey))
                foreach (var child in Values(r, item))
                {
                    r.ForeignKey.SetValue(child, Key(c, item));
                    if (recursive && r.Cascade.HasFlag(CascadeOperation.CascadeInsert) && !done.Contains(child))
                        Save(c, child, write, true, done);
                    else
                        c.Update(child);
                }
        }

        private static void Delete(SQLiteConnection c, object item, bool recursive, HashSet<object> done, bool top)
        {
            if (!done.Add(item))
                return;
            c.Delete(item);
            if (!top && !recursive)
                return;
            foreach (var r in RelationsOf(item.GetType()).Where(r => r.Cascade.HasFlag(CascadeOperation.CascadeDelete)))
                foreach (var child in Values(r, item))
                    Delete(c, child, recursive, done, false);
        }

        private static IEnumerable<object> Values(Relation r, object item)
        {
            var value = r.Property.GetValue(item);
            return value == null ? Enumerable.Empty<object>() : r.Many ? ((IEnumerable)value).Cast<object>() : new[] { value };
        }

        private static Dictionary<(Type, object), object> Loaded(SQLiteConnection c, object element)
        {
            return new Dictionary<(Type, object), object> { { (element.GetType(), Key(c, element)), element } };
        }

        private static TableMapping Map(SQLiteConnection c, Type type)
        {
            return c.GetMapping(type, SQLite.Net.Async.SQLiteAsyncConnection.Flags(type));
        }

        private static object Key(SQLiteConnection c, object item)
        {
            return Map(c, item.GetType()).PK.GetValue(item);
        }

        /// <summary>
        /// ManyToOne keeps the key on this side, OneToMany on the other; OneToOne on this side when this
        /// type has a foreign key to the other, else on the other side.
        /// </summary>
        private static Relation[] RelationsOf(Type type)
        {
            return Relations.GetOrAdd(type, t => t.GetProperties().Where(p => p.IsDefined(typeof(RelationshipAttribute), true)).Select(p =>
            {
                var a = p.GetCustomAttribute<RelationshipAttribute>(true);
                var many = a is OneToManyAttribute;
                // A OneToMany property is read here only as a generic list type: its first type
                // argument is the target, and Load builds it with its parameterless constructor.
                // SQLiteNetExtensions also accepts arrays, which fail here.
                var target = many ? p.PropertyType.GetGenericArguments()[0] : p.PropertyType;
                var own = a is ManyToOneAttribute || a is OneToOneAttribute && ForeignKey(t, target) != null;
                var key = (own ? ForeignKey(t, target) : ForeignKey(target, p.DeclaringType))
                    ?? throw new InvalidOperationException("No foreign key for " + t.Name + "." + p.Name);
                return new Relation { Property = p, ForeignKey = key, Target = target, OwnKey = own, Many = many, Cascade = a.CascadeOperations };
            }).ToArray());
        }

        /// <summary>The owner's [ForeignKey] to target, else its property named after target ("SmartSpaceId").</summary>
        private static PropertyInfo ForeignKey(Type owner, Type target)
        {
            return owner.GetProperties().FirstOrDefault(p => p.GetCustomAttribute<ForeignKeyAttribute>()?.ForeignType == target)
                ?? owner.GetProperty(target.Name + "Id");
        }
    }
}
