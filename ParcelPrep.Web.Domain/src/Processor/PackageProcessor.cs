using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Enums.Package;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.Package;
using DaldeZoCore.AzureExtensions.Interfaces;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Common.Utilities;
using DaldeZoCore.Integrations.Interfaces;
using DaldeZoCore.Integrations.Models.FedEx.Shipment;
using DaldeZoCore.Integrations.Models.UPS;
using System.Net.Http.Json;
using System.Text.Json;
using DaldeZoCore.Common.Enums.Express1;
using ServiceType = DaldeZoCore.Common.Enums.Express1.ServiceType;
using ParcelPrep.Web.Shared.Models;

namespace ParcelPrep.Web.Domain.Processor
{
    public partial class PackageProcessor : IPackageProcessor
    {
        public async Task<IResult<DeletePackageResponse>> DeletePackage(DeletePackageRequest request)
        {
            try
            {
                var response = new DeletePackageResponse();

                var package = await packageRepository.GetPackageSearch("ALL", "ALL", "ALL", request.PackageId);

                var subclient = await subClientRepository.GetCurrentSubClient(package.SubClientName);

                // The key is read once here because both FedEx branches below need it to decrypt
                // secrets.
                var cryptoKey = configuration.GetSection("FedExApi:Crypto").Get<AESKey>();

                var connections = await integrationConnectionRepository.QueryAsync(x => x.FkSubClient.Name == package.SubClientName);

                // A first class package can still be deleted until a PROCESSED event exists for
                // it.
                if (package.ServiceType == ServiceType.FIRST_CLASS.ToString())
                {
                    if (package.FkPackageEvents.Any(x => x.Status == PackageStatus.PROCESSED.ToString()))
                    {
                        return Result<DeletePackageResponse>.Fail("Cannot delete a first class letter or flat");
                    }
                }

                // A package that came from an external integration, with either a parent or a
                // record id set, is refused before any carrier is called. A null id counts as
                // zero, so only a nonzero value blocks the delete.
                if ((package.FkOrderShipment?.IntegrationParentId ?? 0) != 0 || (package.FkOrderShipment?.IntegrationRecordId ?? 0) != 0)
                {
                    return Result<DeletePackageResponse>.Fail("Cannot delete a package from an external system at this time");
                }

                // Packages from an import group or an order shipment are deleted here. Anything
                // else is forwarded to the remote delete endpoint in the else branch.
                if (package.FkImportPackageGroupId > 0 || package.FkOrderShipmentId > 0)
                {
                    bool canDelete = false;

                    // A package with no tracking number has no label at the carrier, so it can be
                    // deleted without a cancel call.
                    if (package.TrackingNumber.HasNoValue())
                    {
                        canDelete = true;                       
                    }
                    else
                    {
                        if (package.Carrier == "UPS")
                        {
                            // Master-account subclients cancel with the shared UPS credentials
                            // from configuration. Other subclients pass blank credentials, leaving
                            // the cancel call to work out which credentials apply.
                            if (subclient.UseMasterUpsAccount)
                            {
                                var clientId = configuration["UpsApis:ClientId"];

                                var clientSecret = configuration["UpsApis:ClientSecret"];

                                var result = await upsIntegrationShippingProcessor.CancelShipment(package.SubClientName, clientId, clientSecret, package.TrackingNumber);

                                canDelete = result.IsCancelled;
                            }
                            else
                            {
                                var result = await upsIntegrationShippingProcessor.CancelShipment(package.SubClientName, "", "", package.TrackingNumber);
                                canDelete = result.IsCancelled;
                            }
                        }
                        else if (package.Carrier == "FEDEX")
                        {
                            if (subclient.UseMasterFedExAccount)
                            {
                                var clientId = configuration["FedExApi:ClientId"];

                                var clientSecret = configuration["FedExApi:ClientSecret"];

                                var accountNumber = configuration["FedExApi:AccountNumber"];

                                // The master FedEx client secret is stored encrypted in
                                // configuration. It is decrypted with the FedExApi:Crypto key
                                // before use.
                                var secret = CryptoUtility.Decrypt(cryptoKey, clientSecret);

                                var cancelResponse = await fedExIntegrationShippingProcessor.CancelShipment(package.TrackingNumber, accountNumber, clientId, secret);

                                canDelete = cancelResponse.IsSuccessful;
                            }
                            else
                            {
                                // The subclient's own FedEx connection is the first connection
                                // whose type matches FEDEX, ignoring case. Its OAuth secret is
                                // encrypted with the same key as the master secret.
                                var fedExIntegration = connections.Where(x => x.Type.ToUpper() == "FEDEX").FirstOrDefault();

                                var secret = CryptoUtility.Decrypt(cryptoKey, fedExIntegration.OAuthSecret);

                                var cancelResponse = await fedExIntegrationShippingProcessor.CancelShipment(package.TrackingNumber, fedExIntegration.AccountNumber, fedExIntegration.OAuthClientId, secret);

                                canDelete = cancelResponse.IsSuccessful;
                            }
                        }
                        else if (package.Carrier == "USPS")
                        {
                            if (package.UseUspsRestApi)
                            {
                                // The REST refund outcome goes straight into the response.
                                // canDelete stays false on this path, so no DELETED event is
                                // recorded here.
                                var result = await ProcessUspsRestfulDelete(package.TrackingNumber);
                                response = new DeletePackageResponse
                                {
                                    IsSuccessful = result,
                                    Message = result ? "Delete/refund has been requested successfully" : "Refund request failed"
                                };
                            }
                            else
                            {
                                var packageEvents = await packageEventRepository.QueryAsync(x => x.FkPackageId == request.Id);
                                // For USPS packages not on the REST API, nothing is sent to the
                                // carrier. Deletion is allowed as long as no MANIFESTED event
                                // exists for the package.
                                canDelete = !packageEvents.Any(x => x.Status == PackageStatus.MANIFESTED.ToString());
                            }
                        }
                    }

                    // The delete event is written only after the carrier confirms the
                    // cancellation, or when there was no label to cancel. If cancellation fails,
                    // the response stays at its default and is still returned as a Success result.
                    if (canDelete)
                    {
                        var packageEvent = new PackageEvent
                        {
                            CreateDateUtc = DateTime.UtcNow,
                            Description = "Deleted by WEB request",
                            Source = "WEB",
                            Type = "DELETE_REQUESTED",
                            PackageIdCosmos = request.PackageId,
                            FkPackageId = request.Id,
                            Status = PackageStatus.DELETED.ToString()
                        };

                        var eventResult = await packageEventRepository.InsertAsync(packageEvent);

                        // Success depends on the inserted event having been given a positive id.
                        response.IsSuccessful = eventResult.Id > 0;

                        response.PackageId = package.PackageIdCosmos;
                    }
                }
                else
                {
                    var apiRequest = new HttpRequestMessage(HttpMethod.Post, $"/api/Package/DeletePackage/DeletePackage");

                    // The remote endpoint authenticates the call with the CreatePackageApiKey
                    // value sent in this header.
                    apiRequest.Headers.Add("X-Api-Key", configuration.GetSection("CreatePackageApiKey")?.Value);
                    apiRequest.Content = new StringContent(JsonUtility<DeletePackageRequest>.Serialize(request), null, "application/json");

                    // The remote service's reply becomes the response as it is. The local DELETED
                    // event is recorded only when that reply reports success.
                    response = await (await httpClient.SendAsync(apiRequest)).Content.ReadFromJsonAsync<DeletePackageResponse>();

                    if (response.IsSuccessful)
                    {
                        var packageEvent = new PackageEvent
                        {
                            CreateDateUtc = DateTime.UtcNow,
                            Description = "Deleted by WEB request",
                            Source = "WEB",
                            Type = "DELETE_REQUESTED",
                            PackageIdCosmos = request.PackageId,
                            FkPackageId = request.Id,
                            Status = PackageStatus.DELETED.ToString()
                        };

                        await packageEventRepository.InsertAsync(packageEvent);
                    }
                }

                return Result<DeletePackageResponse>.Success(response);
            }
            catch (Exception e)
            {
                logger.LogError(e.Message);

                return Result<DeletePackageResponse>.Fail("Could not delete package at this time");
            }
        }

