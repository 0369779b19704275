using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ParcelPrep.Reports.Data.Migrations
{
    [DbContext(typeof(ReportsDbContext))]
    [Migration("20240626231527_AddOutputFileNameToOrderShipment")]
    public partial class AddOutputFileNameToOrderShipment : Migration
    {
    }
}
