/*
 * One exported invoice expense row per package: recipient, references, zone, weight, and cost and
 * charge figures. TotalCost and TotalCharge are stored values here, set by whatever fills the row.
 */
namespace ParcelPrep.Web.Domain.Models.Package
{
    public class PackageInvoiceExpenseSummaryExportVM
    {

        public string SubClientName { get; set; }
        public DateTime ProcessedDate { get; set; }
        public string Carrier { get; set; }
        public string ServiceType { get; set; }
        public string ToName { get; set; }
        public string TrackingNumber { get; set; }
        public string CustomerReferenceNumber1 { get; set; }
        public string CustomerReferenceNumber2 { get; set; }

        public decimal Cost { get; set; }
        public decimal Charge { get; set; }
        public decimal ExtraServiceFee { get; set; }
        public decimal TotalCost { get; set; }
        public decimal TotalCharge { get; set; }
        public string Zone { get; set; }
        public decimal WeightInOunces { get; set; }
    }
}
