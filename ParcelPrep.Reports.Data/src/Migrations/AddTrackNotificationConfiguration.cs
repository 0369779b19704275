/*
 * Reverses an EF Core migration by removing the track-notification and email-server schema. It
 * drops SubClients' two configuration foreign keys, five tables, the matching SubClients indexes
 * and id columns, and the email address columns on ShippingAddresses and Packages. The steps run
 * in dependency order: constraints first, then tables, then indexes and columns.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ParcelPrep.Reports.Data.Migrations
{
    /// <inheritdoc />
    public partial class AddTrackNotificationConfiguration : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Both foreign keys on SubClients are dropped first because the tables they reference
            // are dropped below, and a referenced table cannot be dropped while a constraint still
            // points at it.
            migrationBuilder.DropForeignKey(
                name: "FK_SubClients_EmailServerConfigurations_FkEmailServerConfigurationId",
                table: "SubClients");

            migrationBuilder.DropForeignKey(
                name: "FK_SubClients_TrackNotificationConfigurations_FkTrackNotificationConfigurationId",
                table: "SubClients");

            migrationBuilder.DropTable(
                name: "CarrierEventCodeMappings");

            migrationBuilder.DropTable(
                name: "EmailServerConfigurations");

            migrationBuilder.DropTable(
                name: "TrackNotificationCategoryMappings");

            migrationBuilder.DropTable(
                name: "TrackNotificationCategories");

            migrationBuilder.DropTable(
                name: "TrackNotificationConfigurations");

            // Each index is dropped before the column it is named after, since a column still
            // covered by an index may not be droppable.
            migrationBuilder.DropIndex(
                name: "IX_SubClients_FkEmailServerConfigurationId",
                table: "SubClients");

            migrationBuilder.DropIndex(
                name: "IX_SubClients_FkTrackNotificationConfigurationId",
                table: "SubClients");

            migrationBuilder.DropColumn(
                name: "FkEmailServerConfigurationId",
                table: "SubClients");

            migrationBuilder.DropColumn(
                name: "FkTrackNotificationConfigurationId",
                table: "SubClients");

            // Dropping these columns deletes any email addresses already stored, so rolling back
            // loses that data.
            migrationBuilder.DropColumn(
                name: "EmailAddress",
                table: "ShippingAddresses");

            migrationBuilder.DropColumn(
                name: "ToEmailAddress",
                table: "Packages");
        }
    }
}
