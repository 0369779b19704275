/*
 * Reshapes the event columns of TrackPackages and adjusts seed rows. Up deletes Sequences row 7,
 * drops EvsEventDate and EvsEventLocation, renames the four remaining Evs columns, sets Name and
 * Number on Sequences row 3, and inserts WebJobEvents row 28. Down undoes each change, beginning
 * with removing that inserted row and ending by inserting Sequences row 7 again.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ParcelPrep.Reports.Data.Migrations
{
    /// <inheritdoc />
    public partial class ModifiedTrackingFields : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DeleteData(
                table: "Sequences",
                keyColumn: "Id",
                keyValue: 7);

            // Dropping these columns discards their data. Down re-adds them as empty nullable
            // varchar(max) columns, so a rollback does not bring back old values.
            migrationBuilder.DropColumn(
                name: "EvsEventDate",
                table: "TrackPackages");

            migrationBuilder.DropColumn(
                name: "EvsEventLocation",
                table: "TrackPackages");

            // RenameColumn changes only the name and keeps type and data. On SQL Server EF Core
            // issues each rename through sp_rename, in the order written.
            migrationBuilder.RenameColumn(
                name: "EvsEventZip",
                table: "TrackPackages",
                newName: "EventZip");

            migrationBuilder.RenameColumn(
                name: "EvsEventSource",
                table: "TrackPackages",
                newName: "EventCode");

            migrationBuilder.RenameColumn(
                name: "EvsEventDescription",
                table: "TrackPackages",
                newName: "EventDescription");

            migrationBuilder.RenameColumn(
                name: "EvsEventCode",
                table: "TrackPackages",
                newName: "EventSource");

            // Only the Name and Number of Sequences row 3 change; the other columns keep their
            // values. Down writes a different Name back with Number 1.
            migrationBuilder.UpdateData(
                table: "Sequences",
                keyColumn: "Id",
                keyValue: 3,
                columns: new[] { "Name", "Number" },
                values: new object[] { "TrackpPackageCode", 1 });

            // Inserts WebJobEvents row 28 with a fixed Id and CreateDateUtc. FkWebJobId must name
            // an existing WebJobs row, since WebJobEvents references WebJobs through a required
            // foreign key, otherwise the insert fails.
            migrationBuilder.InsertData(
                table: "WebJobEvents",
                columns: new[] { "Id", "CreateDateUtc", "Description", "FkWebJobId", "Name", "TotalRecords" },
                values: new object[] { 28, new DateTime(2022, 6, 14, 16, 38, 5, 225, DateTimeKind.Utc).AddTicks(953), "Filter Tracked Packages dataset for valid tracking codes successful.", 7, "JobEvent.UpdateTrackingSequence", 0 });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Removing the seeded row by its fixed Id undoes the InsertData in Up.
            migrationBuilder.DeleteData(
                table: "WebJobEvents",
                keyColumn: "Id",
                keyValue: 28);

            migrationBuilder.RenameColumn(
                name: "EventZip",
                table: "TrackPackages",
                newName: "EvsEventZip");

            migrationBuilder.RenameColumn(
                name: "EventSource",
                table: "TrackPackages",
                newName: "EvsEventCode");

            migrationBuilder.RenameColumn(
                name: "EventDescription",
                table: "TrackPackages",
                newName: "EvsEventDescription");

            migrationBuilder.RenameColumn(
                name: "EventCode",
                table: "TrackPackages",
                newName: "EvsEventSource");

            // The restored columns come back as varchar(max) text and hold NULL in every existing
            // row.
            migrationBuilder.AddColumn<string>(
                name: "EvsEventDate",
                table: "TrackPackages",
                type: "varchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "EvsEventLocation",
                table: "TrackPackages",
                type: "varchar(max)",
                nullable: true);

            migrationBuilder.UpdateData(
                table: "Sequences",
                keyColumn: "Id",
                keyValue: 3,
                columns: new[] { "Name", "Number" },
                values: new object[] { "TrackpPackageDate", 1 });

            // Recreates Sequences row 7 under the same Id Up deleted, so anything keyed on that Id
            // finds it again after rollback.
            migrationBuilder.InsertData(
                table: "Sequences",
                columns: new[] { "Id", "CreateDateUtc", "Description", "Name", "Number", "Type" },
                values: new object[] { 7, new DateTime(2022, 6, 14, 16, 38, 5, 225, DateTimeKind.Utc).AddTicks(953), "Date for Track Packages, EVS query", "TrackpPackageLocation", 1, "Bin" });
        }
    }
}
