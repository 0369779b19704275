/*
 * Reverts this migration's schema by dropping six integration tables in Down.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace ParcelPrep.Reports.Data.Migrations;

public partial class IntegrationConfiguration : Migration
{
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // The three value tables are dropped first, ahead of the field mapping, filter and setting
        // tables whose names they share.
        migrationBuilder.DropTable(
            name: "IntegrationFieldMappingValues");

        migrationBuilder.DropTable(
            name: "IntegrationFilterValues");

        migrationBuilder.DropTable(
            name: "IntegrationSettingValues");

        // The field mapping, filter and setting tables are dropped only after their value tables
        // are gone.
        migrationBuilder.DropTable(
            name: "IntegrationFieldMappings");

        migrationBuilder.DropTable(
            name: "IntegrationFilters");

        migrationBuilder.DropTable(
            name: "IntegrationSettings");
    }
}
