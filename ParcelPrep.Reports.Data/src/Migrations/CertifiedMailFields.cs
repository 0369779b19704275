/*
 * An Entity Framework Core migration whose Up method adds two nullable fee columns to SubClients,
 * a nullable AccountId column to RecurlySubscriptionAddOns and a required IsCertifiedMail flag to
 * Packages, and whose Down method drops those same four columns.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ParcelPrep.Reports.Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(ReportsDbContext))]
    [Migration("20241204162545_CertifiedMailFields")]
    public partial class CertifiedMailFields : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // decimal(18,2) allows up to 16 digits before the point and 2 after. It is nullable,
            // so existing SubClients rows get null instead of a fee.
            migrationBuilder.AddColumn<decimal>(
                name: "CertifiedMailProcessingFlatFee",
                table: "SubClients",
                type: "decimal(18,2)",
                unicode: false,
                precision: 18,
                scale: 2,
                nullable: true);

            // Same column shape as the fee above, also left null on existing rows.
            migrationBuilder.AddColumn<decimal>(
                name: "CertifiedMailERRProcessingFlatFee",
                table: "SubClients",
                type: "decimal(18,2)",
                unicode: false,
                precision: 18,
                scale: 2,
                nullable: true);

            // varchar(50) holds up to 50 non-Unicode characters. Because it is nullable, existing
            // add-on rows stay valid.
            migrationBuilder.AddColumn<string>(
                name: "AccountId",
                table: "RecurlySubscriptionAddOns",
                type: "varchar(50)",
                unicode: false,
                maxLength: 50,
                nullable: true);

            // This column is non-null, so the default of false fills it on every existing Packages
            // row.
            migrationBuilder.AddColumn<bool>(
                name: "IsCertifiedMail",
                table: "Packages",
                type: "bit",
                unicode: false,
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping a column discards any values stored in it since Up ran.
            migrationBuilder.DropColumn(
                name: "CertifiedMailProcessingFlatFee",
                table: "SubClients");

            migrationBuilder.DropColumn(
                name: "CertifiedMailERRProcessingFlatFee",
                table: "SubClients");

            migrationBuilder.DropColumn(
                name: "AccountId",
                table: "RecurlySubscriptionAddOns");

            migrationBuilder.DropColumn(
                name: "IsCertifiedMail",
                table: "Packages");
        }
    }
}
