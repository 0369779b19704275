/*
 * Builds and runs the web host. It registers the data and processor services, the helper services
 * and the hosted background jobs, and sets up JWT bearer authentication. When the provider is
 * SQLite, it also creates and seeds the database before serving requests. AddImplementations finds
 * the repository and processor classes by reflection, matching class and interface names by
 * suffix. The SQLite setup runs after Build because it resolves the context factory and file
 * helper from the built container.
 */
using Auth0.ManagementApi;
using DaldeZoCore.AzureExtensions.Interfaces;
using DaldeZoCore.Communications.Interfaces;
using DaldeZoCore.Integrations.Interfaces;
using DaldeZoCore.Integrations.Models.VerifyConfirm;
using DaldeZoCore.LabelExtensions.Interfaces;
using DaldeZoCore.RecurlyExtensions.Interfaces;
using DaldeZoCore.Services;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using ParcelPrep.Reports.Data;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Repositories;
using ParcelPrep.Web.Domain.Processor;

namespace ParcelPrep.Web.Server
{
    public partial class Program
    {
        public static void Main(string[] args)
        {
            // Tokens validate into plain ClaimsIdentity, whose role claim UserExtensions.GetRole reads.
            AppContext.SetSwitch("Microsoft.IdentityModel.Tokens.UseClaimsIdentityType", true);
            var builder = WebApplication.CreateBuilder(args);
            var services = builder.Services;

            // As a singleton, the factory can be resolved from the root provider during startup
            // below without creating a scope. Each caller creates and disposes its own context.
            services.AddSingleton<IReportsDbContextFactory, ReportsDbContextFactory>();
            services.AddScoped(typeof(IBulkRepository<>), typeof(BulkRepository<>));
            // Each scan uses the assembly of a known type as its anchor. For example, a class
            // XProcessor implementing IXProcessor is registered scoped under that interface, while
            // its interfaces not ending in "Processor" are skipped.
            AddImplementations(services, typeof(ReportsDbContext).Assembly, "Repository");
            AddImplementations(services, typeof(BinProcessor).Assembly, "Processor");
            // AutoMapper profiles are picked up from the same assembly as the processors.
            services.AddAutoMapper(typeof(BinProcessor).Assembly);

            // Stand-ins for the maker's services (stubs/DaldeZoCore/Services) and user management.
            services.AddSingleton<IFileHelper, FileHelper>();
            services.AddSingleton<IQueueHelper, QueueHelper>();
            services.AddSingleton<IExcelProcessor, ExcelProcessor>();
            services.AddSingleton<IDistributedLockManager, DistributedLockManager>();
            services.AddSingleton<IEmailService, EmailService>();
            services.AddSingleton<ILabelGeneratorService, LabelGeneratorService>();
            services.AddSingleton<IVerifyConfirmApiClient, VerifyConfirmApiClient>();
            services.AddSingleton<IPrintSmithVisionApiClient, PrintSmithVisionApiClient>();
            // Each token processor becomes a typed client: it is resolved transient, with an
            // HttpClient from the factory injected.
            services.AddHttpClient<IFedExTokenProcessor, FedExTokenProcessor>();
            services.AddHttpClient<IUpsSharedTokenProcessor, UpsSharedTokenProcessor>();
            services.AddHttpClient<IUspsTokenProcessor, UspsTokenProcessor>();
            services.AddSingleton<IUSPSShippingProcessor, UspsShippingProcessor>();
            services.AddSingleton<IUpsIntegrationShippingProcessor, UpsIntegrationShippingProcessor>();
            services.AddSingleton<IFedExIntegrationShippingProcessor, FedExIntegrationShippingProcessor>();
            services.AddSingleton<IRecurlyService, RecurlyService>();
            services.AddSingleton<IManagementApiClient, ManagementApiClient>();
            // Stand-ins for the maker's background jobs: the order system's invoice sync, a shipped shipment's labels, rate-estimate pricing, an imported group's labels and the EVS manifest.
            services.AddHostedService<BackgroundJobs.PsvSyncJob>();
            services.AddHostedService<BackgroundJobs.OrderShipmentLabelsJob>();
            services.AddHostedService<BackgroundJobs.RateEstimatePricingJob>();
            services.AddHostedService<BackgroundJobs.ImportPackageLabelsJob>();
            services.AddHostedService<BackgroundJobs.EvsManifestJob>();
            // FinancialProcessor takes a JS runtime that it never calls; the framework's server-side one.
            services.AddRazorComponents();

            // The authority and audience come from configuration. HTTPS metadata is required
            // outside Development, and the "name" claim becomes User.Identity.Name.
            services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme).AddJwtBearer(options =>
            {
                options.Authority = builder.Configuration["Auth0:Authority"];
                options.Audience = builder.Configuration["Auth0:Audience"];
                options.RequireHttpsMetadata = !builder.Environment.IsDevelopment();
                options.TokenValidationParameters.NameClaimType = "name";
            });
            services.AddAuthorization();
            // Keeping the Async suffix means routes such as ordershipments/CreateAsync match the
            // [action] token exactly as the method is named.
            services.AddControllers(o => o.SuppressAsyncSuffixInActionNames = false);

            var app = builder.Build();

            // Only when DatabaseProvider is "Sqlite" (in any case) is the schema created.
            // EnsureCreated leaves an existing database untouched, and LoadIfEmpty fills only
            // empty tables.
            if (string.Equals(app.Configuration["DatabaseProvider"], "Sqlite", StringComparison.OrdinalIgnoreCase))
            {
                using var context = app.Services.GetRequiredService<IReportsDbContextFactory>().CreateDbContext();
                context.Database.EnsureCreated();
                var seedPath = Path.Combine(app.Environment.ContentRootPath, "seed.json");
                Seed.LoadIfEmpty(context, seedPath);
                // Main is synchronous, so this call blocks on the task. Templates already in
                // storage are kept.
                Seed.WriteTemplatesIfMissing(app.Services.GetRequiredService<IFileHelper>(), app.Configuration, seedPath).GetAwaiter().GetResult();
            }

            // Static and framework files are served before authentication, so they need no token.
            // Paths matched by nothing else return index.html.
            app.UseBlazorFrameworkFiles();
            app.UseStaticFiles();
            // Authentication must run before authorization so that [Authorize] controllers see the
            // validated user.
            app.UseAuthentication();
            app.UseAuthorization();
            app.MapControllers();
            app.MapFallbackToFile("index.html");
            app.Run();
        }

        /// <summary>
        /// Registers, scoped, each class of the assembly whose name ends with the suffix under the
        /// interfaces of the same kind that it implements.
        /// </summary>
        private static void AddImplementations(IServiceCollection services, System.Reflection.Assembly assembly, string suffix)
        {
            // Only concrete classes that are not open generics qualify. A class implementing two
            // matching interfaces gets one registration per interface; if two classes share an
            // interface, the one registered last is returned when a single service is resolved.
            foreach (var type in assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition && t.Name.EndsWith(suffix)))
            {
                foreach (var contract in type.GetInterfaces().Where(i => !i.IsGenericType && i.Name.EndsWith(suffix)))
                {
                    services.AddScoped(contract, type);
                }
            }
        }
    }
}
