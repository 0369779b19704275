/*
 * Adds nullable datetime2 EventDate columns to TrackPackageEvents and TrackPackages, and a
 * nullable varchar(max) EventLocation column to TrackPackages. Down drops the same three columns.
 * Every new column allows NULL, so Up succeeds on tables that already hold rows, and those rows
 * simply hold NULL in the new columns.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ParcelPrep.Reports.Data.Migrations
{
    /// <inheritdoc />
    public partial class AddEventDateToTrackEvents : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<DateTime>(
                name: "EventDate",
                table: "TrackPackageEvents",
                type: "datetime2",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "EventDate",
                table: "TrackPackages",
                type: "datetime2",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "EventLocation",
                table: "TrackPackages",
                type: "varchar(max)",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping a column discards its contents, so rolling back loses every event date and
            // location written since Up ran.
            migrationBuilder.DropColumn(
                name: "EventDate",
                table: "TrackPackageEvents");

            migrationBuilder.DropColumn(
                name: "EventDate",
                table: "TrackPackages");

            migrationBuilder.DropColumn(
                name: "EventLocation",
                table: "TrackPackages");
        }
    }
}
