/*
 * Carries a generated invoice expense summary file as bytes with its name.
 */
namespace ParcelPrep.Web.Domain.Models.Package
{
    public class PackageInvoiceExpenseSummaryExport
    {
        public byte[] FileContents { get; set; }
        public string FileName { get; set; }
    }
}
