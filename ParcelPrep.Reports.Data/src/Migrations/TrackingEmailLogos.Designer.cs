using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ParcelPrep.Reports.Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(ReportsDbContext))]
    [Migration("20241203181010_TrackingEmailLogos")]
    public partial class TrackingEmailLogos : Migration
    {
    }
}
