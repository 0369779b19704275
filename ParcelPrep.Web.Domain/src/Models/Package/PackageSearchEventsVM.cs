/*
 * Holds one tracking event for a package search result. EventDate and EventLocation may be null.
 */
namespace ParcelPrep.Web.Domain.Models.Package;

public class PackageSearchEventsVM
{
    public string EventDescription { get; set; }
    public string? EventLocation { get; set; }
    public string EventZip { get; set; }
    public string EventCode { get; set; }
    public string EventStatus { get; set; }
    public DateTime? EventDate { get; set; }
}
