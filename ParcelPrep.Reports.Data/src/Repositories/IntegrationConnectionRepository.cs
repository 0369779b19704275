/*
 * Repository for IntegrationConnection entities that adds nothing beyond BaseRepository and
 * depends only on the factory and logger.
 */
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Repositories;

public class IntegrationConnectionRepository(IReportsDbContextFactory factory, ILogger<IntegrationConnectionRepository> logger) : BaseRepository<IntegrationConnection>(factory, logger), IIntegrationConnectionRepository
{

}
