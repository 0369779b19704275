/*
 * Defines a schema migration that adds a PackageUspsCustomsDetails table, holding at most one
 * customs record per package. It also records the full entity model the database should match once
 * the migration has run. Up creates the table and its cascade-delete foreign key to Packages, then
 * a unique index on FkPackageId; Down drops the table with its key, index and every stored row.
 * BuildTargetModel does no database work: it replays each entity's columns, keys, indexes and
 * relationships onto a ModelBuilder in three passes. Its PackageUspsCustomsDetails blocks mirror
 * what Up creates, so the two must change together.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ParcelPrep
{
    namespace Reports.Data.Migrations
    {
        /// <summary>
        /// The DbContext attribute binds this migration to ReportsDbContext, so the tools apply it
        /// only to that context's database. EF Core sorts on the Migration attribute's identifier
        /// to place this step among the others. It writes the same identifier into the migrations
        /// history table once Up has run, which is how a later update knows to skip it.
        /// </summary>
        [DbContext(typeof(ReportsDbContext))]
        [Migration("20231101213632_UspsCustomsDetails")]
        public class UspsCustomsDetails : Migration
        {
            /// <summary>
            /// Applies the change as one CreateTable followed by one CreateIndex, sent to SQL
            /// Server as DDL in the order written. Running Up against a database that already has a
            /// PackageUspsCustomsDetails table fails at the first step, because the name is taken.
            /// </summary>
            protected override void Up(MigrationBuilder migrationBuilder)
            {
                // Id is an IDENTITY with seed 1 and step 1, so the first inserted row gets 1 and
                // the next gets 2. MonetaryValue is decimal(18,2): 16 digits before the point and
                // 2 after, so the largest value is 9999999999999999.99. Description and
                // CountryCode are optional varchar of 120 and 10 characters. FkPackageId and
                // CreateDateUtc are NOT NULL with no default, so each insert must supply them.
                migrationBuilder.CreateTable(
                    name: "PackageUspsCustomsDetails",
                    columns: table => new
                    {
                        Id = table.Column<int>(type: "int", unicode: false, nullable: false)
                            .Annotation("SqlServer:Identity", "1, 1"),
                        MonetaryValue = table.Column<decimal>(type: "decimal(18,2)", precision: 18, scale: 2, unicode: false, nullable: false),
                        Description = table.Column<string>(type: "varchar(120)", unicode: false, maxLength: 120, nullable: true),
                        CountryCode = table.Column<string>(type: "varchar(10)", unicode: false, maxLength: 10, nullable: true),
                        FkPackageId = table.Column<int>(type: "int", unicode: false, nullable: false),
                        CreateDateUtc = table.Column<DateTime>(type: "datetime2", unicode: false, nullable: false)
                    },
                    constraints: table =>
                    {
                        // The primary key on Id gives each customs row its own identity value,
                        // separate from its package; only FkPackageId carries the package link.
                        table.PrimaryKey("PK_PackageUspsCustomsDetails", x => x.Id);
                        // Ties FkPackageId to Packages.Id. The database rejects a row whose
                        // FkPackageId matches no package. With ReferentialAction.Cascade, deleting
                        // a package also deletes its customs row, so no customs row can outlive
                        // its package. The Packages table must already exist when Up runs, or this
                        // constraint cannot be created.
                        table.ForeignKey(
                            name: "FK_PackageUspsCustomsDetails_Packages_FkPackageId",
                            column: x => x.FkPackageId,
                            principalTable: "Packages",
                            principalColumn: "Id",
                            onDelete: ReferentialAction.Cascade);
                    });

                // The unique index makes the relationship one-to-one. A second row with the same
                // FkPackageId, say two rows both naming package 42, breaks it and the insert
                // fails. The index also serves lookups by package. It must come after CreateTable
                // because it names a column of that table.
                migrationBuilder.CreateIndex(
                    name: "IX_PackageUspsCustomsDetails_FkPackageId",
                    table: "PackageUspsCustomsDetails",
                    column: "FkPackageId",
                    unique: true);
            }

            /// <summary>
            /// Reverses Up. It only drops the table, so rolling back removes every customs record
            /// for good; nothing copies the values elsewhere first.
            /// </summary>
            protected override void Down(MigrationBuilder migrationBuilder)
            {
                // Dropping the table also removes its primary key, its foreign key to Packages and
                // the unique index, so no separate DropIndex or DropForeignKey step is needed. The
                // Packages table itself is not touched.
                migrationBuilder.DropTable(
                    name: "PackageUspsCustomsDetails");
            }

            /// <summary>
            /// Builds the model this migration targets: every configured entity's columns, keys,
            /// indexes and relationships as they stand after Up. It is metadata for EF Core's
            /// migration tooling and issues no SQL. Editing it changes what the tools compare
            /// against, not the database. Repeated Entity calls with the same name extend the same
            /// entity type, so the second pass (foreign keys) and third pass (principal
            /// navigations) add to the first (properties and keys).
            /// </summary>
            protected override void BuildTargetModel(ModelBuilder modelBuilder)
            {
#pragma warning disable 612, 618
                // ProductVersion records the EF Core release the model was built with.
                // Relational:MaxIdentifierLength of 128 matches SQL Server's identifier limit, so
                // any constraint or index name EF Core derives that is longer than 128 characters
                // gets shortened to fit.
                modelBuilder
                    .HasAnnotation("ProductVersion", "7.0.5")
                    .HasAnnotation("Relational:MaxIdentifierLength", 128);

                // Sets IDENTITY as the model-wide strategy for generated integer keys; the
                // UseIdentityColumn calls on each Id below state it again per property.
                SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

                // ActiveGroup rows are keyed by an integer identity and may point at a client, a
                // site and a sub-client. The relationship pass makes ActiveGroup the required
                // parent of bins, bin maps, rates and service rules.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ActiveGroup", b =>
                {
                    // While Id holds the CLR default 0, EF Core leaves it out of the INSERT and
                    // reads back the value the database assigned during SaveChanges, so a new
                    // entity carries 0 until saved. A non-zero Id would be sent explicitly, which
                    // SQL Server refuses for an identity column unless IDENTITY_INSERT is on. The
                    // same pattern repeats for the other identity keys here.
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // UseIdentityColumn with no arguments keeps the default seed 1 and increment
                    // 1, matching the "1, 1" identity annotation that Up writes for the new table.
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // A string without IsRequired maps to a NULL-able column. varchar(50) caps
                    // AddedBy at 50 single-byte characters, and a longer value cannot be stored as
                    // it is. varchar rather than nvarchar means characters outside the column's
                    // code page are not kept as written.
                    b.Property<string>("AddedBy")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // CosmosId is required and limited to 36 characters, exactly the length of a
                    // GUID written as 32 hex digits plus 4 hyphens. IsRequired makes the column
                    // NOT NULL, so saving an ActiveGroup whose CosmosId is null fails.
                    b.Property<string>("CosmosId")
                        .IsRequired()
                        .HasMaxLength(36)
                        .HasColumnType("varchar(36)")
                        .IsUnicode(false);

                    // datetime2 covers years 1 to 9999 at 100-nanosecond precision, so DateTime's
                    // default value fits. The column stores no time zone, and values read back
                    // have DateTimeKind.Unspecified. The Utc in the name is a convention callers
                    // keep, not something the column enforces.
                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("Description")
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)")
                        .IsUnicode(false);

                    // The three foreign keys are nullable ints. An active group may belong to any
                    // mix of a client, a site and a sub-client, or to none. The matching
                    // relationships in the second pass declare no OnDelete, which leaves them
                    // optional.
                    b.Property<int?>("FkClientId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int?>("FkSiteId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int?>("FkSubClientId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // bool maps to bit: false stores 0 and true stores 1. Because the CLR type is
                    // bool rather than bool?, the column is NOT NULL.
                    b.Property<bool>("IsPublished")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    // PublishDateUtc and StartDateUtc are non-nullable DateTime, so the model
                    // allows no NULL here. A group that has not been published still stores some
                    // value, the CLR default if nothing else is set.
                    b.Property<DateTime>("PublishDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<DateTime>("StartDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    // Type is the one other required text column on ActiveGroup besides CosmosId,
                    // capped at 50 characters.
                    b.Property<string>("Type")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // Id is the primary key; the relationship pass refers to ActiveGroup through
                    // it from Bin, BinMap, Rate and ServiceRule.
                    b.HasKey("Id");

                    // An index on each foreign key column lets joins and lookups from the parent
                    // side avoid scanning the table. These indexes are non-unique, so many groups
                    // may share one FkClientId.
                    b.HasIndex("FkClientId");

                    b.HasIndex("FkSiteId");

                    b.HasIndex("FkSubClientId");

                    // ToTable fixes the physical name ActiveGroups; hand-written SQL must use the
                    // table name, not the entity name given to Entity.
                    b.ToTable("ActiveGroups");
                });

                // Bin rows hold a required BinCode and optional carrier, drop-ship, label-list,
                // origin-point and service text fields. Each bin must belong to an active group
                // through FkActiveGroupId.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Bin", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // Optional text columns such as AccountId accept NULL and up to 24 characters.
                    // An empty string and NULL stay distinct, since nothing in the model converts
                    // one into the other.
                    b.Property<string>("AccountId")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    // BinCode is the only required text column on Bin. BinMap.BinCode below has
                    // the same width but is optional, and the model declares no foreign key
                    // between the two, so any match on bin code is done by queries.
                    b.Property<string>("BinCode")
                        .IsRequired()
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<string>("Carrier")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("ContainerType")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("DestinationType")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("DropShipSiteAddress")
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)")
                        .IsUnicode(false);

                    b.Property<string>("DropShipSiteCsz")
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)")
                        .IsUnicode(false);

                    b.Property<string>("DropShipSiteDescription")
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    b.Property<string>("DropShipSiteKey")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<string>("DropShipSiteTitle")
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    // FkActiveGroupId is a non-nullable int, which lets the relationship below be
                    // required. Every bin row must name an existing active group, and deleting
                    // that group removes its bins.
                    b.Property<int>("FkActiveGroupId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("LabelListDescription")
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)")
                        .IsUnicode(false);

                    b.Property<string>("LabelListSiteKey")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    // LabelListZip allows 5 characters: a five-digit ZIP code fits, but a ZIP+4
                    // such as 12345-6789 needs 10 and does not.
                    b.Property<string>("LabelListZip")
                        .HasMaxLength(5)
                        .HasColumnType("varchar(5)")
                        .IsUnicode(false);

                    b.Property<string>("LabelType")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<string>("OriginPointDescription")
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    b.Property<string>("OriginPointSiteKey")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<string>("RegionalCarrierHub")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<string>("ScacPrimary")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<string>("ServiceType")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkActiveGroupId");

                    // Bins is the table referenced by FkBinId on both Container and Package.
                    b.ToTable("Bins");
                });

                // BinMap holds an optional ZipCode and BinCode inside an active group. ZipCode
                // allows 10 characters, so both 12345 and 12345-6789 fit.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.BinMap", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<string>("BinCode")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    // As with Bin, each bin map requires an active group and is deleted with it;
                    // ActiveGroup lists them as FkBinMaps.
                    b.Property<int>("FkActiveGroupId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("ZipCode")
                        .HasMaxLength(10)
                        .HasColumnType("varchar(10)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkActiveGroupId");

                    b.ToTable("BinMaps");
                });

                // Client is the top of the ownership chain here. Sites, shipping addresses and
                // sub-clients sit beneath it, and the cascade rules in the relationship pass carry
                // a client delete down through them.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Client", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // CosmosId, Name and PublishedBy are NOT NULL; Description is the only
                    // optional text column on Client.
                    b.Property<string>("CosmosId")
                        .IsRequired()
                        .HasMaxLength(36)
                        .HasColumnType("varchar(36)")
                        .IsUnicode(false);

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("Description")
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    b.Property<bool>("IsPublished")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("PublishedBy")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    // Client's column is named PublishedDateUtc, while ActiveGroup's is
                    // PublishDateUtc, so each table must be queried by its own name.
                    b.Property<DateTime>("PublishedDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<DateTime>("StartDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.ToTable("Clients");
                });

                // Container rows carry label data, tracking numbers, weights, money values and
                // optional links to a bin, a rate and a site. Packages, container events and
                // container tracking rows point back at a container.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Container", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // Base64Label, ErrorLabelMessage and Zpl are required varchar(max) columns,
                    // each holding up to 2 GB. Being NOT NULL, none of them can be null when a
                    // container is saved, even for a container with no label or error.
                    b.Property<string>("Base64Label")
                        .IsRequired()
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

                    // BillingWeight, Charge, Cost and the weights use decimal(18,2), with two
                    // places after the point. 1.5 is stored as 1.50, and the largest magnitude is
                    // 9999999999999999.99.
                    b.Property<decimal>("BillingWeight")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<string>("Carrier")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<decimal>("Charge")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<string>("ClientName")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // ContainerIdCosmos is required. Other tables' foreign keys reference the
                    // integer Id, so this text column plays no part in the relationships declared
                    // later.
                    b.Property<string>("ContainerIdCosmos")
                        .IsRequired()
                        .HasMaxLength(36)
                        .HasColumnType("varchar(36)")
                        .IsUnicode(false);

                    b.Property<string>("ContainerType")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<decimal>("Cost")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    // CreateDateUtcCosmos and LocalCreateDateCosmos are further non-nullable
                    // datetime2 columns beside CreateDateUtc; the model does nothing to keep the
                    // three consistent.
                    b.Property<DateTime>("CreateDateUtcCosmos")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("CustomerReferenceNumber")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("ErrorLabelMessage")
                        .IsRequired()
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

                    // FkBinId, FkRateId and FkSiteId are nullable, so a container can be saved
                    // before any of them is known. The relationship pass gives Bin, Rate and Site
                    // no collection back to Container.
                    b.Property<int?>("FkBinId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int?>("FkRateId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int?>("FkSiteId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("FormattedTrackingNumber")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("HumanReadableTrackingNumber")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // IsEodProcessed is a NOT NULL bit, so a new container is saved with false
                    // unless it is set.
                    b.Property<bool>("IsEodProcessed")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    b.Property<string>("LabelType")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<DateTime>("LocalCreateDateCosmos")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    // MailerId and UspsContainerId are required. TrackingNumber and its formatted
                    // and human-readable forms are optional, each up to 50 characters.
                    b.Property<string>("MailerId")
                        .IsRequired()
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    // ProcessingCategory is a nullable int on Container but varchar(2) on Package,
                    // so comparing the two in SQL needs a conversion.
                    b.Property<int?>("ProcessingCategory")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // Sequence and Zone are NOT NULL ints with no default, so a value left unset
                    // on the entity is saved as 0.
                    b.Property<int>("Sequence")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("SerialNumber")
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

                    b.Property<string>("ServiceType")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("SiteName")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("TrackingNumber")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("UspsContainerId")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // Weight is stored twice, in ounces and in pounds, each with two decimals. The
                    // model does not tie them together, so 16.00 ounces and 1.00 pound agree only
                    // if the code writing them keeps them in step.
                    b.Property<decimal>("WeightInOunces")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal>("WeightInPounds")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<int>("Zone")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("Zpl")
                        .IsRequired()
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkBinId");

                    b.HasIndex("FkRateId");

                    b.HasIndex("FkSiteId");

                    // Containers is the table named by the container foreign keys on Package,
                    // ContainerEvent and TrackContainer.
                    b.ToTable("Containers");
                });

                // ContainerEvent records a required Source, Status and Type, an optional
                // Description, and nullable links to a container and a web job event.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ContainerEvent", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // ContainerIdCosmos is optional here although it is required on Container. An
                    // event can be saved with only FkContainerId, only this text id, or neither.
                    b.Property<string>("ContainerIdCosmos")
                        .HasMaxLength(36)
                        .HasColumnType("varchar(36)")
                        .IsUnicode(false);

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("Description")
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    // Both foreign keys are nullable, and their relationships declare no cascade.
                    // Deleting a Container or WebJobEvent leaves these events in place, and EF
                    // Core sets the key to null on events it has loaded.
                    b.Property<int?>("FkContainerId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int?>("FkWebJobEventId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("Source")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("Status")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("Type")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkContainerId");

                    b.HasIndex("FkWebJobEventId");

                    b.ToTable("ContainerEvents");
                });

                // CountOutput has one nullable int column and no HasKey call in this model, so it
                // has no Id and no identity column; it maps to the CountOutputs table.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.CountOutput", b =>
                {
                    b.Property<int?>("Count")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.ToTable("CountOutputs");
                });

                // Efn belongs to a sub-client and is the principal of one scan form and one
                // summary through the one-to-one relationships in the second pass.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Efn", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    // ElectronicFileNumber is required and capped at 22 characters.
                    b.Property<string>("ElectronicFileNumber")
                        .IsRequired()
                        .HasMaxLength(22)
                        .HasColumnType("varchar(22)")
                        .IsUnicode(false);

                    // FkSubClientId is NOT NULL and its relationship cascades. Deleting a
                    // sub-client removes its Efn rows, and through them their scan forms, volumes
                    // and summaries.
                    b.Property<int>("FkSubClientId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkSubClientId");

                    b.ToTable("Efns");
                });

                // EfnScanForm stores a name, address, city, state, zip and shipment date for one
                // Efn, all required.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.EfnScanForm", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<string>("Address")
                        .IsRequired()
                        .HasMaxLength(250)
                        .HasColumnType("varchar(250)")
                        .IsUnicode(false);

                    b.Property<string>("City")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<int>("FkEfnId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // FullZip allows 10 characters, enough for 12345-6789.
                    b.Property<string>("FullZip")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("varchar(10)")
                        .IsUnicode(false);

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // ShipmentDate is text here but datetime2 on EfnSummary. Sorting or
                    // range-filtering this column follows string order, not date order.
                    b.Property<string>("ShipmentDate")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // State is capped at two characters, so only a two-letter code fits.
                    b.Property<string>("State")
                        .IsRequired()
                        .HasMaxLength(2)
                        .HasColumnType("varchar(2)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    // The unique index on FkEfnId stops two scan forms sharing an Efn, which backs
                    // the one-to-one relationship; inserting a second form for the same Efn fails.
                    b.HasIndex("FkEfnId")
                        .IsUnique();

                    b.ToTable("EfnScanForms");
                });

                // EfnScanFormVolume stores a required ServiceType and an int Volume. A scan form
                // may have several rows, and they are removed when it is deleted.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.EfnScanFormVolume", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<int>("FkEfnScanFormId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("ServiceType")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<int>("Volume")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkEfnScanFormId");

                    b.ToTable("EfnScanFormVolumes");
                });

                // EfnSummary holds one row per Efn with an entry zip, a shipment date, total
                // charge, total cost and a package count.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.EfnSummary", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("EntryZip")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("varchar(10)")
                        .IsUnicode(false);

                    b.Property<int>("FkEfnId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<DateTime>("ShipmentDate")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    // TotalCharge and TotalCost set only the column type decimal(18,2) without
                    // HasPrecision; precision 18 and scale 2 still come from that type.
                    b.Property<decimal>("TotalCharge")
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal>("TotalCost")
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<int>("TotalPackages")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    // As with EfnScanForm, the unique index on FkEfnId allows only one summary per
                    // Efn.
                    b.HasIndex("FkEfnId")
                        .IsUnique();

                    b.ToTable("EfnSummaries");
                });

                // EvsCode is a standalone table of codes, descriptions and two int values; it has
                // no foreign keys in either direction.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.EvsCode", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<string>("Code")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("Description")
                        .HasMaxLength(200)
                        .HasColumnType("varchar(200)")
                        .IsUnicode(false);

                    // IsStopTheClock and IsUndeliverable are int rather than bit, so the column
                    // accepts any integer, not just 0 and 1.
                    b.Property<int>("IsStopTheClock")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int>("IsUndeliverable")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.ToTable("EvsCodes");
                });

                // ExtraServiceCode stores a required code of up to three characters and a
                // decimal(18,2) fee, optionally linked to a package; Package lists them as
                // FkExtraServiceCodes.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ExtraServiceCode", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<string>("Code")
                        .IsRequired()
                        .HasMaxLength(3)
                        .HasColumnType("varchar(3)")
                        .IsUnicode(false);

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<decimal>("Fee")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    // FkPackageId is nullable and its relationship has no cascade. Deleting a
                    // package does not remove these rows, and EF Core sets the key to null on
                    // codes it has loaded.
                    b.Property<int?>("FkPackageId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkPackageId");

                    b.ToTable("ExtraServiceCodes");
                });

                // ImportPackageEvents stores a Message of up to 200 characters and a Status of up
                // to 100 for one import package group.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ImportPackageEvents", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    // A required key to the group; the relationship cascades, so deleting an
                    // ImportPackageGroup removes its events.
                    b.Property<int>("FkImportPackageGroupId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("Message")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("varchar(200)")
                        .IsUnicode(false);

                    b.Property<string>("Status")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkImportPackageGroupId");

                    b.ToTable("ImportPackageEvents");
                });

                // ImportPackageFiles records a required file name and a Deliverable flag. Each row
                // is tied both to an import package group and to a web job event.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ImportPackageFiles", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<bool>("Deliverable")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    b.Property<string>("FileName")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    b.Property<int>("FkImportPackageGroupId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // FkWebJobEventId is NOT NULL here, unlike the nullable web job event keys on
                    // other tables, and its relationship cascades. Deleting a web job event
                    // deletes the file rows that name it.
                    b.Property<int>("FkWebJobEventId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkImportPackageGroupId");

                    b.HasIndex("FkWebJobEventId");

                    b.ToTable("ImportPackageFiles");
                });

                // ImportPackageGroup stores carrier, service and container type, output label
                // type, output file name, dimensions, weight, a Status of up to 20 characters and
                // a TotalImportPackages count. It belongs to a sub-client and may name a web job
                // event.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ImportPackageGroup", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<string>("Carrier")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("Description")
                        .HasMaxLength(200)
                        .HasColumnType("varchar(200)")
                        .IsUnicode(false);

                    b.Property<int>("FkSubClientId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int?>("FkWebJobEventId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // Height, Length, Width and Weight are NOT NULL decimal(18,2), so a group
                    // saved without them stores 0.00.
                    b.Property<decimal>("Height")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal>("Length")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<string>("OutputFileName")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("OutputLabelType")
                        .IsRequired()
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<string>("PackageContainerType")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<int>("ProcessingCategory")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("ServiceType")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("Status")
                        .IsRequired()
                        .HasMaxLength(20)
                        .HasColumnType("varchar(20)")
                        .IsUnicode(false);

                    b.Property<int>("TotalImportPackages")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("Type")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // UspsCubicFt is the only nullable decimal on the group, so NULL and 0.00 are
                    // different values in this column.
                    b.Property<decimal?>("UspsCubicFt")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal>("Weight")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal>("Width")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkSubClientId");

                    b.HasIndex("FkWebJobEventId");

                    b.ToTable("ImportPackageGroups");
                });

                // LineItem keeps totals for packages, exceptions and amount collected, with a
                // processed timestamp. Its sub-client link is optional.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.LineItem", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<int?>("FkSubClientId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<DateTime>("ProcessedDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    // TotalCollected gets its precision 18 and scale 2 from the column type alone.
                    b.Property<decimal>("TotalCollected")
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<int>("TotalExceptions")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int>("TotalPackages")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkSubClientId");

                    b.ToTable("LineItems");
                });

                // Package is the central entity: from and to addresses, dimensions, weights, label
                // data, pricing and eight optional foreign keys. Its children are extra service
                // codes, package events, tracking rows and the customs details row whose table Up
                // creates.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Package", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<string>("AddressHygieneType")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("AddressServiceRequested")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("ApiRevision")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // Base64Label and Zpl are optional varchar(max) on Package, whereas
                    // Container's columns with the same names are required.
                    b.Property<string>("Base64Label")
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

                    // BillingWeight and the dimension columns are NOT NULL decimal(18,2), so a
                    // package with unknown measurements still stores 0.00.
                    b.Property<decimal>("BillingWeight")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<string>("BinDestinationType")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("BinEntryZip")
                        .HasMaxLength(10)
                        .HasColumnType("varchar(10)")
                        .IsUnicode(false);

                    b.Property<string>("BusinessRuleType")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("Carrier")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<decimal>("Charge")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<string>("ClientName")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<decimal>("Cost")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<DateTime>("CreateDateUtcCosmos")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("CustomerReferenceNumber")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("CustomerReferenceNumber2")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // ErrorLabelMessage is capped at 180 characters on Package, while Container's
                    // is varchar(max).
                    b.Property<string>("ErrorLabelMessage")
                        .HasMaxLength(180)
                        .HasColumnType("varchar(180)")
                        .IsUnicode(false);

                    // All eight foreign keys are nullable, so a package can be saved before it has
                    // a bin, container, rate or sub-client. None of these relationships cascades.
                    b.Property<int?>("FkBinId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int?>("FkBinMapId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int?>("FkContainerId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int?>("FkImportPackageGroupId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int?>("FkRateId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int?>("FkServiceRuleId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int?>("FkSubClientId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // FkSystemRateId and FkRateId both reference Rates through two separate
                    // relationships, FkSystemRate and FkRate. A package may point at two different
                    // rate rows or twice at the same one.
                    b.Property<int?>("FkSystemRateId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // From and to addresses are split into columns. Names, firms, lines and city
                    // take up to 120 characters, phone 24 and state 2. The zip is split into a
                    // five-character and a four-character column, so 12345-6789 is stored as 12345
                    // and 6789.
                    b.Property<string>("FromAddressLine1")
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)")
                        .IsUnicode(false);

                    b.Property<string>("FromAddressLine2")
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)")
                        .IsUnicode(false);

                    b.Property<string>("FromCity")
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)")
                        .IsUnicode(false);

                    b.Property<string>("FromFirm")
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)")
                        .IsUnicode(false);

                    b.Property<string>("FromName")
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)")
                        .IsUnicode(false);

                    b.Property<string>("FromPhone")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<string>("FromState")
                        .HasMaxLength(2)
                        .HasColumnType("varchar(2)")
                        .IsUnicode(false);

                    b.Property<string>("FromZip4")
                        .HasMaxLength(4)
                        .HasColumnType("varchar(4)")
                        .IsUnicode(false);

                    b.Property<string>("FromZip5")
                        .HasMaxLength(5)
                        .HasColumnType("varchar(5)")
                        .IsUnicode(false);

                    // Girth and TotalDimensions are stored values, not computed by the database;
                    // the model has no formula tying them to Length, Width and Height.
                    b.Property<decimal>("Girth")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal>("Height")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    // InsuredAmount is text of up to 50 characters rather than a decimal, so
                    // summing it in SQL needs a conversion.
                    b.Property<string>("InsuredAmount")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // The Is flags are NOT NULL bits. IsBinMatch, IsOrmd and IsPoBox share names
                    // with columns on ServiceRule, but the model links the two tables only through
                    // FkServiceRuleId.
                    b.Property<bool>("IsBinMatch")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    b.Property<bool>("IsOrmd")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    b.Property<bool>("IsPoBox")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    b.Property<bool>("IsServiceRuleOverride")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    b.Property<bool>("IsSystemRateEnabled")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    // LabelTypeId is a NOT NULL int with no relationship or index, so no
                    // constraint checks its value.
                    b.Property<int>("LabelTypeId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<decimal>("Length")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<DateTime>("LocalCreateDateCosmos")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("Machinable")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("OutputLabelType")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<string>("PackageContainerType")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // PackageIdCosmos and SubClientName are the only required text columns on
                    // Package.
                    b.Property<string>("PackageIdCosmos")
                        .IsRequired()
                        .HasMaxLength(36)
                        .HasColumnType("varchar(36)")
                        .IsUnicode(false);

                    b.Property<string>("PriceOptions")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // ProcessingCategory holds at most two characters.
                    b.Property<string>("ProcessingCategory")
                        .HasMaxLength(2)
                        .HasColumnType("varchar(2)")
                        .IsUnicode(false);

                    b.Property<string>("RateType")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<int>("Sequence")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("ServiceType")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("ServiceTypeCode")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    // ShipDate is text of up to 50 characters, so comparisons on it are string
                    // comparisons.
                    b.Property<string>("ShipDate")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("SiteName")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // SubClientName is required even though FkSubClientId is optional, so every
                    // package row carries a sub-client name whether or not the link is set.
                    b.Property<string>("SubClientName")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // SystemCharge and SystemCost are NOT NULL decimal(18,2) beside Charge and
                    // Cost. IsSystemRateEnabled and FkSystemRateId are the other system-rate
                    // fields on the package.
                    b.Property<decimal>("SystemCharge")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal>("SystemCost")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<string>("ToAddressLine1")
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)")
                        .IsUnicode(false);

                    b.Property<string>("ToAddressLine2")
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)")
                        .IsUnicode(false);

                    b.Property<string>("ToCity")
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)")
                        .IsUnicode(false);

                    b.Property<string>("ToFirm")
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)")
                        .IsUnicode(false);

                    b.Property<string>("ToName")
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)")
                        .IsUnicode(false);

                    b.Property<string>("ToPhone")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<string>("ToState")
                        .HasMaxLength(2)
                        .HasColumnType("varchar(2)")
                        .IsUnicode(false);

                    b.Property<string>("ToZip4")
                        .HasMaxLength(4)
                        .HasColumnType("varchar(4)")
                        .IsUnicode(false);

                    b.Property<string>("ToZip5")
                        .HasMaxLength(5)
                        .HasColumnType("varchar(5)")
                        .IsUnicode(false);

                    b.Property<decimal>("TotalDimensions")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<string>("TrackingNumber")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // USPSCubicFt is nullable. Package spells it with upper-case USPS while
                    // ImportPackageGroup uses UspsCubicFt, and each column name follows its own
                    // spelling.
                    b.Property<decimal?>("USPSCubicFt")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    // UspsContainerId is optional on Package but required on Container. A package
                    // is tied to its container through FkContainerId, not through this text.
                    b.Property<string>("UspsContainerId")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<decimal>("WeightInOunces")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal>("WeightInPounds")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal>("Width")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    // Zone is a NOT NULL int, so an unset zone is saved as 0.
                    b.Property<int>("Zone")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("Zpl")
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    // Each of the eight foreign keys gets its own non-unique index, from FkBinId
                    // through FkSystemRateId.
                    b.HasIndex("FkBinId");

                    b.HasIndex("FkBinMapId");

                    b.HasIndex("FkContainerId");

                    b.HasIndex("FkImportPackageGroupId");

                    b.HasIndex("FkRateId");

                    b.HasIndex("FkServiceRuleId");

                    b.HasIndex("FkSubClientId");

                    b.HasIndex("FkSystemRateId");

                    // Packages is the principal table that Up's new foreign key references through
                    // Packages.Id.
                    b.ToTable("Packages");
                });

                // PackageEvent has ContainerEvent's shape but points at a package: required
                // Source, Status and Type, optional Description and PackageIdCosmos, and nullable
                // links to a package and a web job event.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.PackageEvent", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("Description")
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    b.Property<int?>("FkPackageId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int?>("FkWebJobEventId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("PackageIdCosmos")
                        .HasMaxLength(36)
                        .HasColumnType("varchar(36)")
                        .IsUnicode(false);

                    b.Property<string>("Source")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("Status")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("Type")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkPackageId");

                    b.HasIndex("FkWebJobEventId");

                    b.ToTable("PackageEvents");
                });

                // This is the model side of the table Up creates. Its column types, lengths and
                // unique FkPackageId index must match the CreateTable and CreateIndex calls, or
                // the model would describe a different table from the one Up builds.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.PackageUspsCustomsDetails", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // CountryCode is optional and up to 10 characters, matching Up's varchar(10)
                    // with nullable true.
                    b.Property<string>("CountryCode")
                        .HasMaxLength(10)
                        .HasColumnType("varchar(10)")
                        .IsUnicode(false);

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("Description")
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)")
                        .IsUnicode(false);

                    // FkPackageId is a NOT NULL int, so a customs row cannot exist without its
                    // package; with the unique index this gives each package zero or one customs
                    // row.
                    b.Property<int>("FkPackageId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // MonetaryValue is decimal(18,2), so a value such as 19.999 cannot keep its
                    // third decimal place.
                    b.Property<decimal>("MonetaryValue")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    // IsUnique mirrors the unique: true argument passed to CreateIndex in Up.
                    b.HasIndex("FkPackageId")
                        .IsUnique();

                    b.ToTable("PackageUspsCustomsDetails");
                });

                // Rate holds, for an active group, a carrier, service, container and rate type,
                // the limits WeightNotOverOz and CubicFtNotOver, and a charge and a cost for zones
                // 1 to 9 plus Ddu, Ndc and Scf.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Rate", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<string>("Carrier")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // Each zone charge is a nullable decimal(18,2), so a zone with no price is
                    // NULL rather than 0.00, and code that sums or compares charges has to handle
                    // NULL.
                    b.Property<decimal?>("ChargeZone1")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal?>("ChargeZone2")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal?>("ChargeZone3")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal?>("ChargeZone4")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal?>("ChargeZone5")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal?>("ChargeZone6")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal?>("ChargeZone7")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal?>("ChargeZone8")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal?>("ChargeZone9")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    // Ddu, Ndc and Scf add three charge columns to the nine numbered ones, twelve
                    // in all.
                    b.Property<decimal?>("ChargeZoneDdu")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal?>("ChargeZoneNdc")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal?>("ChargeZoneScf")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<string>("ContainerType")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // The twelve cost columns match the charge columns one for one and are also
                    // nullable decimal(18,2).
                    b.Property<decimal?>("CostZone1")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal?>("CostZone2")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal?>("CostZone3")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal?>("CostZone4")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal?>("CostZone5")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal?>("CostZone6")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal?>("CostZone7")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal?>("CostZone8")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal?>("CostZone9")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal?>("CostZoneDdu")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal?>("CostZoneNdc")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal?>("CostZoneScf")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    // CubicFtNotOver and WeightNotOverOz are nullable decimals, so a rate row may
                    // set either, both or neither.
                    b.Property<decimal?>("CubicFtNotOver")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    // Each rate must belong to an active group and is deleted with it; ActiveGroup
                    // lists rates as FkRates.
                    b.Property<int>("FkActiveGroupId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("RateType")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("ServiceType")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<decimal?>("WeightNotOverOz")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkActiveGroupId");

                    b.ToTable("Rates");
                });

                // RateEstimateGroup records, for a sub-client, a required carrier, service type
                // and container type, an optional output file name, and a total estimated cost and
                // count.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.RateEstimateGroup", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<string>("Carrier")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("Description")
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    b.Property<int>("FkSubClientId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("OutputFileName")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("PackageContainerType")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("ServiceType")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<decimal>("TotalEstimateCost")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<int>("TotalEstimateCount")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkSubClientId");

                    // RateEstimateGroup and RateEstimateGroupEvent are singular table names,
                    // unlike most tables here, and SQL against them must use these exact names.
                    b.ToTable("RateEstimateGroup");
                });

                // Event rows for a rate estimate group, shaped like ImportPackageEvents: Message
                // up to 200 characters, Status up to 100, removed with their group.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.RateEstimateGroupEvent", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<int>("FkRateEstimateGroupId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("Message")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("varchar(200)")
                        .IsUnicode(false);

                    b.Property<string>("Status")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkRateEstimateGroupId");

                    b.ToTable("RateEstimateGroupEvent");
                });

                // Sequence stores a required Name and Type, an optional Description and an int
                // Number. No relationship in the model references it.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Sequence", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("Description")
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // Number is a NOT NULL int, so its values run from -2,147,483,648 to
                    // 2,147,483,647.
                    b.Property<int>("Number")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("Type")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.ToTable("Sequences");
                });

                // ServiceRule holds, for an active group, a carrier and service type, two extra
                // service code strings, three flags, Min and Max pairs for length, width, height,
                // weight and total dimensions, and ZoneMin and ZoneMax.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ServiceRule", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<string>("Carrier")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    // ExtraServiceCodeOne and ExtraServiceCodeTwo are required strings of up to 50
                    // characters, wider than ExtraServiceCode.Code's 3, and have no foreign key to
                    // that table.
                    b.Property<string>("ExtraServiceCodeOne")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("ExtraServiceCodeTwo")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<int>("FkActiveGroupId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<bool>("IsBinMatch")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    b.Property<bool>("IsOrmd")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    b.Property<bool>("IsPoBox")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    // The Max and Min decimals are all NOT NULL. The database accepts any pair of
                    // values, so an order such as MinWeight not above MaxWeight is up to the code
                    // that writes them.
                    b.Property<decimal>("MaxHeight")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal>("MaxLength")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal>("MaxTotalDimensions")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal>("MaxWeight")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal>("MaxWidth")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal>("MinHeight")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal>("MinLength")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal>("MinTotalDimensions")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal>("MinWeight")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal>("MinWidth")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<string>("ServiceType")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // ZoneMax and ZoneMin are NOT NULL ints, so an unset bound is saved as 0.
                    b.Property<int>("ZoneMax")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int>("ZoneMin")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkActiveGroupId");

                    b.ToTable("ServiceRules");
                });

                // ServiceType is a standalone table with a required abbreviation of up to 10
                // characters, a carrier, a description of up to 80, a type, two flags and an int
                // mask. Package stores service type as text and has no key to this table.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ServiceType", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<string>("Abbreviation")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("varchar(10)")
                        .IsUnicode(false);

                    b.Property<string>("Carrier")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasMaxLength(80)
                        .HasColumnType("varchar(80)")
                        .IsUnicode(false);

                    b.Property<bool>("IsContainerType")
                        .HasMaxLength(50)
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    b.Property<bool>("IsEnabled")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    // RateTypesMask is a plain NOT NULL int; the model gives its bits no meaning.
                    b.Property<int>("RateTypesMask")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("Type")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.ToTable("ServiceTypes");
                });

                // ShippingAddress stores a typed address for a client with the same widths as
                // Package's address columns. Lines, name, firm and city take 120; phone 24; state
                // 2; zip 5 and 4.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ShippingAddress", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<string>("AddressLine1")
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)")
                        .IsUnicode(false);

                    b.Property<string>("AddressLine2")
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)")
                        .IsUnicode(false);

                    b.Property<string>("City")
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)")
                        .IsUnicode(false);

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("Firm")
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)")
                        .IsUnicode(false);

                    // FkClientId is required and its relationship cascades, so deleting a client
                    // deletes its shipping addresses.
                    b.Property<int>("FkClientId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("Name")
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)")
                        .IsUnicode(false);

                    b.Property<string>("Phone")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<string>("State")
                        .HasMaxLength(2)
                        .HasColumnType("varchar(2)")
                        .IsUnicode(false);

                    b.Property<string>("Type")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("Zip4")
                        .HasMaxLength(4)
                        .HasColumnType("varchar(4)")
                        .IsUnicode(false);

                    b.Property<string>("Zip5")
                        .HasMaxLength(5)
                        .HasColumnType("varchar(5)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkClientId");

                    b.ToTable("ShippingAddresses");
                });

                // Site belongs to a client and carries its address, zip in five-digit and full
                // form, mailer and permit identifiers, publishing fields, a time zone and an
                // optional manifest time.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Site", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<string>("AddressLineOne")
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    b.Property<string>("AddressLineTwo")
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    b.Property<string>("City")
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    b.Property<string>("CosmosId")
                        .IsRequired()
                        .HasMaxLength(36)
                        .HasColumnType("varchar(36)")
                        .IsUnicode(false);

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("Description")
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    // FiveDigitZip (5 characters) and FullZip (10) are separate columns, so one
                    // address may be stored as 12345 and as 12345-6789; nothing in the model keeps
                    // them in step.
                    b.Property<string>("FiveDigitZip")
                        .HasMaxLength(5)
                        .HasColumnType("varchar(5)")
                        .IsUnicode(false);

                    b.Property<int>("FkClientId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("FullAddress")
                        .HasMaxLength(200)
                        .HasColumnType("varchar(200)")
                        .IsUnicode(false);

                    b.Property<string>("FullZip")
                        .HasMaxLength(10)
                        .HasColumnType("varchar(10)")
                        .IsUnicode(false);

                    b.Property<bool>("IsPublished")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    b.Property<string>("MailProducerCrid")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<string>("MailProducerMid")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    // ManifestExecutionTime maps TimeSpan? to SQL Server time, which holds only
                    // 00:00:00 up to 23:59:59.9999999. A TimeSpan of one day or more, or a
                    // negative one, cannot be saved; NULL is allowed.
                    b.Property<TimeSpan?>("ManifestExecutionTime")
                        .HasColumnType("time")
                        .IsUnicode(false);

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("PalletMailerId")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<string>("PmodBagPermitNumber")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<string>("PmodPalletPermitNumber")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<string>("PublishedBy")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    b.Property<DateTime>("PublishedDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("SackMailerId")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<DateTime>("StartDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("State")
                        .HasMaxLength(2)
                        .HasColumnType("varchar(2)")
                        .IsUnicode(false);

                    // TimeZone is free text of up to 50 characters; the model does not limit which
                    // identifiers it may hold.
                    b.Property<string>("TimeZone")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("UspsCsscNo")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<string>("UspsCsscProductNo")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<string>("UspsPaymentMethod")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<string>("UspsPermitNoZip")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<string>("UspsPostageType")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkClientId");

                    b.ToTable("Sites");
                });

                // SubClient sits under a required site and an optional client. It holds publishing
                // fields, account and subscription identifier fields, permit and mailer numbers, a
                // zip prefix and a time zone.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.SubClient", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // ClientId, unlike the Fk-prefixed keys, backs a relationship with no
                    // navigation on SubClient; Client.FkSubClients is its only navigation. It is
                    // nullable, so a sub-client need not name a client even though its site must.
                    b.Property<int?>("ClientId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("CompanyPermitImprint")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<string>("CosmosId")
                        .IsRequired()
                        .HasMaxLength(36)
                        .HasColumnType("varchar(36)")
                        .IsUnicode(false);

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("Description")
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    // FkSiteId is required and its relationship cascades from Site. Through it,
                    // deleting a client reaches sub-clients via the client's sites.
                    b.Property<int>("FkSiteId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<bool>("IsPublished")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    b.Property<bool>("IsSystemRateEnabled")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("PublishedBy")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    b.Property<DateTime>("PublishedDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("RecurlyAccountId")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("RecurlyAddOnId")
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    b.Property<string>("RecurlySubscriptionId")
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    // RecurlyUnitAmount is a nullable decimal(18,2), so NULL and 0.00 are stored
                    // as different values.
                    b.Property<decimal?>("RecurlyUnitAmount")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<DateTime>("StartDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    // ThreeDigitZipPrefix holds at most three characters, so 123 fits and 1234
                    // does not.
                    b.Property<string>("ThreeDigitZipPrefix")
                        .HasMaxLength(3)
                        .HasColumnType("varchar(3)")
                        .IsUnicode(false);

                    b.Property<string>("TimeZone")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("UspsCsscNumber")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<string>("UspsCsscProductNumber")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<string>("UspsImpbMid")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<string>("UspsMailOwnerCrid")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<string>("UspsMailOwnerMid")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<string>("UspsPaymentMethod")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<string>("UspsPermitNumber")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    // UspsPermitNumberZip is 10 characters wide here, while Site's UspsPermitNoZip
                    // allows 24.
                    b.Property<string>("UspsPermitNumberZip")
                        .HasMaxLength(10)
                        .HasColumnType("varchar(10)")
                        .IsUnicode(false);

                    b.Property<string>("UspsPostageType")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("ClientId");

                    b.HasIndex("FkSiteId");

                    b.ToTable("SubClients");
                });

                // TrackContainer stores optional code, description, location and zip as
                // varchar(max), plus a nullable event date, for one container; its rows are
                // removed when the container is deleted.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.TrackContainer", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("EventCode")
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

                    // EventDate is DateTime?, so an event without a date stores NULL, while
                    // CreateDateUtc stays required.
                    b.Property<DateTime?>("EventDate")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("EventDescription")
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

                    b.Property<string>("EventLocation")
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

                    b.Property<string>("EventZip")
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

                    b.Property<int>("FkContainerId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkContainerId");

                    b.ToTable("TrackContainers");
                });

            // TrackPackage has TrackContainer's columns but belongs to a package, and it is the
            // parent of TrackPackageEvent rows.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.TrackPackage", b =>
            {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("EventCode")
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

                    b.Property<DateTime?>("EventDate")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("EventDescription")
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

                    b.Property<string>("EventLocation")
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

                    b.Property<string>("EventZip")
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

                    // FkPackageId is required and cascades, so deleting a package removes its
                    // tracking rows and, through the next cascade, their events.
                    b.Property<int>("FkPackageId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkPackageId");

                    b.ToTable("TrackPackages");
            });

            // TrackPackageEvent records a required description, source, status and type for one
            // tracking row, with an optional web job event link.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.TrackPackageEvent", b =>
            {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    b.Property<int>("FkTrackPackageId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int?>("FkWebJobEventId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("Source")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("Status")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("Type")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkTrackPackageId");

                    b.HasIndex("FkWebJobEventId");

                    b.ToTable("TrackPackageEvents");
            });

            // WebJob stores a group id and name, type, description, file path, enabled flag and a
            // required time zone. Its events reference it through WebJobEvent.FkWebJobId.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.WebJob", b =>
            {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("FilePath")
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    b.Property<bool>("IsEnabled")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    b.Property<string>("JobDescription")
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    b.Property<string>("JobGroupId")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("JobGroupName")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("JobType")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // TimeZone here is required and varchar(max), unlike the 50-character TimeZone
                    // columns on Site and SubClient.
                    b.Property<string>("TimeZone")
                        .IsRequired()
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.ToTable("WebJobs");
            });

                // WebJobEvent stores a name, status, description, a message of up to 500
                // characters and a TotalRecords count for one web job. Several event tables
                // reference it through FkWebJobEventId.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.WebJobEvent", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("Description")
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    b.Property<int>("FkWebJobId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("Message")
                        .HasMaxLength(500)
                        .HasColumnType("varchar(500)")
                        .IsUnicode(false);

                    b.Property<string>("Name")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("Status")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // TotalRecords is a NOT NULL int, saved as 0 when left unset.
                    b.Property<int>("TotalRecords")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkWebJobId");

                    b.ToTable("WebJobEvents");
                });

                // The relationship pass declares foreign keys for entities already configured
                // above. Calling Entity again with the same name extends that type, so each name
                // here must match the first pass exactly.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ActiveGroup", b =>
                {
                    // A nullable key with no OnDelete gives an optional relationship with EF
                    // Core's default ClientSetNull. When a client is deleted, EF sets FkClientId
                    // to null on active groups it has loaded; the foreign key in this model takes
                    // no database action of its own.
                    b.HasOne("ParcelPrep.Reports.Data.Models.Client", "FkClient")
                        .WithMany("FkActiveGroups")
                        .HasForeignKey("FkClientId");

                    b.HasOne("ParcelPrep.Reports.Data.Models.Site", "FkSite")
                        .WithMany("FkActiveGroups")
                        .HasForeignKey("FkSiteId");

                    b.HasOne("ParcelPrep.Reports.Data.Models.SubClient", "FkSubClient")
                        .WithMany("FkActiveGroups")
                        .HasForeignKey("FkSubClientId");

                    // Navigation registers the reference navigations named in HasOne so they
                    // remain part of the model.
                    b.Navigation("FkClient");

                    b.Navigation("FkSite");

                    b.Navigation("FkSubClient");
                });

                // Bin's link to ActiveGroup is required and cascades. Deleting a group deletes its
                // bins, including any EF Core has loaded, and a bin cannot be saved pointing at a
                // missing group.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Bin", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.ActiveGroup", "FkActiveGroup")
                        .WithMany("FkBins")
                        .HasForeignKey("FkActiveGroupId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkActiveGroup");
                });

                // The same required, cascading rule applies to bin maps, which ActiveGroup exposes
                // as FkBinMaps.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.BinMap", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.ActiveGroup", "FkActiveGroup")
                        .WithMany("FkBinMaps")
                        .HasForeignKey("FkActiveGroupId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkActiveGroup");
                });

                // WithMany() with no name means Bin, Rate and Site expose no collection of
                // containers; the relationships can be followed only from Container.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Container", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.Bin", "FkBin")
                        .WithMany()
                        .HasForeignKey("FkBinId");

                    b.HasOne("ParcelPrep.Reports.Data.Models.Rate", "FkRate")
                        .WithMany()
                        .HasForeignKey("FkRateId");

                    b.HasOne("ParcelPrep.Reports.Data.Models.Site", "FkSite")
                        .WithMany()
                        .HasForeignKey("FkSiteId");

                    b.Navigation("FkBin");

                    b.Navigation("FkRate");

                    b.Navigation("FkSite");
                });

                // Container lists its events as FkContainerEvents, while WebJobEvent has no
                // collection for them.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ContainerEvent", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.Container", "FkContainer")
                        .WithMany("FkContainerEvents")
                        .HasForeignKey("FkContainerId");

                    b.HasOne("ParcelPrep.Reports.Data.Models.WebJobEvent", "FkWebJobEvent")
                        .WithMany()
                        .HasForeignKey("FkWebJobEventId");

                    b.Navigation("FkContainer");

                    b.Navigation("FkWebJobEvent");
                });

            // Efn requires a sub-client and cascades from it; SubClient has no collection of Efns.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Efn", b =>
            {
                    b.HasOne("ParcelPrep.Reports.Data.Models.SubClient", "FkSubClient")
                        .WithMany()
                        .HasForeignKey("FkSubClientId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkSubClient");
            });

            // For one-to-one relationships, HasForeignKey names the dependent type, because either
            // side could hold the key. Here EfnScanForm holds FkEfnId, and the unique index from
            // the first pass enforces one form per Efn.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.EfnScanForm", b =>
            {
                    b.HasOne("ParcelPrep.Reports.Data.Models.Efn", "FkEfn")
                        .WithOne("FkEfnScanForm")
                        .HasForeignKey("ParcelPrep.Reports.Data.Models.EfnScanForm", "FkEfnId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkEfn");
            });

            // Volumes are required children of a scan form and cascade with it, completing the
            // chain sub-client, Efn, scan form, volumes.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.EfnScanFormVolume", b =>
            {
                    b.HasOne("ParcelPrep.Reports.Data.Models.EfnScanForm", "FkEfnScanForm")
                        .WithMany("FkEfnScanFormVolumes")
                        .HasForeignKey("FkEfnScanFormId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkEfnScanForm");
            });

            // EfnSummary is a second one-to-one dependent of Efn, keyed and cascaded the same way
            // as EfnScanForm.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.EfnSummary", b =>
            {
                    b.HasOne("ParcelPrep.Reports.Data.Models.Efn", "FkEfn")
                        .WithOne("FkEfnSummary")
                        .HasForeignKey("ParcelPrep.Reports.Data.Models.EfnSummary", "FkEfnId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkEfn");
            });

            // An optional link; Package lists these rows as FkExtraServiceCodes.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ExtraServiceCode", b =>
            {
                    b.HasOne("ParcelPrep.Reports.Data.Models.Package", "FkPackage")
                        .WithMany("FkExtraServiceCodes")
                        .HasForeignKey("FkPackageId");

                    b.Navigation("FkPackage");
            });

            // Events require their import package group and cascade from it; the group has no
            // navigation back to them.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ImportPackageEvents", b =>
            {
                    b.HasOne("ParcelPrep.Reports.Data.Models.ImportPackageGroup", "FkImportPackageGroup")
                        .WithMany()
                        .HasForeignKey("FkImportPackageGroupId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkImportPackageGroup");
            });

            // Files have two required, cascading parents, so deleting either the import package
            // group or the web job event deletes the file row.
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

            // An import package group requires a sub-client and is deleted with it; its web job
            // event link is optional and does not cascade.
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

            // LineItem's sub-client link is optional and has no cascade.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.LineItem", b =>
            {
                    b.HasOne("ParcelPrep.Reports.Data.Models.SubClient", "FkSubClient")
                        .WithMany()
                        .HasForeignKey("FkSubClientId");

                    b.Navigation("FkSubClient");
            });

                // None of Package's eight relationships declares OnDelete, so deleting a bin, bin
                // map, container, group, rate, service rule or sub-client does not cascade to
                // packages. Only Container exposes a collection of packages, FkPackages.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Package", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.Bin", "FkBin")
                        .WithMany()
                        .HasForeignKey("FkBinId");

                    b.HasOne("ParcelPrep.Reports.Data.Models.BinMap", "FkBinMap")
                        .WithMany()
                        .HasForeignKey("FkBinMapId");

                    b.HasOne("ParcelPrep.Reports.Data.Models.Container", "FkContainer")
                        .WithMany("FkPackages")
                        .HasForeignKey("FkContainerId");

                    b.HasOne("ParcelPrep.Reports.Data.Models.ImportPackageGroup", "FkImportPackageGroup")
                        .WithMany()
                        .HasForeignKey("FkImportPackageGroupId");

                    // FkRate and FkSystemRate are two relationships to the same Rate type, both
                    // with WithMany(), so Rate keeps no collection for either.
                    b.HasOne("ParcelPrep.Reports.Data.Models.Rate", "FkRate")
                        .WithMany()
                        .HasForeignKey("FkRateId");

                    b.HasOne("ParcelPrep.Reports.Data.Models.ServiceRule", "FkServiceRule")
                        .WithMany()
                        .HasForeignKey("FkServiceRuleId");

                    b.HasOne("ParcelPrep.Reports.Data.Models.SubClient", "FkSubClient")
                        .WithMany()
                        .HasForeignKey("FkSubClientId");

                    b.HasOne("ParcelPrep.Reports.Data.Models.Rate", "FkSystemRate")
                        .WithMany()
                        .HasForeignKey("FkSystemRateId");

                    b.Navigation("FkBin");

                    b.Navigation("FkBinMap");

                    b.Navigation("FkContainer");

                    b.Navigation("FkImportPackageGroup");

                    b.Navigation("FkRate");

                    b.Navigation("FkServiceRule");

                    b.Navigation("FkSubClient");

                    b.Navigation("FkSystemRate");
            });

            // PackageEvent's links to a package and a web job event are both optional; Package
            // lists these rows as FkPackageEvents.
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

                // The one-to-one relationship Up creates: PackageUspsCustomsDetails holds
                // FkPackageId, the link is required, and OnDelete(Cascade) matches the
                // ReferentialAction.Cascade in CreateTable, so model and schema agree on deleting
                // customs details with their package.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.PackageUspsCustomsDetails", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.Package", "FkPackage")
                        .WithOne("FkPackageUspsCustomsDetails")
                        .HasForeignKey("ParcelPrep.Reports.Data.Models.PackageUspsCustomsDetails", "FkPackageId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkPackage");
                });

                // Rates require an active group and cascade from it, listed on ActiveGroup as
                // FkRates.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Rate", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.ActiveGroup", "FkActiveGroup")
                        .WithMany("FkRates")
                        .HasForeignKey("FkActiveGroupId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkActiveGroup");
                });

                // Rate estimate groups cascade from their sub-client; SubClient keeps no
                // collection of them.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.RateEstimateGroup", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.SubClient", "FkSubClient")
                        .WithMany()
                        .HasForeignKey("FkSubClientId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkSubClient");
                });

                // Events cascade from their rate estimate group, so deleting a sub-client reaches
                // them in two cascade steps.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.RateEstimateGroupEvent", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.RateEstimateGroup", "FkRateEstimateGroup")
                        .WithMany()
                        .HasForeignKey("FkRateEstimateGroupId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkRateEstimateGroup");
                });

                // Service rules cascade from their active group; packages that point at a rule
                // through FkServiceRuleId are not part of this cascade.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ServiceRule", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.ActiveGroup", "FkActiveGroup")
                        .WithMany("FkServiceRules")
                        .HasForeignKey("FkActiveGroupId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkActiveGroup");
                });

                // Shipping addresses cascade from their client, listed as FkShippingAddresses.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ShippingAddress", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.Client", "FkClient")
                        .WithMany("FkShippingAddresses")
                        .HasForeignKey("FkClientId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkClient");
                });

                // Sites cascade from their client, the first step of the chain from client through
                // site to sub-client, and from there to Efns, import groups and rate estimate
                // groups.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Site", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.Client", "FkClient")
                        .WithMany("FkSites")
                        .HasForeignKey("FkClientId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkClient");
                });

                // SubClient has two parents: an optional Client with no navigation on this side,
                // and a required Site that cascades.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.SubClient", b =>
                {
                    // Passing null as the navigation name declares the relationship without a
                    // SubClient property for it; ClientId is its key, and no delete behaviour is
                    // set.
                    b.HasOne("ParcelPrep.Reports.Data.Models.Client", null)
                        .WithMany("FkSubClients")
                        .HasForeignKey("ClientId");

                    b.HasOne("ParcelPrep.Reports.Data.Models.Site", "FkSite")
                        .WithMany("FkSubClients")
                        .HasForeignKey("FkSiteId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkSite");
                });

                // Container tracking rows cascade from their container, listed as
                // FkTrackContainers.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.TrackContainer", b =>
            {
                    b.HasOne("ParcelPrep.Reports.Data.Models.Container", "FkContainer")
                        .WithMany("FkTrackContainers")
                        .HasForeignKey("FkContainerId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkContainer");
            });

            // Package tracking rows cascade from their package, listed as FkTrackPackages.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.TrackPackage", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.Package", "FkPackage")
                        .WithMany("FkTrackPackages")
                        .HasForeignKey("FkPackageId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkPackage");
            });

            // TrackPackageEvent requires its tracking row and cascades from it; the web job event
            // link is optional.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.TrackPackageEvent", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.TrackPackage", "FkTrackPackage")
                        .WithMany("FkTrackPackageEvents")
                        .HasForeignKey("FkTrackPackageId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("ParcelPrep.Reports.Data.Models.WebJobEvent", "FkWebJobEvent")
                        .WithMany()
                        .HasForeignKey("FkWebJobEventId");

                    b.Navigation("FkTrackPackage");

                    b.Navigation("FkWebJobEvent");
            });

            // WebJobEvent requires a WebJob and cascades from it. The collection on WebJob is
            // named FkWebJobEventId, and the third pass registers it under that name.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.WebJobEvent", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.WebJob", "FkWebJob")
                        .WithMany("FkWebJobEventId")
                        .HasForeignKey("FkWebJobId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkWebJob");
                });

                // The third pass registers principal-side collections and references. Each name
                // must match the WithMany or WithOne name from the relationship pass, since that
                // is how a navigation is paired with its foreign key.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ActiveGroup", b =>
                {
                    b.Navigation("FkBinMaps");

                    b.Navigation("FkBins");

                    b.Navigation("FkRates");

                    b.Navigation("FkServiceRules");
            });

            // Client exposes collections of active groups, shipping addresses, sites and
            // sub-clients. FkSubClients pairs with the relationship on ClientId, not with
            // SubClient.FkSite.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Client", b =>
            {
                    b.Navigation("FkActiveGroups");

                    b.Navigation("FkShippingAddresses");

                    b.Navigation("FkSites");

                    b.Navigation("FkSubClients");
                });

                // Container's three collections match FkContainerEvents, FkPackages and
                // FkTrackContainers declared in the relationship pass.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Container", b =>
                {
                    b.Navigation("FkContainerEvents");

                    b.Navigation("FkPackages");

                    b.Navigation("FkTrackContainers");
                });

                // IsRequired on these principal-side navigations marks the one-to-one scan form
                // and summary as required dependents in the model; the schema itself cannot make
                // those rows exist.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Efn", b =>
            {
                    b.Navigation("FkEfnScanForm")
                        .IsRequired();

                    b.Navigation("FkEfnSummary")
                        .IsRequired();
            });

            // EfnScanForm's only collection is its volumes.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.EfnScanForm", b =>
                {
                    b.Navigation("FkEfnScanFormVolumes");
            });

            // Package has three collections plus FkPackageUspsCustomsDetails, a single reference
            // to the customs row in Up's table, which stays null for packages with no customs
            // data.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Package", b =>
            {
                    b.Navigation("FkExtraServiceCodes");

                    b.Navigation("FkPackageEvents");

                    b.Navigation("FkPackageUspsCustomsDetails");

                    b.Navigation("FkTrackPackages");
            });

            // Site exposes its active groups and its sub-clients.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Site", b =>
            {
                    b.Navigation("FkActiveGroups");

                    b.Navigation("FkSubClients");
                });

                // SubClient exposes only its active groups; its other children are reached from
                // their own side.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.SubClient", b =>
            {
                    b.Navigation("FkActiveGroups");
            });

            // TrackPackage's collection of its events, paired with FkTrackPackageId.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.TrackPackage", b =>
                {
                    b.Navigation("FkTrackPackageEvents");
                });

                // WebJob's collection of events, under the name FkWebJobEventId that matches the
                // WithMany in the relationship pass.
                modelBuilder.Entity("ParcelPrep.Reports.Data.Models.WebJob", b =>
            {
                    b.Navigation("FkWebJobEventId");
            });
#pragma warning restore 612, 618
            }
        }
    }
}
