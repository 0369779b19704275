/*
 * Plain data holder for one import field: its name, value, type and required flag.
 */
namespace ParcelPrep.Web.Domain.Models.Excel;

public class ImportField
{
    public bool IsRequired { get; set; }
    public string Name { get; set; }
    public string Value { get; set; }
    public string Type { get; set; }
}