        public async Task<IResult<UnmanifestedPackageExport>> ExportUnmanifestedPackages(string siteName, string subClientName)
        {
            try
            {
                var result = new UnmanifestedPackageExport();

                var packages = await packageRepository.GetUnmanifestedPackagesAsync(siteName, subClientName); 

                // Rows are sorted by Description before export, so the spreadsheet order does not
                // depend on the repository's order.
                var list = packages.Select(package => mapper.Map<PackageExportVM>(package)).OrderBy(x => x.Description).ToList();

                result.FileContents = await excelProcessor.Export<PackageExportVM>(list);

                // The file name is stamped with today's UTC date as MMddyyyy, for example
                // "Un-manifested packages for 03072024.xlsx".
                result.FileName = $"Un-manifested packages for {DateTime.UtcNow:MMddyyyy}.xlsx";

                return Result<UnmanifestedPackageExport>.Success(result);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"ExportUnmanifestedPackages failed: {ex.Message}.");

                return Result<UnmanifestedPackageExport>.Fail();
            }
        }

        // Left out of the build: written against ReportsDbContext query methods that it does not
        // have. PackageProcessor.Fields.cs forwards these members to the overloads that take the
        // context last.
#if REPORTS_CONTEXT_QUERY_METHODS
        public async Task<IQueryable<Models.PackageDetailVM>> GetUspsUnusedLabels(ReportsDbContext context, string siteNames, string subClientNames, DateTime startDate, DateTime endDate)
        {
            return await context.GetUspsUnusedLabelsQuery(siteNames, subClientNames, startDate, endDate);
        }
#endif

