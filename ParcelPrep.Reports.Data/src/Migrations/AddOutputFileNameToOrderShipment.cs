/*
 * Migration that adds two columns to OrderShipments: a nullable integer linked to WebJobEvents.Id
 * through an index and foreign key, and a required varchar(50) OutputFileName; Down removes them
 * in reverse order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ParcelPrep.Reports.Data.Migrations
{
    [DbContext(typeof(ReportsDbContext))]
    [Migration("20240626231527_AddOutputFileNameToOrderShipment")]
    public partial class AddOutputFileNameToOrderShipment : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing shipment rows can stay without an event reference.
            migrationBuilder.AddColumn<int>(
                name: "FkWebJobEventId",
                table: "OrderShipments",
                type: "int",
                unicode: false,
                nullable: true);

            // Non-null with an empty-string default, so existing rows get "" when the column is
            // added.
            migrationBuilder.AddColumn<string>(
                name: "OutputFileName",
                table: "OrderShipments",
                type: "varchar(50)",
                unicode: false,
                maxLength: 50,
                nullable: false,
                defaultValue: "");

            migrationBuilder.CreateIndex(
                name: "IX_OrderShipments_FkWebJobEventId",
                table: "OrderShipments",
                column: "FkWebJobEventId");

            // NoAction makes the database refuse to delete a WebJobEvents row that any shipment
            // still references.
            migrationBuilder.AddForeignKey(
                name: "FK_OrderShipments_WebJobEvents_FkWebJobEventId",
                table: "OrderShipments",
                column: "FkWebJobEventId",
                principalTable: "WebJobEvents",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The constraint and index go first, because the column cannot be dropped while they
            // depend on it.
            migrationBuilder.DropForeignKey(
                name: "FK_OrderShipments_WebJobEvents_FkWebJobEventId",
                table: "OrderShipments");

            migrationBuilder.DropIndex(
                name: "IX_OrderShipments_FkWebJobEventId",
                table: "OrderShipments");

            migrationBuilder.DropColumn(
                name: "FkWebJobEventId",
                table: "OrderShipments");

            // Dropping this column discards all stored output file names.
            migrationBuilder.DropColumn(
                name: "OutputFileName",
                table: "OrderShipments");
        }
    }
}
