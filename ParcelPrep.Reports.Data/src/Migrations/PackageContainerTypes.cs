/*
 * Creates the SQL Server table that holds package container types in Up and drops it in Down, so
 * rolling back removes the table along with every row it holds. Each row records a carrier,
 * service type, type, description, sort order, enabled flag and UTC creation time.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ParcelPrep.Reports.Data.Migrations
{
    /// <inheritdoc />
    public partial class PackageContainerTypes : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Id is an identity column seeded at 1 and stepping by 1, so the database assigns keys
            // on insert. Every column is non-nullable, and the text columns are varchar capped at
            // 50 or 80 characters.
            migrationBuilder.CreateTable(
                name: "PackageContainerTypes",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", unicode: false, nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    IsEnabled = table.Column<bool>(type: "bit", unicode: false, nullable: false),
                    ServiceType = table.Column<string>(type: "varchar(50)", unicode: false, maxLength: 50, nullable: false),
                    Type = table.Column<string>(type: "varchar(50)", unicode: false, maxLength: 50, nullable: false),
                    Carrier = table.Column<string>(type: "varchar(50)", unicode: false, maxLength: 50, nullable: false),
                    Description = table.Column<string>(type: "varchar(80)", unicode: false, maxLength: 80, nullable: false),
                    SortOrder = table.Column<int>(type: "int", unicode: false, nullable: false),
                    CreateDateUtc = table.Column<DateTime>(type: "datetime2", unicode: false, nullable: false)
                },
                constraints: table =>
                {
                    // Ties the primary key, named PK_PackageContainerTypes, to the identity Id
                    // column.
                    table.PrimaryKey("PK_PackageContainerTypes", x => x.Id);
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverses Up; any data stored in the table is lost.
            migrationBuilder.DropTable(
                name: "PackageContainerTypes");
        }
    }
}
