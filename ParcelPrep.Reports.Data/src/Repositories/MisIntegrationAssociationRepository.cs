/*
 * Finds all MIS integration associations that share the API user name of one subclient's
 * association for an integration type, with each one's subclient included. The first lookup goes
 * through QueryAsync and the second opens its own context.
 */
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using DaldeZoCore.Common.Utilities;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;


namespace ParcelPrep.Reports.Data.Repositories
{
    public class MisIntegrationAssociationRepository : BaseRepository<MisIntegrationAssociation>, IMisIntegrationAssociationRepository
    {
        private ILogger<MisIntegrationAssociationRepository> logger;
        public MisIntegrationAssociationRepository(IReportsDbContextFactory factorym, ILogger<MisIntegrationAssociationRepository> logger)
            : base(factorym, logger) => this.logger = logger;

        public async Task<List<MisIntegrationAssociation>> GetSharedMisIntegrationAssociationsForSubClient(int subClientId, IntegrationType integrationType)
        {
            // If several associations match, only the first one returned supplies the user name.
            var misIntegrationAssociation = (await QueryAsync(x => x.FkSubClientId == subClientId && (int)x.IntegrationType == (int)integrationType)).FirstOrDefault();
            if (misIntegrationAssociation == null) return new();
            string? apiUserName = misIntegrationAssociation.ApiUserName;
            // Without a user name there is nothing to share on, so an empty list is returned
            // instead of querying by that name.
            if (StringUtility.HasNoValue(apiUserName)) return new();
            using var context = factory.CreateDbContext();
            // The result also holds the subclient's own association, since it carries the same
            // user name.
            return await context.MisIntegrationAssociations.Where(x => x.ApiUserName == apiUserName).Include(x => x.FkSubClient).ToListAsync() ?? new();
        }
    }
}
