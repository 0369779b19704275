/*
 * Carries a generated delivery summary file as bytes with its name.
 */
namespace ParcelPrep.Web.Domain.Models.Package
{
    public class PackageDeliverySummaryExport
    {
        public byte[] FileContents { get; set; }
        public string FileName { get; set; }
    }
}
