/*
 * Maps the reporting entities to Entity Framework Core sets and adjusts the model that EF Core
 * builds from them. Each DbSet property exposes one entity type for querying. OnModelCreating
 * first makes all string columns already known to the model non-Unicode. It then sets the delete
 * rules for several foreign keys and marks one type as keyless. Options arrive through the options
 * constructor, and the context caches the model after it is first built, so changes here affect
 * every context instance.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data
{
    public class ReportsDbContext : DbContext
    {
        /// <summary>
        /// With this constructor no options reach the base class, so the provider and connection
        /// must be configured some other way before the context can run a query.
        /// </summary>
        public ReportsDbContext()
        {
        }

        public ReportsDbContext(DbContextOptions<ReportsDbContext> options) : base(options)
        {
        }

        /// <summary>
        /// EF Core fills these DbSet properties when the context is constructed; the null-forgiving
        /// initializer only satisfies nullable checks. Because they are virtual, a subclass can
        /// override them.
        /// </summary>
        public virtual DbSet<ActiveGroup> ActiveGroups { get; set; } = null!;
        public virtual DbSet<AutoTransactionSetting> AutoTransactionSettings { get; set; } = null!;
        public virtual DbSet<Bin> Bins { get; set; } = null!;
        public virtual DbSet<BinMap> BinMaps { get; set; } = null!;
        public virtual DbSet<CarrierEventCodeMapping> CarrierEventCodeMappings { get; set; } = null!;
        public virtual DbSet<CarrierEventCode> CarrierEventCodes { get; set; } = null!;
        public virtual DbSet<Client> Clients { get; set; } = null!;
        public virtual DbSet<Container> Containers { get; set; } = null!;
        public virtual DbSet<ContainerEvent> ContainerEvents { get; set; } = null!;
        public virtual DbSet<CountOutput> CountOutputs { get; set; } = null!;
        public virtual DbSet<Efn> Efns { get; set; } = null!;
        public virtual DbSet<EfnScanForm> EfnScanForms { get; set; } = null!;
        public virtual DbSet<EfnScanFormVolume> EfnScanFormVolumes { get; set; } = null!;
        public virtual DbSet<EfnSummary> EfnSummaries { get; set; } = null!;
        public virtual DbSet<EmailServerConfiguration> EmailServerConfigurations { get; set; } = null!;
        public virtual DbSet<ExtraServiceCode> ExtraServiceCodes { get; set; } = null!;
        public virtual DbSet<ImportPackageEvents> ImportPackageEvents { get; set; } = null!;
        public virtual DbSet<ImportPackageFiles> ImportPackageFiles { get; set; } = null!;
        public virtual DbSet<ImportPackageGroup> ImportPackageGroups { get; set; } = null!;
        public virtual DbSet<IntegrationConnection> IntegrationConnection { get; set; } = null!;
        public virtual DbSet<IntegrationFieldMapping> IntegrationFieldMappings { get; set; } = null!;
        public virtual DbSet<IntegrationFieldMappingValue> IntegrationFieldMappingValues { get; set; } = null!;
        public virtual DbSet<IntegrationFilter> IntegrationFilters { get; set; } = null!;
        public virtual DbSet<IntegrationFilterValue> IntegrationFilterValues { get; set; } = null!;
        public virtual DbSet<IntegrationSetting> IntegrationSettings { get; set; } = null!;
        public virtual DbSet<IntegrationSettingValue> IntegrationSettingValues { get; set; } = null!;
        public virtual DbSet<LineItem> LineItems { get; set; } = null!;
        public virtual DbSet<Markup> Markups { get; set; } = null!;
        public virtual DbSet<MisIntegrationAssociation> MisIntegrationAssociations { get; set; } = null!;
        public virtual DbSet<Order> Orders { get; set; } = null!;
        public virtual DbSet<OrderShipment> OrderShipments { get; set; } = null!;
        public virtual DbSet<OrderShipmentFiles> OrderShipmentFiles { get; set; } = null!;
        public virtual DbSet<Package> Packages { get; set; } = null!;
        public virtual DbSet<PackageContainerType> PackageContainerTypes { get; set; } = null!;
        public virtual DbSet<PackageEvent> PackageEvents { get; set; } = null!;
        public virtual DbSet<PackageUspsCustomsDetails> PackageUspsCustomsDetails { get; set; } = null!;
        public virtual DbSet<Pickup> Pickups { get; set; } = null!;
        public virtual DbSet<PickupEvent> PickupEvents { get; set; } = null!;
        public virtual DbSet<PsvAccountSync> PsvAccountSyncs { get; set; } = null!;
        public virtual DbSet<PsvInvoiceSync> PsvInvoiceSyncs { get; set; } = null!;
        public virtual DbSet<PsvJobSync> PsvJobSyncs { get; set; } = null!;
        public virtual DbSet<PsvSyncStatus> PsvSyncStatuses { get; set; } = null!;
        public virtual DbSet<Rate> Rates { get; set; } = null!;
        public virtual DbSet<RateEstimateGroup> RateEstimateGroup { get; set; } = null!;
        public virtual DbSet<RateEstimateGroupEvent> RateEstimateGroupEvent { get; set; } = null!;
        public virtual DbSet<RecurlySubscriptionAddOn> RecurlySubscriptionAddOns { get; set; } = null!;
        public virtual DbSet<Sequence> Sequences { get; set; } = null!;
        public virtual DbSet<ServiceRule> ServiceRules { get; set; } = null!;
        public virtual DbSet<ServiceType> ServiceTypes { get; set; } = null!;
        public virtual DbSet<ShippingAddress> ShippingAddresses { get; set; } = null!;
        public virtual DbSet<Site> Sites { get; set; } = null!;
        public virtual DbSet<SubClient> SubClients { get; set; } = null!;
        public virtual DbSet<SubClientMarkup> SubClientMarkups { get; set; } = null!;
        public virtual DbSet<TrackContainer> TrackContainers { get; set; } = null!;
        public virtual DbSet<TrackNotificationConfiguration> TrackNotificationConfigurations { get; set; } = null!;
        public virtual DbSet<TrackNotificationCategoryMapping> TrackNotificationCategoryMappings { get; set; } = null!;
        public virtual DbSet<TrackNotificationCategory> TrackNotificationCategories { get; set; } = null!;
        public virtual DbSet<TrackPackage> TrackPackages { get; set; } = null!;
        public virtual DbSet<TrackPackageEvent> TrackPackageEvents { get; set; } = null!;
        public virtual DbSet<WebJob> WebJobs { get; set; } = null!;
        public virtual DbSet<WebJobEvent> WebJobEvents { get; set; } = null!;

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
                    // Only properties already in the model when this loop runs get the setting.
                    // Properties added by the configuration calls below keep the default. On SQL
                    // Server, string columns then map to varchar instead of nvarchar, and
                    // non-string properties ignore the flag.
                    foreach (var property in modelBuilder.Model.GetEntityTypes()
                .SelectMany(entityType => entityType.GetProperties()))
            {
                property.SetIsUnicode(false);
            }
// A package may point to its latest tracking event. Because the foreign key is not marked
// required, it stays nullable. WithMany() with no argument adds no collection of packages on the
// event.
modelBuilder.Entity<Package>(entity =>
            {
                entity.HasOne(d => d.FkLatestTrackPackageEvent)
                    .WithMany()
                    .HasForeignKey(d => d.FkLatestTrackPackageEventId)
                    .OnDelete(DeleteBehavior.NoAction);
            });

            // Each pickup must belong to a sub-client, and the SubClient type gets no collection
            // of pickups back.
            modelBuilder.Entity<Pickup>(b => {
                b.HasOne(pickup => pickup.FkSubClient)
                    .WithMany()
                    .HasForeignKey(pickup => pickup.FkSubClientId)
                    .IsRequired().OnDelete(DeleteBehavior.Restrict);
                // This call sets no navigation option, so it leaves loading unchanged. Related
                // sub-clients are loaded only when a query asks for them.
                b.Navigation(pickup => pickup.FkSubClient);
            });
            
            // SubClientMarkup and MisIntegrationAssociation use the same required, one-way link to
            // SubClient as Pickup but with NoAction. Like Restrict, NoAction adds no cascade in
            // the database, so deleting a referenced sub-client fails until these rows are removed
            // or moved.
            modelBuilder.Entity<SubClientMarkup>(b => {
                b.HasOne(subClientMarkup => subClientMarkup.FkSubClient)
                    .WithMany()
                    .HasForeignKey(subClientMarkup => subClientMarkup.FkSubClientId)
                    .IsRequired().OnDelete(DeleteBehavior.NoAction);
                b.Navigation(subClientMarkup => subClientMarkup.FkSubClient);
            });
            
            modelBuilder.Entity<MisIntegrationAssociation>(b => {
                b.HasOne(mis => mis.FkSubClient)
                    .WithMany()
                    .HasForeignKey(mis => mis.FkSubClientId)
                    .IsRequired().OnDelete(DeleteBehavior.NoAction);
                b.Navigation(mis => mis.FkSubClient);
            });
            
            // CountOutput has no primary key, so EF Core can read rows of it in queries but never
            // tracks, inserts, updates or deletes them.
            modelBuilder.Entity<CountOutput>()
                .HasNoKey();
        }
    }
}
