using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace ParcelPrep.Reports.Data.Migrations
{
    public partial class UpdateOrdersCustomerReferenceField : Migration
    {
    }
}
