/*
 * Adds a read of IntegrationFilter rows for one sub client id together with one IntegrationType
 * value.
 */
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Models;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IIntegrationFilterRepository : IBaseRepository<IntegrationFilter>
    {
        Task<List<IntegrationFilter>> GetIntegrationFiltersBySubclientIdAndIntegrationType(int subClientId, IntegrationType integrationType);
    }
}
