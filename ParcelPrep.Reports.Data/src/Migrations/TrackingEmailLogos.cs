/*
 * Adds an optional logo file name column to TrackNotificationConfigurations and rebuilds the
 * MisIntegrationAssociations-to-SubClients foreign key so that deleting a SubClient also deletes
 * its associations. Down reverses both changes, restoring the key without a delete action.
 */
namespace ParcelPrep.Reports.Data.Migrations;

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

/// <inheritdoc />
[DbContext(typeof(ReportsDbContext))]
[Migration("20241203181010_TrackingEmailLogos")]
public partial class TrackingEmailLogos : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // The key is dropped first so it can be recreated with cascade delete below, since adding
        // a key with the same name while the old one exists would clash.
        migrationBuilder.DropForeignKey(
            name: "FK_MisIntegrationAssociations_SubClients_FkSubClientId",
            table: "MisIntegrationAssociations");

        // Nullable, so existing rows need no value when the column is added.
        migrationBuilder.AddColumn<string>(
            name: "LogoFileName",
            table: "TrackNotificationConfigurations",
            type: "varchar(50)",
            unicode: false,
            maxLength: 50,
            nullable: true);

        migrationBuilder.AddForeignKey(
            name: "FK_MisIntegrationAssociations_SubClients_FkSubClientId",
            table: "MisIntegrationAssociations",
            column: "FkSubClientId",
            principalTable: "SubClients",
            principalColumn: "Id",
            onDelete: ReferentialAction.Cascade);
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.DropForeignKey(
            name: "FK_MisIntegrationAssociations_SubClients_FkSubClientId",
            table: "MisIntegrationAssociations");

        migrationBuilder.DropColumn(
            name: "LogoFileName",
            table: "TrackNotificationConfigurations");

        // No onDelete is given here, so the provider's default referential action applies.
        migrationBuilder.AddForeignKey(
            name: "FK_MisIntegrationAssociations_SubClients_FkSubClientId",
            table: "MisIntegrationAssociations",
            column: "FkSubClientId",
            principalTable: "SubClients",
            principalColumn: "Id");
    }
}
