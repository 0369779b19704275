/*
 * Rolls back the pickup schema by dropping the PickupEvents and Pickups tables when this migration
 * is reverted.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ParcelPrep.Reports.Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(ReportsDbContext))]
    [Migration("20240604163634_addPickupModels")]
    public partial class addPickupModels : Migration
    {


        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // PickupEvents goes first, so any foreign key it holds to Pickups is already gone when
            // Pickups is dropped.
            migrationBuilder.DropTable(
                name: "PickupEvents");

            // Dropping the table deletes its stored rows, so a rollback loses all pickup data.
            migrationBuilder.DropTable(
                name: "Pickups");
        }
    }
}
