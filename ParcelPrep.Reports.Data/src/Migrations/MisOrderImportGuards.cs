/*
 * Adds a table of per-sub-client integration logins and links orders both to it and to
 * sub-clients, as EF Core schema steps for SQL Server. Up adds two nullable int columns to Orders,
 * creates the association table, builds indexes, and only then adds the Orders foreign keys, once
 * both sides exist. Down undoes this, dropping the Orders foreign keys before the table they point
 * to.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ParcelPrep.Reports.Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(ReportsDbContext))]
    [Migration("20241122142730_MisOrderImportGuards")]
    public partial class MisOrderImportGuards : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Both new Orders columns are nullable, so existing rows stay valid with null and need
            // no default value.
            migrationBuilder.AddColumn<int>(
                name: "FkMisIntegrationAssociationId",
                table: "Orders",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "FkSubClientId",
                table: "Orders",
                type: "int",
                nullable: true);

            // Id is an identity starting at 1 with step 1; every row must name a sub-client.
            migrationBuilder.CreateTable(
                name: "MisIntegrationAssociations",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Login = table.Column<string>(type: "varchar(100)", maxLength: 100, nullable: false),
                    Password = table.Column<string>(type: "nvarchar(30)", nullable: false),
                    FkSubClientId = table.Column<int>(type: "int", nullable: false),
                    IntegrationType = table.Column<int>(type: "int", nullable: false),
                    CreatedWhen = table.Column<DateTime>(type: "datetime2", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_MisIntegrationAssociations", x => x.Id);
                    // Deleting a SubClients row also deletes its associations through this
                    // cascade.
                    table.ForeignKey(
                        name: "FK_MisIntegrationAssociations_SubClients_FkSubClientId",
                        column: x => x.FkSubClientId,
                        principalTable: "SubClients",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateIndex(
                name: "IX_Orders_FkMisIntegrationAssociationId",
                table: "Orders",
                column: "FkMisIntegrationAssociationId");

            migrationBuilder.CreateIndex(
                name: "IX_Orders_FkSubClientId",
                table: "Orders",
                column: "FkSubClientId");

            // Each sub-client can hold at most one association per IntegrationType value; for
            // example, sub-client 7 with type 2 can appear only once.
            migrationBuilder.CreateIndex(
                name: "IX_MisIntegrationAssociations_FkSubClientId_IntegrationType",
                table: "MisIntegrationAssociations",
                columns: new[] { "FkSubClientId", "IntegrationType" },
                unique: true);

            // No onDelete is given, so the database refuses to delete an association that orders
            // still reference.
            migrationBuilder.AddForeignKey(
                name: "FK_Orders_MisIntegrationAssociations_FkMisIntegrationAssociationId",
                table: "Orders",
                column: "FkMisIntegrationAssociationId",
                principalTable: "MisIntegrationAssociations",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Orders_SubClients_FkSubClientId",
                table: "Orders",
                column: "FkSubClientId",
                principalTable: "SubClients",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign keys go first, because dropping MisIntegrationAssociations fails while
            // Orders still references it.
            migrationBuilder.DropForeignKey(
                name: "FK_Orders_MisIntegrationAssociations_FkMisIntegrationAssociationId",
                table: "Orders");

            migrationBuilder.DropForeignKey(
                name: "FK_Orders_SubClients_FkSubClientId",
                table: "Orders");

            migrationBuilder.DropTable(
                name: "MisIntegrationAssociations");

            // Indexes are dropped before their columns, because SQL Server will not drop a column
            // that an index still uses.
            migrationBuilder.DropIndex(
                name: "IX_Orders_FkMisIntegrationAssociationId",
                table: "Orders");

            migrationBuilder.DropIndex(
                name: "IX_Orders_FkSubClientId",
                table: "Orders");

            migrationBuilder.DropColumn(
                name: "FkMisIntegrationAssociationId",
                table: "Orders");

            migrationBuilder.DropColumn(
                name: "FkSubClientId",
                table: "Orders");
        }
    }
}
