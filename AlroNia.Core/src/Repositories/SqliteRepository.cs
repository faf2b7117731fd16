/*
 * Stores and queries one entity type in SQLite through an async SQLite-Net connection, using its
 * extensions to load and save related child objects. Each public operation runs its database work
 * under one async lock shared by all instances of the same closed generic type. Id lookups build
 * an expression tree that the connection translates to SQL, while delegate filters run in memory
 * after loading every row. The constructor makes sure the table exists before any call runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using SQLiteNetExtensions.Extensions;
using AlroNia.Core.Data;
using AlroNia.Core.Helpers;

namespace AlroNia.Core.Repositories {
  public class SqliteRepository<T, TK> : IRepository<T, TK>, IDisposable where T : class, IEntity<TK>, new() {
    private readonly SQLite.Net.Async.SQLiteAsyncConnection _dbConnection;
    /// <summary>
    /// Static in a generic class, so each T/TK pairing gets its own lock and repositories for
    /// different entity types do not block each other.
    /// </summary>
    private static readonly AsyncLock Mutex = new AsyncLock();

    /// <summary>
    /// Blocks until the table for T exists, creating it if it is missing.
    /// </summary>
    public SqliteRepository(ISqlite sqlite) {
      _dbConnection = sqlite.GetConnection();
      _dbConnection.CreateTableAsync<T>().Wait();
    }

    public void Dispose() {
    }

    public async Task<IEnumerable<T>> GetAllAsync() {
      using (await Mutex.LockAsync().ConfigureAwait(false)) {
        return await _dbConnection.Table<T>().ToListAsync().ConfigureAwait(false);
      }
    }

    /// <summary>
    /// A null filter loads every row with its children filled; recursive also fills the children's
    /// own relations.
    /// </summary>
    public async Task<IEnumerable<T>> GetAllWithChildrenAsync(bool recursive = false) {
      using (await Mutex.LockAsync().ConfigureAwait(false)) {
        return await _dbConnection.GetAllWithChildrenAsync<T>(null, recursive);
      }
    }

    public async Task<T> GetByIdAsync(TK id) {
      using (await Mutex.LockAsync().ConfigureAwait(false)) {
        // Builds m => m.Id == id as an expression tree rather than a delegate so the connection
        // can turn it into a SQL WHERE clause; T needs a property named Id whose type fits TK, or
        // building the expression throws at run time.
        ParameterExpression paramExpr = Expression.Parameter(typeof(T), "m");
        Expression propertyExpr = Expression.Property(paramExpr, "Id");
        Expression valueExpr = Expression.Constant(id);
        Expression equalExpr = Expression.Equal(propertyExpr, valueExpr);
        Expression<Func<T, bool>> lambdaExpr = Expression.Lambda<Func<T, bool>>(equalExpr, paramExpr);

        return await _dbConnection.Table<T>().Where(lambdaExpr).FirstOrDefaultAsync();
      }
    }

    public async Task<T> GetByIdWithChildrenAsync(TK id, bool recursive = false) {
      using (await Mutex.LockAsync().ConfigureAwait(false)) {
        ParameterExpression paramExpr = Expression.Parameter(typeof(T), "m");
        Expression propertyExpr = Expression.Property(paramExpr, "Id");
        Expression valueExpr = Expression.Constant(id);
        Expression equalExpr = Expression.Equal(propertyExpr, valueExpr);
        Expression<Func<T, bool>> lambdaExpr = Expression.Lambda<Func<T, bool>>(equalExpr, paramExpr);

        // Same Id filter passed to the children-loading extension; an unknown id gives an empty
        // list and so null.
        var all = await _dbConnection.GetAllWithChildrenAsync<T>(lambdaExpr, recursive);

        return all.FirstOrDefault();
      }
    }

    public async Task GetChildrenAsync(T item, bool recursive = false) {
      using (await Mutex.LockAsync().ConfigureAwait(false)) {
        await _dbConnection.GetChildrenAsync(item, recursive);
      }
    }

    public async Task GetChildAsync(T item, Expression<Func<T, object>> propertyExpression,
      bool recursive = false) {
      using (await Mutex.LockAsync().ConfigureAwait(false)) {
        await _dbConnection.GetChildAsync(item, propertyExpression, recursive);
      }
    }

    public async Task<IEnumerable<T>> FindAllAsync(Expression<Func<T, bool>> predicateExpression) {
      using (await Mutex.LockAsync().ConfigureAwait(false)) {
        return await _dbConnection.Table<T>().Where(predicateExpression).ToListAsync();
      }
    }

    public async Task<IEnumerable<T>> FindAllWithChildrenAsync(Func<T, bool> predicate, bool recursive = false) {
      using (await Mutex.LockAsync().ConfigureAwait(false)) {
        // Wraps the delegate in an Invoke expression only to compile it back into a Func, so no
        // SQL filter is produced; every row and its children are loaded first. The returned Where
        // is lazy, so the predicate runs when the caller enumerates, after the lock is released.
        ParameterExpression pe = Expression.Parameter(typeof(T), "m");
        Expression predicateExpr = Expression.Constant(predicate);
        Expression body = Expression.Invoke(predicateExpr, pe);
        Expression<Func<T, bool>> lambdaExpr = Expression.Lambda<Func<T, bool>>(body, pe);

        var all = await _dbConnection.GetAllWithChildrenAsync<T>(null, recursive);
        return all.Where(lambdaExpr.Compile());
      }
    }

    public async Task<int> CountAsync(string sqlWhere = null) {
      using (await Mutex.LockAsync().ConfigureAwait(false)) {
        var itemType = typeof (T);
        // With T named Order and sqlWhere "Total > 5" the query becomes SELECT COUNT (*) FROM
        // Order WHERE Total > 5; a null or empty sqlWhere counts all rows.
        var tableName = itemType.Name;
        var sqlquery = string.IsNullOrEmpty(sqlWhere)
          ? "SELECT COUNT (*) FROM " + tableName
          : "SELECT COUNT (*) FROM " + tableName + " WHERE " + sqlWhere;
        return await _dbConnection.ExecuteScalarAsync<int>(sqlquery);
      }
    }

    public async Task InsertAsync(T item) {
      using (await Mutex.LockAsync().ConfigureAwait(false)) {
        await _dbConnection.InsertAsync(item);
      }
    }

    public async Task InsertOrReplaceAsync(T item) {
      using (await Mutex.LockAsync().ConfigureAwait(false)) {
        await _dbConnection.InsertOrReplaceAsync(item);
      }
    }


    public async Task InsertAllAsync(IEnumerable<T> items) {
      using (await Mutex.LockAsync().ConfigureAwait(false)) {
        await _dbConnection.InsertAllAsync(items);
      }
    }

    public async Task InsertAllWithChildrenAsync(IEnumerable<T> items, bool recursive = false) {
      using (await Mutex.LockAsync().ConfigureAwait(false)) {
        await _dbConnection.InsertAllWithChildrenAsync(items, recursive);
      }
    }

    public async Task InsertOrReplaceWithChildrenAsync(IEnumerable<T> items, bool recursive = false) {
      using (await Mutex.LockAsync().ConfigureAwait(false)) {
        await _dbConnection.InsertOrReplaceWithChildrenAsync(items, recursive);
      }
    }

    public async Task UpdateWithChildrenAsync(T item) {
      using (await Mutex.LockAsync().ConfigureAwait(false)) {
        await _dbConnection.UpdateWithChildrenAsync(item);
      }
    }

    public async Task DeleteAsync(IEnumerable<T> items) {
      using (await Mutex.LockAsync().ConfigureAwait(false)) {
        // Deletes rows one at a time in enumeration order within a single lock hold; an empty
        // sequence does nothing.
        var enumerator = items.GetEnumerator();
        while (enumerator.MoveNext()) {
          var item = enumerator.Current;
          await _dbConnection.DeleteAsync(item);
        }
      }
    }

    public async Task DeleteWithChildrenAsync(IEnumerable<T> items, bool recursive = false) {
      using (await Mutex.LockAsync().ConfigureAwait(false)) {
        await _dbConnection.DeleteAllRecursiveAsync(items, recursive);
      }
    }

    public async Task DeleteAllAsync() {
      using (await Mutex.LockAsync().ConfigureAwait(false)) {
        await _dbConnection.DeleteAllAsync<T>();
      }
    }

    public async Task DeleteAllWithChildrenAsync(bool recursive = false) {
      // Loading happens before taking the lock because GetAllWithChildrenAsync takes the same lock
      // itself, so the load and the delete are two separate lock holds.
      var items = await GetAllWithChildrenAsync(recursive);
      using (await Mutex.LockAsync().ConfigureAwait(false)) {
        await _dbConnection.DeleteAllRecursiveAsync(items, recursive);
      }
    }

    public async Task DeleteAllAsync(Func<T, bool> predicate) {
      ParameterExpression pe = Expression.Parameter(typeof(T), "m");
      Expression predicateExpr = Expression.Constant(predicate);
      Expression body = Expression.Invoke(predicateExpr, pe);
      Expression<Func<T, bool>> lambdaExpr = Expression.Lambda<Func<T, bool>>(body, pe);

      // GetAllAsync takes and releases the lock; the Where is lazy, so the predicate runs inside
      // the lock below as the enumerator advances.
      var items = (await GetAllAsync()).Where(lambdaExpr.Compile());
      using (await Mutex.LockAsync().ConfigureAwait(false)) {
        var enumerator = items.GetEnumerator();

        while (enumerator.MoveNext()) {
          var item = enumerator.Current;
          await _dbConnection.DeleteAsync(item);
        }
      }
    }

    public async Task DeleteAllWithChildrenAsync(Func<T, bool> predicate, bool recursive = false) {
      // The filtered load takes and releases the lock on its own; its lazy predicate runs when the
      // items are enumerated under the second lock hold.
      var filteredItems = await FindAllWithChildrenAsync(predicate, recursive);
      using (await Mutex.LockAsync().ConfigureAwait(false)) {
        await _dbConnection.DeleteAllRecursiveAsync(filteredItems, recursive);
      }

    }
  }
}
