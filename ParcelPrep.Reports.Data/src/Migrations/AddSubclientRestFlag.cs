using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using ParcelPrep.Reports.Data;

#nullable disable

namespace ParcelPrep.Reports.Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(ReportsDbContext))]
    [Migration("20241007163732_AddSubclientRestFlag")]
    public partial class AddSubclientRestFlag : Migration
    {
    }
}
