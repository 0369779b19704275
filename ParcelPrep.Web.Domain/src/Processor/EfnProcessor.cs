/*
 * Serves electronic file number data in three ways: a filtered summary query, a site lookup and a
 * scan form download. GetManifestSummary builds its query on the context the caller passes in
 * rather than on the injected repository, so the caller owns that context. The other two methods
 * go through the repository. DowloadScanForm hands the record it finds to the scan form processor
 * and returns the generated bytes in a Result.
 */
using ParcelPrep.Reports.Data;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using DaldeZoCore.Common.Models;
using Microsoft.Extensions.Logging;
using Microsoft.EntityFrameworkCore;

namespace ParcelPrep.Web.Domain.Processor
{
    public class EfnProcessor : IEfnProcessor
    {
        private readonly IEfnRepository efnRepository;
        private readonly ILogger<EfnProcessor> logger;
        private readonly IScanFormProcessor scanFormProcessor;
        public EfnProcessor(
            IEfnRepository efnRepository, ILogger<EfnProcessor> logger, IScanFormProcessor scanFormProcessor)
        {
            this.efnRepository = efnRepository;
            this.logger = logger;
            this.scanFormProcessor = scanFormProcessor;
        }

        /// <summary>
        /// Both name lists are comma-separated and matched exactly, without trimming, against Name,
        /// so "A,B" matches "A" and "B" but not " B". The output rows show Description instead.
        /// Dates are inclusive at both ends on CreateDateUtc. The query is returned unexecuted and
        /// runs when the caller enumerates it, so the context must stay alive until then.
        /// </summary>
        public async Task<IQueryable<EfnSummaryVM>> GetManifestSummary(ReportsDbContext context, string? siteNames, string? subClientNames, DateTime startDate, DateTime endDate)
        {
            try
            {
                var siteNameList = siteNames.Split(',');
                var subClientNameList = subClientNames.Split(',');
                return context.Efns
                      .Include(efn => efn.FkEfnSummary)
                      .Include(efn => efn.FkSubClient)
                      .ThenInclude(sc => sc.FkSite)
                      .Where(efn => siteNameList.Contains(efn.FkSubClient.FkSite.Name)
                      && subClientNameList.Contains(efn.FkSubClient.Name)
                      && efn.FkEfnSummary.CreateDateUtc >= startDate && efn.FkEfnSummary.CreateDateUtc <= endDate)
                      .Select(efn => new EfnSummaryVM
                      {
                          SiteName = efn.FkSubClient.FkSite.Description,
                          SubClientName = efn.FkSubClient.Description,
                          ElectronicFileNumber = efn.ElectronicFileNumber,
                          ShipmentDate = efn.FkEfnSummary.ShipmentDate,
                          EntryZip = efn.FkEfnSummary.EntryZip,
                          TotalPackages = efn.FkEfnSummary.TotalPackages,
                          TotalCost = efn.FkEfnSummary.TotalCost,
                          TotalCharge = efn.FkEfnSummary.TotalCharge
                      });
            }
            catch (Exception e)
            {
                // On failure the message is logged and null is returned in place of a query, so
                // callers must check for null.
                logger.LogError("GetManifestSummary " + e.Message);
                return null;
            }
        }

        public async Task<string> GetSiteNameFromEfn(string electronicFileNumber)
        {
            return await efnRepository.GetSiteNameAssociatedToEfn(electronicFileNumber);
        }

        public async Task<IResult<byte[]>> DowloadScanForm(string electronicFileNumber)
        {
            try
            {
                // Looks up a one-item list and uses the first match, or null when there is none,
                // to generate the form.
                var efn = await efnRepository.GetEfns(new List<string> { electronicFileNumber });
                var scanForm = await scanFormProcessor.GenerateScanForm(efn.FirstOrDefault());
                using (var ms = new MemoryStream())
                {
                    // Copies the generated stream into memory so it can be returned as a byte
                    // array. Any exception instead gives a Fail with no message.
                    scanForm.CopyTo(ms);

                    return Result<byte[]>.Success(ms.ToArray());
                }
            }
            catch (Exception ex)
            {
                return Result<byte[]>.Fail();
            }
        }
    }
}
