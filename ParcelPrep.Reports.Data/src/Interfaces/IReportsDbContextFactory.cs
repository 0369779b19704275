using Microsoft.EntityFrameworkCore;

namespace ParcelPrep.Reports.Data.Interfaces
{
    /// <summary>
    /// Makes a new context for each unit of work; the caller disposes it.
    /// </summary>
    public interface IReportsDbContextFactory : IDbContextFactory<ReportsDbContext>
    {
    }
}
