/*
 * Collects the repositories and services used by the package reports, opens one report context
 * from the factory that lives until Dispose, and exposes the interface's context-first report
 * members. Each of those members forwards to an overload of the same name with its arguments
 * reordered. Some hand the caller's context on, while others ignore it and rely on the processor's
 * own context. Two of them stamp the request's parameters onto every returned row before handing
 * the result back.
 */
using AutoMapper;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.Package;
using DaldeZoCore.AzureExtensions.Interfaces;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Common.Utilities;
using DaldeZoCore.Integrations.Interfaces;
using DaldeZoCore.LabelExtensions.Interfaces;

namespace ParcelPrep.Web.Domain.Processor
{
    public partial class PackageProcessor : IPackageProcessor, IDisposable
    {
        private readonly IPackageRepository packageRepository;
        private readonly ISubClientRepository subClientRepository;
        private readonly IIntegrationConnectionRepository integrationConnectionRepository;
        private readonly IPackageEventRepository packageEventRepository;
        private readonly IConfiguration configuration;
        private readonly HttpClient httpClient;
        private readonly ILogger<PackageProcessor> logger;
        private readonly IMapper mapper;
        private readonly IExcelProcessor excelProcessor;
        private readonly IServiceTypeProcessor serviceTypeProcessor;
        private readonly IPackageContainerTypeProcessor packageContainerTypeProcessor;
        private readonly IFileHelper fileHelper;
        private readonly ILabelGeneratorService labelGeneratorService;
        private readonly IUpsIntegrationShippingProcessor upsIntegrationShippingProcessor;
        private readonly IFedExIntegrationShippingProcessor fedExIntegrationShippingProcessor;
        private readonly ReportsDbContext context;

        /// <summary>
        /// The processor keeps one context for its lifetime; the report members that take no context
        /// build their queries on it. Calls to the package API go to the setting
        /// CreatePackageApiURL. The UPS and FedEx shipping clients are optional: without them a UPS
        /// or FedEx label cannot be cancelled, so such a package is not deleted.
        /// </summary>
        public PackageProcessor(IPackageRepository packageRepository, ISubClientRepository subClientRepository,
            IIntegrationConnectionRepository integrationConnectionRepository, IPackageEventRepository packageEventRepository,
            IConfiguration configuration, ILogger<PackageProcessor> logger, IMapper mapper, IExcelProcessor excelProcessor,
            IServiceTypeProcessor serviceTypeProcessor, IPackageContainerTypeProcessor packageContainerTypeProcessor,
            IFileHelper fileHelper, ILabelGeneratorService labelGeneratorService,
            IReportsDbContextFactory factory, IUpsIntegrationShippingProcessor upsIntegrationShippingProcessor = null,
            IFedExIntegrationShippingProcessor fedExIntegrationShippingProcessor = null)
        {
            // Only when this setting passes HasValue does the client get a base address; otherwise
            // requests made with relative URIs have nothing to resolve against.
            var createPackageUrl = configuration.GetSection("CreatePackageApiURL")?.Value;
            this.packageRepository = packageRepository;
            this.subClientRepository = subClientRepository;
            this.integrationConnectionRepository = integrationConnectionRepository;
            this.packageEventRepository = packageEventRepository;
            this.configuration = configuration;
            this.httpClient = new HttpClient();
            if (createPackageUrl.HasValue())
            {
                this.httpClient.BaseAddress = new Uri(createPackageUrl);
            }
            this.logger = logger;
            this.mapper = mapper;
            this.excelProcessor = excelProcessor;
            this.serviceTypeProcessor = serviceTypeProcessor;
            this.packageContainerTypeProcessor = packageContainerTypeProcessor;
            this.fileHelper = fileHelper;
            this.labelGeneratorService = labelGeneratorService;
            this.upsIntegrationShippingProcessor = upsIntegrationShippingProcessor;
            this.fedExIntegrationShippingProcessor = fedExIntegrationShippingProcessor;
            // Every call on this instance that builds on this context shares it. Any deferred
            // query built on it must therefore be enumerated before the processor is disposed.
            this.context = factory.CreateDbContext();
        }

        /// <summary>
        /// Releases only the context created in the constructor; the injected repositories and
        /// services are left to whoever supplied them.
        /// </summary>
        public void Dispose()
        {
            this.context.Dispose();
        }

