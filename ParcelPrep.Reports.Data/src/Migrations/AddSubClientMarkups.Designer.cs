using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using ParcelPrep.Reports.Data;

#nullable disable

namespace ParcelPrep.Reports.Data.Migrations
{
    partial class AddSubClientMarkups
    {
        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            modelBuilder
                .HasAnnotation("ProductVersion", "7.0.1")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ActiveGroup", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<string>("AddedBy")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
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
                        .HasMaxLength(120)
                        .HasColumnType("varchar(120)")
                        .IsUnicode(false);

                    b.Property<string>("FileName")
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

                    b.Property<int?>("FkClientId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int?>("FkSiteId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int?>("FkSubClientId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<bool>("IsPublished")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    b.Property<DateTime>("PublishDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<DateTime>("StartDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<string>("Type")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkClientId");

                    b.HasIndex("FkSiteId");

                    b.HasIndex("FkSubClientId");

                    b.ToTable("ActiveGroups");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Bin", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<string>("AccountId")
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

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

                    b.ToTable("Bins");
                });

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

                    b.Property<bool>("IsStopTheClock")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    b.Property<bool>("IsUndeliverable")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.ToTable("CarrierEventCodes");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Client", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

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

                    b.Property<DateTime>("PublishedDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<DateTime>("StartDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.ToTable("Clients");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Container", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    b.Property<string>("Base64Label")
                        .IsRequired()
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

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

                    b.Property<string>("MailerId")
                        .IsRequired()
                        .HasMaxLength(24)
                        .HasColumnType("varchar(24)")
                        .IsUnicode(false);

                    b.Property<int?>("ProcessingCategory")
                        .HasColumnType("int")
                        .IsUnicode(false);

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

                    b.ToTable("Containers");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ContainerEvent", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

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

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.CountOutput", b =>
                {
                    b.Property<int?>("Count")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.ToTable("CountOutputs");
                });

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

                    b.Property<string>("ElectronicFileNumber")
                        .IsRequired()
                        .HasMaxLength(22)
                        .HasColumnType("varchar(22)")
                        .IsUnicode(false);

                    b.Property<int>("FkSubClientId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkSubClientId");

                    b.ToTable("Efns");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.EfnScanForm", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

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

                    b.Property<string>("FullZip")
                        .HasMaxLength(10)
                        .HasColumnType("varchar(10)")
                        .IsUnicode(false);

                    b.Property<string>("Name")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("ShipmentDate")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("State")
                        .HasMaxLength(2)
                        .HasColumnType("varchar(2)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkEfnId")
                        .IsUnique();

