using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ParcelPrep.Reports.Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(ReportsDbContext))]
    [Migration("20240716185406_AddVirtualOrderToShipment")]
    public partial class AddVirtualOrderToShipment : Migration
    {
    }
}
