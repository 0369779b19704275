/*
 * Pairs the bytes of the unmanifested-package export with its file name.
 */
namespace ParcelPrep.Web.Domain.Models.Package;

public class UnmanifestedPackageExport
{
    public byte[] FileContents { get; set; }
    public string FileName { get; set; }

}
