/*
 * Generic Entity Framework Core repository that the concrete repositories derive from, giving
 * predicate queries, first-match lookups, insert, update and delete for one entity type. Each
 * method creates its own context from the factory and disposes it when the method ends, so
 * returned entities are not tracked by any live context. Failures are caught and logged with the
 * exception and inner exception messages. They are then returned as an empty list, null or false,
 * so callers get the same result for a failure as for no match.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using System.Linq.Expressions;

namespace ParcelPrep.Reports.Data.Repositories
{
    /// <summary>
    /// T must derive from Entity, which supplies the Id and CreateDateUtc used by the delete and
    /// newest-first lookups.
    /// </summary>
    public abstract class BaseRepository<T> : IBaseRepository<T> where T : Entity
    {
        /// <summary>
        /// Public so derived repositories can open their own contexts for queries the base methods
        /// do not cover.
        /// </summary>
        public readonly IReportsDbContextFactory factory;
        private readonly ILogger logger;
        public BaseRepository(IReportsDbContextFactory factory, ILogger logger)
        {
            this.factory = factory;
            this.logger = logger;
        }

        /// <summary>
        /// Filters and projects in one database query, so selecting only an Id column yields a
        /// List&lt;int&gt;; returns an empty list on error.
        /// </summary>
        public async Task<List<TResult>> QueryAsync<TResult>(Expression<Func<T, bool>> predicate, Expression<Func<T, TResult>> selectPredicate)
        {
            using var context = factory.CreateDbContext();

            try
            {
                return await context.Set<T>().Where(predicate).Select(selectPredicate).ToListAsync();
            }
            catch (Exception ex)
            {
                logger.LogError($"Error inside {nameof(QueryAsync)} {ex.Message} {ex.InnerException?.Message}");
                return (new List<TResult>());
            }
        }
        /// <summary>
        /// When chunk has a value, Take caps the result, so chunk 50 returns at most 50 matching
        /// rows; null returns every match.
        /// </summary>
        public async Task<List<T>> QueryAsync(Expression<Func<T, bool>> predicate, int? chunk = default)
        {
            using var context = factory.CreateDbContext();

            try
            {
                return chunk.HasValue ?
                    await context.Set<T>().Where(predicate).Take(chunk.Value).ToListAsync() :
                    await context.Set<T>().Where(predicate).ToListAsync();
            }
            catch (Exception ex)
            {
                logger.LogError($"Error inside {nameof(QueryAsync)} {ex.Message} {ex.InnerException?.Message}");
                return (new List<T>());
            }
        }
        public async Task<T> QueryFirstOrDefaultAsync(Expression<Func<T, bool>> predicate)
        {
            using var context = factory.CreateDbContext();

            try
            {
                return await context.Set<T>().FirstOrDefaultAsync(predicate);
            }
            catch (Exception ex)
            {
                logger.LogError($"Error inside {nameof(QueryFirstOrDefaultAsync)} {ex.Message} {ex.InnerException?.Message}");
                return null;
            }
        }

        /// <summary>
        /// Sorts by CreateDateUtc descending before applying the predicate, so the newest matching
        /// row is returned, or null when none matches.
        /// </summary>
        public async Task<T> QueryFirstOrDefaultOrderByDescAsync(Expression<Func<T, bool>> predicate)
        {
            using var context = factory.CreateDbContext();

            try
            {
                return await context.Set<T>().OrderByDescending(x => x.CreateDateUtc).FirstOrDefaultAsync(predicate);
            }
            catch (Exception ex)
            {
                logger.LogError($"Error inside {nameof(QueryFirstOrDefaultOrderByDescAsync)} {ex.Message} {ex.InnerException?.Message}");
                return null;
            }
        }

        /// <summary>
        /// Runs the same newest-first query as QueryFirstOrDefaultOrderByDescAsync.
        /// </summary>
        public async Task<T> QueryFirstOrDefaultOrderByCreateDateUtcDescendingAsync(Expression<Func<T, bool>> predicate)
        {
            using var context = factory.CreateDbContext();

            try
            {
                return await context.Set<T>().OrderByDescending(x => x.CreateDateUtc).FirstOrDefaultAsync(predicate);
            }
            catch (Exception ex)
            {
                logger.LogError($"Error inside {nameof(QueryFirstOrDefaultOrderByCreateDateUtcDescendingAsync)} {ex.Message} {ex.InnerException?.Message}");
                return null;
            }
        }

        /// <summary>
        /// Returns the same instance that was added; after SaveChangesAsync, EF Core has written
        /// any database-generated key into it. Null means the add or save failed.
        /// </summary>
        public async Task<T> InsertAsync(T entity)
        {
            using var context = factory.CreateDbContext();

            try
            {
                var savedEntry = await context.AddAsync(entity);
                await context.SaveChangesAsync();
                return savedEntry.Entity;
            }
            catch (Exception ex)
            {
                logger.LogError($"Error inside {nameof(InsertAsync)} {ex.Message} {ex.InnerException?.Message}");
                return null;
            }
        }

        /// <summary>
        /// Update attaches the detached entity as modified, so all its properties are written, not
        /// only the changed ones.
        /// </summary>
        public async Task<T> UpdateAsync(T entity)
        {
            using var context = factory.CreateDbContext();

            try
            {
                var savedEntry = context.Update(entity);
                await context.SaveChangesAsync();
                return savedEntry.Entity;
            }
            catch (Exception ex)
            {
                logger.LogError($"Error inside {nameof(UpdateAsync)} {ex.Message} {ex.InnerException?.Message}");
                return null;
            }
        }

        /// <summary>
        /// Loads the row by Id first and removes it only if found; true means a row was deleted,
        /// while false covers both a missing Id and a failure.
        /// </summary>
        public async Task<bool> DeleteAsync(int id)
        {
            bool result = false;

            using var context = factory.CreateDbContext();

            try
            {
                var entity = await context.Set<T>().FirstOrDefaultAsync(x => x.Id == id);

                if (entity != null)
                {
                    context.Set<T>().Remove(entity);
                    await context.SaveChangesAsync();
                    result = true;
                }
                return result;
            }
            catch (Exception ex)
            {
                logger.LogError($"Error inside {nameof(DeleteAsync)} {ex.Message} {ex.InnerException?.Message}");
                return result;
            }
        }
    }
}
