using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using ParcelPrep.Reports.Data;

#nullable disable

namespace ParcelPrep.Reports.Data.Migrations
{
    public partial class AddUspsFieldsToConnections : Migration
    {
    }
}
