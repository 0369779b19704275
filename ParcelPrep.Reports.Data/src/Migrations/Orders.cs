using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ParcelPrep.Reports.Data.Migrations
{
    [DbContext(typeof(ReportsDbContext))]
    [Migration("20240523154859_Orders")]
    public partial class Orders : Migration
    {
    }
}
