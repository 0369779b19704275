/*
 * Reads rates by the active group they belong to: GetAll returns every Rate whose FkActiveGroupId
 * matches, using the inherited QueryAsync helper.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ParcelPrep.Reports.Data.Repositories
{
    public class RateRepository : BaseRepository<Rate>, IRateRepository
    {
        public RateRepository(IReportsDbContextFactory factory, ILogger<RateRepository> logger) : base(factory, logger)
        {

        }

        public async Task<List<Rate>> GetAll(int activeGroupId)
        {
            return await base.QueryAsync(x => x.FkActiveGroupId == activeGroupId);
        }
    }
}
