// Stand-in for EFCore.BulkExtensions: the bulk operations go through plain EF Core change tracking.
using Microsoft.EntityFrameworkCore;

namespace EFCore.BulkExtensions
{
    public class BulkConfig
    {
        /// <summary>
        /// Generated ids are always written back by SaveChanges here.
        /// </summary>
        public bool SetOutputIdentity { get; set; }
    }

    public static class DbContextBulkExtensions
    {
        public static async Task BulkInsertAsync<T>(this DbContext context, IList<T> entities, BulkConfig bulkConfig = null) where T : class
        {
            context.Set<T>().AddRange(entities);
            await context.SaveChangesAsync();
        }

        /// <summary>
        /// Rows whose key is unset are inserted, the others updated.
        /// </summary>
        public static async Task BulkInsertOrUpdateAsync<T>(this DbContext context, IList<T> entities, BulkConfig bulkConfig = null) where T : class
        {
            foreach (T entity in entities)
            {
                if (context.Entry(entity).IsKeySet)
                {
                    context.Update(entity);
                }
                else
                {
                    context.Add(entity);
                }
            }
            await context.SaveChangesAsync();
        }

        public static async Task BulkUpdateAsync<T>(this DbContext context, IList<T> entities, BulkConfig bulkConfig = null) where T : class
        {
            context.Set<T>().UpdateRange(entities);
            await context.SaveChangesAsync();
        }
    }
}
