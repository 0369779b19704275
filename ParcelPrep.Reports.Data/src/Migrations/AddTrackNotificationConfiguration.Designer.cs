#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ParcelPrep.Reports.Data.Migrations
{
    [DbContext(typeof(ReportsDbContext))]
    [Migration("20240702151634_AddTrackNotificationConfiguration")]
    public partial class AddTrackNotificationConfiguration : Migration
    {
    }
}
