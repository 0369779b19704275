/*
 * Carries the Base64ZPL string and the package container type for a PDF download request.
 */
namespace ParcelPrep.Web.Shared.Models
{
    public class DownloadPdfFromZplRequest
    {
        public string Base64ZPL { get; set; } = null!;
        public string PackageContainerType { get; set; } = null!;
    }
}
