/*
 * Adds Carrier, ServiceLevel and ServiceType columns to both Orders and OrderShipments, plus a
 * Title column to Orders, and drops those same seven columns when the migration is reverted. Up
 * and Down are the only methods that change the database, and Down removes exactly what Up adds,
 * so any values held in those columns are lost on a revert. BuildTargetModel describes the whole
 * reports model as it stands once this migration is applied: every entity's columns, keys, indexes
 * and relationships, with their delete rules. Its Order and OrderShipment entries list the added
 * columns with the same types and lengths that Up uses.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using ParcelPrep.Reports.Data;

#nullable disable

namespace ParcelPrep.Reports.Data.Migrations
{
    /// <summary>
    /// The DbContext attribute ties this migration to ReportsDbContext, so the tooling and
    /// Migrate() apply it only for that context. The Migration attribute's id is the row written to
    /// the migrations history table when Up succeeds and removed when Down runs. Migrations are
    /// applied in the order their ids sort.
    /// </summary>
    [DbContext(typeof(ReportsDbContext))]
    [Migration("20240614182953_ServiceLevelForOrdersAndShipments")]
    public class ServiceLevelForOrdersAndShipments : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Every column in this migration is added as nullable with no default. Existing
            // OrderShipments rows therefore get NULL and need no backfill, and the ALTER succeeds
            // on a populated table. unicode: false with varchar(50) keeps the text non-Unicode,
            // and the database refuses a value longer than 50 characters when it is written.
            migrationBuilder.AddColumn<string>(
                name: "Carrier",
                table: "OrderShipments",
                type: "varchar(50)",
                unicode: false,
                maxLength: 50,
                nullable: true);

            // ServiceLevel has the same shape as Carrier. The three OrderShipments columns are
            // independent, so a row may fill any one of them and leave the others NULL.
            migrationBuilder.AddColumn<string>(
                name: "ServiceLevel",
                table: "OrderShipments",
                type: "varchar(50)",
                unicode: false,
                maxLength: 50,
                nullable: true);

            // ServiceType completes the OrderShipments trio. Orders receives the same three
            // columns below with identical types and lengths, so a value moved between an order
            // and a shipment fits either column.
            migrationBuilder.AddColumn<string>(
                name: "ServiceType",
                table: "OrderShipments",
                type: "varchar(50)",
                unicode: false,
                maxLength: 50,
                nullable: true);

            // The same three columns now go on Orders. On SQL Server, a migration runs inside one
            // transaction by default, so if any of these seven statements fails, the columns
            // already added in this run are rolled back as well.
            migrationBuilder.AddColumn<string>(
                name: "Carrier",
                table: "Orders",
                type: "varchar(50)",
                unicode: false,
                maxLength: 50,
                nullable: true);

            // Nullable like the others, so existing orders stay valid without a value.
            migrationBuilder.AddColumn<string>(
                name: "ServiceLevel",
                table: "Orders",
                type: "varchar(50)",
                unicode: false,
                maxLength: 50,
                nullable: true);

            // With Carrier and ServiceLevel, this mirrors the columns just added to
            // OrderShipments.
            migrationBuilder.AddColumn<string>(
                name: "ServiceType",
                table: "Orders",
                type: "varchar(50)",
                unicode: false,
                maxLength: 50,
                nullable: true);

            // Title is the only column here wider than 50: varchar(120) holds up to 120
            // non-Unicode characters. A 121-character title is refused by the database, not cut
            // short.
            migrationBuilder.AddColumn<string>(
                name: "Title",
                table: "Orders",
                type: "varchar(120)",
                unicode: false,
                maxLength: 120,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down reverses Up one column at a time. No index or key in the model covers any of
            // these columns, so the drop order does not matter. Each drop discards the column's
            // data for good.
            migrationBuilder.DropColumn(
                name: "Carrier",
                table: "OrderShipments");

            // Dropping ServiceLevel from OrderShipments loses any service level recorded since Up
            // ran.
            migrationBuilder.DropColumn(
                name: "ServiceLevel",
                table: "OrderShipments");

            // After this drop, OrderShipments has its prior set of columns again.
            migrationBuilder.DropColumn(
                name: "ServiceType",
                table: "OrderShipments");

            // The four Orders drops mirror the four Orders adds.
            migrationBuilder.DropColumn(
                name: "Carrier",
                table: "Orders");

            migrationBuilder.DropColumn(
                name: "ServiceLevel",
                table: "Orders");

            migrationBuilder.DropColumn(
                name: "ServiceType",
                table: "Orders");

            // Title goes last. With it, Orders is back to its earlier shape. The migrator, not
            // this method, removes this migration's history row.
            migrationBuilder.DropColumn(
                name: "Title",
                table: "Orders");
        }

        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder
                .HasAnnotation("ProductVersion", "7.0.5")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            // Sets a model-wide default: integer keys that are generated on add use SQL Server
            // IDENTITY columns, so the database, not the application, assigns them.
            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

            // An ActiveGroup may be linked to a Client, a Site and a SubClient at once, each link
            // optional. It is the parent of the Bins, BinMaps, Rates and ServiceRules declared
            // further down, which are deleted with it. On non-text properties here and throughout,
            // the explicit column type decides storage, so the IsUnicode(false) call has no effect
            // on them.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ActiveGroup", b =>
                {
                    // ValueGeneratedOnAdd makes EF leave Id out of the INSERT and read back the
                    // value the database produced. With UseIdentityColumn below, the values come
                    // from an IDENTITY seed of 1 and an increment of 1 by default. The first three
                    // groups get 1, 2 and 3; deleted rows or rolled-back inserts leave gaps that
                    // are never reused.
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // Repeats the identity setting on this key in particular. The same pair of
                    // calls opens every entity with an int Id below.
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // Optional text capped at 50 characters. Like most string columns here, it is
                    // stored as varchar.
                    b.Property<string>("AddedBy")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // Required, so NULL is refused, and capped at 36 characters. That is exactly
                    // the length of a hyphenated GUID string (32 hex digits plus 4 hyphens), so
                    // such a value fits with no room to spare.
                    b.Property<string>("CosmosId")
                        .IsRequired()
                        .HasMaxLength(36)
                        .HasColumnType("varchar(36)")
                        .IsUnicode(false);

                    // datetime2 stores no offset, and EF reads it back as
                    // DateTimeKind.Unspecified. Whether the value is really UTC depends entirely
                    // on what the writer stored.
                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    // Up to 120 characters. It is optional, unlike Type below.
                    b.Property<string>("Description")
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)")
                        .IsUnicode(false);

                    // With no HasMaxLength, this is varchar(max): text up to 2 GB, with no length
                    // check. SQL Server cannot use a max-length column as an index key.
                    b.Property<string>("FileName")
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

                    // FkClientId, FkSiteId and FkSubClientId are all nullable ints. A group can
                    // have none, some or all of them set; the relationships near the end of the
                    // model tie each one to its table.
                    b.Property<int?>("FkClientId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int?>("FkSiteId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int?>("FkSubClientId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // A non-nullable bit, so every row carries true or false. An entity saved
                    // without setting it from C# stores false.
                    b.Property<bool>("IsPublished")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    // Non-nullable even when IsPublished is false, so an unpublished group still
                    // stores some date. If it is left unset in C#, DateTime.MinValue is written,
                    // which datetime2 can hold.
                    b.Property<DateTime>("PublishDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<DateTime>("StartDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    // Required, up to 50 characters. The schema gives no list of allowed values.
                    b.Property<string>("Type")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // Id is the primary key. SQL Server makes it the clustered index unless
                    // another clustered index is chosen.
                    b.HasKey("Id");

                    // One non-unique index per foreign key column. Lookups by client, site or
                    // subclient avoid a full scan, and so do the checks SQL Server runs when a
                    // parent row is deleted. Many groups may share each value.
                    b.HasIndex("FkClientId");

                    b.HasIndex("FkSiteId");

                    b.HasIndex("FkSubClientId");

                    // Maps the entity to the ActiveGroups table. Relationships for it are declared
                    // later, in the second ActiveGroup block.
                    b.ToTable("ActiveGroups");
                });

            // AutoTransactionSetting has no relationships in this model. It is tied to an account
            // only through the AccountId text, and the unique index below allows at most one
            // setting row per account.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.AutoTransactionSetting", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // Required, so the unique index over it never has to deal with NULL. Writing a
                    // second row with an AccountId already present fails with a duplicate key
                    // error.
                    b.Property<string>("AccountId")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // decimal(18,2) keeps 18 digits in all, 2 after the point, so the largest
                    // value is 9999999999999999.99. A C# value with more than two decimal places,
                    // such as 12.345, loses the extra digits on the way in.
                    b.Property<decimal>("Amount")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    // Required like AccountId, and also capped at 50 characters, but not indexed
                    // or unique.
                    b.Property<string>("BillingInfoId")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("CreditCardPaymentOption")
                        .HasColumnType("nvarchar(30)")
                        .IsUnicode(false);

                    // Non-nullable bit; a row saved without setting it from C# stores false.
                    b.Property<bool>("Enabled")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    // Nullable, unlike the other timestamps in this entity, so a setting can exist
                    // before any value is recorded here.
                    b.Property<DateTime?>("LastAutomatedTransactionDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    // Same decimal(18,2) shape as Amount, so both hold at most two decimal places.
                    b.Property<decimal>("Threshold")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    // Unique index: two settings rows can never share an AccountId, whatever their
                    // other values.
                    b.HasIndex("AccountId")
                        .IsUnique();

                    b.ToTable("AutoTransactionSettings");
                });

            // A Bin belongs to exactly one ActiveGroup (required key, cascade delete). Containers
            // and Packages may point at it through optional keys, with no collection on Bin to
            // list them. Apart from the group key, its columns are short codes and descriptive
            // text.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Bin", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // Optional and only 24 characters wide, unlike the 50-character AccountId of
                    // AutoTransactionSetting. The same name does not mean the same column type.
                    b.Property<string>("AccountId")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    // BinCode is the one required text column of Bin. It has no unique index, so
                    // two bins, even in the same group, may share a code.
                    b.Property<string>("BinCode")
                        .IsRequired()
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    // Carrier, ContainerType, DestinationType and the site and label columns that
                    // follow are all optional text of fixed maximum lengths.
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

                    // DropShipSiteAddress and DropShipSiteCsz allow 120 characters each; the
                    // drop-ship description and title allow 100.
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

                    // A non-nullable int, so every Bin must name a group. The relationship
                    // declared later makes this link required with cascade delete.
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

                    // Five characters fits a five-digit ZIP only. A ZIP+4 such as 12345-6789 has
                    // 10 characters and would be refused here, unlike the varchar(10) ZIP columns
                    // elsewhere in the model.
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

                    // ScacPrimary and ServiceType are optional. ServiceType is plain text here,
                    // with no key to the ServiceTypes table.
                    b.Property<string>("ScacPrimary")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<string>("ServiceType")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    // The only index besides the key. It serves loading a group's bins and the
                    // cascade delete from ActiveGroup.
                    b.HasIndex("FkActiveGroupId");

                    b.ToTable("Bins");
                });

            // BinMap rows carry a ZipCode and a BinCode inside one ActiveGroup. BinCode is plain
            // text with no foreign key to Bin, so the database does not check that a Bin with that
            // code exists.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.BinMap", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // Optional here, while Bin.BinCode is required. Both are 24 characters wide.
                    b.Property<string>("BinCode")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    // Required group key. The BinMaps relationship later cascades deletes from the
                    // group.
                    b.Property<int>("FkActiveGroupId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // Ten characters holds either 12345 or 12345-6789.
                    b.Property<string>("ZipCode")
                        .HasMaxLength(10)
                        .HasColumnType("varchar(10)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    // A non-unique index, so one group can hold any number of maps, including
                    // repeated ZIP codes.
                    b.HasIndex("FkActiveGroupId");

                    b.ToTable("BinMaps");
                });

            // CarrierEventCode is a lookup with no foreign keys of its own. A TrackPackage may
            // point at one through an optional key with no collection on this side.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.CarrierEventCode", b =>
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

                    // Code is at most 24 characters and optional. There is no unique index on
                    // Carrier plus Code, so the same pair can be stored twice.
                    b.Property<string>("Code")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    // Description allows 200 characters, wider than most description columns in
                    // this model.
                    b.Property<string>("Description")
                        .HasMaxLength(200)
                        .HasColumnType("varchar(200)")
                        .IsUnicode(false);

                    // IsStopTheClock and IsUndeliverable are independent non-nullable bits.
                    // Nothing in the schema stops both from being true on one row.
                    b.Property<bool>("IsStopTheClock")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    b.Property<bool>("IsUndeliverable")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    // Only Id is indexed. Lookups by Carrier or Code scan the table.
                    b.HasKey("Id");

                    b.ToTable("CarrierEventCodes");
                });

            // Client sits at the top of the ownership chain. Deleting a client cascades to its
            // Sites and ShippingAddresses, and through Sites to SubClients and from there to their
            // own cascading dependents. Its ActiveGroups and the SubClients linked by ClientId are
            // optional links and are not cascaded.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Client", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // Required and capped at 36, the same shape as the CosmosId columns of
                    // ActiveGroup, Site and SubClient.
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

                    // Non-nullable bit. Publishing state is recorded here together with
                    // PublishedBy and PublishedDateUtc below.
                    b.Property<bool>("IsPublished")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    // Required, up to 50 characters. It has no unique index, so two clients may
                    // share a name.
                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // Required even when IsPublished is false, so callers must supply a value
                    // before a client is ever published.
                    b.Property<string>("PublishedBy")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    // Non-nullable, so an unpublished client still stores a date,
                    // DateTime.MinValue if left unset in C#.
                    b.Property<DateTime>("PublishedDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<DateTime>("StartDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    // The only key. Client has no indexes of its own because it holds no foreign
                    // keys.
                    b.HasKey("Id");

                    b.ToTable("Clients");
                });

            // A Container row holds the label content itself (Base64Label, Zpl and
            // ErrorLabelMessage, all required varchar(max)) alongside weights, money and tracking
            // numbers. It may point at a Bin, a Rate and a Site. Packages, ContainerEvents and
            // TrackContainers point back at it, and only TrackContainers are deleted with it.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Container", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // Required varchar(max): NULL is refused, so a container must always store
                    // some label string. Its length is limited only by the 2 GB ceiling.
                    b.Property<string>("Base64Label")
                        .IsRequired()
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

                    // BillingWeight, Charge and Cost share the decimal(18,2) rule: at most two
                    // decimal places and 16 digits before the point.
                    b.Property<decimal>("BillingWeight")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<string>("Carrier")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // Charge and Cost are both non-nullable. A row inserted without setting them
                    // stores 0, the C# default.
                    b.Property<decimal>("Charge")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    // ClientName and SiteName are text columns beside the optional FkSiteId key.
                    // The database does not check them against the Clients or Sites rows.
                    b.Property<string>("ClientName")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // Required 36-character identifier, the same shape as CosmosId elsewhere in
                    // the model.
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

                    // A container carries three timestamps: CreateDateUtc, CreateDateUtcCosmos and
                    // LocalCreateDateCosmos. All three are datetime2 with no offset, so only their
                    // names say which zone each one holds.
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

                    // Required like the label columns, so even a container without an error stores
                    // some string here.
                    b.Property<string>("ErrorLabelMessage")
                        .IsRequired()
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

                    // FkBinId, FkRateId and FkSiteId are nullable and each backs an optional
                    // relationship. WithMany() is empty for all three, so Bin, Rate and Site have
                    // no collection of containers.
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

                    // Non-nullable bit, false for a row saved without setting it.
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

                    // Required and only 24 characters wide.
                    b.Property<string>("MailerId")
                        .IsRequired()
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    // A nullable int here, while Package has a column of the same name typed
                    // varchar(2). Moving values between the two needs a conversion.
                    b.Property<int?>("ProcessingCategory")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // Non-nullable int, so it is 0 when unset. It is not unique and has no index.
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

                    // Required varchar(50) here, whereas Package keeps a column of the same name
                    // as optional varchar(max).
                    b.Property<string>("UspsContainerId")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // Ounces and pounds are stored as separate columns, with no check tying one to
                    // the other. 32.00 oz and 2.00 lb describe the same weight, but either one can
                    // be written on its own.
                    b.Property<decimal>("WeightInOunces")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal>("WeightInPounds")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    // Non-nullable int, so 0 when unset.
                    b.Property<int>("Zone")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // Required varchar(max), like Base64Label above.
                    b.Property<string>("Zpl")
                        .IsRequired()
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

                    // Id is the key. The three indexes below cover the optional foreign keys.
                    b.HasKey("Id");

                    // Each index is non-unique, so many containers may share one bin, rate or
                    // site.
                    b.HasIndex("FkBinId");

                    b.HasIndex("FkRateId");

                    b.HasIndex("FkSiteId");

                    // Containers is the principal table for ContainerEvents, TrackContainers and,
                    // optionally, Packages.
                    b.ToTable("Containers");
                });

            // ContainerEvent rows record a source, status and type for a container. The links to
            // the container and to a WebJobEvent are both optional, so a row can exist with only
            // the ContainerIdCosmos text set.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ContainerEvent", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // Optional here, while Container.ContainerIdCosmos is required.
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

                    // Nullable, matching the optional relationship that lists these rows in
                    // Container.FkContainerEvents.
                    b.Property<int?>("FkContainerId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int?>("FkWebJobEventId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // Source, Status and Type are required and each capped at 50 characters. The
                    // schema gives no allowed values.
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

                    // Indexes on both foreign keys below; neither is unique.
                    b.HasKey("Id");

                    b.HasIndex("FkContainerId");

                    b.HasIndex("FkWebJobEventId");

                    b.ToTable("ContainerEvents");
                });

            // CountOutput maps a single nullable Count column to the CountOutputs table. No key is
            // configured, so EF has no identity by which to track or update individual rows.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.CountOutput", b =>
                {
                    b.Property<int?>("Count")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.ToTable("CountOutputs");
                });

            // An Efn belongs to one SubClient (required, cascade) and is the principal of two
            // one-to-one dependents, EfnScanForm and EfnSummary. Each dependent is held unique on
            // FkEfnId and deleted with its Efn.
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

                    // Required and at most 22 characters. It has no unique index, so two rows can
                    // carry the same number.
                    b.Property<string>("ElectronicFileNumber")
                        .IsRequired()
                        .HasMaxLength(22)
                        .HasColumnType("varchar(22)")
                        .IsUnicode(false);

                    // Non-nullable, so every Efn names a subclient. Deleting the subclient deletes
                    // its Efns.
                    b.Property<int>("FkSubClientId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkSubClientId");

                    b.ToTable("Efns");
                });

            // At most one scan form per Efn, enforced by the unique index on FkEfnId. Each scan
            // form owns any number of EfnScanFormVolume rows.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.EfnScanForm", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // Address allows 250 characters, City 100 and Name 50, all optional.
                    b.Property<string>("Address")
                        .HasMaxLength(250)
                        .HasColumnType("varchar(250)")
                        .IsUnicode(false);

                    b.Property<string>("City")
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<int>("FkEfnId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // Ten characters holds a ZIP or a ZIP+4 with its hyphen.
                    b.Property<string>("FullZip")
                        .HasMaxLength(10)
                        .HasColumnType("varchar(10)")
                        .IsUnicode(false);

                    b.Property<string>("Name")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // Held as required text here but as datetime2 in EfnSummary. The database does
                    // not check the format, and ordering on it is textual, so "9" sorts after
                    // "10".
                    b.Property<string>("ShipmentDate")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // Two characters, wide enough for a two-letter state code only.
                    b.Property<string>("State")
                        .HasMaxLength(2)
                        .HasColumnType("varchar(2)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    // The unique index makes the one-to-one with Efn hold in the database:
                    // inserting a second scan form for the same Efn fails with a duplicate key
                    // error.
                    b.HasIndex("FkEfnId")
                        .IsUnique();

                    b.ToTable("EfnScanForms");
                });

            // Volume counts per service type under one scan form, deleted with it. There is no
            // uniqueness on FkEfnScanFormId plus ServiceType, so a form can hold two rows for the
            // same service type.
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

                    // A non-nullable int, so 0 when unset. The largest count it can hold is
                    // 2,147,483,647.
                    b.Property<int>("Volume")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkEfnScanFormId");

                    b.ToTable("EfnScanFormVolumes");
                });

            // One summary per Efn, enforced by a unique index and deleted with the Efn. It holds
            // totals and an entry ZIP for that file number.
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

                    // Required, up to 10 characters, the same width as the other full-ZIP columns.
                    b.Property<string>("EntryZip")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("varchar(10)")
                        .IsUnicode(false);

                    b.Property<int>("FkEfnId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // A real datetime2 here, unlike the text ShipmentDate of EfnScanForm.
                    b.Property<DateTime>("ShipmentDate")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    // TotalCharge and TotalCost use decimal(18,2) column types. TotalPackages
                    // below is an int, so it can count up to 2,147,483,647.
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

                    // Unique, which makes this the one-to-one side of Efn.FkEfnSummary.
                    b.HasIndex("FkEfnId")
                        .IsUnique();

                    b.ToTable("EfnSummaries");
                });

            // ExtraServiceCode rows attach a code and a fee to a Package through an optional key.
            // Deleting a package does not cascade here; the default for optional links applies.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ExtraServiceCode", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // Required, at most three characters.
                    b.Property<string>("Code")
                        .IsRequired()
                        .HasMaxLength(3)
                        .HasColumnType("varchar(3)")
                        .IsUnicode(false);

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    // Non-nullable decimal(18,2), so 0 when unset.
                    b.Property<decimal>("Fee")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<int?>("FkPackageId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    // Lets a package's codes be found without a scan. It is not unique, so a
                    // package can carry any number of codes.
                    b.HasIndex("FkPackageId");

                    b.ToTable("ExtraServiceCodes");
                });

            // Log rows for one ImportPackageGroup, required with cascade, so deleting a group
            // deletes its events. ImportPackageGroup has no collection listing them.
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

                    b.Property<int>("FkImportPackageGroupId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // Message is required and capped at 200 characters; Status below at 100. The
                    // database refuses longer text.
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

            // Each file row needs both an ImportPackageGroup and a WebJobEvent. Both links
            // cascade, so deleting either parent removes the file row.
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

                    // Required, at most 100 characters, and not unique, so the same file name can
                    // appear twice in one group.
                    b.Property<string>("FileName")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    b.Property<int>("FkImportPackageGroupId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // Non-nullable, unlike the optional FkWebJobEventId on ImportPackageGroup
                    // itself.
                    b.Property<int>("FkWebJobEventId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkImportPackageGroupId");

                    b.HasIndex("FkWebJobEventId");

                    b.ToTable("ImportPackageFiles");
                });

            // An ImportPackageGroup records a batch setting: carrier, service level and type,
            // container type, output label settings, package dimensions and weight, a package
            // count and a status. It must belong to a SubClient (cascade) and may refer to a
            // WebJobEvent. Packages, ImportPackageEvents and ImportPackageFiles point at it.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ImportPackageGroup", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // Carrier, ServiceLevel, ServiceType, PackageContainerType, Type,
                    // OutputFileName and OutputLabelType are all required here. A group cannot be
                    // saved with any of them NULL.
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

                    // Optional and indexed below. Deleting that event does not cascade to the
                    // group.
                    b.Property<int?>("FkWebJobEventId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // Height, Length, Weight and Width are non-nullable decimal(18,2), so each
                    // holds a number and is 0 when unset.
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

                    // A non-nullable int here, unlike the nullable int on Container and the
                    // varchar(2) on Package.
                    b.Property<int>("ProcessingCategory")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("ServiceLevel")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("ServiceType")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<bool>("SignatureRequired")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    // Only 20 characters wide, narrower than the other status columns in this
                    // model.
                    b.Property<string>("Status")
                        .IsRequired()
                        .HasMaxLength(20)
                        .HasColumnType("varchar(20)")
                        .IsUnicode(false);

                    // A non-nullable int count, with no link to the actual number of Package rows
                    // pointing at the group.
                    b.Property<int>("TotalImportPackages")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("Type")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // The one nullable measure in this entity, so a group can leave it NULL while
                    // the dimensions hold numbers.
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

                    // Indexes on both foreign keys, non-unique, so a subclient can own many
                    // groups.
                    b.HasIndex("FkSubClientId");

                    b.HasIndex("FkWebJobEventId");

                    b.ToTable("ImportPackageGroups");
                });

            // IntegrationConnection rows hold connection settings for one SubClient (required,
            // cascade) and are listed in SubClient.FkIntegrationConnections. Only Type and the
            // subclient key are required; the account and credential columns are optional.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.IntegrationConnection", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<string>("AccountNumber")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<int>("FkSubClientId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("OAuthClientId")
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    b.Property<string>("OAuthSecret")
                        .HasMaxLength(300)
                        .HasColumnType("varchar(300)")
                        .IsUnicode(false);

                    b.Property<string>("QuantumViewSubscription")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // Required and at most 10 characters.
                    b.Property<string>("Type")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("varchar(10)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkSubClientId");

                    // The table name is singular, unlike most tables here, so raw SQL must use
                    // IntegrationConnection exactly.
                    b.ToTable("IntegrationConnection");
                });

            // LineItem optionally references a RecurlySubscriptionAddOn and a SubClient, neither
            // of which lists line items back. It holds a ProcessedDateUtc, package and exception
            // counts, and a collected total.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.LineItem", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // Optional carrier text, 50 characters, not tied to any carrier lookup table.
                    b.Property<string>("Carrier")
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

                    b.Property<int?>("FkRecurlySubscriptionAddOnId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int?>("FkSubClientId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // Non-nullable even though the timestamp above it is separate, so every line
                    // item stores a processed date, DateTime.MinValue if unset.
                    b.Property<DateTime>("ProcessedDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    // decimal(18,2) column type, same as the other money columns.
                    b.Property<decimal>("TotalCollected")
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    // TotalExceptions and TotalPackages are non-nullable ints, 0 when unset.
                    b.Property<int>("TotalExceptions")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int>("TotalPackages")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("Type")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    // Both foreign keys are indexed; neither index is unique.
                    b.HasIndex("FkRecurlySubscriptionAddOnId");

                    b.HasIndex("FkSubClientId");

                    b.ToTable("LineItems");
                });

            // Order has no foreign keys of its own; client, site and subclient appear only as name
            // text. It is the principal of OrderShipment through its FkOrderShipments collection.
            // Carrier, ServiceLevel, ServiceType and Title here are the columns the Up method
            // adds.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Order", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // Added by Up: nullable varchar(50).
                    b.Property<string>("Carrier")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("ClientName")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    // Order numbers its four reference columns 1 to 4. OrderShipment and Package
                    // name the first one without a digit, so the first slot has a different column
                    // name in each table.
                    b.Property<string>("CustomerReferenceNumber1")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("CustomerReferenceNumber2")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("CustomerReferenceNumber3")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("CustomerReferenceNumber4")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // The sender address parts allow 120 characters each, except phone (24), state
                    // (2) and ZIP (5).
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

                    // Order keeps only a five-character ZIP for the sender. OrderShipment and
                    // Package add a four-character Zip4 column, so a ZIP+4 is stored there in two
                    // parts, for example 12345 and 6789.
                    b.Property<string>("FromZip5")
                        .HasMaxLength(5)
                        .HasColumnType("varchar(5)")
                        .IsUnicode(false);

                    // A nullable int with no relationship configured, so the database does not
                    // check it against any table.
                    b.Property<int?>("IntegrationRecordId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // Up to 120 characters, with no unique index, so two orders may share a
                    // number.
                    b.Property<string>("OrderNumber")
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)")
                        .IsUnicode(false);

                    b.Property<string>("OrderStatus")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // Required and unbounded (varchar(max)), so it cannot serve as an index key.
                    b.Property<string>("OrderType")
                        .IsRequired()
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

                    // Added by Up, nullable. It sits beside ServiceType below with the same
                    // 50-character width.
                    b.Property<string>("ServiceLevel")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // Added by Up, nullable, varchar(50).
                    b.Property<string>("ServiceType")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("SiteName")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("SubClientName")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // Added by Up as varchar(120), matching the Title column in the Up method.
                    b.Property<string>("Title")
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)")
                        .IsUnicode(false);

                    // Id is the only key and Order has no other index. The shipments side carries
                    // the index on OrderId.
                    b.HasKey("Id");

                    b.ToTable("Orders");
                });

            // A shipment optionally belongs to an Order through OrderId, with no reference back to
            // the order on this side. It is the principal for Packages through
            // FkOrderShipmentPackages. Apart from the three columns Up adds, it holds sender and
            // recipient address parts, names, references and a ship date.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.OrderShipment", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // Added by Up: nullable varchar(50), the same as on Orders.
                    b.Property<string>("Carrier")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("ClientName")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<DateTime>("CreateDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    // The first reference column has no digit here, while Order calls it
                    // CustomerReferenceNumber1.
                    b.Property<string>("CustomerReferenceNumber")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("CustomerReferenceNumber2")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("CustomerReferenceNumber3")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("CustomerReferenceNumber4")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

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

                    // FromZip4 and FromZip5 hold the two parts of the sender ZIP separately, 4 and
                    // 5 characters wide.
                    b.Property<string>("FromZip4")
                        .HasMaxLength(4)
                        .HasColumnType("varchar(4)")
                        .IsUnicode(false);

                    b.Property<string>("FromZip5")
                        .HasMaxLength(5)
                        .HasColumnType("varchar(5)")
                        .IsUnicode(false);

                    // Nullable, so a shipment can exist without an order. The index on it speeds
                    // up listing an order's shipments.
                    b.Property<int?>("OrderId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("OrderShipmentNumber")
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)")
                        .IsUnicode(false);

                    b.Property<string>("OrderShipmentStatus")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // ServiceLevel and ServiceType below are the other two columns Up adds here.
                    b.Property<string>("ServiceLevel")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("ServiceType")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // Non-nullable, so a shipment saved without a date stores DateTime.MinValue.
                    b.Property<DateTime>("ShipDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("SiteName")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("SubClientName")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // The recipient address mirrors the sender fields: 120 characters for text
                    // parts, 24 for phone, 2 for state, 4 and 5 for ZIP.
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

                    b.HasKey("Id");

                    // The only index besides the key. It backs Order.FkOrderShipments.
                    b.HasIndex("OrderId");

                    b.ToTable("OrderShipments");
                });

            // Package has ten nullable foreign keys: bin, bin map, container, import group, latest
            // tracking row, order shipment, two rates, service rule and subclient. Each has its
            // own index, beside address, dimension, money and label columns. All of its outgoing
            // links are optional. ExtraServiceCodes, PackageEvents, PackageUspsCustomsDetails and
            // TrackPackages point back at it, and only customs details and TrackPackages are
            // deleted with the package.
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

                    // Optional varchar(max) here, while Container requires its Base64Label.
                    b.Property<string>("Base64Label")
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

                    // BillingWeight, Charge and Cost follow the decimal(18,2) rule and are 0 when
                    // unset.
                    b.Property<decimal>("BillingWeight")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    // BinDestinationType and BinEntryZip are text stored on the package itself,
                    // beside the optional FkBinId key.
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

                    // Four customer reference columns, the first without a digit, as on
                    // OrderShipment.
                    b.Property<string>("CustomerReferenceNumber")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("CustomerReferenceNumber2")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("CustomerReferenceNumber3")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("CustomerReferenceNumber4")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // Capped at 180 characters here, while Container keeps its ErrorLabelMessage
                    // as varchar(max).
                    b.Property<string>("ErrorLabelMessage")
                        .HasMaxLength(180)
                        .HasColumnType("varchar(180)")
                        .IsUnicode(false);

                    // FkBinId and FkBinMapId point at separate tables. The database does not check
                    // that the bin map and the bin belong together.
                    b.Property<int?>("FkBinId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int?>("FkBinMapId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // Optional link to the container that lists this package in
                    // Container.FkPackages.
                    b.Property<int?>("FkContainerId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int?>("FkImportPackageGroupId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // Points at a TrackPackage row, while TrackPackage itself points at its
                    // Package. The two keys run in opposite directions between the same tables.
                    b.Property<int?>("FkLatestTrackPackageEventId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int?>("FkOrderShipmentId")
                        .HasMaxLength(50)
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // FkRateId and FkSystemRateId below both reference Rate, so one package can
                    // name two different Rate rows.
                    b.Property<int?>("FkRateId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int?>("FkServiceRuleId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int?>("FkSubClientId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int?>("FkSystemRateId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // Sender address parts on the package, including the separate Zip4 and Zip5
                    // columns.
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

                    // Girth, Height, Length, Width and TotalDimensions are stored independently.
                    // The schema does not derive any of them from the others.
                    b.Property<decimal>("Girth")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal>("Height")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    // Stored as text, so the database neither checks it as a number nor can sum
                    // it.
                    b.Property<string>("InsuredAmount")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // IsBinMatch, IsOrmd and IsPoBox share their names with the flags on
                    // ServiceRule. The database does not compare them.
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

                    // A non-nullable int with no relationship, unlike the Fk-prefixed columns, so
                    // its values are not checked against any table.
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

                    // Required 36-character identifier, the only required text on Package besides
                    // SubClientName.
                    b.Property<string>("PackageIdCosmos")
                        .IsRequired()
                        .HasMaxLength(36)
                        .HasColumnType("varchar(36)")
                        .IsUnicode(false);

                    b.Property<string>("PackageSource")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("PriceOptions")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // Two-character text here, while Container and ImportPackageGroup hold
                    // ProcessingCategory as an int.
                    b.Property<string>("ProcessingCategory")
                        .HasMaxLength(2)
                        .HasColumnType("varchar(2)")
                        .IsUnicode(false);

                    b.Property<string>("RateType")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // Non-nullable int, 0 when unset, not unique and not indexed.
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

                    // Ship date held as up to 50 characters of text, so the database does not
                    // check it as a date.
                    b.Property<string>("ShipDate")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<bool>("SignatureRequired")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    b.Property<string>("SiteName")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // Required here, though Order and OrderShipment let SubClientName be NULL.
                    b.Property<string>("SubClientName")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // SystemCharge and SystemCost sit beside Charge and Cost with the same
                    // decimal(18,2) shape and are 0 when unset.
                    b.Property<decimal>("SystemCharge")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal>("SystemCost")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    // Recipient address parts, the same widths as on OrderShipment.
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

                    // Optional, up to 50 characters, with no index, so searching by tracking
                    // number scans the table.
                    b.Property<string>("TrackingNumber")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // Spelled USPSCubicFt here and UspsCubicFt on ImportPackageGroup. C# code must
                    // use each entity's own spelling.
                    b.Property<decimal?>("USPSCubicFt")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    // Optional varchar(max) here, while Container requires a varchar(50) column of
                    // the same name.
                    b.Property<string>("UspsContainerId")
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

                    // Separate ounce and pound columns, as on Container, with no check linking
                    // them.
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

                    b.Property<int>("Zone")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // Optional varchar(max), whereas Container requires its Zpl.
                    b.Property<string>("Zpl")
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    // Ten single-column indexes follow, one per foreign key. None is unique, so
                    // many packages can share one container, bin or rate.
                    b.HasIndex("FkBinId");

                    b.HasIndex("FkBinMapId");

                    b.HasIndex("FkContainerId");

                    b.HasIndex("FkImportPackageGroupId");

                    // The index on the latest-tracking key also serves the NoAction check SQL
                    // Server runs when a TrackPackage row is deleted.
                    b.HasIndex("FkLatestTrackPackageEventId");

                    b.HasIndex("FkOrderShipmentId");

                    b.HasIndex("FkRateId");

                    b.HasIndex("FkServiceRuleId");

                    b.HasIndex("FkSubClientId");

                    b.HasIndex("FkSystemRateId");

                    // Packages is the principal table for extra service codes, events, customs
                    // details and tracking rows.
                    b.ToTable("Packages");
                });

            // PackageContainerType is a lookup of container types per carrier and service type,
            // with an enabled flag and a sort order. It has no foreign keys and no uniqueness
            // beyond Id, so duplicate Carrier, ServiceType and Type combinations are possible.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.PackageContainerType", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // Carrier, Description, ServiceType and Type are all required, so every lookup
                    // row fills them.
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

                    // Non-nullable bit, false when unset. Rows are switched off rather than
                    // deleted if callers use this flag.
                    b.Property<bool>("IsEnabled")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    b.Property<string>("ServiceType")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // A non-nullable int with no unique index, so two rows can share a sort
                    // position.
                    b.Property<int>("SortOrder")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("Type")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.ToTable("PackageContainerTypes");
                });

            // A PackageEvent records a source, status and type for a package. Both the package and
            // WebJobEvent links are optional, so a row may carry only PackageIdCosmos text.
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

                    // Nullable, matching the optional relationship that lists these rows in
                    // Package.FkPackageEvents.
                    b.Property<int?>("FkPackageId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int?>("FkWebJobEventId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // Optional here, while Package.PackageIdCosmos is required.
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

                    // Both foreign keys are indexed and neither index is unique.
                    b.HasIndex("FkPackageId");

                    b.HasIndex("FkWebJobEventId");

                    b.ToTable("PackageEvents");
                });

            // At most one customs detail row per package, enforced by the unique index on
            // FkPackageId, and deleted with its package.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.PackageUspsCustomsDetails", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // CountryCode allows 10 characters and Description 120, both optional.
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

                    b.Property<int>("FkPackageId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // Non-nullable decimal(18,2), 0 when unset.
                    b.Property<decimal>("MonetaryValue")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    // Unique, so a second customs row for the same package fails with a duplicate
                    // key error.
                    b.HasIndex("FkPackageId")
                        .IsUnique();

                    b.ToTable("PackageUspsCustomsDetails");
                });

            // A Rate row belongs to one ActiveGroup (required, cascade). It holds, for zones 1 to
            // 9 and three named zones, a nullable charge and a nullable cost, plus optional weight
            // and cubic-foot limits. Containers and Packages reference rates through optional
            // keys.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Rate", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // Carrier, ContainerType, RateType and ServiceType are optional text. A rate
                    // row can be saved with any of them NULL.
                    b.Property<string>("Carrier")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // ChargeZone1 to ChargeZone9 and the three named charge zones are twelve
                    // separate nullable columns rather than a child table, so adding a zone means
                    // a schema change.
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

                    // The cost columns mirror the twelve charge columns one for one, with the same
                    // nullable decimal(18,2) type.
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

                    // CubicFtNotOver and WeightNotOverOz below are nullable decimals, so a rate
                    // row may leave either limit unset.
                    b.Property<decimal?>("CubicFtNotOver")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    // Required group key. Deleting the group deletes its rates through the cascade
                    // declared later.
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

                    // Non-unique, so a group holds any number of rate rows, including exact
                    // duplicates.
                    b.HasIndex("FkActiveGroupId");

                    b.ToTable("Rates");
                });

            // A RateEstimateGroup belongs to one SubClient (required, cascade) and carries the
            // carrier, service type and container type settings plus an estimate count and total
            // cost. RateEstimateGroupEvent rows hang off it.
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

                    // decimal(18,2) like the other money columns. TotalEstimateCount below is a
                    // non-nullable int.
                    b.Property<decimal>("TotalEstimateCost")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<int>("TotalEstimateCount")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkSubClientId");

                    // Singular table name, like RateEstimateGroupEvent below.
                    b.ToTable("RateEstimateGroup");
                });

            // Log rows for one RateEstimateGroup, deleted with it. The group has no collection
            // listing them.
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

                    // Message up to 200 characters and Status up to 100, both required.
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

            // A RecurlySubscriptionAddOn belongs to a SubClient (required, cascade) and appears in
            // SubClient.FkRecurlySubscriptionAddOns. LineItems may reference it through an
            // optional key.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.RecurlySubscriptionAddOn", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // AddOnId and SubscriptionId below are both required and up to 100 characters.
                    // Together with the subclient key, they form the unique index.
                    b.Property<string>("AddOnId")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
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

                    b.Property<string>("SubscriptionId")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    b.Property<string>("Type")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    // Unique over the three columns together. One subclient can hold many
                    // subscriptions and add-ons, but each SubscriptionId and AddOnId pair only
                    // once: (5, S1, A1) twice is refused, while (5, S1, A2) is accepted. Because
                    // FkSubClientId leads, the index also serves lookups by subclient alone.
                    b.HasIndex("FkSubClientId", "SubscriptionId", "AddOnId")
                        .IsUnique();

                    b.ToTable("RecurlySubscriptionAddOns");
                });

            // A Sequence row carries a Name, a Type and an int Number, with no relationships.
            // There is no unique index on Name or Type, so the database allows two rows with the
            // same name.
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

                    // A non-nullable int, 0 when unset, with a ceiling of 2,147,483,647.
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

            // A ServiceRule belongs to one ActiveGroup (cascade). It holds minimum and maximum
            // weight, each dimension, total dimensions and zone, three flags also found on
            // Package, and two required extra service code strings. The schema does not require
            // each Min to be at most its Max, so a rule with MinWeight 5 and MaxWeight 2 can be
            // stored.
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

                    // ExtraServiceCodeOne and ExtraServiceCodeTwo are required text of up to 50
                    // characters and have no foreign key to ExtraServiceCodes.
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

                    // All ten Min and Max measures are non-nullable decimal(18,2), so each rule
                    // stores a number for every bound, 0 when unset.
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

                    // ZoneMax and ZoneMin are non-nullable ints. Package.Zone and Container.Zone
                    // are ints as well.
                    b.Property<int>("ZoneMax")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int>("ZoneMin")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    // Non-unique, so a group may hold several rules for the same carrier and
                    // service type.
                    b.HasIndex("FkActiveGroupId");

                    b.ToTable("ServiceRules");
                });

            // ServiceType is a lookup of service types per carrier, with a short Abbreviation and
            // an int RateTypesMask. No relationship points at it; Package, Rate and others hold
            // service type as text rather than as a key to this table.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ServiceType", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // Required, at most 10 characters, with no unique index.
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

                    // Non-nullable bit, false when unset.
                    b.Property<bool>("IsEnabled")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    // Stored as a plain int; the schema gives no meaning to its individual values.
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

            // A ShippingAddress belongs to one Client (required, cascade) and is listed in
            // Client.FkShippingAddresses.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ShippingAddress", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // Address parts follow the same widths as the order and package address
                    // columns: 120 for text, 24 for phone, 2 for state, 4 and 5 for ZIP.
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

                    b.Property<int>("FkClientId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // IsDefault is a plain bit with no filtered unique index, so the database
                    // allows several default addresses for one client, or none.
                    b.Property<bool>("IsDefault")
                        .HasColumnType("bit")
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

                    // Required, up to 50 characters.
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

                    // Non-unique, so a client can hold any number of addresses.
                    b.HasIndex("FkClientId");

                    b.ToTable("ShippingAddresses");
                });

            // A Site belongs to one Client (required, cascade) and is the parent of SubClients,
            // which are deleted with it. ActiveGroups point at it through an optional key, and
            // Containers through an optional key with no collection here.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Site", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // AddressLineOne, AddressLineTwo and City allow 100 characters, narrower than
                    // the 120 used for the order and package address columns.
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

                    // FiveDigitZip holds 5 characters and FullZip below holds 10, enough for
                    // 12345-6789.
                    b.Property<string>("FiveDigitZip")
                        .HasMaxLength(5)
                        .HasColumnType("varchar(5)")
                        .IsUnicode(false);

                    // Required client key. Deleting the client deletes its sites and, through
                    // them, their subclients.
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

                    // SQL Server's time type holds from 00:00:00 up to just under 24 hours, so a
                    // TimeSpan of one day or more, or a negative one, cannot be stored.
                    b.Property<TimeSpan?>("ManifestExecutionTime")
                        .HasColumnType("time")
                        .IsUnicode(false);

                    // Required, up to 50 characters, not unique.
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

                    // Required, so a value is needed before the site is published, as on Client.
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

                    // Optional time zone text of up to 50 characters. Nothing in the schema checks
                    // it against any list.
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

                    // Non-unique, so a client may have many sites.
                    b.HasIndex("FkClientId");

                    b.ToTable("Sites");
                });

            // A SubClient carries two links toward clients: ClientId, optional with no reference
            // on this side, and the required FkSiteId to a Site that belongs to a Client. Nothing
            // in the schema requires ClientId to match the site's client. Deleting the site
            // cascades here, and from here to Efns, import groups, connections, estimate groups
            // and add-ons.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.SubClient", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // Nullable, backing Client.FkSubClients. Deleting a client does not cascade
                    // through this key.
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

                    // A non-nullable int, so every subclient names a site.
                    b.Property<int>("FkSiteId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // GetRecentTrackingEvents, IsPublished, IsSystemRateEnabled and
                    // IsUsingCommercialRates are non-nullable bits, false when unset.
                    b.Property<bool>("GetRecentTrackingEvents")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    b.Property<bool>("IsPublished")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    b.Property<bool>("IsSystemRateEnabled")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    b.Property<bool>("IsUsingCommercialRates")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // ProcessingFlatFee and ProcessingPercentage are nullable decimal(18,2). 12.5
                    // and 12.50 are the same stored value, and a third decimal digit, as in
                    // 12.345, cannot be kept.
                    b.Property<decimal?>("ProcessingFlatFee")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal?>("ProcessingPercentage")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    // Required, as on Client and Site.
                    b.Property<string>("PublishedBy")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .IsUnicode(false);

                    b.Property<DateTime>("PublishedDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    // The Recurly-named columns are optional text. The add-on and subscription ids
                    // here are not keys to RecurlySubscriptionAddOns.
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

                    // Nullable decimal(18,2), so a subclient can leave it unset.
                    b.Property<decimal?>("RecurlyUnitAmount")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<DateTime>("StartDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    // The markup columns on SubClient are nullable, unlike MarkupFlatFee and
                    // MarkupPercentage on the SubClientMarkup entity.
                    b.Property<decimal?>("SubClientMarkupFlatFee")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal?>("SubClientMarkupPercentage")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    // Three characters, the width of a three-digit ZIP prefix.
                    b.Property<string>("ThreeDigitZipPrefix")
                        .HasMaxLength(3)
                        .HasColumnType("varchar(3)")
                        .IsUnicode(false);

                    b.Property<string>("TimeZone")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    // Two non-nullable bits, false when unset.
                    b.Property<bool>("UseMasterFedExAccount")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    b.Property<bool>("UseMasterUpsAccount")
                        .HasColumnType("bit")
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

                    // Ten characters here, while Site.UspsPermitNoZip allows 24.
                    b.Property<string>("UspsPermitNumberZip")
                        .HasMaxLength(10)
                        .HasColumnType("varchar(10)")
                        .IsUnicode(false);

                    b.Property<string>("UspsPostageType")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    // Both client and site keys are indexed, so either parent can list its
                    // subclients without a scan.
                    b.HasIndex("ClientId");

                    b.HasIndex("FkSiteId");

                    b.ToTable("SubClients");
                });

            // SubClientMarkup holds a markup per carrier for one SubClient. The relationship uses
            // NoAction, so deleting a SubClient that still has markup rows fails, whether EF or
            // the database detects it. Those rows must be removed first. SubClient has no
            // collection listing them.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.SubClientMarkup", b =>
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

                    b.Property<int>("FkSubClientId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // MarkupFlatFee and MarkupPercentage are non-nullable decimal(18,2), 0 when
                    // unset.
                    b.Property<decimal>("MarkupFlatFee")
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal>("MarkupPercentage")
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    // Non-unique, so a subclient can hold two markups for the same carrier.
                    b.HasIndex("FkSubClientId");

                    b.ToTable("SubClientMarkups");
                });

            // A TrackContainer row belongs to one Container (required, cascade) and is listed in
            // Container.FkTrackContainers. Its event columns are unbounded varchar(max), and
            // EventDate is nullable.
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

                    // EventCode, EventDescription, EventLocation and EventZip have no length
                    // limit, so they cannot be index keys.
                    b.Property<string>("EventCode")
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

                    // Nullable, so a tracking row may be stored without an event time.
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

                    // Non-unique, so a container can have any number of tracking rows.
                    b.HasIndex("FkContainerId");

                    b.ToTable("TrackContainers");
                });

            // A TrackPackage row belongs to one Package (required, cascade) and may name a
            // CarrierEventCode. TrackPackageEvent rows hang off it and are deleted with it.
            // Package.FkLatestTrackPackageEventId also points at this table, with no cascade.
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

                    // Optional, so a tracking row can exist without a matching carrier event code.
                    b.Property<int?>("FkCarrierEventCodeId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // Non-nullable, so every tracking row names a package.
                    b.Property<int>("FkPackageId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    // Indexes on both keys, neither unique.
                    b.HasIndex("FkCarrierEventCodeId");

                    b.HasIndex("FkPackageId");

                    b.ToTable("TrackPackages");
                });

            // A TrackPackageEvent belongs to one TrackPackage (required, cascade) and may refer to
            // a WebJobEvent. Description, Source, Status and Type are all required.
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

                    // Required tracking key. Deleting the tracking row deletes these events.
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

                    // Both foreign keys are indexed; neither index is unique.
                    b.HasIndex("FkTrackPackageId");

                    b.HasIndex("FkWebJobEventId");

                    b.ToTable("TrackPackageEvents");
                });

            // A WebJob row describes a job by group, type, description and file path, with an
            // enabled flag. It is the parent of WebJobEvent rows, which are deleted with it.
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

                    // JobGroupName and JobType are required, while JobGroupId is optional.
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

                    // Required and unbounded, unlike the 50-character time zone columns on Site
                    // and SubClient.
                    b.Property<string>("TimeZone")
                        .IsRequired()
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.ToTable("WebJobs");
                });

            // A WebJobEvent belongs to one WebJob (required, cascade). ContainerEvents,
            // PackageEvents, TrackPackageEvents, ImportPackageGroups and ImportPackageFiles may
            // point at it, and only the import files are deleted with it.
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

                    // Message allows 500 characters, the widest bounded text column in this model.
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

                    // A non-nullable int, 0 when unset.
                    b.Property<int>("TotalRecords")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    // A nullable int with no relationship configured, so the database does not
                    // check it against WebJobEvents or any other table.
                    b.Property<int?>("WebJobEventStartId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    // Non-unique index on the job key, used to list a job's events and by the
                    // cascade from WebJob.
                    b.HasIndex("FkWebJobId");

                    b.ToTable("WebJobEvents");
                });

            // From here on, the model declares relationships. HasOne names the principal and the
            // reference property, WithMany names the inverse collection (or none), and
            // HasForeignKey names the key column. Where no OnDelete is given and the key is
            // nullable, EF's default for optional links applies: tracked dependents get their key
            // set to NULL when the principal is deleted, and the database constraint does not
            // cascade.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ActiveGroup", b =>
                {
                    // All three ActiveGroup links use that default. Deleting a Client, Site or
                    // SubClient leaves its groups in place and nulls the key on loaded ones;
                    // groups EF has not loaded make the database refuse the delete.
                    b.HasOne("ParcelPrep.Reports.Data.Models.Client", "FkClient")
                        .WithMany("FkActiveGroups")
                        .HasForeignKey("FkClientId");

                    b.HasOne("ParcelPrep.Reports.Data.Models.Site", "FkSite")
                        .WithMany("FkActiveGroups")
                        .HasForeignKey("FkSiteId");

                    b.HasOne("ParcelPrep.Reports.Data.Models.SubClient", "FkSubClient")
                        .WithMany("FkActiveGroups")
                        .HasForeignKey("FkSubClientId");

                    // The Navigation calls register each reference property, so EF fills it on
                    // Include and during relationship fix-up.
                    b.Navigation("FkClient");

                    b.Navigation("FkSite");

                    b.Navigation("FkSubClient");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Bin", b =>
                {
                    // Required and cascading: deleting an ActiveGroup deletes its bins in the
                    // database. BinMaps, Rates and ServiceRules below follow the same rule, so one
                    // group delete can remove four kinds of rows.
                    b.HasOne("ParcelPrep.Reports.Data.Models.ActiveGroup", "FkActiveGroup")
                        .WithMany("FkBins")
                        .HasForeignKey("FkActiveGroupId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkActiveGroup");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.BinMap", b =>
                {
                    // Same cascade as Bins. The group lists these rows in FkBinMaps.
                    b.HasOne("ParcelPrep.Reports.Data.Models.ActiveGroup", "FkActiveGroup")
                        .WithMany("FkBinMaps")
                        .HasForeignKey("FkActiveGroupId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkActiveGroup");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Container", b =>
                {
                    // WithMany() without a name means Bin, Rate and Site have no collection of
                    // containers. All three links are optional and use the default delete
                    // behaviour.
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

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ContainerEvent", b =>
                {
                    // Optional, and listed in Container.FkContainerEvents. Deleting a container
                    // does not delete its events; loaded ones have their key set to NULL.
                    b.HasOne("ParcelPrep.Reports.Data.Models.Container", "FkContainer")
                        .WithMany("FkContainerEvents")
                        .HasForeignKey("FkContainerId");

                    // Optional link with no collection on WebJobEvent.
                    b.HasOne("ParcelPrep.Reports.Data.Models.WebJobEvent", "FkWebJobEvent")
                        .WithMany()
                        .HasForeignKey("FkWebJobEventId");

                    b.Navigation("FkContainer");

                    b.Navigation("FkWebJobEvent");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Efn", b =>
                {
                    // Required and cascading. SubClient has no collection of Efns, so they can be
                    // reached only by querying on FkSubClientId.
                    b.HasOne("ParcelPrep.Reports.Data.Models.SubClient", "FkSubClient")
                        .WithMany()
                        .HasForeignKey("FkSubClientId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkSubClient");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.EfnScanForm", b =>
                {
                    // WithOne, together with HasForeignKey naming EfnScanForm, makes EfnScanForm
                    // the dependent. FkEfnId lives on EfnScanForm, backed by the unique index
                    // declared earlier. Deleting an Efn deletes its scan form, which in turn
                    // deletes its volumes.
                    b.HasOne("ParcelPrep.Reports.Data.Models.Efn", "FkEfn")
                        .WithOne("FkEfnScanForm")
                        .HasForeignKey("ParcelPrep.Reports.Data.Models.EfnScanForm", "FkEfnId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkEfn");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.EfnScanFormVolume", b =>
                {
                    // Required and cascading, listed in EfnScanForm.FkEfnScanFormVolumes.
                    b.HasOne("ParcelPrep.Reports.Data.Models.EfnScanForm", "FkEfnScanForm")
                        .WithMany("FkEfnScanFormVolumes")
                        .HasForeignKey("FkEfnScanFormId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkEfnScanForm");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.EfnSummary", b =>
                {
                    // The same one-to-one pattern as the scan form, with EfnSummary holding
                    // FkEfnId and cascading from the Efn.
                    b.HasOne("ParcelPrep.Reports.Data.Models.Efn", "FkEfn")
                        .WithOne("FkEfnSummary")
                        .HasForeignKey("ParcelPrep.Reports.Data.Models.EfnSummary", "FkEfnId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkEfn");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ExtraServiceCode", b =>
                {
                    // Optional and listed in Package.FkExtraServiceCodes. Deleting a package
                    // leaves these codes, nulling their key when they are loaded.
                    b.HasOne("ParcelPrep.Reports.Data.Models.Package", "FkPackage")
                        .WithMany("FkExtraServiceCodes")
                        .HasForeignKey("FkPackageId");

                    b.Navigation("FkPackage");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ImportPackageEvents", b =>
                {
                    // Required and cascading, with no collection on ImportPackageGroup.
                    b.HasOne("ParcelPrep.Reports.Data.Models.ImportPackageGroup", "FkImportPackageGroup")
                        .WithMany()
                        .HasForeignKey("FkImportPackageGroupId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkImportPackageGroup");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ImportPackageFiles", b =>
                {
                    // Two required, cascading parents. A file row disappears when either its group
                    // or its web job event is deleted.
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

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ImportPackageGroup", b =>
                {
                    // Required and cascading from SubClient. The optional link to WebJobEvent
                    // below uses the default.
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

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.IntegrationConnection", b =>
                {
                    // Required and cascading, listed in SubClient.FkIntegrationConnections.
                    b.HasOne("ParcelPrep.Reports.Data.Models.SubClient", "FkSubClient")
                        .WithMany("FkIntegrationConnections")
                        .HasForeignKey("FkSubClientId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkSubClient");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.LineItem", b =>
                {
                    // Both LineItem links are optional, with no collections on the principals.
                    b.HasOne("ParcelPrep.Reports.Data.Models.RecurlySubscriptionAddOn", "FkRecurlySubscriptionAddOn")
                        .WithMany()
                        .HasForeignKey("FkRecurlySubscriptionAddOnId");

                    b.HasOne("ParcelPrep.Reports.Data.Models.SubClient", "FkSubClient")
                        .WithMany()
                        .HasForeignKey("FkSubClientId");

                    b.Navigation("FkRecurlySubscriptionAddOn");

                    b.Navigation("FkSubClient");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.OrderShipment", b =>
                {
                    // The null navigation means OrderShipment has no reference to its Order, only
                    // the OrderId key; Order.FkOrderShipments is the way to reach shipments. The
                    // link is optional with the default delete behaviour, so deleting an Order
                    // does not delete its shipments. No Navigation call follows because there is
                    // no reference to register.
                    b.HasOne("ParcelPrep.Reports.Data.Models.Order", null)
                        .WithMany("FkOrderShipments")
                        .HasForeignKey("OrderId");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Package", b =>
                {
                    // Package's optional links to Bin and BinMap have no collections on those
                    // entities.
                    b.HasOne("ParcelPrep.Reports.Data.Models.Bin", "FkBin")
                        .WithMany()
                        .HasForeignKey("FkBinId");

                    b.HasOne("ParcelPrep.Reports.Data.Models.BinMap", "FkBinMap")
                        .WithMany()
                        .HasForeignKey("FkBinMapId");

                    // Listed in Container.FkPackages. Deleting a container leaves its packages,
                    // nulling FkContainerId on loaded ones.
                    b.HasOne("ParcelPrep.Reports.Data.Models.Container", "FkContainer")
                        .WithMany("FkPackages")
                        .HasForeignKey("FkContainerId");

                    b.HasOne("ParcelPrep.Reports.Data.Models.ImportPackageGroup", "FkImportPackageGroup")
                        .WithMany()
                        .HasForeignKey("FkImportPackageGroupId");

                    // NoAction here keeps the cascade graph free of a loop. Deleting a Package
                    // already cascades to its TrackPackages, and SQL Server does not accept
                    // cascading keys that would run back the other way. Deleting a TrackPackage
                    // still named as some package's latest is refused until that key is cleared.
                    b.HasOne("ParcelPrep.Reports.Data.Models.TrackPackage", "FkLatestTrackPackageEvent")
                        .WithMany()
                        .HasForeignKey("FkLatestTrackPackageEventId")
                        .OnDelete(DeleteBehavior.NoAction);

                    // Optional, and listed in OrderShipment.FkOrderShipmentPackages.
                    b.HasOne("ParcelPrep.Reports.Data.Models.OrderShipment", "FkOrderShipment")
                        .WithMany("FkOrderShipmentPackages")
                        .HasForeignKey("FkOrderShipmentId");

                    // Two separate links to Rate, told apart by their reference and key names:
                    // FkRate with FkRateId here, and FkSystemRate with FkSystemRateId below. Both
                    // are optional, and Rate has no collection for either.
                    b.HasOne("ParcelPrep.Reports.Data.Models.Rate", "FkRate")
                        .WithMany()
                        .HasForeignKey("FkRateId");

                    // Optional link to a ServiceRule, with no collection on ServiceRule.
                    b.HasOne("ParcelPrep.Reports.Data.Models.ServiceRule", "FkServiceRule")
                        .WithMany()
                        .HasForeignKey("FkServiceRuleId");

                    // Optional, with no collection on SubClient, unlike the subclient links of the
                    // entities that cascade.
                    b.HasOne("ParcelPrep.Reports.Data.Models.SubClient", "FkSubClient")
                        .WithMany()
                        .HasForeignKey("FkSubClientId");

                    b.HasOne("ParcelPrep.Reports.Data.Models.Rate", "FkSystemRate")
                        .WithMany()
                        .HasForeignKey("FkSystemRateId");

                    // Registers all ten reference properties configured above.
                    b.Navigation("FkBin");

                    b.Navigation("FkBinMap");

                    b.Navigation("FkContainer");

                    b.Navigation("FkImportPackageGroup");

                    b.Navigation("FkLatestTrackPackageEvent");

                    b.Navigation("FkOrderShipment");

                    b.Navigation("FkRate");

                    b.Navigation("FkServiceRule");

                    b.Navigation("FkSubClient");

                    b.Navigation("FkSystemRate");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.PackageEvent", b =>
                {
                    // Optional, and listed in Package.FkPackageEvents. Events survive a package
                    // delete with their key set to NULL when loaded.
                    b.HasOne("ParcelPrep.Reports.Data.Models.Package", "FkPackage")
                        .WithMany("FkPackageEvents")
                        .HasForeignKey("FkPackageId");

                    b.HasOne("ParcelPrep.Reports.Data.Models.WebJobEvent", "FkWebJobEvent")
                        .WithMany()
                        .HasForeignKey("FkWebJobEventId");

                    b.Navigation("FkPackage");

                    b.Navigation("FkWebJobEvent");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.PackageUspsCustomsDetails", b =>
                {
                    // One-to-one with Package as principal. The customs row holds FkPackageId, is
                    // unique on it, and is deleted with its package.
                    b.HasOne("ParcelPrep.Reports.Data.Models.Package", "FkPackage")
                        .WithOne("FkPackageUspsCustomsDetails")
                        .HasForeignKey("ParcelPrep.Reports.Data.Models.PackageUspsCustomsDetails", "FkPackageId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkPackage");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Rate", b =>
                {
                    // Required and cascading, listed in ActiveGroup.FkRates.
                    b.HasOne("ParcelPrep.Reports.Data.Models.ActiveGroup", "FkActiveGroup")
                        .WithMany("FkRates")
                        .HasForeignKey("FkActiveGroupId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkActiveGroup");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.RateEstimateGroup", b =>
                {
                    // Required and cascading, with no collection on SubClient.
                    b.HasOne("ParcelPrep.Reports.Data.Models.SubClient", "FkSubClient")
                        .WithMany()
                        .HasForeignKey("FkSubClientId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkSubClient");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.RateEstimateGroupEvent", b =>
                {
                    // Required and cascading from RateEstimateGroup, which has no collection of
                    // events.
                    b.HasOne("ParcelPrep.Reports.Data.Models.RateEstimateGroup", "FkRateEstimateGroup")
                        .WithMany()
                        .HasForeignKey("FkRateEstimateGroupId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkRateEstimateGroup");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.RecurlySubscriptionAddOn", b =>
                {
                    // Required and cascading, listed in SubClient.FkRecurlySubscriptionAddOns.
                    b.HasOne("ParcelPrep.Reports.Data.Models.SubClient", "FkSubClient")
                        .WithMany("FkRecurlySubscriptionAddOns")
                        .HasForeignKey("FkSubClientId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkSubClient");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ServiceRule", b =>
                {
                    // Required and cascading, listed in ActiveGroup.FkServiceRules.
                    b.HasOne("ParcelPrep.Reports.Data.Models.ActiveGroup", "FkActiveGroup")
                        .WithMany("FkServiceRules")
                        .HasForeignKey("FkActiveGroupId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkActiveGroup");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ShippingAddress", b =>
                {
                    // Required and cascading from Client, listed in FkShippingAddresses.
                    b.HasOne("ParcelPrep.Reports.Data.Models.Client", "FkClient")
                        .WithMany("FkShippingAddresses")
                        .HasForeignKey("FkClientId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkClient");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Site", b =>
                {
                    // Required and cascading from Client, listed in FkSites. This is the first
                    // step of the Client to Site to SubClient cascade chain.
                    b.HasOne("ParcelPrep.Reports.Data.Models.Client", "FkClient")
                        .WithMany("FkSites")
                        .HasForeignKey("FkClientId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkClient");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.SubClient", b =>
                {
                    // Like OrderShipment's order link: no reference on SubClient, only the
                    // ClientId key and the Client.FkSubClients collection. It is optional and does
                    // not cascade.
                    b.HasOne("ParcelPrep.Reports.Data.Models.Client", null)
                        .WithMany("FkSubClients")
                        .HasForeignKey("ClientId");

                    // Required and cascading, listed in Site.FkSubClients. This is the cascade
                    // path by which a client delete reaches subclients.
                    b.HasOne("ParcelPrep.Reports.Data.Models.Site", "FkSite")
                        .WithMany("FkSubClients")
                        .HasForeignKey("FkSiteId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkSite");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.SubClientMarkup", b =>
                {
                    // NoAction on a required key. Removing a subclient first requires removing its
                    // markup rows.
                    b.HasOne("ParcelPrep.Reports.Data.Models.SubClient", "FkSubClient")
                        .WithMany()
                        .HasForeignKey("FkSubClientId")
                        .OnDelete(DeleteBehavior.NoAction)
                        .IsRequired();

                    b.Navigation("FkSubClient");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.TrackContainer", b =>
                {
                    // Required and cascading, listed in Container.FkTrackContainers.
                    b.HasOne("ParcelPrep.Reports.Data.Models.Container", "FkContainer")
                        .WithMany("FkTrackContainers")
                        .HasForeignKey("FkContainerId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkContainer");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.TrackPackage", b =>
                {
                    // Optional, with no collection on CarrierEventCode.
                    b.HasOne("ParcelPrep.Reports.Data.Models.CarrierEventCode", "FkCarrierEventCode")
                        .WithMany()
                        .HasForeignKey("FkCarrierEventCodeId");

                    // Cascade chain: deleting a Package deletes its TrackPackages, and each of
                    // those deletes its TrackPackageEvents, declared below.
                    b.HasOne("ParcelPrep.Reports.Data.Models.Package", "FkPackage")
                        .WithMany("FkTrackPackages")
                        .HasForeignKey("FkPackageId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkCarrierEventCode");

                    b.Navigation("FkPackage");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.TrackPackageEvent", b =>
                {
                    // Required and cascading, listed in TrackPackage.FkTrackPackageEvents.
                    b.HasOne("ParcelPrep.Reports.Data.Models.TrackPackage", "FkTrackPackage")
                        .WithMany("FkTrackPackageEvents")
                        .HasForeignKey("FkTrackPackageId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Optional, with no collection on WebJobEvent.
                    b.HasOne("ParcelPrep.Reports.Data.Models.WebJobEvent", "FkWebJobEvent")
                        .WithMany()
                        .HasForeignKey("FkWebJobEventId");

                    b.Navigation("FkTrackPackage");

                    b.Navigation("FkWebJobEvent");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.WebJobEvent", b =>
                {
                    // Required and cascading. On WebJob, the collection of events is the property
                    // named FkWebJobEventId.
                    b.HasOne("ParcelPrep.Reports.Data.Models.WebJob", "FkWebJob")
                        .WithMany("FkWebJobEventId")
                        .HasForeignKey("FkWebJobId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkWebJob");
                });

            // The remaining blocks register, for each principal, the collection or reference
            // properties that the relationships above point back to, so EF treats each as the
            // inverse side of its relationship.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ActiveGroup", b =>
                {
                    // ActiveGroup's four collections, each filled by a required, cascading
                    // relationship.
                    b.Navigation("FkBinMaps");

                    b.Navigation("FkBins");

                    b.Navigation("FkRates");

                    b.Navigation("FkServiceRules");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Client", b =>
                {
                    // Client's collections: active groups and subclients through optional keys,
                    // shipping addresses and sites through cascading ones.
                    b.Navigation("FkActiveGroups");

                    b.Navigation("FkShippingAddresses");

                    b.Navigation("FkSites");

                    b.Navigation("FkSubClients");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Container", b =>
                {
                    // Container's three collections: events (optional), packages (optional) and
                    // tracking rows (cascading).
                    b.Navigation("FkContainerEvents");

                    b.Navigation("FkPackages");

                    b.Navigation("FkTrackContainers");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Efn", b =>
                {
                    // IsRequired on these two reference properties marks the scan form and the
                    // summary as expected for every Efn in the model. The database cannot enforce
                    // this, because the key columns live on the dependents, so an Efn row can
                    // exist before either is inserted.
                    b.Navigation("FkEfnScanForm")
                        .IsRequired();

                    b.Navigation("FkEfnSummary")
                        .IsRequired();
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.EfnScanForm", b =>
                {
                    // The scan form's volume collection, filled by a cascading relationship.
                    b.Navigation("FkEfnScanFormVolumes");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Order", b =>
                {
                    // The only way to reach an order's shipments through the model, since
                    // OrderShipment has no reference back.
                    b.Navigation("FkOrderShipments");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.OrderShipment", b =>
                {
                    // Packages on a shipment, linked through Package.FkOrderShipmentId.
                    b.Navigation("FkOrderShipmentPackages");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Package", b =>
                {
                    // Package's dependents: extra service codes and events (optional), customs
                    // details (one-to-one, cascading) and tracking rows (cascading).
                    b.Navigation("FkExtraServiceCodes");

                    b.Navigation("FkPackageEvents");

                    b.Navigation("FkPackageUspsCustomsDetails");

                    b.Navigation("FkTrackPackages");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Site", b =>
                {
                    // Site's collections of active groups (optional key) and subclients
                    // (cascading).
                    b.Navigation("FkActiveGroups");

                    b.Navigation("FkSubClients");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.SubClient", b =>
                {
                    // SubClient's three collections; its other dependents are reachable only by
                    // query.
                    b.Navigation("FkActiveGroups");

                    b.Navigation("FkIntegrationConnections");

                    b.Navigation("FkRecurlySubscriptionAddOns");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.TrackPackage", b =>
                {
                    // Tracking events of one TrackPackage, deleted with it.
                    b.Navigation("FkTrackPackageEvents");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.WebJob", b =>
                {
                    // WebJob's collection of events, under the property name FkWebJobEventId.
                    b.Navigation("FkWebJobEventId");
                });
#pragma warning restore 612, 618
        }
    }
}
