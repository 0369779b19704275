/*
 * Adds Container operations beside the base contract. They map a Cosmos container id string to a
 * nullable SQL id and run a parameterless LinkContainers. Other members look containers up by
 * search string within a client or by a list of tracking numbers, and run site-scoped queries that
 * start from UTC dates.
 */
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data;
using ParcelPrep.Reports.Data.Models;
using static DaldeZoCore.ParcelPrepExtensions.Constants;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IContainerRepository : IBaseRepository<Container>
    {
        Task<int?> GetContainerSqlId(string containerIdCosmos);
        Task LinkContainers();
        Task<Container> GetContainerBySearchString(string searchString, string clientName);
        Task<List<Container>> GetContainersForEvs(string name);
        Task<string> GetContainerStatus(int containerId);
        Task<List<Container>> GetNoStcDatasets(string siteName, DateTime startDateUtc, DateTime endDateUtc);
        Task<List<Container>> GetContainersByTrackingNumber(List<string> trackingNumbers);
        /// <summary>
        /// Pages by pageSize after skip, where skip defaults to 0. The count below takes the same
        /// site name and start date, so it can supply the total for these pages.
        /// </summary>
        Task<List<Container>> GetContainersForSummary(string siteName, DateTime startDateUtc, int pageSize, int skip = 0);
        Task<int> GetContainerCountForContainerSummary(string siteName, DateTime startDateUtc);
    }
}