                    b.ToTable("EfnScanForms");
                });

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

                    b.HasIndex("FkEfnId")
                        .IsUnique();

                    b.ToTable("EfnSummaries");
                });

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

                    b.Property<int?>("FkPackageId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkPackageId");

                    b.ToTable("ExtraServiceCodes");
                });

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

                    b.Property<int>("FkWebJobEventId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkImportPackageGroupId");

                    b.HasIndex("FkWebJobEventId");

                    b.ToTable("ImportPackageFiles");
                });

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

                    b.Property<bool>("SignatureRequired")
                        .HasColumnType("bit")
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

                    b.Property<string>("Type")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("varchar(10)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkSubClientId");

                    b.ToTable("IntegrationConnection");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.LineItem", b =>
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

                    b.Property<DateTime>("ProcessedDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<decimal>("TotalCollected")
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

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

                    b.HasIndex("FkRecurlySubscriptionAddOnId");

                    b.HasIndex("FkSubClientId");

                    b.ToTable("LineItems");
                });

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

                    b.Property<string>("Base64Label")
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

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

                    b.Property<string>("CustomerReferenceNumber3")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("CustomerReferenceNumber4")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

                    b.Property<string>("ErrorLabelMessage")
                        .HasMaxLength(180)
                        .HasColumnType("varchar(180)")
                        .IsUnicode(false);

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

                    b.Property<int?>("FkLatestTrackPackageEventId")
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

                    b.Property<int?>("FkSystemRateId")
                        .HasColumnType("int")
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

                    b.Property<string>("FromZip4")
                        .HasMaxLength(4)
                        .HasColumnType("varchar(4)")
                        .IsUnicode(false);

                    b.Property<string>("FromZip5")
                        .HasMaxLength(5)
                        .HasColumnType("varchar(5)")
                        .IsUnicode(false);

                    b.Property<decimal>("Girth")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal>("Height")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<string>("InsuredAmount")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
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

                    b.Property<bool>("IsServiceRuleOverride")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    b.Property<bool>("IsSystemRateEnabled")
                        .HasColumnType("bit")
                        .IsUnicode(false);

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

                    b.Property<string>("SubClientName")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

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

                    b.Property<decimal?>("USPSCubicFt")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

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

                    b.Property<int>("Zone")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<string>("Zpl")
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkBinId");

                    b.HasIndex("FkBinMapId");

                    b.HasIndex("FkContainerId");

                    b.HasIndex("FkImportPackageGroupId");

                    b.HasIndex("FkLatestTrackPackageEventId");

                    b.HasIndex("FkRateId");

                    b.HasIndex("FkServiceRuleId");

                    b.HasIndex("FkSubClientId");

                    b.HasIndex("FkSystemRateId");

                    b.ToTable("Packages");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.PackageContainerType", b =>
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
                        .IsRequired()
                        .HasMaxLength(80)
                        .HasColumnType("varchar(80)")
                        .IsUnicode(false);

                    b.Property<bool>("IsEnabled")
                        .HasColumnType("bit")
                        .IsUnicode(false);

                    b.Property<string>("ServiceType")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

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

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.PackageUspsCustomsDetails", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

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

                    b.Property<decimal>("MonetaryValue")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkPackageId")
                        .IsUnique();

                    b.ToTable("PackageUspsCustomsDetails");
                });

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

                    b.Property<decimal?>("CubicFtNotOver")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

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

                    b.ToTable("RateEstimateGroup");
                });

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

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.RecurlySubscriptionAddOn", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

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

                    b.HasIndex("FkSubClientId", "SubscriptionId", "AddOnId")
                        .IsUnique();

                    b.ToTable("RecurlySubscriptionAddOns");
                });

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

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.SubClient", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .IsUnicode(false);

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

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

                    b.Property<int>("FkSiteId")
                        .HasColumnType("int")
                        .IsUnicode(false);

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

                    b.Property<decimal?>("ProcessingFlatFee")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal?>("ProcessingPercentage")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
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

                    b.Property<decimal?>("RecurlyUnitAmount")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<DateTime>("StartDateUtc")
                        .HasColumnType("datetime2")
                        .IsUnicode(false);

                    b.Property<decimal?>("SubClientMarkupFlatFee")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal?>("SubClientMarkupPercentage")
                        .HasPrecision(18, 2)
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<string>("ThreeDigitZipPrefix")
                        .HasMaxLength(3)
                        .HasColumnType("varchar(3)")
                        .IsUnicode(false);

                    b.Property<string>("TimeZone")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .IsUnicode(false);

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

                    b.Property<decimal>("MarkupFlatFee")
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.Property<decimal>("MarkupPercentage")
                        .HasColumnType("decimal(18,2)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkSubClientId");

                    b.ToTable("SubClientMarkups");
                });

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

                    b.Property<int?>("FkCarrierEventCodeId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int>("FkPackageId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkCarrierEventCodeId");

                    b.HasIndex("FkPackageId");

                    b.ToTable("TrackPackages");
                });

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

                    b.Property<string>("TimeZone")
                        .IsRequired()
                        .HasColumnType("varchar(max)")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.ToTable("WebJobs");
                });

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

                    b.Property<int>("TotalRecords")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.Property<int?>("WebJobEventStartId")
                        .HasColumnType("int")
                        .IsUnicode(false);

                    b.HasKey("Id");

                    b.HasIndex("FkWebJobId");

                    b.ToTable("WebJobEvents");
                });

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

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Efn", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.SubClient", "FkSubClient")
                        .WithMany()
                        .HasForeignKey("FkSubClientId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkSubClient");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.EfnScanForm", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.Efn", "FkEfn")
                        .WithOne("FkEfnScanForm")
                        .HasForeignKey("ParcelPrep.Reports.Data.Models.EfnScanForm", "FkEfnId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkEfn");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.EfnScanFormVolume", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.EfnScanForm", "FkEfnScanForm")
                        .WithMany("FkEfnScanFormVolumes")
                        .HasForeignKey("FkEfnScanFormId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkEfnScanForm");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.EfnSummary", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.Efn", "FkEfn")
                        .WithOne("FkEfnSummary")
                        .HasForeignKey("ParcelPrep.Reports.Data.Models.EfnSummary", "FkEfnId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkEfn");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ExtraServiceCode", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.Package", "FkPackage")
                        .WithMany("FkExtraServiceCodes")
                        .HasForeignKey("FkPackageId");

                    b.Navigation("FkPackage");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ImportPackageEvents", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.ImportPackageGroup", "FkImportPackageGroup")
                        .WithMany()
                        .HasForeignKey("FkImportPackageGroupId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkImportPackageGroup");
                });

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

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.IntegrationConnection", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.SubClient", "FkSubClient")
                        .WithMany("FkIntegrationConnections")
                        .HasForeignKey("FkSubClientId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkSubClient");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.LineItem", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.RecurlySubscriptionAddOn", "FkRecurlySubscriptionAddOn")
                        .WithMany()
                        .HasForeignKey("FkRecurlySubscriptionAddOnId");

                    b.HasOne("ParcelPrep.Reports.Data.Models.SubClient", "FkSubClient")
                        .WithMany()
                        .HasForeignKey("FkSubClientId");

                    b.Navigation("FkRecurlySubscriptionAddOn");

                    b.Navigation("FkSubClient");
                });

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

                    b.HasOne("ParcelPrep.Reports.Data.Models.TrackPackage", "FkLatestTrackPackageEvent")
                        .WithMany()
                        .HasForeignKey("FkLatestTrackPackageEventId")
                        .OnDelete(DeleteBehavior.NoAction);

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

                    b.Navigation("FkLatestTrackPackageEvent");

                    b.Navigation("FkRate");

                    b.Navigation("FkServiceRule");

                    b.Navigation("FkSubClient");

                    b.Navigation("FkSystemRate");
                });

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

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.PackageUspsCustomsDetails", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.Package", "FkPackage")
                        .WithOne("FkPackageUspsCustomsDetails")
                        .HasForeignKey("ParcelPrep.Reports.Data.Models.PackageUspsCustomsDetails", "FkPackageId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkPackage");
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

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.RateEstimateGroup", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.SubClient", "FkSubClient")
                        .WithMany()
                        .HasForeignKey("FkSubClientId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkSubClient");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.RateEstimateGroupEvent", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.RateEstimateGroup", "FkRateEstimateGroup")
                        .WithMany()
                        .HasForeignKey("FkRateEstimateGroupId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkRateEstimateGroup");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.RecurlySubscriptionAddOn", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.SubClient", "FkSubClient")
                        .WithMany("FkRecurlySubscriptionAddOns")
                        .HasForeignKey("FkSubClientId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkSubClient");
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

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ShippingAddress", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.Client", "FkClient")
                        .WithMany("FkShippingAddresses")
                        .HasForeignKey("FkClientId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkClient");
                });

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

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.SubClientMarkup", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.SubClient", "FkSubClient")
                        .WithMany()
                        .HasForeignKey("FkSubClientId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkSubClient");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.TrackContainer", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.Container", "FkContainer")
                        .WithMany("FkTrackContainers")
                        .HasForeignKey("FkContainerId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkContainer");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.TrackPackage", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.CarrierEventCode", "FkCarrierEventCode")
                        .WithMany()
                        .HasForeignKey("FkCarrierEventCodeId");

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

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.WebJobEvent", b =>
                {
                    b.HasOne("ParcelPrep.Reports.Data.Models.WebJob", "FkWebJob")
                        .WithMany("FkWebJobEventId")
                        .HasForeignKey("FkWebJobId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FkWebJob");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.ActiveGroup", b =>
                {
                    b.Navigation("FkBinMaps");

                    b.Navigation("FkBins");

                    b.Navigation("FkRates");

                    b.Navigation("FkServiceRules");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Client", b =>
                {
                    b.Navigation("FkActiveGroups");

                    b.Navigation("FkShippingAddresses");

                    b.Navigation("FkSites");

                    b.Navigation("FkSubClients");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Container", b =>
                {
                    b.Navigation("FkContainerEvents");

                    b.Navigation("FkPackages");

                    b.Navigation("FkTrackContainers");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Efn", b =>
                {
                    b.Navigation("FkEfnScanForm")
                        .IsRequired();

                    b.Navigation("FkEfnSummary")
                        .IsRequired();
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.EfnScanForm", b =>
                {
                    b.Navigation("FkEfnScanFormVolumes");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.Package", b =>
                {
                    b.Navigation("FkExtraServiceCodes");

                    b.Navigation("FkPackageEvents");

                    b.Navigation("FkPackageUspsCustomsDetails");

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

                    b.Navigation("FkIntegrationConnections");

                    b.Navigation("FkRecurlySubscriptionAddOns");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.TrackPackage", b =>
                {
                    b.Navigation("FkTrackPackageEvents");
                });

            modelBuilder.Entity("ParcelPrep.Reports.Data.Models.WebJob", b =>
                {
                    b.Navigation("FkWebJobEventId");
                });
        }
    }
}
