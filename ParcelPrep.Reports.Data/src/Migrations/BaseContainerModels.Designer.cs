using ParcelPrep.Reports.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace ParcelPrep.Reports.Data.Migrations
{
    public partial class BaseContainerModels : Migration
    {
    }
}
