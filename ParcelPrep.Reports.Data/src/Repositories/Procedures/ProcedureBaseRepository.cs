using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Interfaces.Procedures;

namespace ParcelPrep.Reports.Data.Repositories.Procedures
{
    /// <summary>
    /// procedure base repository allows for more flexibility when using stored procedures without having
    /// to change the DbContext in the business project.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class ProcedureBaseRepository<T> : IProcedureRepository<T> where T : class
    {
        public readonly IReportsDbContextFactory dbContextfactory;
        /// <summary>
        /// Holds the factory so each call creates and disposes its own context.
        /// </summary>
        public ProcedureBaseRepository(IReportsDbContextFactory dbContextfactory)
        {
            this.dbContextfactory = dbContextfactory;
        }

        /// <summary>
        /// Stored Procedure to get any statistical data i.e. Arrival Label Rates
        /// </summary>
        /// <param name="sprocName"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public async Task<IEnumerable<T>> ExecuteStoredProcedureAsync(string sprocName, SqlParameter[] parameters)
        {
            // The list is materialised before the context is disposed, so results stay usable
            // afterwards.
            using (var context = dbContextfactory.CreateDbContext())
            {
                // sprocName is passed to FromSqlRaw as SQL text, so it must carry the EXEC call
                // and parameter placeholders matching the supplied SqlParameter names. T must be
                // mapped in the context for Set<T>() to work.
                return await context.Set<T>().FromSqlRaw(sprocName, parameters).ToListAsync();
            }
        }
    }
}
