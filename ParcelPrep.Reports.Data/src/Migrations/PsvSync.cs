/*
 * Reverts the PsvSync schema change by dropping four Psv sync tables when EF Core migrates the
 * database back.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ParcelPrep.Reports.Data.Migrations
{
    public partial class PsvSync : Migration
    {
        /// <summary>
        /// DropTable also deletes each table's rows, so rolling back loses all stored sync records.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "PsvAccountSyncs");

            migrationBuilder.DropTable(
                name: "PsvJobSyncs");

            migrationBuilder.DropTable(
                name: "PsvSyncStatuses");

            migrationBuilder.DropTable(
                name: "PsvInvoiceSyncs");
        }
    }
}
