namespace ParcelPrep.Reports.Data.Migrations
{
    using System;
    using System.Data.Common;
    using Microsoft.Data.SqlClient;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    using DaldeZoCore.Common;
    using DaldeZoCore.ParcelPrepExtensions;

    /// <summary>
    /// This EndDateForActiveGroups class is an instance of a database table migration which can
    /// do an upgrade or a downgrade to the ActiveGroups table.
    /// </summary>
    [DbContext(typeof(ReportsDbContext)), Migration("20240923191750_EndDateForActiveGroups")]
    public partial class EndDateForActiveGroups : Migration
    {
        /// <summary>
        /// Up and Down must stay mirror images so the migration can be reverted.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so existing ActiveGroups rows need no default and keep a
            // null end date after the upgrade.
            migrationBuilder.AddColumn<DateTime>(
                name: "EndDateUtc",
                table: "ActiveGroups",
                type: "datetime2",
                unicode: false,
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "EndDateUtc",
                table: "ActiveGroups");
        }
    }
}
