/*
 * Generic data contract that the entity repository interfaces here extend. Queries take predicates
 * as expression trees rather than compiled delegates, and can project to TResult or pass an
 * optional nullable chunk. Beside them are three single-row lookups and writes of one entity at a
 * time, with delete keyed by int id and reporting its outcome as a bool.
 */
using System.Linq.Expressions;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IBaseRepository<T> where T : Entity
    {
        Task<List<TResult>> QueryAsync<TResult>(Expression<Func<T, bool>> predicate, Expression<Func<T, TResult>> selectPredicate);
        Task<List<T>> QueryAsync(Expression<Func<T, bool>> predicate, int? chunk = default);
        Task<T> QueryFirstOrDefaultAsync(Expression<Func<T, bool>> predicate);
        Task<T> QueryFirstOrDefaultOrderByDescAsync(Expression<Func<T, bool>> predicate);
        Task<T> QueryFirstOrDefaultOrderByCreateDateUtcDescendingAsync(Expression<Func<T, bool>> predicate);
        Task<T> InsertAsync(T entity);
        Task<T> UpdateAsync(T entity);
        Task<bool> DeleteAsync(int id);
    }
}
