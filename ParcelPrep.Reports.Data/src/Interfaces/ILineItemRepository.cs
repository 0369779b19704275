/*
 * Adds LineItem reads keyed by processed date: one for a single sub client with carrier and type,
 * and one for several sub client ids with a carrier.
 */
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Models;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface ILineItemRepository : IBaseRepository<LineItem>
    {
        Task<LineItem> GetMostRecentByProcessedDateUtc(int fkSubClientId, string carrier, string type);
        Task<LineItem> GetMostRecentPostageByProcessedDateUtc(List<int> fkSubClientIds, string carrier);
    }
}
