/*
 * Holds search text plus optional client, sub-client and site filters.
 */
namespace ParcelPrep.Web.Domain.Models.Package;

public class PackageSearchRequestVM
{
    public string? ClientName { get; set; }
    public string? SubClientName { get; set; }
    public string? SiteName { get; set; }
    public string? SearchString { get; set; }
}
