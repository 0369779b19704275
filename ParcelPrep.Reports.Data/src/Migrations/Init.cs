/*
 * Rolls the database schema back by dropping sixteen tables, one DropTable call each, in the fixed
 * order written below.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace ParcelPrep.Reports.Data.Migrations;

public partial class Init : Migration
{
    /// <summary>
    /// EF Core calls Down when the database is updated to a migration earlier than this one, for
    /// example to the empty state with target 0.
    /// </summary>
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Each drop becomes its own step in the generated rollback script, and the steps run in
        // the order written.
        migrationBuilder.DropTable(name: "EvsCodes");

        migrationBuilder.DropTable(name: "PackageEvents");

        migrationBuilder.DropTable(name: "Sequences");

        migrationBuilder.DropTable(name: "TrackPackageEvents");

        migrationBuilder.DropTable(name: "TrackPackages");

        migrationBuilder.DropTable(name: "WebJobEvents");

        migrationBuilder.DropTable(name: "Packages");

        migrationBuilder.DropTable(name: "WebJobs");

        migrationBuilder.DropTable(name: "BinMaps");

        migrationBuilder.DropTable(name: "Bins");

        migrationBuilder.DropTable(name: "Rates");

        migrationBuilder.DropTable(name: "ServiceRules");

        migrationBuilder.DropTable(name: "ActiveGroups");

        migrationBuilder.DropTable(name: "SubClients");

        migrationBuilder.DropTable(name: "Sites");

        migrationBuilder.DropTable(name: "Clients");
    }
}
