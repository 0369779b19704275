/*
 * Pairs the bytes of the package export file with its file name.
 */
namespace ParcelPrep.Web.Domain.Models.Package;

public class PackageLatestDetailForPackagesExport
{
    public byte[] FileContents { get; set; }
    public string FileName { get; set; }

}
