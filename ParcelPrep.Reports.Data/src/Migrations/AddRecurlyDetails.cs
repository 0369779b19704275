/*
 * Adds two nullable columns to SubClients: RecurlyAccountId as varchar(50) and RecurlyUnitAmount
 * as decimal(18,2). Down drops both. Existing rows get NULL in each, which matches the string and
 * decimal? properties on SubClient.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ParcelPrep.Reports.Data.Migrations
{
    /// <inheritdoc />
    public partial class AddRecurlyDetails : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<string>(
                name: "RecurlyAccountId",
                table: "SubClients",
                type: "varchar(50)",
                maxLength: 50,
                nullable: true);

            // Precision 18 with scale 2 keeps at most 16 digits before the point and two after it,
            // so a value such as 12.345 cannot be held exactly.
            migrationBuilder.AddColumn<decimal>(
                name: "RecurlyUnitAmount",
                table: "SubClients",
                type: "decimal(18,2)",
                precision: 18,
                scale: 2,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "RecurlyAccountId",
                table: "SubClients");

            migrationBuilder.DropColumn(
                name: "RecurlyUnitAmount",
                table: "SubClients");
        }
    }
}
