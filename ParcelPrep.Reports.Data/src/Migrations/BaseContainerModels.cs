/*
 * Reverts this migration by dropping the ContainerEvents, TrackContainers and Containers tables
 * and removing the DropShipSiteTitle column from Bins.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ParcelPrep.Reports.Data.Migrations
{
    /// <inheritdoc />
    public partial class BaseContainerModels : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "ContainerEvents");

            migrationBuilder.DropTable(
                name: "TrackContainers");

            migrationBuilder.DropTable(
                name: "Containers");

            // The Bins table itself stays, but any values stored in this column are lost when it
            // is dropped.
            migrationBuilder.DropColumn(
                name: "DropShipSiteTitle",
                table: "Bins");
        }
    }
}
