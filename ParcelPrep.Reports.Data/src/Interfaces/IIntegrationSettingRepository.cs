/*
 * Adds IntegrationSetting reads for one sub client id and IntegrationType. One returns a single
 * setting chosen by a setting string. The other returns the full list, whose nullable return type
 * allows null.
 */
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Models;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IIntegrationSettingRepository : IBaseRepository<IntegrationSetting>
    {
        Task<IntegrationSetting> GetIntegrationSettingBySubclientIdAndIntegrationType(int subClientId, IntegrationType integrationType, string setting);
        Task<List<IntegrationSetting>?> GetIntegrationSettingsBySubclientIdAndIntegrationType(int subClientId, IntegrationType integrationType);
    }
}
