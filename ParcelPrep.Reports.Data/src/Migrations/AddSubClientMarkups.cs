/*
 * Adds a SubClientMarkups table that holds a carrier, a flat fee and a percentage for each
 * SubClient row. Up creates the table with its key, foreign key and index, and Down removes it
 * again.
 */
#nullable disable

using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using ParcelPrep.Reports.Data;

#nullable disable

namespace ParcelPrep.Reports.Data.Migrations
{
    [DbContext(typeof(ReportsDbContext))]
    [Migration("20240409135114_AddSubClientMarkups")]
    public partial class AddSubClientMarkups : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Every column is NOT NULL, so each markup row needs a carrier, both amounts and a
            // create date. The decimal(18,2) amounts keep two fractional digits.
            migrationBuilder.CreateTable(
                name: "SubClientMarkups",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", unicode: false, nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    FkSubClientId = table.Column<int>(type: "int", unicode: false, nullable: false),
                    Carrier = table.Column<string>(type: "varchar(50)", unicode: false, maxLength: 50, nullable: false),
                    MarkupFlatFee = table.Column<decimal>(type: "decimal(18,2)", unicode: false, nullable: false),
                    MarkupPercentage = table.Column<decimal>(type: "decimal(18,2)", unicode: false, nullable: false),
                    CreateDateUtc = table.Column<DateTime>(type: "datetime2", unicode: false, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SubClientMarkups", x => x.Id);
                    // With Restrict, a SubClients row that still has markup rows cannot be deleted
                    // until those rows are removed.
                    table.ForeignKey(
                        name: "FK_SubClientMarkups_SubClients_FkSubClientId",
                        column: x => x.FkSubClientId,
                        principalTable: "SubClients",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Indexes the foreign key so that looking up one SubClient's markups does not scan the
            // whole table.
            migrationBuilder.CreateIndex(
                name: "IX_SubClientMarkups_FkSubClientId",
                table: "SubClientMarkups",
                column: "FkSubClientId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its key, foreign key and index, and deletes any
            // stored markups.
            migrationBuilder.DropTable(
                name: "SubClientMarkups");
        }
    }
}
