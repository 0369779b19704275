using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;


namespace ParcelPrep.Reports.Data.Migrations;


public partial class ModifyRateEstimateGroupsTable : Migration {}
