/*
 * Wraps the EFCore.BulkExtensions insert, upsert and update calls for any Entity type, each in a
 * fresh context from the factory. Each call returns true on success. Any exception is logged in
 * full with the entity type name and becomes false, so callers must check the result rather than
 * catch.
 */
using EFCore.BulkExtensions;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;

namespace ParcelPrep.Reports.Data.Repositories
{
    /// <summary>
    /// Not derived from BaseRepository; it holds its own factory and logger.
    /// </summary>
    public class BulkRepository<T> : IBulkRepository<T>
            where T : Models.Entity
    {
        private readonly IReportsDbContextFactory factory;
        private readonly ILogger<BulkRepository<T>> logger;
        public BulkRepository(IReportsDbContextFactory factory, ILogger<BulkRepository<T>> logger)
        {
            this.factory = factory;
            this.logger = logger;
        }

        /// <summary>
        /// Task for bulk insert operation to methods containing entity data
        /// </summary>
        public async Task<bool> BulkInsertAsync(List<T> entities)
        {
            using (var context = factory.CreateDbContext())
            {
                try
                {
                    // SetOutputIdentity makes the library copy database-generated identity values
                    // back into the passed entities, so callers can read their Ids after a true
                    // result.
                    await context.BulkInsertAsync(entities, new BulkConfig() { SetOutputIdentity = true });

                    return true;
                }
                catch (Exception e)
                {
                    logger.LogError($"Exception on {typeof(T)} datasets BulkInsertAsync: {e}");

                    return false;
                }
            }
        }

        /// <summary>
        /// Task for bulk insert or update operation to methods containing entity data
        /// </summary>
        public async Task<bool> BulkInsertOrUpdateAsync(List<T> entities)
        {
            using (var context = factory.CreateDbContext())
            {
                try
                {
                    // Rows that match an existing key are updated and the rest are inserted, in
                    // one bulk operation using the library's default configuration.
                    await context.BulkInsertOrUpdateAsync(entities);
                    return true;
                }
                catch (Exception e)
                {
                    logger.LogError($"Exception on {typeof(T)} datasets BulkInsertOrUpdateAsync: {e}");

                    return false;
                }
            }
        }

        /// <summary>
        /// Task for bulk update operation to methods containing entity data
        /// </summary>
        public async Task<bool> BulkUpdateAsync(List<T> entities)
        {
            using (var context = factory.CreateDbContext())
            {
                try
                {
                    // Updates existing rows in bulk using the library's default configuration.
                    await context.BulkUpdateAsync(entities);
                    return true;
                }
                catch (Exception e)
                {
                    logger.LogError($"Exception on {typeof(T)} datasets BulkUpdateAsync: {e}");

                    return false;
                }
            }
        }
    }
}
