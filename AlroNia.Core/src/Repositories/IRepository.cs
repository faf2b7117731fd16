/*
 * Defines a generic async data access contract for entities of type T keyed by TK, where T must be
 * a class with a public parameterless constructor that implements IEntity<TK>. Most operations
 * come in a plain form and a WithChildren form; the WithChildren form takes a recursive flag that
 * defaults to false. The interface extends IDisposable, so whoever holds an instance should
 * dispose it.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SQLite.Net.Async;
using AlroNia.Core.Data;

namespace AlroNia.Core.Repositories
{
    public interface IRepository<T, TK> : IDisposable where T : class, IEntity<TK>, new()
    {
        Task<IEnumerable<T>> GetAllAsync();
        Task<IEnumerable<T>> GetAllWithChildrenAsync(bool recursive = false);
        Task<T> GetByIdAsync(TK id);
        Task<T> GetByIdWithChildrenAsync(TK id, bool recursive = false);
        Task GetChildrenAsync(T item, bool recursive = false);
        Task GetChildAsync(T item, Expression<Func<T, object>> propertyExpression, bool recursive = false);

        Task<IEnumerable<T>> FindAllAsync(Expression<Func<T, bool>> predicateExpression);
        /// <summary>
        /// Unlike FindAllAsync, which takes an Expression, this method and the predicate overloads
        /// of DeleteAllAsync and DeleteAllWithChildrenAsync take a Func. A compiled delegate cannot
        /// be translated into a query, so the predicate can only be tested against objects in
        /// memory.
        /// </summary>
        Task<IEnumerable<T>> FindAllWithChildrenAsync(Func<T, bool> predicate, bool recursive = false);
        Task<int> CountAsync(string sqlWhere = null);

        Task InsertAllAsync(IEnumerable<T> items);
        Task InsertAsync(T item);
        Task InsertOrReplaceAsync(T item);

        Task InsertAllWithChildrenAsync(IEnumerable<T> items, bool recursive = false);
        Task InsertOrReplaceWithChildrenAsync(IEnumerable<T> items, bool recursive = false);

        Task UpdateWithChildrenAsync(T item);

        Task DeleteAsync(IEnumerable<T> items);
        Task DeleteWithChildrenAsync(IEnumerable<T> items, bool recursive = false);

        Task DeleteAllAsync();
        Task DeleteAllWithChildrenAsync(bool recursive = false);

        Task DeleteAllAsync(Func<T, bool> predicate);
        Task DeleteAllWithChildrenAsync(Func<T, bool> predicate, bool recursive = false);
    }
}
