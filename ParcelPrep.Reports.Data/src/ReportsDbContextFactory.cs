/*
 * Builds the context options once, at construction, from the configured provider and connection
 * string. Every CreateDbContext call then wraps those same shared options in a new
 * ReportsDbContext, as the using declarations in PackageRepository rely on.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using ParcelPrep.Reports.Data.Interfaces;

namespace ParcelPrep.Reports.Data
{
    /// <summary>
    /// Builds contexts from the settings DatabaseProvider (SqlServer, the default, or Sqlite) and
    /// ConnectionStrings:ReportsDbContext.
    /// </summary>
    public class ReportsDbContextFactory : IReportsDbContextFactory
    {
        private readonly DbContextOptions<ReportsDbContext> options;

        public ReportsDbContextFactory(IConfiguration configuration)
        {
            string connectionString = configuration.GetConnectionString("ReportsDbContext");
            var builder = new DbContextOptionsBuilder<ReportsDbContext>();
            // The match ignores case, so "sqlite" also selects SQLite, while a missing key or any
            // other value falls through to SQL Server.
            if (string.Equals(configuration["DatabaseProvider"], "Sqlite", StringComparison.OrdinalIgnoreCase))
            {
                builder.UseSqlite(connectionString);
            }
            else
            {
                builder.UseSqlServer(connectionString);
            }
            this.options = builder.Options;
        }

        public ReportsDbContext CreateDbContext()
        {
            return new ReportsDbContext(this.options);
        }
    }
}
