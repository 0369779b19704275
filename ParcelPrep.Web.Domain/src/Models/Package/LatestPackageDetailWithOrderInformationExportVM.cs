/*
 * Flattens one package's latest tracking state, its processing details and its order and shipment
 * numbers into a single row for export.
 */
namespace ParcelPrep.Web.Domain.Models.Package
{
    public class LatestPackageDetailWithOrderInformationExportVM
    {
        public string SubClientName { get; set; }
        public DateTime ProcessedDate { get; set; }
        public string Carrier { get; set; }
        public string ServiceType { get; set; }
        public string Zone { get; set; }
        public decimal WeightInOunces { get; set; }
        public string TrackingNumber { get; set; }
        public DateTime? LastTrackingDate { get; set; }
        public string LastTrackingEvent { get; set; }
        public string LastTrackingLocation { get; set; }
        public string OrderNumber { get; set; }
        public string ShipmentNumber { get; set; }
    }
}
