/*
 * Adds a read of IntegrationFieldMapping rows for one sub client id together with one
 * IntegrationType value.
 */
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Models;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IIntegrationFieldMappingRepository : IBaseRepository<IntegrationFieldMapping>
    {
        Task<List<IntegrationFieldMapping>> GetIntegrationFieldMappingsBySubclientIdAndIntegrationType(int subClientId, IntegrationType integrationType);
    }
}
