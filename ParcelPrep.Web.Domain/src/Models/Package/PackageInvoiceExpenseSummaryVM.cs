/*
 * Holds one invoice or expense row for a package. The totals and the tracking link are computed on
 * each read from the stored fields and from Carrier, which is inherited from ServiceTypeDisplayVM.
 */
using ParcelPrep.Web.Shared;
using ParcelPrep.Web.Shared.Models;

namespace ParcelPrep.Web.Domain.Models.Package;

public class PackageInvoiceExpenseSummaryVM : ServiceTypeDisplayVM
{
    public int Id { get; set; }
    public DateTime ProcessedDate { get; set; }
    public string? ToName { get; set; }
    public string? ToAddressLine1 { get; set; }
    public string? ToAddressLine2 { get; set; }
    public string? ToCity { get; set; }
    public string? ToState { get; set; }
    public string? ToZip5 { get; set; }
    public string? TrackingNumber { get; set; }
    /// <summary>
    /// Recomputed on every read, so changing Carrier or TrackingNumber changes the link.
    /// </summary>
    public string? TrackingNumberUrl => DisplayModelUtility.GetTrackingUrl(Carrier, TrackingNumber);
    public string? CustomerReferenceNumber1 { get; set; }
    public string? CustomerReferenceNumber2 { get; set; }
    public decimal Cost { get; set; }
    public decimal Charge { get; set; }
    public decimal ExtraServiceFee { get; set; }
    /// <summary>
    /// A zero cost stays zero even when a fee exists. For example, Cost 0 and fee 1.50 give 0,
    /// while Cost 4.00 and fee 1.50 give 5.50.
    /// </summary>
    public decimal TotalCost => Cost == 0 ? 0 : Cost + ExtraServiceFee;
    /// <summary>
    /// The fee is always added, so Charge 3.00 with fee 1.50 gives 4.50, even when Charge is 0.
    /// </summary>
    public decimal TotalCharge => Charge + ExtraServiceFee;

}
