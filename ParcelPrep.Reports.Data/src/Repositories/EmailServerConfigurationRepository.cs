/*
 * Reads email server configurations, each loaded together with its client through a short-lived
 * context from the factory.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Repositories;
public class EmailServerConfigurationRepository(IReportsDbContextFactory factory, ILogger<EmailServerConfigurationRepository> logger) : BaseRepository<EmailServerConfiguration>(factory, logger), IEmailServerConfigurationRepository
{
    public async Task<List<EmailServerConfiguration>> GetAll()
    {
        using var context = factory.CreateDbContext();
        // Reads the whole table with no filter or paging, and the client navigation is included
        // for every row.
        return await context.EmailServerConfigurations.Include(x=>x.FkClient).ToListAsync() ?? new();
    }   
}
