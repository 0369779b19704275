using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ParcelPrep.Reports.Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(ReportsDbContext))]
    [Migration("20241119233056_PsvSync")]
    public partial class PsvSync : Migration
    {
    }
}
