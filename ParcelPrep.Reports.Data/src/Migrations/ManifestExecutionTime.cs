/*
 * Adds a nullable time column, ManifestExecutionTime, to Sites, and Down drops it again.
 * BuildTargetModel then records the whole reports model as it stands after Up. It works in three
 * passes over the entities: first the columns with their SQL types, lengths, keys and indexes;
 * then the foreign keys with their delete rules; last the collection navigations on the principal
 * side. EF Core exposes this model as the migration's target model, so every entry here has to
 * agree with the entity classes it names.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ParcelPrep.Reports.Data.Migrations
{
    /// <inheritdoc />
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(ReportsDbContext))]
    [Migration("20230406155917_ManifestExecutionTime")]
    public class ManifestExecutionTime : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // TimeSpan maps to SQL Server time, which holds a time of day from 00:00:00 up to
            // 23:59:59.9999999. A TimeSpan of one day or more, or below zero, is rejected when
            // written. Existing Sites rows keep NULL until a value is set.
            migrationBuilder.AddColumn<TimeSpan>(
                name: "ManifestExecutionTime",
                table: "Sites",
                type: "time",
                unicode: false,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back removes the column together with every stored execution time.
            migrationBuilder.DropColumn(
                name: "ManifestExecutionTime",
                table: "Sites");
        }

        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // These annotations travel with the model. 128 is the longest identifier SQL Server
            // accepts, and EF Core shortens generated key, index and constraint names to fit
            // within it.
            modelBuilder
                .HasAnnotation("ProductVersion", "7.0.1")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            // Makes IDENTITY the default value generation for key columns, so the database assigns
            // each int Id on insert, starting at 1 and stepping by 1 unless configured otherwise.
            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

            // An ActiveGroup can belong to a Client, a Site or a SubClient through three nullable
            // int keys, and each key gets its own index below. None of these relationships sets a
            // delete rule, so deleting one of those parents does not remove its groups.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ActiveGroup", b =>
                {
                    // Id is configured twice: first to declare it generated on add, then to make
                    // it an IDENTITY column. The same pair opens every entity with an int key in
                    // this method. The IsUnicode(false) calls on non-string columns, repeated
                    // throughout, have no effect on int, bit, datetime2 or decimal columns.
                    b.Property<int>("Id").ValueGeneratedOnAdd().IsUnicode(false).HasColumnType("int");
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));
                    b.Property<string>("AddedBy").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    // IsRequired makes CosmosId NOT NULL, so saving an ActiveGroup with CosmosId
                    // null fails at the database. The 36-character limit is also enforced there
                    // through varchar(36), so a longer string fails with a truncation error
                    // instead of being cut short.
                    b.Property<string>("CosmosId").IsRequired().HasMaxLength(36).IsUnicode(false).HasColumnType("varchar(36)");
                    // datetime2 with no precision given keeps seven fractional-second digits and
                    // covers the years 1 to 9999. A DateTime left at DateTime.MinValue is
                    // therefore stored without error. The Utc in the name is not enforced, and
                    // values read back carry DateTimeKind.Unspecified.
                    b.Property<DateTime>("CreateDateUtc").IsUnicode(false).HasColumnType("datetime2");
                    b.Property<string>("Description").HasMaxLength(120).IsUnicode(false).HasColumnType("varchar(120)");
                    b.Property<int?>("FkClientId").IsUnicode(false).HasColumnType("int");
                    b.Property<int?>("FkSiteId").IsUnicode(false).HasColumnType("int");
                    b.Property<int?>("FkSubClientId").IsUnicode(false).HasColumnType("int");
                    // bit maps to a non-nullable bool, so an ActiveGroup saved without setting
                    // IsPublished is stored with 0 (false).
                    b.Property<bool>("IsPublished").IsUnicode(false).HasColumnType("bit");
                    b.Property<DateTime>("PublishDateUtc").IsUnicode(false).HasColumnType("datetime2");
                    b.Property<DateTime>("StartDateUtc").IsUnicode(false).HasColumnType("datetime2");
                    // Type is NOT NULL and limited to 50 characters. Being varchar, it stores
                    // non-Unicode text only, as do all string columns in this model.
                    b.Property<string>("Type").IsRequired().HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");

                    // Only Id forms the key. No unique index exists on CosmosId or any other
                    // column, so duplicates there are not stopped by the database.
                    b.HasKey("Id");
                    b.HasIndex("FkClientId");
                    b.HasIndex("FkSiteId");
                    b.HasIndex("FkSubClientId");
                    b.ToTable("ActiveGroups");
                });

            // A Bin hangs off one ActiveGroup through the required FkActiveGroupId. Among its
            // string columns only BinCode is NOT NULL; every other carrier, container, label-list,
            // drop-ship and origin field may be NULL.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Bin", b =>
                {
                    b.Property<int>("Id").ValueGeneratedOnAdd().IsUnicode(false).HasColumnType("int");
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));
                    b.Property<string>("AccountId").HasMaxLength(24).IsUnicode(false).HasColumnType("varchar(24)");
                    // BinCode is required and at most 24 characters. BinMap and Bin both carry a
                    // BinCode, but no foreign key joins them by it.
                    b.Property<string>("BinCode").IsRequired().HasMaxLength(24).IsUnicode(false).HasColumnType("varchar(24)");
                    b.Property<string>("Carrier").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<string>("ContainerType").HasMaxLength(24).IsUnicode(false).HasColumnType("varchar(24)");
                    b.Property<DateTime>("CreateDateUtc").IsUnicode(false).HasColumnType("datetime2");
                    b.Property<string>("DestinationType").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<string>("DropShipSiteAddress").HasMaxLength(120).IsUnicode(false).HasColumnType("varchar(120)");
                    b.Property<string>("DropShipSiteCsz").HasMaxLength(120).IsUnicode(false).HasColumnType("varchar(120)");
                    b.Property<string>("DropShipSiteDescription").HasMaxLength(100).IsUnicode(false).HasColumnType("varchar(100)");
                    b.Property<string>("DropShipSiteKey").HasMaxLength(24).IsUnicode(false).HasColumnType("varchar(24)");
                    b.Property<int>("FkActiveGroupId").IsUnicode(false).HasColumnType("int");
                    b.Property<string>("LabelListDescription").HasMaxLength(120).IsUnicode(false).HasColumnType("varchar(120)");
                    b.Property<string>("LabelListSiteKey").HasMaxLength(24).IsUnicode(false).HasColumnType("varchar(24)");
                    // LabelListZip holds at most five characters. A longer value makes the insert
                    // or update fail rather than being cut short.
                    b.Property<string>("LabelListZip").HasMaxLength(5).IsUnicode(false).HasColumnType("varchar(5)");
                    b.Property<string>("LabelType").HasMaxLength(24).IsUnicode(false).HasColumnType("varchar(24)");
                    b.Property<string>("OriginPointDescription").HasMaxLength(100).IsUnicode(false).HasColumnType("varchar(100)");
                    b.Property<string>("OriginPointSiteKey").HasMaxLength(24).IsUnicode(false).HasColumnType("varchar(24)");
                    b.Property<string>("RegionalCarrierHub").HasMaxLength(24).IsUnicode(false).HasColumnType("varchar(24)");
                    b.Property<string>("ScacPrimary").HasMaxLength(24).IsUnicode(false).HasColumnType("varchar(24)");
                    b.Property<string>("ServiceType").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");

                    b.HasKey("Id");
                    // This index supports the cascade from ActiveGroup and lookups of all Bins in
                    // one group.
                    b.HasIndex("FkActiveGroupId");
                    b.ToTable("Bins");
                });

            // BinMap pairs a BinCode with a ZipCode of up to ten characters inside one
            // ActiveGroup. Neither column is required, and no unique index covers the pair, so the
            // same zip can appear more than once in a group.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.BinMap", b =>
                {
                    b.Property<int>("Id").ValueGeneratedOnAdd().IsUnicode(false).HasColumnType("int");
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));
                    b.Property<string>("BinCode").HasMaxLength(24).IsUnicode(false).HasColumnType("varchar(24)");
                    b.Property<DateTime>("CreateDateUtc").IsUnicode(false).HasColumnType("datetime2");
                    b.Property<int>("FkActiveGroupId").IsUnicode(false).HasColumnType("int");
                    b.Property<string>("ZipCode").HasMaxLength(10).IsUnicode(false).HasColumnType("varchar(10)");

                    b.HasKey("Id");
                    b.HasIndex("FkActiveGroupId");
                    b.ToTable("BinMaps");
                });

            // Client has no foreign keys of its own; it is the top principal for Sites, SubClients
            // and ActiveGroups. Name, CosmosId and PublishedBy are NOT NULL, and the two DateTime
            // columns and IsPublished are non-nullable too.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Client", b =>
                {
                    b.Property<int>("Id").ValueGeneratedOnAdd().IsUnicode(false).HasColumnType("int");
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));
                    b.Property<string>("CosmosId").IsRequired().HasMaxLength(36).IsUnicode(false).HasColumnType("varchar(36)");
                    b.Property<DateTime>("CreateDateUtc").IsUnicode(false).HasColumnType("datetime2");
                    b.Property<string>("Description").HasMaxLength(100).IsUnicode(false).HasColumnType("varchar(100)");
                    b.Property<bool>("IsPublished").IsUnicode(false).HasColumnType("bit");
                    b.Property<string>("Name").IsRequired().HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<string>("PublishedBy").IsRequired().HasMaxLength(100).IsUnicode(false).HasColumnType("varchar(100)");
                    b.Property<DateTime>("PublishedDateUtc").IsUnicode(false).HasColumnType("datetime2");
                    b.Property<DateTime>("StartDateUtc").IsUnicode(false).HasColumnType("datetime2");

                    b.HasKey("Id");
                    b.ToTable("Clients");
                });

            // CountOutput maps a single nullable int Count to a CountOutputs table, and no key is
            // declared for it here.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.CountOutput", b =>
                {
                    b.Property<int?>("Count").IsUnicode(false).HasColumnType("int");

                    b.ToTable("CountOutputs");
                });

            // EvsCode stands alone: no relationship in this model points to or from it.
            // IsStopTheClock and IsUndeliverable are int columns rather than bit, so they can hold
            // any integer, not only 0 and 1.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.EvsCode", b =>
                {
                    b.Property<int>("Id").ValueGeneratedOnAdd().IsUnicode(false).HasColumnType("int");
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));
                    b.Property<string>("Code").HasMaxLength(24).IsUnicode(false).HasColumnType("varchar(24)");
                    b.Property<DateTime>("CreateDateUtc").IsUnicode(false).HasColumnType("datetime2");
                    b.Property<string>("Description").HasMaxLength(200).IsUnicode(false).HasColumnType("varchar(200)");
                    b.Property<int>("IsStopTheClock").IsUnicode(false).HasColumnType("int");
                    b.Property<int>("IsUndeliverable").IsUnicode(false).HasColumnType("int");

                    b.HasKey("Id");
                    b.ToTable("EvsCodes");
                });

            // Each ImportPackageEvents row belongs to one ImportPackageGroup through a required
            // key, with Message (200 characters) and Status (100 characters) both NOT NULL.
            // Deleting the group deletes these rows, as set up in the relationship pass.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ImportPackageEvents", b =>
                {
                    b.Property<int>("Id").ValueGeneratedOnAdd().IsUnicode(false).HasColumnType("int");
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));
                    b.Property<DateTime>("CreateDateUtc").IsUnicode(false).HasColumnType("datetime2");
                    b.Property<int>("FkImportPackageGroupId").IsUnicode(false).HasColumnType("int");
                    b.Property<string>("Message").IsRequired().HasMaxLength(200).IsUnicode(false).HasColumnType("varchar(200)");
                    b.Property<string>("Status").IsRequired().HasMaxLength(100).IsUnicode(false).HasColumnType("varchar(100)");

                    b.HasKey("Id");
                    b.HasIndex("FkImportPackageGroupId");
                    b.ToTable("ImportPackageEvents");
                });

            // ImportPackageFiles has two required foreign keys, one to its ImportPackageGroup and
            // one to a WebJobEvent. Both cascade on delete, so the row is removed when either
            // parent is.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ImportPackageFiles", b =>
                {
                    b.Property<int>("Id").ValueGeneratedOnAdd().IsUnicode(false).HasColumnType("int");
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));
                    b.Property<DateTime>("CreateDateUtc").IsUnicode(false).HasColumnType("datetime2");
                    // Deliverable is a non-nullable bit, so it defaults to false when not set.
                    b.Property<bool>("Deliverable").IsUnicode(false).HasColumnType("bit");
                    b.Property<string>("FileName").IsRequired().HasMaxLength(100).IsUnicode(false).HasColumnType("varchar(100)");
                    b.Property<int>("FkImportPackageGroupId").IsUnicode(false).HasColumnType("int");
                    b.Property<int>("FkWebJobEventId").IsUnicode(false).HasColumnType("int");

                    b.HasKey("Id");
                    b.HasIndex("FkImportPackageGroupId");
                    b.HasIndex("FkWebJobEventId");
                    b.ToTable("ImportPackageFiles");
                });

            // An ImportPackageGroup needs a SubClient, while its WebJobEvent link is optional.
            // Carrier, OutputFileName, OutputLabelType, PackageContainerType, ServiceType, Status
            // and Type are all NOT NULL. ProcessingCategory is an int here, whereas Package keeps
            // its ProcessingCategory as varchar(1).
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ImportPackageGroup", b =>
                {
                    b.Property<int>("Id").ValueGeneratedOnAdd().IsUnicode(false).HasColumnType("int");
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));
                    b.Property<string>("Carrier").IsRequired().HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<DateTime>("CreateDateUtc").IsUnicode(false).HasColumnType("datetime2");
                    b.Property<string>("Description").HasMaxLength(200).IsUnicode(false).HasColumnType("varchar(200)");
                    b.Property<int>("FkSubClientId").IsUnicode(false).HasColumnType("int");
                    b.Property<int?>("FkWebJobEventId").IsUnicode(false).HasColumnType("int");
                    // decimal(18,2) allows 16 digits before the point and two after, so the
                    // largest storable value is 9999999999999999.99. A dimension with more than
                    // two decimal places cannot be held exactly.
                    b.Property<decimal>("Height").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal>("Length").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<string>("OutputFileName").IsRequired().HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<string>("OutputLabelType").IsRequired().HasMaxLength(24).IsUnicode(false).HasColumnType("varchar(24)");
                    b.Property<string>("PackageContainerType").IsRequired().HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<int>("ProcessingCategory").IsUnicode(false).HasColumnType("int");
                    b.Property<string>("ServiceType").IsRequired().HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    // Status is capped at 20 characters here, shorter than the 50 used for the
                    // status columns of PackageEvent and TrackPackageEvent.
                    b.Property<string>("Status").IsRequired().HasMaxLength(20).IsUnicode(false).HasColumnType("varchar(20)");
                    b.Property<int>("TotalImportPackages").IsUnicode(false).HasColumnType("int");
                    b.Property<string>("Type").IsRequired().HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<decimal>("Weight").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal>("Width").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");

                    b.HasKey("Id");
                    b.HasIndex("FkSubClientId");
                    b.HasIndex("FkWebJobEventId");
                    b.ToTable("ImportPackageGroups");
                });

            // A LineItem keeps non-nullable TotalPackages and TotalExceptions counts with a
            // ProcessedDateUtc. Its SubClient link is nullable with no delete rule, so a LineItem
            // can exist with no SubClient at all.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.LineItem", b =>
                {
                    b.Property<int>("Id").ValueGeneratedOnAdd().IsUnicode(false).HasColumnType("int");
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));
                    b.Property<DateTime>("CreateDateUtc").IsUnicode(false).HasColumnType("datetime2");
                    b.Property<int?>("FkSubClientId").IsUnicode(false).HasColumnType("int");
                    b.Property<DateTime>("ProcessedDateUtc").IsUnicode(false).HasColumnType("datetime2");
                    b.Property<int>("TotalExceptions").IsUnicode(false).HasColumnType("int");
                    b.Property<int>("TotalPackages").IsUnicode(false).HasColumnType("int");

                    b.HasKey("Id");
                    b.HasIndex("FkSubClientId");
                    b.ToTable("LineItems");
                });

            // Package is the widest table. It holds sender and recipient address parts, dimensions
            // and weights, charge and cost figures, label data and seven nullable foreign keys,
            // each with its own index. Among its strings only PackageIdCosmos and SubClientName
            // are NOT NULL.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Package", b =>
                {
                    b.Property<int>("Id").ValueGeneratedOnAdd().IsUnicode(false).HasColumnType("int");
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));
                    b.Property<string>("AddressHygieneType").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<string>("AddressServiceRequested").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<string>("ApiRevision").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    // Base64Label and Zpl are varchar(max) with no length limit. Every other
                    // string column of Package has a fixed maximum.
                    b.Property<string>("Base64Label").IsUnicode(false).HasColumnType("varchar(max)");
                    b.Property<decimal>("BillingWeight").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<string>("BinDestinationType").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<string>("BinEntryZip").HasMaxLength(10).IsUnicode(false).HasColumnType("varchar(10)");
                    b.Property<string>("BusinessRuleType").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<string>("Carrier").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<decimal>("Charge").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<string>("ClientName").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<decimal>("Cost").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<DateTime>("CreateDateUtc").IsUnicode(false).HasColumnType("datetime2");
                    // CreateDateUtcCosmos and LocalCreateDateCosmos are non-nullable datetime2
                    // columns beside CreateDateUtc, so every Package row carries all three.
                    b.Property<DateTime>("CreateDateUtcCosmos").IsUnicode(false).HasColumnType("datetime2");
                    b.Property<string>("CustomerReferenceNumber").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<string>("CustomerReferenceNumber2").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<string>("ErrorLabelMessage").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<int?>("FkBinId").IsUnicode(false).HasColumnType("int");
                    b.Property<int?>("FkBinMapId").IsUnicode(false).HasColumnType("int");
                    b.Property<int?>("FkImportPackageGroupId").IsUnicode(false).HasColumnType("int");
                    // FkRateId and FkSystemRateId both point at Rates. This gives Package two
                    // separate relationships to the same table, reached through FkRate and
                    // FkSystemRate.
                    b.Property<int?>("FkRateId").IsUnicode(false).HasColumnType("int");
                    b.Property<int?>("FkServiceRuleId").IsUnicode(false).HasColumnType("int");
                    b.Property<int?>("FkSubClientId").IsUnicode(false).HasColumnType("int");
                    b.Property<int?>("FkSystemRateId").IsUnicode(false).HasColumnType("int");
                    b.Property<string>("FromAddressLine1").HasMaxLength(120).IsUnicode(false).HasColumnType("varchar(120)");
                    b.Property<string>("FromAddressLine2").HasMaxLength(120).IsUnicode(false).HasColumnType("varchar(120)");
                    b.Property<string>("FromCity").HasMaxLength(120).IsUnicode(false).HasColumnType("varchar(120)");
                    b.Property<string>("FromFirm").HasMaxLength(120).IsUnicode(false).HasColumnType("varchar(120)");
                    b.Property<string>("FromName").HasMaxLength(120).IsUnicode(false).HasColumnType("varchar(120)");
                    b.Property<string>("FromPhone").HasMaxLength(24).IsUnicode(false).HasColumnType("varchar(24)");
                    // The state columns take two characters and the zip parts five and four. Any
                    // longer value makes the save fail.
                    b.Property<string>("FromState").HasMaxLength(2).IsUnicode(false).HasColumnType("varchar(2)");
                    b.Property<string>("FromZip4").HasMaxLength(4).IsUnicode(false).HasColumnType("varchar(4)");
                    b.Property<string>("FromZip5").HasMaxLength(5).IsUnicode(false).HasColumnType("varchar(5)");
                    b.Property<decimal>("Girth").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal>("Height").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    // InsuredAmount is text, not a decimal, so the database does no numeric
                    // checking on it.
                    b.Property<string>("InsuredAmount").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<bool>("IsBinMatch").IsUnicode(false).HasColumnType("bit");
                    b.Property<bool>("IsOrmd").IsUnicode(false).HasColumnType("bit");
                    b.Property<bool>("IsPoBox").IsUnicode(false).HasColumnType("bit");
                    b.Property<bool>("IsServiceRuleOverride").IsUnicode(false).HasColumnType("bit");
                    b.Property<bool>("IsSystemRateEnabled").IsUnicode(false).HasColumnType("bit");
                    // LabelTypeId is a plain int with no foreign key or index behind it.
                    b.Property<int>("LabelTypeId").IsUnicode(false).HasColumnType("int");
                    b.Property<decimal>("Length").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<DateTime>("LocalCreateDateCosmos").IsUnicode(false).HasColumnType("datetime2");
                    b.Property<string>("Machinable").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<string>("OutputLabelType").HasMaxLength(24).IsUnicode(false).HasColumnType("varchar(24)");
                    b.Property<string>("PackageContainerType").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<string>("PackageIdCosmos").IsRequired().HasMaxLength(36).IsUnicode(false).HasColumnType("varchar(36)");
                    b.Property<string>("PriceOptions").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    // ProcessingCategory takes exactly one character at most. For example, "A"
                    // fits, while "AB" makes the insert fail.
                    b.Property<string>("ProcessingCategory").HasMaxLength(1).IsUnicode(false).HasColumnType("varchar(1)");
                    b.Property<int>("Sequence").IsUnicode(false).HasColumnType("int");
                    b.Property<string>("ServiceType").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<string>("ServiceTypeCode").HasMaxLength(24).IsUnicode(false).HasColumnType("varchar(24)");
                    // ShipDate is stored as text up to 50 characters, so the database neither
                    // validates it as a date nor orders it as one.
                    b.Property<string>("ShipDate").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<string>("SiteName").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<string>("SubClientName").IsRequired().HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<decimal>("SystemCharge").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal>("SystemCost").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<string>("ToAddressLine1").HasMaxLength(120).IsUnicode(false).HasColumnType("varchar(120)");
                    b.Property<string>("ToAddressLine2").HasMaxLength(120).IsUnicode(false).HasColumnType("varchar(120)");
                    b.Property<string>("ToCity").HasMaxLength(120).IsUnicode(false).HasColumnType("varchar(120)");
                    b.Property<string>("ToFirm").HasMaxLength(120).IsUnicode(false).HasColumnType("varchar(120)");
                    b.Property<string>("ToName").HasMaxLength(120).IsUnicode(false).HasColumnType("varchar(120)");
                    b.Property<string>("ToPhone").HasMaxLength(24).IsUnicode(false).HasColumnType("varchar(24)");
                    b.Property<string>("ToState").HasMaxLength(2).IsUnicode(false).HasColumnType("varchar(2)");
                    b.Property<string>("ToZip4").HasMaxLength(4).IsUnicode(false).HasColumnType("varchar(4)");
                    b.Property<string>("ToZip5").HasMaxLength(5).IsUnicode(false).HasColumnType("varchar(5)");
                    // TotalDimensions, Girth and the weight columns share decimal(18,2), so each
                    // keeps two decimal places.
                    b.Property<decimal>("TotalDimensions").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<string>("TrackingNumber").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<decimal>("WeightInOunces").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal>("WeightInPounds").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal>("Width").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    // Zone is a non-nullable int that defaults to 0 when unset. Rate's columns
                    // have a numbered 1 to 9 zone set plus three named ones.
                    b.Property<int>("Zone").IsUnicode(false).HasColumnType("int");
                    b.Property<string>("Zpl").IsUnicode(false).HasColumnType("varchar(max)");

                    // Each nullable foreign key gets its own non-unique index, seven in all, which
                    // serve joins and the checks run when a referenced row is deleted.
                    b.HasKey("Id");
                    b.HasIndex("FkBinId");
                    b.HasIndex("FkBinMapId");
                    b.HasIndex("FkImportPackageGroupId");
                    b.HasIndex("FkRateId");
                    b.HasIndex("FkServiceRuleId");
                    b.HasIndex("FkSubClientId");
                    b.HasIndex("FkSystemRateId");
                    b.ToTable("Packages");
                });

            // PackageEvent links to a Package by int id and also carries PackageIdCosmos as text.
            // Both links, to Package and to WebJobEvent, are nullable, while Source, Status and
            // Type are NOT NULL.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.PackageEvent", b =>
                {
                    b.Property<int>("Id").ValueGeneratedOnAdd().IsUnicode(false).HasColumnType("int");
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));
                    b.Property<DateTime>("CreateDateUtc").IsUnicode(false).HasColumnType("datetime2");
                    b.Property<string>("Description").HasMaxLength(100).IsUnicode(false).HasColumnType("varchar(100)");
                    b.Property<int?>("FkPackageId").IsUnicode(false).HasColumnType("int");
                    b.Property<int?>("FkWebJobEventId").IsUnicode(false).HasColumnType("int");
                    b.Property<string>("PackageIdCosmos").HasMaxLength(36).IsUnicode(false).HasColumnType("varchar(36)");
                    b.Property<string>("Source").IsRequired().HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<string>("Status").IsRequired().HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<string>("Type").IsRequired().HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");

                    b.HasKey("Id");
                    b.HasIndex("FkPackageId");
                    b.HasIndex("FkWebJobEventId");
                    b.ToTable("PackageEvents");
                });

            // Rate holds a charge and a cost for zones 1 to 9 plus three named zones, Ddu, Ndc and
            // Scf. Each is a nullable decimal(18,2), giving 24 money columns per row, and a zone
            // with no value is stored as NULL rather than 0.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Rate", b =>
                {
                    b.Property<int>("Id").ValueGeneratedOnAdd().IsUnicode(false).HasColumnType("int");
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));
                    b.Property<string>("Carrier").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<decimal?>("ChargeZone1").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal?>("ChargeZone2").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal?>("ChargeZone3").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal?>("ChargeZone4").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal?>("ChargeZone5").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal?>("ChargeZone6").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal?>("ChargeZone7").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal?>("ChargeZone8").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal?>("ChargeZone9").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal?>("ChargeZoneDdu").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal?>("ChargeZoneNdc").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal?>("ChargeZoneScf").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<string>("ContainerType").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<decimal?>("CostZone1").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal?>("CostZone2").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal?>("CostZone3").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal?>("CostZone4").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal?>("CostZone5").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal?>("CostZone6").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal?>("CostZone7").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal?>("CostZone8").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal?>("CostZone9").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal?>("CostZoneDdu").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal?>("CostZoneNdc").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal?>("CostZoneScf").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<DateTime>("CreateDateUtc").IsUnicode(false).HasColumnType("datetime2");
                    b.Property<int>("FkActiveGroupId").IsUnicode(false).HasColumnType("int");
                    b.Property<string>("ServiceType").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    // WeightNotOverOz is nullable like the zone columns, so a Rate row can omit
                    // it.
                    b.Property<decimal?>("WeightNotOverOz").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");

                    b.HasKey("Id");
                    b.HasIndex("FkActiveGroupId");
                    b.ToTable("Rates");
                });

            // Sequence has a required Name and Type with an int Number and no foreign keys.
            // ModifiedTrackingFields edits and deletes rows of this table by Id.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Sequence", b =>
                {
                    b.Property<int>("Id").ValueGeneratedOnAdd().IsUnicode(false).HasColumnType("int");
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));
                    b.Property<DateTime>("CreateDateUtc").IsUnicode(false).HasColumnType("datetime2");
                    b.Property<string>("Description").HasMaxLength(100).IsUnicode(false).HasColumnType("varchar(100)");
                    b.Property<string>("Name").IsRequired().HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<int>("Number").IsUnicode(false).HasColumnType("int");
                    b.Property<string>("Type").IsRequired().HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");

                    b.HasKey("Id");
                    b.ToTable("Sequences");
                });

            // ServiceRule holds min and max bounds for height, length, width, weight and total
            // dimensions as decimal(18,2), plus ZoneMin and ZoneMax as int. Nothing at the
            // database level requires a minimum to be at or below its maximum.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ServiceRule", b =>
                {
                    b.Property<int>("Id").ValueGeneratedOnAdd().IsUnicode(false).HasColumnType("int");
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));
                    b.Property<string>("Carrier").IsRequired().HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<DateTime>("CreateDateUtc").IsUnicode(false).HasColumnType("datetime2");
                    // Both extra service codes are NOT NULL, so a ServiceRule without them cannot
                    // be saved. An empty string is accepted.
                    b.Property<string>("ExtraServiceCodeOne").IsRequired().HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<string>("ExtraServiceCodeTwo").IsRequired().HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<int>("FkActiveGroupId").IsUnicode(false).HasColumnType("int");
                    // The three flags match columns of the same names on Package, IsBinMatch,
                    // IsOrmd and IsPoBox, but no constraint ties them together.
                    b.Property<bool>("IsBinMatch").IsUnicode(false).HasColumnType("bit");
                    b.Property<bool>("IsOrmd").IsUnicode(false).HasColumnType("bit");
                    b.Property<bool>("IsPoBox").IsUnicode(false).HasColumnType("bit");
                    b.Property<decimal>("MaxHeight").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal>("MaxLength").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal>("MaxTotalDimensions").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal>("MaxWeight").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal>("MaxWidth").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal>("MinHeight").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal>("MinLength").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal>("MinTotalDimensions").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal>("MinWeight").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<decimal>("MinWidth").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<string>("ServiceType").IsRequired().HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<int>("ZoneMax").IsUnicode(false).HasColumnType("int");
                    b.Property<int>("ZoneMin").IsUnicode(false).HasColumnType("int");

                    b.HasKey("Id");
                    b.HasIndex("FkActiveGroupId");
                    b.ToTable("ServiceRules");
                });

            // Site belongs to one Client through the required FkClientId, which cascades on
            // delete. ManifestExecutionTime, added by Up above, is its only nullable non-string
            // column, declared as TimeSpan? with SQL type time.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Site", b =>
                {
                    b.Property<int>("Id").ValueGeneratedOnAdd().IsUnicode(false).HasColumnType("int");
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));
                    b.Property<string>("AddressLineOne").HasMaxLength(100).IsUnicode(false).HasColumnType("varchar(100)");
                    b.Property<string>("AddressLineTwo").HasMaxLength(100).IsUnicode(false).HasColumnType("varchar(100)");
                    b.Property<string>("City").HasMaxLength(100).IsUnicode(false).HasColumnType("varchar(100)");
                    b.Property<string>("CosmosId").IsRequired().HasMaxLength(36).IsUnicode(false).HasColumnType("varchar(36)");
                    b.Property<DateTime>("CreateDateUtc").IsUnicode(false).HasColumnType("datetime2");
                    b.Property<string>("Description").HasMaxLength(100).IsUnicode(false).HasColumnType("varchar(100)");
                    b.Property<string>("FiveDigitZip").HasMaxLength(5).IsUnicode(false).HasColumnType("varchar(5)");
                    b.Property<int>("FkClientId").IsUnicode(false).HasColumnType("int");
                    b.Property<string>("FullAddress").HasMaxLength(200).IsUnicode(false).HasColumnType("varchar(200)");
                    b.Property<string>("FullZip").HasMaxLength(10).IsUnicode(false).HasColumnType("varchar(10)");
                    b.Property<bool>("IsPublished").IsUnicode(false).HasColumnType("bit");
                    b.Property<string>("MailProducerCrid").HasMaxLength(24).IsUnicode(false).HasColumnType("varchar(24)");
                    b.Property<string>("MailProducerMid").HasMaxLength(24).IsUnicode(false).HasColumnType("varchar(24)");
                    // This entry must stay in step with the AddColumn in Up and with
                    // Site.ManifestExecutionTime: nullable, SQL time.
                    b.Property<TimeSpan?>("ManifestExecutionTime").IsUnicode(false).HasColumnType("time");
                    b.Property<string>("Name").IsRequired().HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<string>("PalletMailerId").HasMaxLength(24).IsUnicode(false).HasColumnType("varchar(24)");
                    b.Property<string>("PublishedBy").IsRequired().HasMaxLength(100).IsUnicode(false).HasColumnType("varchar(100)");
                    b.Property<DateTime>("PublishedDateUtc").IsUnicode(false).HasColumnType("datetime2");
                    b.Property<string>("SackMailerId").HasMaxLength(24).IsUnicode(false).HasColumnType("varchar(24)");
                    b.Property<DateTime>("StartDateUtc").IsUnicode(false).HasColumnType("datetime2");
                    b.Property<string>("State").HasMaxLength(2).IsUnicode(false).HasColumnType("varchar(2)");
                    // TimeZone is free text of up to 50 characters, with no check that it names a
                    // real zone.
                    b.Property<string>("TimeZone").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");

                    b.HasKey("Id");
                    b.HasIndex("FkClientId");
                    b.ToTable("Sites");
                });

            // SubClient links to Site through the required FkSiteId and to Client through the
            // nullable ClientId. ClientId has no Fk prefix and no navigation on the SubClient
            // side; the relationship pass passes null for it.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.SubClient", b =>
                {
                    b.Property<int>("Id").ValueGeneratedOnAdd().IsUnicode(false).HasColumnType("int");
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));
                    b.Property<int?>("ClientId").IsUnicode(false).HasColumnType("int");
                    b.Property<string>("CompanyPermitImprint").HasMaxLength(24).IsUnicode(false).HasColumnType("varchar(24)");
                    b.Property<string>("CosmosId").IsRequired().HasMaxLength(36).IsUnicode(false).HasColumnType("varchar(36)");
                    b.Property<DateTime>("CreateDateUtc").IsUnicode(false).HasColumnType("datetime2");
                    b.Property<string>("Description").HasMaxLength(100).IsUnicode(false).HasColumnType("varchar(100)");
                    b.Property<int>("FkSiteId").IsUnicode(false).HasColumnType("int");
                    b.Property<bool>("IsPublished").IsUnicode(false).HasColumnType("bit");
                    b.Property<bool>("IsSystemRateEnabled").IsUnicode(false).HasColumnType("bit");
                    b.Property<string>("Name").IsRequired().HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<string>("PublishedBy").IsRequired().HasMaxLength(100).IsUnicode(false).HasColumnType("varchar(100)");
                    b.Property<DateTime>("PublishedDateUtc").IsUnicode(false).HasColumnType("datetime2");
                    // These two nullable columns are the ones AddRecurlyDetails adds, with the
                    // same types and lengths.
                    b.Property<string>("RecurlyAccountId").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<decimal?>("RecurlyUnitAmount").HasPrecision(18, 2).IsUnicode(false).HasColumnType("decimal(18,2)");
                    b.Property<DateTime>("StartDateUtc").IsUnicode(false).HasColumnType("datetime2");
                    // ThreeDigitZipPrefix holds at most three characters, against five in
                    // Site.FiveDigitZip.
                    b.Property<string>("ThreeDigitZipPrefix").HasMaxLength(3).IsUnicode(false).HasColumnType("varchar(3)");
                    b.Property<string>("TimeZone").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<string>("UspsCsscNumber").HasMaxLength(24).IsUnicode(false).HasColumnType("varchar(24)");
                    b.Property<string>("UspsCsscProductNumber").HasMaxLength(24).IsUnicode(false).HasColumnType("varchar(24)");
                    b.Property<string>("UspsImpbMid").HasMaxLength(24).IsUnicode(false).HasColumnType("varchar(24)");
                    b.Property<string>("UspsMailOwnerCrid").HasMaxLength(24).IsUnicode(false).HasColumnType("varchar(24)");
                    b.Property<string>("UspsMailOwnerMid").HasMaxLength(24).IsUnicode(false).HasColumnType("varchar(24)");
                    b.Property<string>("UspsPaymentMethod").HasMaxLength(24).IsUnicode(false).HasColumnType("varchar(24)");
                    b.Property<string>("UspsPermitNumber").HasMaxLength(24).IsUnicode(false).HasColumnType("varchar(24)");
                    b.Property<string>("UspsPermitNumberZip").HasMaxLength(10).IsUnicode(false).HasColumnType("varchar(10)");
                    b.Property<string>("UspsPostageType").HasMaxLength(24).IsUnicode(false).HasColumnType("varchar(24)");

                    b.HasKey("Id");
                    b.HasIndex("ClientId");
                    b.HasIndex("FkSiteId");
                    b.ToTable("SubClients");
                });

            // TrackPackage belongs to one Package through the required FkPackageId. Its event
            // columns are all varchar(max) text except EventDate, a nullable datetime2, matching
            // what AddEventDateToTrackEvents adds.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.TrackPackage", b =>
                {
                    b.Property<int>("Id").ValueGeneratedOnAdd().IsUnicode(false).HasColumnType("int");
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));
                    b.Property<DateTime>("CreateDateUtc").IsUnicode(false).HasColumnType("datetime2");
                    b.Property<string>("EventCode").IsUnicode(false).HasColumnType("varchar(max)");
                    b.Property<DateTime?>("EventDate").IsUnicode(false).HasColumnType("datetime2");
                    b.Property<string>("EventDescription").IsUnicode(false).HasColumnType("varchar(max)");
                    b.Property<string>("EventLocation").IsUnicode(false).HasColumnType("varchar(max)");
                    b.Property<string>("EventZip").IsUnicode(false).HasColumnType("varchar(max)");
                    b.Property<int>("FkPackageId").IsUnicode(false).HasColumnType("int");

                    b.HasKey("Id");
                    b.HasIndex("FkPackageId");
                    b.ToTable("TrackPackages");
                });

            // TrackPackageEvent needs a TrackPackage and may name a WebJobEvent. Description is
            // NOT NULL and capped at 100 characters, like Source, Status and Type, which are NOT
            // NULL at 50 each.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.TrackPackageEvent", b =>
                {
                    b.Property<int>("Id").ValueGeneratedOnAdd().IsUnicode(false).HasColumnType("int");
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));
                    b.Property<DateTime>("CreateDateUtc").IsUnicode(false).HasColumnType("datetime2");
                    b.Property<string>("Description").IsRequired().HasMaxLength(100).IsUnicode(false).HasColumnType("varchar(100)");
                    b.Property<int>("FkTrackPackageId").IsUnicode(false).HasColumnType("int");
                    b.Property<int?>("FkWebJobEventId").IsUnicode(false).HasColumnType("int");
                    b.Property<string>("Source").IsRequired().HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<string>("Status").IsRequired().HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<string>("Type").IsRequired().HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");

                    b.HasKey("Id");
                    b.HasIndex("FkTrackPackageId");
                    b.HasIndex("FkWebJobEventId");
                    b.ToTable("TrackPackageEvents");
                });

            // WebJob has no foreign keys. TimeZone is required varchar(max), while JobGroupName
            // and JobType are required varchar(50) and FilePath is limited to 100 characters.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.WebJob", b =>
                {
                    b.Property<int>("Id").ValueGeneratedOnAdd().IsUnicode(false).HasColumnType("int");
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));
                    b.Property<DateTime>("CreateDateUtc").IsUnicode(false).HasColumnType("datetime2");
                    b.Property<string>("FilePath").HasMaxLength(100).IsUnicode(false).HasColumnType("varchar(100)");
                    b.Property<bool>("IsEnabled").IsUnicode(false).HasColumnType("bit");
                    b.Property<string>("JobDescription").HasMaxLength(100).IsUnicode(false).HasColumnType("varchar(100)");
                    b.Property<string>("JobGroupId").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<string>("JobGroupName").IsRequired().HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<string>("JobType").IsRequired().HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<string>("TimeZone").IsRequired().IsUnicode(false).HasColumnType("varchar(max)");

                    b.HasKey("Id");
                    b.ToTable("WebJobs");
                });

            // WebJobEvent requires a WebJob. Message takes up to 500 characters and TotalRecords
            // is a non-nullable int defaulting to 0.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.WebJobEvent", b =>
                {
                    b.Property<int>("Id").ValueGeneratedOnAdd().IsUnicode(false).HasColumnType("int");
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));
                    b.Property<DateTime>("CreateDateUtc").IsUnicode(false).HasColumnType("datetime2");
                    b.Property<string>("Description").HasMaxLength(100).IsUnicode(false).HasColumnType("varchar(100)");
                    b.Property<int>("FkWebJobId").IsUnicode(false).HasColumnType("int");
                    b.Property<string>("Message").HasMaxLength(500).IsUnicode(false).HasColumnType("varchar(500)");
                    b.Property<string>("Name").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<string>("Status").HasMaxLength(50).IsUnicode(false).HasColumnType("varchar(50)");
                    b.Property<int>("TotalRecords").IsUnicode(false).HasColumnType("int");

                    b.HasKey("Id");
                    b.HasIndex("FkWebJobId");
                    b.ToTable("WebJobEvents");
                });

            // From here the same entities are revisited to declare relationships. The three
            // ActiveGroup parents are optional and set no OnDelete, so EF Core's default for
            // optional links applies. The database does not cascade, and EF Core sets the key to
            // null only on ActiveGroups it is tracking when the parent is deleted. An untracked
            // group left pointing at the parent makes that delete fail.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ActiveGroup", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.Client", "FkClient")
                        .WithMany("FkActiveGroups")
                        .HasForeignKey("FkClientId");

                    b.HasOne("ParcelPrep.Reports.Data.Models.Site", "FkSite")
                        .WithMany("FkActiveGroups")
                        .HasForeignKey("FkSiteId");

                    b.HasOne("ParcelPrep.Reports.Data.Models.SubClient", "FkSubClient")
                        .WithMany("FkActiveGroups")
                        .HasForeignKey("FkSubClientId");

                    // Navigation registers the reference property on this side of each
                    // relationship, so FkClient, FkSite and FkSubClient load the parent rows.
                    b.Navigation("FkClient");
                    b.Navigation("FkSite");
                    b.Navigation("FkSubClient");
                });

            // Deleting an ActiveGroup deletes its Bins through ON DELETE CASCADE, and IsRequired
            // keeps FkActiveGroupId non-null.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Bin", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.ActiveGroup", "FkActiveGroup")
                        .WithMany("FkBins")
                        .HasForeignKey("FkActiveGroupId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkActiveGroup");
                });

            // BinMaps follow the same rule as Bins: removing the ActiveGroup removes them too.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.BinMap", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.ActiveGroup", "FkActiveGroup")
                        .WithMany("FkBinMaps")
                        .HasForeignKey("FkActiveGroupId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkActiveGroup");
                });

            // WithMany() without a name means ImportPackageGroup has no collection back to its
            // events, so the link is navigable only from the event side. Deleting the group still
            // cascades to these rows.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ImportPackageEvents", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.ImportPackageGroup", "FkImportPackageGroup")
                        .WithMany()
                        .HasForeignKey("FkImportPackageGroupId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkImportPackageGroup");
                });

            // An ImportPackageFiles row sits under two cascading parents. For example, deleting a
            // WebJob cascades to its WebJobEvents and from each of those to the ImportPackageFiles
            // that reference it, even when their ImportPackageGroup remains.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ImportPackageFiles", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.ImportPackageGroup", "FkImportPackageGroup")
                        .WithMany()
                        .HasForeignKey("FkImportPackageGroupId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("ParcelPrep.Reports.Data.Models.WebJobEvent", "FkWebJobEvent")
                        .WithMany()
                        .HasForeignKey("FkWebJobEventId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkImportPackageGroup");
                    b.Navigation("FkWebJobEvent");
                });

            // Deleting a SubClient removes its ImportPackageGroups, and the cascade carries on to
            // their ImportPackageEvents and ImportPackageFiles. The WebJobEvent link is optional
            // with no OnDelete, so deleting that event does not cascade here.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ImportPackageGroup", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.SubClient", "FkSubClient")
                        .WithMany()
                        .HasForeignKey("FkSubClientId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("ParcelPrep.Reports.Data.Models.WebJobEvent", "FkWebJobEvent")
                        .WithMany()
                        .HasForeignKey("FkWebJobEventId");

                    b.Navigation("FkSubClient");
                    b.Navigation("FkWebJobEvent");
                });

            // The LineItem link is optional and non-cascading, and SubClient has no collection of
            // LineItems.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.LineItem", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.SubClient", "FkSubClient")
                        .WithMany()
                        .HasForeignKey("FkSubClientId");

                    b.Navigation("FkSubClient");
                });

            // None of Package's seven relationships cascades. Deleting a Bin, BinMap, Rate,
            // ServiceRule, ImportPackageGroup or SubClient that packages still reference fails at
            // the database unless EF Core has those packages loaded and nulls their keys first.
            // The same applies when deleting an ActiveGroup: it cascades to its Rates and
            // ServiceRules, so it also fails while any Package points at one of them.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Package", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.Bin", "FkBin")
                        .WithMany()
                        .HasForeignKey("FkBinId");

                    b.HasOne("ParcelPrep.Reports.Data.Models.BinMap", "FkBinMap")
                        .WithMany()
                        .HasForeignKey("FkBinMapId");

                    b.HasOne("ParcelPrep.Reports.Data.Models.ImportPackageGroup", "FkImportPackageGroup")
                        .WithMany()
                        .HasForeignKey("FkImportPackageGroupId");

                    b.HasOne("ParcelPrep.Reports.Data.Models.Rate", "FkRate")
                        .WithMany()
                        .HasForeignKey("FkRateId");

                    b.HasOne("ParcelPrep.Reports.Data.Models.ServiceRule", "FkServiceRule")
                        .WithMany()
                        .HasForeignKey("FkServiceRuleId");

                    b.HasOne("ParcelPrep.Reports.Data.Models.SubClient", "FkSubClient")
                        .WithMany()
                        .HasForeignKey("FkSubClientId");

                    // FkSystemRate is a second reference to Rate alongside FkRate. Both use
                    // WithMany() with no name, so Rate keeps no collection of packages.
                    b.HasOne("ParcelPrep.Reports.Data.Models.Rate", "FkSystemRate")
                        .WithMany()
                        .HasForeignKey("FkSystemRateId");

                    b.Navigation("FkBin");
                    b.Navigation("FkBinMap");
                    b.Navigation("FkImportPackageGroup");
                    b.Navigation("FkRate");
                    b.Navigation("FkServiceRule");
                    b.Navigation("FkSubClient");
                    b.Navigation("FkSystemRate");
                });

            // PackageEvent's Package link is optional and appears on Package as FkPackageEvents.
            // Like its WebJobEvent link, it does not cascade, so deleting a Package with untracked
            // PackageEvents fails.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.PackageEvent", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.Package", "FkPackage")
                        .WithMany("FkPackageEvents")
                        .HasForeignKey("FkPackageId");

                    b.HasOne("ParcelPrep.Reports.Data.Models.WebJobEvent", "FkWebJobEvent")
                        .WithMany()
                        .HasForeignKey("FkWebJobEventId");

                    b.Navigation("FkPackage");
                    b.Navigation("FkWebJobEvent");
                });

            // Rates belong to one ActiveGroup, and deleting the group deletes them.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Rate", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.ActiveGroup", "FkActiveGroup")
                        .WithMany("FkRates")
                        .HasForeignKey("FkActiveGroupId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkActiveGroup");
                });

            // ServiceRules follow the same owning rule under ActiveGroup as Rates.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ServiceRule", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.ActiveGroup", "FkActiveGroup")
                        .WithMany("FkServiceRules")
                        .HasForeignKey("FkActiveGroupId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkActiveGroup");
                });

            // Client to Site cascades, and Site to SubClient below cascades too. Deleting a Client
            // therefore removes its Sites, their SubClients and, through the SubClient rule above,
            // those SubClients' ImportPackageGroups with their events and files. Any row that
            // still references one of them through a non-cascading key, such as a Package's
            // FkSubClientId or an ActiveGroup's FkSiteId, makes the whole delete fail.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Site", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.Client", "FkClient")
                        .WithMany("FkSites")
                        .HasForeignKey("FkClientId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkClient");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.SubClient", b =>
                {
                    // The null navigation name means SubClient has no property for this Client,
                    // while Client reaches it through FkSubClients. ClientId is optional and does
                    // not cascade.
                    b.HasOne("ParcelPrep.Reports.Data.Models.Client", null)
                        .WithMany("FkSubClients")
                        .HasForeignKey("ClientId");

                    // Each SubClient needs a Site and is deleted with it.
                    b.HasOne("ParcelPrep.Reports.Data.Models.Site", "FkSite")
                        .WithMany("FkSubClients")
                        .HasForeignKey("FkSiteId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkSite");
                });

            // Deleting a Package removes its TrackPackages and, by the rule below, their
            // TrackPackageEvents. Its PackageEvents, linked optionally, do not cascade.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.TrackPackage", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.Package", "FkPackage")
                        .WithMany("FkTrackPackages")
                        .HasForeignKey("FkPackageId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkPackage");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.TrackPackageEvent", b =>
                {
                    // TrackPackageEvents are owned by their TrackPackage and go with it on delete.
                    b.HasOne("ParcelPrep.Reports.Data.Models.TrackPackage", "FkTrackPackage")
                        .WithMany("FkTrackPackageEvents")
                        .HasForeignKey("FkTrackPackageId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // The optional WebJobEvent link has no delete rule, so deleting a WebJobEvent
                    // still referenced by an untracked TrackPackageEvent fails.
                    b.HasOne("ParcelPrep.Reports.Data.Models.WebJobEvent", "FkWebJobEvent")
                        .WithMany()
                        .HasForeignKey("FkWebJobEventId");

                    b.Navigation("FkTrackPackage");
                    b.Navigation("FkWebJobEvent");
                });

            // The collection on WebJob that holds a job's events is named FkWebJobEventId, and
            // this relationship uses that name as it stands. Deleting a WebJob deletes its
            // WebJobEvents, which in turn deletes referencing ImportPackageFiles. PackageEvents,
            // TrackPackageEvents or ImportPackageGroups that still point at those events block it.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.WebJobEvent", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.WebJob", "FkWebJob")
                        .WithMany("FkWebJobEventId")
                        .HasForeignKey("FkWebJobId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkWebJob");
                });

            // Last come the collection navigations of the principal entities, each matching a
            // WithMany name used above. ActiveGroup exposes four of them.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ActiveGroup", b =>
                {
                    b.Navigation("FkBinMaps");
                    b.Navigation("FkBins");
                    b.Navigation("FkRates");
                    b.Navigation("FkServiceRules");
                });

            // Client exposes FkActiveGroups, FkSites and FkSubClients. The last is fed by the
            // ClientId relationship, not by Site.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Client", b =>
                {
                    b.Navigation("FkActiveGroups");
                    b.Navigation("FkSites");
                    b.Navigation("FkSubClients");
                });

            // Package exposes only its event and tracking collections; Bin, Rate and the other
            // parents keep no collection of Packages.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Package", b =>
                {
                    b.Navigation("FkPackageEvents");
                    b.Navigation("FkTrackPackages");
                });

            // Site exposes FkActiveGroups and FkSubClients.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Site", b =>
                {
                    b.Navigation("FkActiveGroups");
                    b.Navigation("FkSubClients");
                });

            // SubClient exposes only FkActiveGroups. Its ImportPackageGroups, LineItems and
            // Packages have no collection here because those relationships use WithMany() with no
            // name.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.SubClient", b =>
                {
                    b.Navigation("FkActiveGroups");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.TrackPackage", b =>
                {
                    // TrackPackage exposes the events cascaded from it.
                    b.Navigation("FkTrackPackageEvents");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.WebJob", b =>
                {
                    // WebJob's single collection keeps the FkWebJobEventId name used by the
                    // relationship above.
                    b.Navigation("FkWebJobEventId");
                });
#pragma warning restore 612, 618
        }
    }
}
