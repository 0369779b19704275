/*
 * Adds one read to the base contract: MisIntegrationAssociation rows for a sub client id and an
 * IntegrationType.
 */
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Models;
using DaldeZoCore.Common.Utilities;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IMisIntegrationAssociationRepository : IBaseRepository<MisIntegrationAssociation>
    {
        Task<List<MisIntegrationAssociation>> GetSharedMisIntegrationAssociationsForSubClient(int subClientId, IntegrationType integrationType);
    }
}
