/*
 * Moves the SQL Server schema behind ReportsDbContext one step forward or back, and records the
 * model that results. Up adds a non-null IsSystemRateEnabled flag to SubClients. It also creates
 * ImportPackageEvents, whose rows hang off ImportPackageGroups through a cascading, indexed
 * foreign key. Down removes both again. BuildTargetModel never touches the database: it rebuilds
 * the whole model by string name, first each entity's columns, key and indexes, then the
 * relationships, then the principal-side collections. Up needs the SubClients and
 * ImportPackageGroups tables to exist already.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations.Internal;
using Microsoft.EntityFrameworkCore.Infrastructure;
using ParcelPrep.Reports.Data;

#nullable disable

namespace ParcelPrep.Reports.Data.Migrations
{
    /// <summary>
    /// The DbContext attribute binds this migration to ReportsDbContext, so the tooling applies it
    /// only for that context. The Migration attribute supplies the identifier: migrations are
    /// ordered by this string, and once Up succeeds it is written to the migrations history table,
    /// which is how a later run knows to skip this step. If the identifier changes after the
    /// migration has been applied to a database, the tooling sees an unapplied migration and runs
    /// Up again, which then fails on the table that already exists.
    /// </summary>
    [DbContext(typeof(ReportsDbContext))]
    [Migration("20230314200732_ImportPackageGroupEvents")]
    public class ImportPackageGroupEvents : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // SubClients already holds rows, so SQL Server needs a default before it can add a NOT
            // NULL column. defaultValue false gives every existing row 0 in the new bit column.
            // For example, a table with three sub clients ends with three rows whose
            // IsSystemRateEnabled is false until code sets it. This column does not depend on the
            // table created next, so the two operations do not rely on their order.
            migrationBuilder.AddColumn<bool>(
                name: "IsSystemRateEnabled",
                table: "SubClients",
                type: "bit",
                nullable: false,
                defaultValue: false);

            // Creates the event table with Id as an IDENTITY(1,1) column: the first insert gets Id
            // 1, the next 2, and so on, with the database choosing the value rather than the
            // caller. Message and Status are non-Unicode varchar columns capped at 200 and 100
            // characters, and both are non-null, so the database refuses an event that lacks
            // either string. FkImportPackageGroupId is a non-null int and must match a group.
            migrationBuilder.CreateTable(
                name: "ImportPackageEvents",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Message = table.Column<string>(type: "varchar(200)", maxLength: 200, nullable: false),
                    Status = table.Column<string>(type: "varchar(100)", maxLength: 100, nullable: false),
                    FkImportPackageGroupId = table.Column<int>(type: "int", nullable: false),
                    CreateDateUtc = table.Column<DateTime>(type: "datetime2", nullable: false)
                },
                constraints: table =>
                {
                    // Id alone forms the primary key. On SQL Server a primary key is clustered
                    // unless stated otherwise, so rows are stored in Id order, which with an
                    // identity column is insert order.
                    table.PrimaryKey("PK_ImportPackageEvents", x => x.Id);
                    // Every event must belong to an existing ImportPackageGroups row; an insert
                    // whose FkImportPackageGroupId matches no Id is rejected. With Cascade,
                    // deleting a group deletes all of its events in the same statement, so code
                    // removing groups need not clear their events first. The constraint name is 65
                    // characters long, well under the 128-character identifier limit recorded in
                    // BuildTargetModel.
                    table.ForeignKey(
                        name: "FK_ImportPackageEvents_ImportPackageGroups_FkImportPackageGroupId",
                        column: x => x.FkImportPackageGroupId,
                        principalTable: "ImportPackageGroups",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // SQL Server does not index foreign key columns by itself. This index lets lookups of
            // one group's events, and the cascade delete above, seek instead of scanning the
            // table. It is non-unique because one group can have many events.
            migrationBuilder.CreateIndex(
                name: "IX_ImportPackageEvents_FkImportPackageGroupId",
                table: "ImportPackageEvents",
                column: "FkImportPackageGroupId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Undoes Up in the opposite order. Dropping the table also drops its primary key,
            // foreign key and index, so no separate DropForeignKey or DropIndex step is needed.
            // Every stored event is lost. The groups they pointed at stay, because the foreign key
            // runs only from events to groups.
            migrationBuilder.DropTable(
                name: "ImportPackageEvents");

            // Removes the flag from SubClients and discards any values set since Up ran. Running
            // Up again afterwards brings the column back with false in every row, not with the
            // earlier values.
            migrationBuilder.DropColumn(
                name: "IsSystemRateEnabled",
                table: "SubClients");
        }

        /// <summary>
        /// Describes the complete model as it stands once this migration has been applied, without
        /// touching the database. Entity types are named by full string rather than by CLR type, so
        /// this description does not depend on the current shape of the model classes. It works in
        /// three passes over the entity names: properties, keys, indexes and tables first, then the
        /// HasOne relationships, then the principal-side collection navigations. Calling Entity
        /// again for the same name adds to the configuration already given for it.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // ProductVersion records the EF Core version that generated this model.
            // MaxIdentifierLength 128 is SQL Server's limit on identifier length; EF shortens any
            // key, index or constraint name it builds that would exceed it.
            modelBuilder
                .HasAnnotation("ProductVersion", "7.0.1")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            // Makes identity columns, seeded at 1 and stepping by 1, the default value-generation
            // strategy for integer keys across the model. The per-property UseIdentityColumn calls
            // below repeat this for each Id.
            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder, 1L, 1);

            // ActiveGroup has three optional links, to a client, a site and a sub client, all
            // stored as nullable ints, so a group may be tied to any mix of them or to none. Bins,
            // BinMaps, Rates and ServiceRules each reference it through a required cascading key,
            // declared in the relationship pass further down.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ActiveGroup", b =>
                {
                    // ValueGeneratedOnAdd makes EF leave Id out of the INSERT while it holds the
                    // CLR default 0. EF then reads back the value the database assigned, and that
                    // value fills the entity's property after SaveChanges.
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .IsUnicode(false)
                        .HasColumnType("int");

                    // Makes Id an IDENTITY column with seed 1 and increment 1. The same pair of
                    // calls appears for the Id of each entity that has one.
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"), 1L, 1);

                    b.Property<string>("AddedBy")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    // CosmosId and Type are ActiveGroup's two required strings; its other strings
                    // have no IsRequired and map to nullable columns. A length of 36 is exactly a
                    // Guid in hyphenated text form (32 hex digits plus 4 hyphens), so such a value
                    // fits. SQL Server refuses a longer string on save instead of cutting it.
                    b.Property<string>("CosmosId")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(36)
                        .HasColumnType("varchar(36)");

                    // Value-type properties such as DateTime, bool and int map to non-null columns
                    // even without IsRequired, so CreateDateUtc, IsPublished, PublishDateUtc and
                    // StartDateUtc always hold a value. A DateTime never set in code is saved as
                    // DateTime.MinValue, which datetime2 can store.
                    b.Property<DateTime>("CreateDateUtc")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    b.Property<string>("Description")
                        .IsUnicode(false)
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)");

                    // The int? type is what makes each of these three relationships optional. A
                    // null value stores no link, and the database checks the column against its
                    // parent table only when it holds a value.
                    b.Property<int?>("FkClientId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<int?>("FkSiteId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<int?>("FkSubClientId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<bool>("IsPublished")
                        .IsUnicode(false)
                        .HasColumnType("bit");

                    b.Property<DateTime>("PublishDateUtc")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    b.Property<DateTime>("StartDateUtc")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    b.Property<string>("Type")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    // Id is the primary key. The HasIndex calls that follow give each optional
                    // foreign key its own non-unique index, the same one-index-per-foreign-key
                    // pattern used throughout this model.
                    b.HasKey("Id");

                    b.HasIndex("FkClientId");

                    b.HasIndex("FkSiteId");

                    b.HasIndex("FkSubClientId");

                    // ToTable names the table explicitly. The null second argument is the schema,
                    // which leaves the table in the default schema.
                    b.ToTable("ActiveGroups", (string)null);
                });

            // Bin has a single required link, FkActiveGroupId, so a bin cannot be saved without an
            // existing active group, and deleting that group deletes its bins. BinCode is its only
            // required string. Its other strings are optional varchar columns between 5 and 120
            // characters long.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Bin", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .IsUnicode(false)
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"), 1L, 1);

                    b.Property<string>("AccountId")
                        .IsUnicode(false)
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)");

                    b.Property<string>("BinCode")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)");

                    b.Property<string>("Carrier")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("ContainerType")
                        .IsUnicode(false)
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)");

                    b.Property<DateTime>("CreateDateUtc")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    b.Property<string>("DestinationType")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("DropShipSiteAddress")
                        .IsUnicode(false)
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)");

                    b.Property<string>("DropShipSiteCsz")
                        .IsUnicode(false)
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)");

                    b.Property<string>("DropShipSiteDescription")
                        .IsUnicode(false)
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)");

                    b.Property<string>("DropShipSiteKey")
                        .IsUnicode(false)
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)");

                    // FkActiveGroupId is a plain int rather than int?, which is what makes the
                    // link to ActiveGroup required. A value of 0 matches no identity-generated Id,
                    // because those start at 1, so it fails the foreign key check.
                    b.Property<int>("FkActiveGroupId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<string>("LabelListDescription")
                        .IsUnicode(false)
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)");

                    b.Property<string>("LabelListSiteKey")
                        .IsUnicode(false)
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)");

                    b.Property<string>("LabelListZip")
                        .IsUnicode(false)
                        .HasMaxLength(5)
                        .HasColumnType("varchar(5)");

                    b.Property<string>("LabelType")
                        .IsUnicode(false)
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)");

                    b.Property<string>("OriginPointDescription")
                        .IsUnicode(false)
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)");

                    b.Property<string>("OriginPointSiteKey")
                        .IsUnicode(false)
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)");

                    b.Property<string>("RegionalCarrierHub")
                        .IsUnicode(false)
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)");

                    b.Property<string>("ScacPrimary")
                        .IsUnicode(false)
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)");

                    b.Property<string>("ServiceType")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.HasKey("Id");

                    b.HasIndex("FkActiveGroupId");

                    b.ToTable("Bins", (string)null);
                });

            // BinMap pairs an optional BinCode with an optional ZipCode of up to 10 characters
            // under one active group. Its required FkActiveGroupId ties each row's lifetime to
            // that group through the cascade declared later. Packages may point at a BinMap
            // through their optional FkBinMapId.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.BinMap", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .IsUnicode(false)
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"), 1L, 1);

                    b.Property<string>("BinCode")
                        .IsUnicode(false)
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)");

                    b.Property<DateTime>("CreateDateUtc")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    b.Property<int>("FkActiveGroupId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<string>("ZipCode")
                        .IsUnicode(false)
                        .HasMaxLength(10)
                        .HasColumnType("varchar(10)");

                    b.HasKey("Id");

                    b.HasIndex("FkActiveGroupId");

                    b.ToTable("BinMaps", (string)null);
                });

            // Under the delete rules declared below, Client heads a cascade chain. Sites reference
            // it through a required cascading key, and SubClients reference Sites the same way.
            // Deleting one client therefore removes its sites, then their sub clients, then those
            // sub clients' import package groups, and finally the groups' events and files.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Client", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .IsUnicode(false)
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"), 1L, 1);

                    b.Property<string>("CosmosId")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(36)
                        .HasColumnType("varchar(36)");

                    b.Property<DateTime>("CreateDateUtc")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    b.Property<string>("Description")
                        .IsUnicode(false)
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)");

                    b.Property<bool>("IsPublished")
                        .IsUnicode(false)
                        .HasColumnType("bit");

                    b.Property<string>("Name")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    // PublishedBy is a required string, and PublishedDateUtc is a non-null
                    // DateTime. Code saving any client must therefore set PublishedBy to a
                    // non-null string, whatever IsPublished holds.
                    b.Property<string>("PublishedBy")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)");

                    b.Property<DateTime>("PublishedDateUtc")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    b.Property<DateTime>("StartDateUtc")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    b.HasKey("Id");

                    b.ToTable("Clients", (string)null);
                });

            // CountOutput has a single nullable int property. It is the only entity here with no
            // Id and no HasKey call. It maps to a CountOutputs table, and no relationship in the
            // model refers to it.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.CountOutput", b =>
                {
                    b.Property<int?>("Count")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.ToTable("CountOutputs", (string)null);
                });

            // EvsCode stands alone: no entity references it and it references none. IsStopTheClock
            // and IsUndeliverable are int columns rather than bit, so they accept any integer, not
            // only 0 and 1, and readers get numbers rather than booleans.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.EvsCode", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .IsUnicode(false)
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"), 1L, 1);

                    b.Property<string>("Code")
                        .IsUnicode(false)
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)");

                    b.Property<DateTime>("CreateDateUtc")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    b.Property<string>("Description")
                        .IsUnicode(false)
                        .HasMaxLength(200)
                        .HasColumnType("varchar(200)");

                    b.Property<int>("IsStopTheClock")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<int>("IsUndeliverable")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.ToTable("EvsCodes", (string)null);
                });

            // ImportPackageEvents is the entity whose table Up creates. Its columns, lengths,
            // nullability and single index must stay identical to the CreateTable and CreateIndex
            // calls in Up; otherwise the recorded model and the real schema drift apart.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ImportPackageEvents", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .IsUnicode(false)
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"), 1L, 1);

                    b.Property<DateTime>("CreateDateUtc")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    b.Property<int>("FkImportPackageGroupId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    // Marking this string IsRequired is what produces nullable: false for the
                    // varchar(200) Message column in Up.
                    b.Property<string>("Message")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(200)
                        .HasColumnType("varchar(200)");

                    b.Property<string>("Status")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)");

                    b.HasKey("Id");

                    b.HasIndex("FkImportPackageGroupId");

                    b.ToTable("ImportPackageEvents", (string)null);
                });

            // ImportPackageFiles links each file name to both a group and a web job event, each
            // through a required int key with its own index. Deliverable is a non-null bit, so
            // each saved file records true or false.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ImportPackageFiles", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .IsUnicode(false)
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"), 1L, 1);

                    b.Property<DateTime>("CreateDateUtc")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    b.Property<bool>("Deliverable")
                        .IsUnicode(false)
                        .HasColumnType("bit");

                    b.Property<string>("FileName")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)");

                    b.Property<int>("FkImportPackageGroupId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    // FkWebJobEventId is a plain int here, so a file row must have a web job
                    // event. On ImportPackageGroup the column of the same name is int? and
                    // optional.
                    b.Property<int>("FkWebJobEventId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.HasIndex("FkImportPackageGroupId");

                    b.HasIndex("FkWebJobEventId");

                    b.ToTable("ImportPackageFiles", (string)null);
                });

            // An ImportPackageGroup must belong to a sub client through the required
            // FkSubClientId, and may record a web job event through the optional FkWebJobEventId.
            // Its required strings are Carrier, OutputFileName, OutputLabelType,
            // PackageContainerType, ServiceType, Status and Type; Description is its only optional
            // string.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ImportPackageGroup", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .IsUnicode(false)
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"), 1L, 1);

                    b.Property<string>("Carrier")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<DateTime>("CreateDateUtc")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    b.Property<string>("Description")
                        .IsUnicode(false)
                        .HasMaxLength(200)
                        .HasColumnType("varchar(200)");

                    b.Property<int>("FkSubClientId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<int?>("FkWebJobEventId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    // Height, Length, Weight and Width are decimal(18,2): eighteen digits in all,
                    // two of them after the point. The largest value they can hold is
                    // 9999999999999999.99, and a value such as 12.5 is stored as 12.50.
                    b.Property<decimal>("Height")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("Length")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<string>("OutputFileName")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("OutputLabelType")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)");

                    b.Property<string>("PackageContainerType")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    // ProcessingCategory is an int column here. Package keeps a property of the
                    // same name as a one-character string, so the two columns do not share a type.
                    b.Property<int>("ProcessingCategory")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<string>("ServiceType")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    // A group's Status holds at most 20 characters, while the rows in
                    // ImportPackageEvents allow 100 for their own Status. A status string longer
                    // than 20 characters can be saved on an event but not on its group.
                    b.Property<string>("Status")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(20)
                        .HasColumnType("varchar(20)");

                    b.Property<int>("TotalImportPackages")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<string>("Type")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<decimal>("Weight")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("Width")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.HasKey("Id");

                    b.HasIndex("FkSubClientId");

                    b.HasIndex("FkWebJobEventId");

                    b.ToTable("ImportPackageGroups", (string)null);
                });

            // LineItem holds two int totals and two non-null timestamps, and optionally a sub
            // client. Its FkSubClientId is int?, and SubClient has no collection for this
            // relationship, so line items can only be reached from this side.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.LineItem", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .IsUnicode(false)
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"), 1L, 1);

                    b.Property<DateTime>("CreateDateUtc")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    b.Property<int?>("FkSubClientId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<DateTime>("ProcessedDateUtc")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    b.Property<int>("TotalExceptions")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<int>("TotalPackages")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.HasIndex("FkSubClientId");

                    b.ToTable("LineItems", (string)null);
                });

            // Package is the widest entity, with seven optional foreign keys. Its only required
            // strings are PackageIdCosmos and SubClientName; its other string columns are
            // nullable. Its non-key decimal, bool, int and DateTime columns are non-null because
            // their CLR types are value types.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Package", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .IsUnicode(false)
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"), 1L, 1);

                    b.Property<string>("AddressHygieneType")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("AddressServiceRequested")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("ApiRevision")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    // Base64Label and Zpl are varchar(max), so they take text of any length up to
                    // SQL Server's 2 GB cap for max types. Base64 text uses only ASCII characters,
                    // so it fits a non-Unicode column unchanged.
                    b.Property<string>("Base64Label")
                        .IsUnicode(false)
                        .HasColumnType("varchar(max)");

                    b.Property<decimal>("BillingWeight")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<string>("BinDestinationType")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("BinEntryZip")
                        .IsUnicode(false)
                        .HasMaxLength(10)
                        .HasColumnType("varchar(10)");

                    b.Property<string>("BusinessRuleType")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("Carrier")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<decimal>("Charge")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<string>("ClientName")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<decimal>("Cost")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<DateTime>("CreateDateUtc")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    // Package carries three non-null datetime2 timestamps: CreateDateUtc,
                    // CreateDateUtcCosmos and LocalCreateDateCosmos. datetime2 stores no time zone
                    // or offset, so only the property name and the code that sets a value say
                    // which clock it follows.
                    b.Property<DateTime>("CreateDateUtcCosmos")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    b.Property<string>("CustomerReferenceNumber")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("CustomerReferenceNumber2")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("ErrorLabelMessage")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    // Each of the seven Fk columns is int?, so a package can be saved before it
                    // has a bin, bin map, group, rate, service rule, sub client or system rate.
                    // Each of these columns gets its own index further down.
                    b.Property<int?>("FkBinId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<int?>("FkBinMapId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<int?>("FkImportPackageGroupId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<int?>("FkRateId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<int?>("FkServiceRuleId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<int?>("FkSubClientId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    // FkSystemRateId points at the Rates table, just as FkRateId does. Through
                    // these two columns a package can reference two different Rate rows, or the
                    // same row twice.
                    b.Property<int?>("FkSystemRateId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<string>("FromAddressLine1")
                        .IsUnicode(false)
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)");

                    b.Property<string>("FromAddressLine2")
                        .IsUnicode(false)
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)");

                    b.Property<string>("FromCity")
                        .IsUnicode(false)
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)");

                    b.Property<string>("FromFirm")
                        .IsUnicode(false)
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)");

                    b.Property<string>("FromName")
                        .IsUnicode(false)
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)");

                    b.Property<string>("FromPhone")
                        .IsUnicode(false)
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)");

                    // FromState holds at most two characters, and FromZip5 and FromZip4 at most
                    // five and four, the same widths as the matching To columns. SQL Server
                    // refuses a longer string on save instead of cutting it.
                    b.Property<string>("FromState")
                        .IsUnicode(false)
                        .HasMaxLength(2)
                        .HasColumnType("varchar(2)");

                    b.Property<string>("FromZip4")
                        .IsUnicode(false)
                        .HasMaxLength(4)
                        .HasColumnType("varchar(4)");

                    b.Property<string>("FromZip5")
                        .IsUnicode(false)
                        .HasMaxLength(5)
                        .HasColumnType("varchar(5)");

                    // Girth and TotalDimensions are stored columns beside Length, Width and
                    // Height. Nothing in the model derives them, so code saving a package sets
                    // each one itself.
                    b.Property<decimal>("Girth")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("Height")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<string>("InsuredAmount")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<bool>("IsBinMatch")
                        .IsUnicode(false)
                        .HasColumnType("bit");

                    b.Property<bool>("IsOrmd")
                        .IsUnicode(false)
                        .HasColumnType("bit");

                    b.Property<bool>("IsPoBox")
                        .IsUnicode(false)
                        .HasColumnType("bit");

                    b.Property<bool>("IsServiceRuleOverride")
                        .IsUnicode(false)
                        .HasColumnType("bit");

                    b.Property<bool>("IsSystemRateEnabled")
                        .IsUnicode(false)
                        .HasColumnType("bit");

                    b.Property<int>("LabelTypeId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<decimal>("Length")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<DateTime>("LocalCreateDateCosmos")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    b.Property<string>("Machinable")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("OutputLabelType")
                        .IsUnicode(false)
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)");

                    b.Property<string>("PackageContainerType")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    // PackageIdCosmos is required and limited to 36 characters, the same width as
                    // the CosmosId columns on ActiveGroup, Client, Site and SubClient.
                    // PackageEvent has an optional column with the same name and width.
                    b.Property<string>("PackageIdCosmos")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(36)
                        .HasColumnType("varchar(36)");

                    b.Property<string>("PriceOptions")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    // A single character fits here; a string of two or more characters fails on
                    // save.
                    b.Property<string>("ProcessingCategory")
                        .IsUnicode(false)
                        .HasMaxLength(1)
                        .HasColumnType("varchar(1)");

                    b.Property<int>("Sequence")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<string>("ServiceType")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("ServiceTypeCode")
                        .IsUnicode(false)
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)");

                    // ShipDate is stored as text of up to 50 characters, not as datetime2, so the
                    // database neither validates it as a date nor sorts it as one.
                    b.Property<string>("ShipDate")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("SiteName")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("SubClientName")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<decimal>("SystemCharge")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("SystemCost")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<string>("ToAddressLine1")
                        .IsUnicode(false)
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)");

                    b.Property<string>("ToAddressLine2")
                        .IsUnicode(false)
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)");

                    b.Property<string>("ToCity")
                        .IsUnicode(false)
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)");

                    b.Property<string>("ToFirm")
                        .IsUnicode(false)
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)");

                    b.Property<string>("ToName")
                        .IsUnicode(false)
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)");

                    b.Property<string>("ToPhone")
                        .IsUnicode(false)
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)");

                    b.Property<string>("ToState")
                        .IsUnicode(false)
                        .HasMaxLength(2)
                        .HasColumnType("varchar(2)");

                    b.Property<string>("ToZip4")
                        .IsUnicode(false)
                        .HasMaxLength(4)
                        .HasColumnType("varchar(4)");

                    b.Property<string>("ToZip5")
                        .IsUnicode(false)
                        .HasMaxLength(5)
                        .HasColumnType("varchar(5)");

                    b.Property<decimal>("TotalDimensions")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<string>("TrackingNumber")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<decimal>("WeightInOunces")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("WeightInPounds")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("Width")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<int>("Zone")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<string>("Zpl")
                        .IsUnicode(false)
                        .HasColumnType("varchar(max)");

                    b.HasKey("Id");

                    // These are seven non-unique indexes, one per foreign key column, so joins
                    // from packages to any parent, and searches for all packages of one parent,
                    // can use an index.
                    b.HasIndex("FkBinId");

                    b.HasIndex("FkBinMapId");

                    b.HasIndex("FkImportPackageGroupId");

                    b.HasIndex("FkRateId");

                    b.HasIndex("FkServiceRuleId");

                    b.HasIndex("FkSubClientId");

                    b.HasIndex("FkSystemRateId");

                    b.ToTable("Packages", (string)null);
                });

            // PackageEvent may reference a Package and a WebJobEvent, both optionally. Source,
            // Status and Type are required strings of up to 50 characters; Description and
            // PackageIdCosmos are optional.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.PackageEvent", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .IsUnicode(false)
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"), 1L, 1);

                    b.Property<DateTime>("CreateDateUtc")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    b.Property<string>("Description")
                        .IsUnicode(false)
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)");

                    b.Property<int?>("FkPackageId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<int?>("FkWebJobEventId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<string>("PackageIdCosmos")
                        .IsUnicode(false)
                        .HasMaxLength(36)
                        .HasColumnType("varchar(36)");

                    b.Property<string>("Source")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("Status")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("Type")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.HasKey("Id");

                    b.HasIndex("FkPackageId");

                    b.HasIndex("FkWebJobEventId");

                    b.ToTable("PackageEvents", (string)null);
                });

            // Rate holds a charge and a cost column for each of nine numbered zones and three
            // named zones, 24 nullable decimals in all, plus a nullable WeightNotOverOz. Every
            // rate belongs to an active group through a required cascading key, so deleting the
            // group deletes its rates.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Rate", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .IsUnicode(false)
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"), 1L, 1);

                    b.Property<string>("Carrier")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    // These decimals are nullable, unlike the dimension columns elsewhere. A zone
                    // with no price is stored as NULL, not 0, so code reading these columns has to
                    // handle null.
                    b.Property<decimal?>("ChargeZone1")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal?>("ChargeZone2")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal?>("ChargeZone3")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal?>("ChargeZone4")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal?>("ChargeZone5")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal?>("ChargeZone6")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal?>("ChargeZone7")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal?>("ChargeZone8")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal?>("ChargeZone9")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal?>("ChargeZoneDdu")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal?>("ChargeZoneNdc")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal?>("ChargeZoneScf")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<string>("ContainerType")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<decimal?>("CostZone1")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal?>("CostZone2")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal?>("CostZone3")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal?>("CostZone4")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal?>("CostZone5")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal?>("CostZone6")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal?>("CostZone7")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal?>("CostZone8")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal?>("CostZone9")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal?>("CostZoneDdu")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal?>("CostZoneNdc")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal?>("CostZoneScf")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<DateTime>("CreateDateUtc")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    b.Property<int>("FkActiveGroupId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<string>("ServiceType")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<decimal?>("WeightNotOverOz")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.HasKey("Id");

                    b.HasIndex("FkActiveGroupId");

                    b.ToTable("Rates", (string)null);
                });

            // Sequence is a standalone table with a required Name and Type and a non-null int
            // Number. No relationship in the model refers to it, and the int Sequence column on
            // Package is not a key into it.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Sequence", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .IsUnicode(false)
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"), 1L, 1);

                    b.Property<DateTime>("CreateDateUtc")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    b.Property<string>("Description")
                        .IsUnicode(false)
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)");

                    b.Property<string>("Name")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<int>("Number")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<string>("Type")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.HasKey("Id");

                    b.ToTable("Sequences", (string)null);
                });

            // ServiceRule belongs to an active group through a required cascading key, and
            // packages may reference it through FkServiceRuleId. Its ten Min and Max decimals and
            // its ZoneMin and ZoneMax ints are all non-null. The model adds no check that a Min
            // value is at most its Max, so any such ordering is up to the code that writes these
            // rows.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ServiceRule", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .IsUnicode(false)
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"), 1L, 1);

                    b.Property<string>("Carrier")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<DateTime>("CreateDateUtc")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    // ExtraServiceCodeOne and ExtraServiceCodeTwo are both required, so every rule
                    // row needs a non-null string in each.
                    b.Property<string>("ExtraServiceCodeOne")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("ExtraServiceCodeTwo")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<int>("FkActiveGroupId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    // IsBinMatch, IsOrmd and IsPoBox share their names with three bool columns on
                    // Package. Both sets are non-null bits, and nothing in the model links their
                    // values.
                    b.Property<bool>("IsBinMatch")
                        .IsUnicode(false)
                        .HasColumnType("bit");

                    b.Property<bool>("IsOrmd")
                        .IsUnicode(false)
                        .HasColumnType("bit");

                    b.Property<bool>("IsPoBox")
                        .IsUnicode(false)
                        .HasColumnType("bit");

                    b.Property<decimal>("MaxHeight")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("MaxLength")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("MaxTotalDimensions")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("MaxWeight")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("MaxWidth")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("MinHeight")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("MinLength")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("MinTotalDimensions")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("MinWeight")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("MinWidth")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<string>("ServiceType")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<int>("ZoneMax")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<int>("ZoneMin")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.HasIndex("FkActiveGroupId");

                    b.ToTable("ServiceRules", (string)null);
                });

            // Site must belong to a client through the required, cascading FkClientId. It is also
            // the required parent of SubClient rows, and ActiveGroup rows may reference it. Its
            // required strings are Name, CosmosId and PublishedBy.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Site", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .IsUnicode(false)
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"), 1L, 1);

                    b.Property<string>("AddressLineOne")
                        .IsUnicode(false)
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)");

                    b.Property<string>("AddressLineTwo")
                        .IsUnicode(false)
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)");

                    b.Property<string>("City")
                        .IsUnicode(false)
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)");

                    b.Property<string>("CosmosId")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(36)
                        .HasColumnType("varchar(36)");

                    b.Property<DateTime>("CreateDateUtc")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    b.Property<string>("Description")
                        .IsUnicode(false)
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)");

                    // FiveDigitZip (5 characters), FullZip (10) and FullAddress (200) are stored
                    // columns beside the address lines, City and State. Nothing here derives one
                    // from the others, so code that changes one keeps the others in step itself.
                    b.Property<string>("FiveDigitZip")
                        .IsUnicode(false)
                        .HasMaxLength(5)
                        .HasColumnType("varchar(5)");

                    b.Property<int>("FkClientId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<string>("FullAddress")
                        .IsUnicode(false)
                        .HasMaxLength(200)
                        .HasColumnType("varchar(200)");

                    b.Property<string>("FullZip")
                        .IsUnicode(false)
                        .HasMaxLength(10)
                        .HasColumnType("varchar(10)");

                    b.Property<bool>("IsPublished")
                        .IsUnicode(false)
                        .HasColumnType("bit");

                    b.Property<string>("MailProducerCrid")
                        .IsUnicode(false)
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)");

                    b.Property<string>("MailProducerMid")
                        .IsUnicode(false)
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)");

                    b.Property<string>("Name")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("PalletMailerId")
                        .IsUnicode(false)
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)");

                    b.Property<string>("PublishedBy")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)");

                    b.Property<DateTime>("PublishedDateUtc")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    b.Property<string>("SackMailerId")
                        .IsUnicode(false)
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)");

                    b.Property<DateTime>("StartDateUtc")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    b.Property<string>("State")
                        .IsUnicode(false)
                        .HasMaxLength(2)
                        .HasColumnType("varchar(2)");

                    b.Property<string>("TimeZone")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.HasKey("Id");

                    b.HasIndex("FkClientId");

                    b.ToTable("Sites", (string)null);
                });

            // SubClient has two parents: a required Site through FkSiteId, which cascades, and an
            // optional Client through ClientId, which has no navigation on this side.
            // ActiveGroups, ImportPackageGroups, LineItems and Packages all point back at it.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.SubClient", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .IsUnicode(false)
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"), 1L, 1);

                    b.Property<int?>("ClientId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<string>("CompanyPermitImprint")
                        .IsUnicode(false)
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)");

                    b.Property<string>("CosmosId")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(36)
                        .HasColumnType("varchar(36)");

                    b.Property<DateTime>("CreateDateUtc")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    b.Property<string>("Description")
                        .IsUnicode(false)
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)");

                    b.Property<int>("FkSiteId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<bool>("IsPublished")
                        .IsUnicode(false)
                        .HasColumnType("bit");

                    // This is the column Up adds. As a non-null bool it matches the NOT NULL bit
                    // column created there with default false.
                    b.Property<bool>("IsSystemRateEnabled")
                        .IsUnicode(false)
                        .HasColumnType("bit");

                    b.Property<string>("Name")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("PublishedBy")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)");

                    b.Property<DateTime>("PublishedDateUtc")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    b.Property<string>("RecurlyAccountId")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<decimal?>("RecurlyUnitAmount")
                        .HasPrecision(18, 2)
                        .IsUnicode(false)
                        .HasColumnType("decimal(18,2)");

                    b.Property<DateTime>("StartDateUtc")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    // ThreeDigitZipPrefix holds at most three characters. A five-digit value fails
                    // on save rather than being cut down to its first three digits.
                    b.Property<string>("ThreeDigitZipPrefix")
                        .IsUnicode(false)
                        .HasMaxLength(3)
                        .HasColumnType("varchar(3)");

                    b.Property<string>("TimeZone")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("UspsCsscNumber")
                        .IsUnicode(false)
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)");

                    b.Property<string>("UspsCsscProductNumber")
                        .IsUnicode(false)
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)");

                    b.Property<string>("UspsImpbMid")
                        .IsUnicode(false)
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)");

                    b.Property<string>("UspsMailOwnerCrid")
                        .IsUnicode(false)
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)");

                    b.Property<string>("UspsMailOwnerMid")
                        .IsUnicode(false)
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)");

                    b.Property<string>("UspsPaymentMethod")
                        .IsUnicode(false)
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)");

                    b.Property<string>("UspsPermitNumber")
                        .IsUnicode(false)
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)");

                    b.Property<string>("UspsPermitNumberZip")
                        .IsUnicode(false)
                        .HasMaxLength(10)
                        .HasColumnType("varchar(10)");

                    b.Property<string>("UspsPostageType")
                        .IsUnicode(false)
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)");

                    b.HasKey("Id");

                    b.HasIndex("ClientId");

                    b.HasIndex("FkSiteId");

                    b.ToTable("SubClients", (string)null);
                });

            // TrackPackage must belong to a Package through a required cascading key. Deleting a
            // package therefore deletes its TrackPackage rows and, through the next cascade, their
            // TrackPackageEvents. EventDate is the only nullable DateTime in the model.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.TrackPackage", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .IsUnicode(false)
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"), 1L, 1);

                    b.Property<DateTime>("CreateDateUtc")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    // EventCode, EventDescription, EventLocation and EventZip are nullable
                    // varchar(max) columns that accept text of any length. SQL Server cannot use a
                    // varchar(max) column as an index key.
                    b.Property<string>("EventCode")
                        .IsUnicode(false)
                        .HasColumnType("varchar(max)");

                    b.Property<DateTime?>("EventDate")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    b.Property<string>("EventDescription")
                        .IsUnicode(false)
                        .HasColumnType("varchar(max)");

                    b.Property<string>("EventLocation")
                        .IsUnicode(false)
                        .HasColumnType("varchar(max)");

                    b.Property<string>("EventZip")
                        .IsUnicode(false)
                        .HasColumnType("varchar(max)");

                    b.Property<int>("FkPackageId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.HasIndex("FkPackageId");

                    b.ToTable("TrackPackages", (string)null);
                });

            // TrackPackageEvent must have a TrackPackage and may name a WebJobEvent. Its
            // Description, Source, Status and Type are all required strings.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.TrackPackageEvent", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .IsUnicode(false)
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"), 1L, 1);

                    b.Property<DateTime>("CreateDateUtc")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    b.Property<string>("Description")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)");

                    b.Property<int>("FkTrackPackageId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<int?>("FkWebJobEventId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.Property<string>("Source")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("Status")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("Type")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.HasKey("Id");

                    b.HasIndex("FkTrackPackageId");

                    b.HasIndex("FkWebJobEventId");

                    b.ToTable("TrackPackageEvents", (string)null);
                });

            // WebJob is the parent of WebJobEvent, whose rows are deleted along with it.
            // JobGroupName, JobType and TimeZone are required, and IsEnabled is a non-null bit.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.WebJob", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .IsUnicode(false)
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"), 1L, 1);

                    b.Property<DateTime>("CreateDateUtc")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    b.Property<string>("FilePath")
                        .IsUnicode(false)
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)");

                    b.Property<bool>("IsEnabled")
                        .IsUnicode(false)
                        .HasColumnType("bit");

                    b.Property<string>("JobDescription")
                        .IsUnicode(false)
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)");

                    b.Property<string>("JobGroupId")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("JobGroupName")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("JobType")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    // TimeZone here is a required varchar(max), while Site and SubClient keep
                    // their TimeZone in a nullable varchar(50).
                    b.Property<string>("TimeZone")
                        .IsRequired()
                        .IsUnicode(false)
                        .HasColumnType("varchar(max)");

                    b.HasKey("Id");

                    b.ToTable("WebJobs", (string)null);
                });

            // ImportPackageGroup, PackageEvent and TrackPackageEvent reference WebJobEvent
            // optionally, and ImportPackageFiles references it through a required key. Only the
            // files cascade, so deleting a web job event deletes the files that point at it. The
            // other rows keep a key whose delete behaviour is EF Core's default for optional
            // relationships.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.WebJobEvent", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .IsUnicode(false)
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"), 1L, 1);

                    b.Property<DateTime>("CreateDateUtc")
                        .IsUnicode(false)
                        .HasColumnType("datetime2");

                    b.Property<string>("Description")
                        .IsUnicode(false)
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)");

                    b.Property<int>("FkWebJobId")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    // At 500 characters, Message is the longest bounded string in the model.
                    b.Property<string>("Message")
                        .IsUnicode(false)
                        .HasMaxLength(500)
                        .HasColumnType("varchar(500)");

                    b.Property<string>("Name")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<string>("Status")
                        .IsUnicode(false)
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)");

                    b.Property<int>("TotalRecords")
                        .IsUnicode(false)
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.HasIndex("FkWebJobId");

                    b.ToTable("WebJobEvents", (string)null);
                });

            // The relationship pass starts here. Each HasOne names the principal type and this
            // side's navigation, WithMany names the principal's collection (none when called
            // without an argument), and HasForeignKey picks the column. ActiveGroup's three links
            // give no OnDelete and no IsRequired, so they are optional, and deleting a client,
            // site or sub client does not cascade to active groups.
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

                    b.Navigation("FkClient");

                    b.Navigation("FkSite");

                    b.Navigation("FkSubClient");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Bin", b =>
                {
                    // Bins depend on their active group: IsRequired matches the non-null
                    // FkActiveGroupId, and Cascade means removing an active group removes its
                    // bins. BinMaps, Rates and ServiceRules are declared the same way, so a single
                    // delete of an active group clears rows in all four child tables.
                    b.HasOne("ParcelPrep.Reports.Data.Models.ActiveGroup", "FkActiveGroup")
                        .WithMany("FkBins")
                        .HasForeignKey("FkActiveGroupId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkActiveGroup");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.BinMap", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.ActiveGroup", "FkActiveGroup")
                        .WithMany("FkBinMaps")
                        .HasForeignKey("FkActiveGroupId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkActiveGroup");
                });

            // Matches the foreign key Up creates: required and cascading, on
            // FkImportPackageGroupId. WithMany with no argument means ImportPackageGroup has no
            // collection of events, so events are read by querying this table by group id rather
            // than through the group.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ImportPackageEvents", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.ImportPackageGroup", "FkImportPackageGroup")
                        .WithMany()
                        .HasForeignKey("FkImportPackageGroupId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkImportPackageGroup");
                });

            // ImportPackageFiles has two required, cascading parents, so a file row is removed
            // when either its group or its web job event is deleted.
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

            // An import package group is deleted along with its sub client, and its events and
            // files go with it through their own cascades. Its link to a web job event is optional
            // and has no delete rule here.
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

            // LineItem's link to SubClient is optional, has no delete rule and has no inverse
            // collection.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.LineItem", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.SubClient", "FkSubClient")
                        .WithMany()
                        .HasForeignKey("FkSubClientId");

                    b.Navigation("FkSubClient");
                });

            // Every Package relationship is optional and one-way: none sets OnDelete or
            // IsRequired, and all use WithMany() with no inverse, so none of these parents exposes
            // a collection of packages. Deleting a bin, rate or other parent therefore never
            // deletes packages through these keys.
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

                    // FkSystemRate is a second relationship to Rate, beside FkRate. Neither has an
                    // inverse collection, so EF maps them as two separate relationships without
                    // pairing either one with a navigation on Rate.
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

            // PackageEvent's link to Package is optional but has an inverse, FkPackageEvents on
            // Package, so a package's events can be reached from the package. No OnDelete is
            // given, so deleting a package does not delete these events, unlike its TrackPackage
            // rows.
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

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Rate", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.ActiveGroup", "FkActiveGroup")
                        .WithMany("FkRates")
                        .HasForeignKey("FkActiveGroupId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkActiveGroup");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ServiceRule", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.ActiveGroup", "FkActiveGroup")
                        .WithMany("FkServiceRules")
                        .HasForeignKey("FkActiveGroupId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkActiveGroup");
                });

            // Site requires a client and cascades from it; this is the first link in the client,
            // site and sub client chain.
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
                    // Passing null as the navigation name declares a relationship SubClient cannot
                    // navigate; only Client's FkSubClients collection reaches across it. ClientId
                    // is int? and no delete rule is given, so this link is optional and separate
                    // from the required site link below.
                    b.HasOne("ParcelPrep.Reports.Data.Models.Client", null)
                        .WithMany("FkSubClients")
                        .HasForeignKey("ClientId");

                    // The required link to Site cascades, so removing a site removes its sub
                    // clients and everything that cascades from them.
                    b.HasOne("ParcelPrep.Reports.Data.Models.Site", "FkSite")
                        .WithMany("FkSubClients")
                        .HasForeignKey("FkSiteId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkSite");
                });

            // Package, TrackPackage and TrackPackageEvent form a second cascade chain: deleting a
            // package removes its tracking rows and then their events.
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
                    b.HasOne("ParcelPrep.Reports.Data.Models.TrackPackage", "FkTrackPackage")
                        .WithMany("FkTrackPackageEvents")
                        .HasForeignKey("FkTrackPackageId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Like the other optional WebJobEvent links in the model, this one has no
                    // inverse collection and no delete rule.
                    b.HasOne("ParcelPrep.Reports.Data.Models.WebJobEvent", "FkWebJobEvent")
                        .WithMany()
                        .HasForeignKey("FkWebJobEventId");

                    b.Navigation("FkTrackPackage");

                    b.Navigation("FkWebJobEvent");
                });

            // Each web job event needs a web job. Deleting a web job deletes its events and,
            // through the ImportPackageFiles cascade, the files tied to those events. The
            // collection on WebJob is named FkWebJobEventId, and code must use that name to reach
            // it.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.WebJobEvent", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.WebJob", "FkWebJob")
                        .WithMany("FkWebJobEventId")
                        .HasForeignKey("FkWebJobId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkWebJob");
                });

            // The final pass declares the collection navigations on principal types that the
            // earlier WithMany calls named. Calling Entity again for the same names adds these to
            // the existing configuration.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ActiveGroup", b =>
                {
                    b.Navigation("FkBinMaps");

                    b.Navigation("FkBins");

                    b.Navigation("FkRates");

                    b.Navigation("FkServiceRules");
                });

            // Client exposes collections of its active groups, sites and sub clients. The last one
            // also covers the navigation-less ClientId link from SubClient.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Client", b =>
                {
                    b.Navigation("FkActiveGroups");

                    b.Navigation("FkSites");

                    b.Navigation("FkSubClients");
                });

            // These are the two inverse collections on Package. PackageEvents arrive through an
            // optional key, TrackPackages through a required cascading one.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Package", b =>
                {
                    b.Navigation("FkPackageEvents");

                    b.Navigation("FkTrackPackages");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Site", b =>
                {
                    b.Navigation("FkActiveGroups");

                    b.Navigation("FkSubClients");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.SubClient", b =>
                {
                    b.Navigation("FkActiveGroups");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.TrackPackage", b =>
                {
                    b.Navigation("FkTrackPackageEvents");
                });

            // WebJob's one collection, named FkWebJobEventId, holds its WebJobEvent rows even
            // though the name reads like a key column.
            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.WebJob", b =>
                {
                    b.Navigation("FkWebJobEventId");
                });
#pragma warning restore 612, 618
        }
    }
}
