/*
 * Builds a read-only query of import package groups for one sub-client and projects each group
 * into a view model. Service-type and container-type lookups are loaded first, so their maps can
 * be passed to MapTypeToDisplayType together with each group's stored code. The query is returned
 * without being run, so filtering, counts and projection happen only when the caller enumerates
 * it.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using System;
using System.Linq;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Web.Domain.Processor
{
    public partial class PackageProcessor : IPackageProcessor
    {
        public async Task<IQueryable<ImportPackageGroupVM>> GetImportPackageGroupData(string subClientName)
        {
            var serviceTypeLookup = await serviceTypeProcessor.GetServiceTypeLookup(false, null);
            var serviceTypeMap = serviceTypeLookup.Data;
            // Adds an "ANY" entry that maps to itself, so a group whose ServiceType is "ANY" finds
            // a match in the service-type map.
            serviceTypeMap.Add("ANY", "ANY");

            var containerTypeLookup = await packageContainerTypeProcessor.GetPackageContainerTypeLookup();
            var containerTypeMap = containerTypeLookup.Data;

            // Keeps only groups whose sub-client name equals subClientName exactly.
            // TotalImportPackages counts packages that have no "DELETED" event; for example, three
            // packages with one deleted gives 2. CanDelete is true only when the status is not
            // "CREATED" and no package has a "MANIFESTED" event. LocalCreatedDate is left empty
            // when CreateDateUtc is DateTime.MinValue; otherwise it is converted to the
            // sub-client's time zone.
            var query = context.ImportPackageGroups
                                .AsNoTracking()
                                .Include(g => g.FkSubClient)
                                .Where(g => g.FkSubClient.Name == subClientName)
                                .Select(g => new ImportPackageGroupVM
                                {
                                    Id = g.Id,
                                    CreateDateUTC = g.CreateDateUtc,
                                    LocalCreatedDate = (g.CreateDateUtc == DateTime.MinValue) ? string.Empty : TimeZoneUtility.GetLocalTimeFromUTC(g.CreateDateUtc, g.FkSubClient.TimeZone).ToString("MM/dd/yyyy hh:mm tt"),
                                    Timezone = g.FkSubClient.TimeZone,
                                    SubClientName = g.FkSubClient.Name,
                                    Status = g.Status,
                                    Carrier = g.Carrier,
                                    ServiceType = g.ServiceType,
                                    ServiceTypeDisplay = MapTypeToDisplayType(serviceTypeMap, g.ServiceType),
                                    PackageContainerType = g.PackageContainerType,
                                    PackageContainerTypeDisplay = MapTypeToDisplayType(containerTypeMap, g.PackageContainerType),
                                    Description = g.Description,
                                    TotalImportPackages = g.FkPackages.Count(x => !x.FkPackageEvents.Any(x => x.Status == "DELETED")),
                                    FailedImportedPackages = packageRepository.GetNumberOfFailedPackagesForGroupAsync(g.Id).Result,
                                    OutputFileName = g.OutputFileName,
                                    ProcessingCategory = g.ProcessingCategory,
                                    OutputLabelType = g.OutputLabelType,
                                    Length = g.Length,
                                    Width = g.Width,
                                    Height = g.Height,
                                    Weight = g.Weight,
                                    ServiceLevel = g.ServiceLevel,
                                    CanDelete = g.Status != "CREATED" && !g.FkPackages.Any(x=> x.FkPackageEvents.Any(x=> x.Status == "MANIFESTED"))
                                });

            var query1 = query.ToQueryString();
            // The caller receives an unexecuted query; the failed-package count is requested once
            // per group as the rows are produced.
            return query;
        }
    }
}
