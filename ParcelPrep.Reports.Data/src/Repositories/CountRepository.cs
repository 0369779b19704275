/*
 * Runs two delete stored procedures against the reports database and turns each one's result set
 * into a single integer. Both methods build SqlParameter arrays, pass the procedure call text to
 * the inherited ExecuteStoredProcedureAsync, and read the Count of the first CountOutput row that
 * comes back.
 */
using Microsoft.Data.SqlClient;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Interfaces.Procedures;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Reports.Data.Repositories.Procedures;
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace ParcelPrep.Reports.Data.Repositories
{
    public class CountRepository : ProcedureBaseRepository<CountOutput>, ICountRepository
    {

        public CountRepository(IReportsDbContextFactory factory)
            : base(factory)
        {
        }

        public async Task<int> DeleteOlderPackages(string siteName, DateTime createDateUtc, int chunkSize)
        {
            using ReportsDbContext context = dbContextfactory.CreateDbContext();
            var parameters = new[]
            {
                new SqlParameter("@siteName", siteName),
                new SqlParameter("@createDateUtc", createDateUtc)
                {
                    SqlDbType = SqlDbType.Date
                },
                new SqlParameter("@chunkSize", chunkSize)
                {
                    SqlDbType = SqlDbType.Int
                },
            };

            var count = await this.ExecuteStoredProcedureAsync("[dbo].[DeleteOlderPackages] @siteName, @createDateUtc, @chunkSize", parameters);

            // When no rows come back the result is 0; otherwise it is the first row's Count.
            return count.FirstOrDefault() != null ? count.FirstOrDefault().Count.Value : 0;
        }

        public async Task<int> DeletePackageImportGroup(int id)
        {
            using ReportsDbContext context = dbContextfactory.CreateDbContext();
            var parameters = new[]
            {
                new SqlParameter("@id", id)

            };

            // The procedure name contains spaces, so the square brackets are needed for the call
            // text to parse.
            var count = await this.ExecuteStoredProcedureAsync("[dbo].[Permanently Delete Package Group Id] @id", parameters);

            return count.FirstOrDefault() != null ? count.FirstOrDefault().Count.Value : 0;
        }

    }

}