        public async Task<IResult<UspsUnusedLabelsExport>> ExportUspsUnusedLabels(string siteNames, string subClientNames, DateTime startDate, DateTime endDate)
        {
            try
            {
                var result = new UspsUnusedLabelsExport();

                var packages = await packageRepository.GetUspsUnusedLabels(siteNames, subClientNames, startDate, endDate);

                // The newest processed labels come first in the export.
                var list = packages.Select(package => mapper.Map<UspsUnusedLabelExportVM>(package)).OrderByDescending(x => x.ProcessedDate).ToList();

                result.FileContents = await excelProcessor.Export<UspsUnusedLabelExportVM>(list);

                // The name carries the requested range, for example "USPS Unused Labels for
                // 01012024-01312024.xlsx".
                result.FileName = $"USPS Unused Labels for {startDate:MMddyyyy}-{endDate:MMddyyyy}.xlsx";

                return Result<UspsUnusedLabelsExport>.Success(result);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"ExportUspsUnusedLabels failed: {ex.Message}.");

                return Result<UspsUnusedLabelsExport>.Fail();
            }
        }

        // Left out of the build: written against ReportsDbContext query methods that it does not
        // have. PackageProcessor.Fields.cs forwards these members to the overloads that take the
        // context last.
#if REPORTS_CONTEXT_QUERY_METHODS
        public async Task<IQueryable<PackageInvoiceExpenseSummaryVM>> GetPackageInvoiceExpenseSummary(ReportsDbContext context, string siteNames, string subClientNames, DateTime startDate, DateTime endDate, string carrier, bool hideCosts)
        {
            return await context.GetPackageInvoiceExpenseSummaryQuery(siteNames, subClientNames, startDate, endDate, carrier);
        }

        public async Task<IResult<List<NestedInvoiceExpenseSummaryVM>>> GetNestedInvoiceExpenseSummary(ReportsDbContext context, string siteNames, string subClientNames, DateTime startDate, DateTime endDate, bool hideCosts)
        {
            var summaryList = await context.GetPackageInvoiceExpenseSummaryNested(siteNames, subClientNames, startDate, endDate);

            // Hiding costs zeroes Cost and TotalCost on the returned rows, so they show 0 rather
            // than being left out.
            if (hideCosts)
            {
                foreach (var summary in summaryList)
                {
                    summary.Cost = 0;
                    summary.TotalCost = 0;
                }
            }            

            return Result<List<NestedInvoiceExpenseSummaryVM>>.Success(summaryList.ToList());
        }

        public async Task<IResult<List<NestedInvoiceExpenseSummaryByCarrierVM>>> GetNestedInvoiceExpenseSummaryByCarrier(ReportsDbContext context, string siteNames, string subClientNames, DateTime startDate, DateTime endDate, bool hideCosts)
        {
            var summaryByCarrierList = await context.GetPackageInvoiceExpenseSummaryByCarrier(siteNames, subClientNames, startDate, endDate);

            if (hideCosts)
            {
                foreach (var summary in summaryByCarrierList)
                {
                    summary.Cost = 0;
                    summary.TotalCost = 0;
                }         
            }

            return Result<List<NestedInvoiceExpenseSummaryByCarrierVM>>.Success(summaryByCarrierList.ToList());
        }
#endif

        public async Task<IResult<PackageInvoiceExpenseSummaryExport>> ExportPackageInvoiceExpenseSummary(string siteNames, string subClientNames, DateTime startDate, DateTime endDate, bool hideCosts)
        {
            try
            {
                var result = new PackageInvoiceExpenseSummaryExport();

                var packages = await packageRepository.GetPackageInvoiceExpenseSummary(siteNames, subClientNames, startDate, endDate);

                var list = packages.Select(package => mapper.Map<PackageInvoiceExpenseSummaryExportVM>(package)).OrderByDescending(x => x.ProcessedDate).ToList();

                // Costs are zeroed after mapping and before export, so the spreadsheet never
                // contains the real values when hideCosts is set.
                if (hideCosts)
                {
                    list.ForEach(p => { p.Cost = 0; p.TotalCost = 0; });
                }

                result.FileContents = await excelProcessor.Export<PackageInvoiceExpenseSummaryExportVM>(list);

                result.FileName = $"Package Invoice/Expense Summary for {startDate:MMddyyyy}-{endDate:MMddyyyy}.xlsx";

                return Result<PackageInvoiceExpenseSummaryExport>.Success(result);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"ExportPackageInvoiceExpenseSummary failed: {ex.Message}.");

                return Result<PackageInvoiceExpenseSummaryExport>.Fail();
            }
        }
    }
}
