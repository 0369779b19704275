/*
 * Rolls back a schema change by dropping the Markups table, then removing the AccountName and
 * IntegrationType columns from Orders.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ParcelPrep.Reports.Data.Migrations
{
    /// <inheritdoc />
    public partial class Markups : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "Markups");

            // Dropping a column deletes the values stored in it, and rolling back does not restore
            // them.
            migrationBuilder.DropColumn(
                name: "AccountName",
                table: "Orders");

            migrationBuilder.DropColumn(
                name: "IntegrationType",
                table: "Orders");
        }
    }
}