        /// <summary>
        /// Built on the processor's own context (PackageProcessor.UspsUnusedLabels.cs).
        /// </summary>
        public async Task<IQueryable<PackageDetailVM>> GetUspsUnusedLabels(ReportsDbContext context, string siteNames, string subClientNames, DateTime startDate, DateTime endDate)
        {
            // The overload takes the dates first and the site and sub-client names after, so the
            // positions here must not be swapped back by mistake.
            return await GetUspsUnusedLabels(startDate, endDate, siteNames, subClientNames);
        }

        public async Task<IQueryable<PackageInvoiceExpenseSummaryVM>> GetPackageInvoiceExpenseSummary(ReportsDbContext context, string siteNames, string subClientNames, DateTime startDate, DateTime endDate, string carrier, bool hideCosts)
        {
            // Unlike the wrapper above, this one hands the caller's context on. The carrier moves
            // to the front of the argument list and hideCosts moves ahead of the names.
            return await GetPackageInvoiceExpenseSummary(carrier, startDate, endDate, hideCosts, siteNames, subClientNames, context);
        }

        public async Task<IResult<List<NestedInvoiceExpenseSummaryVM>>> GetNestedInvoiceExpenseSummary(ReportsDbContext context, string siteNames, string subClientNames, DateTime startDate, DateTime endDate, bool hideCosts)
        {
            return await GetNestedInvoiceExpenseSummary(startDate, endDate, hideCosts, siteNames, subClientNames, context);
        }

        /// <summary>
        /// Each carrier row carries the request's sites, sub clients and dates, which the carrier's
        /// detail list is asked with.
        /// </summary>
        public async Task<IResult<List<NestedInvoiceExpenseSummaryByCarrierVM>>> GetNestedInvoiceExpenseSummaryByCarrier(ReportsDbContext context, string siteNames, string subClientNames, DateTime startDate, DateTime endDate, bool hideCosts)
        {
            // The caller's context is used, so the result's rows come from that context rather
            // than from the processor's own.
            var result = await GetNestedInvoiceExpenseSummaryByCarrier(startDate, endDate, hideCosts, siteNames, subClientNames, context);
            // The rows are changed in place. When Data is null, for example on a failed result,
            // the null-conditional call skips stamping and the result is returned as is.
            result.Data?.ForEach(x => { x.Sites = siteNames; x.SubClients = subClientNames; x.StartDate = startDate; x.EndDate = endDate; });
            return result;
        }

        /// <summary>
        /// Built on the processor's own context (PackageProcessor.ImportPackageGroupData.cs).
        /// </summary>
        public async Task<IQueryable<ImportPackageGroupVM>> GetPackageGroups(ReportsDbContext context, string subClientName)
        {
            // Only subClientName reaches the overload; the context argument plays no part in the
            // result.
            return await GetImportPackageGroupData(subClientName);
        }

        public async Task<IResult<List<PackageDeliverySummaryVM>>> GetPackageDeliverySummary(ReportsDbContext ctx, string siteNames, string subclientNames, DateTime startDate, DateTime endDate, bool useAcceptanceScan)
        {
            // The caller's context is passed on, and the dates and flag move ahead of the names.
            var result = await GetPackageDeliverySummary(startDate, endDate, useAcceptanceScan, siteNames, subclientNames, ctx);
            // Each row gets back the same startDate, endDate and useAcceptanceScan values the
            // query was asked with. A later request built from a row therefore repeats the same
            // window and date basis.
            result.Data?.ForEach(x => { x.StartDate = startDate; x.EndDate = endDate; x.UseAcceptanceScan = useAcceptanceScan; });
            return result;
        }

        public async Task<IResult<List<PackageDeliverySummaryVM>>> GetPackageDeliverySummaryByCarrier(ReportsDbContext ctx, string siteName, string subclientName, DateTime startDate, DateTime endDate, bool useAcceptanceScan)
        {
            // Forwards with the caller's context moved to the end; the remaining arguments keep
            // their order.
            return await GetPackageDeliverySummaryByCarrier(siteName, subclientName, startDate, endDate, useAcceptanceScan, ctx);
        }

        public async Task<IQueryable<PackageDeliverySummaryDetailsVM>> GetPackageDeliverySummaryDetailsByServiceType(ReportsDbContext ctx, string siteName, string subclientName, string carrier, string serviceType, DateTime startDate, DateTime endDate, bool useAcceptanceScan)
        {
            // The result is the deferred query built on ctx, not on the processor's context, so it
            // is the caller's ctx whose lifetime bounds when the rows can still be read.
            return await GetPackageDeliverySummaryDetailsByServiceType(siteName, subclientName, carrier, serviceType, startDate, endDate, useAcceptanceScan, ctx);
        }
    }
}
