/*
 * Carries one package of an order shipment through the web layer: owner names, carrier service,
 * measurements, both addresses, tracking, label output, cost and charge, and manifest state.
 * Everything is a settable property except Width, Length and Height, which are computed from the
 * nullable measurements on every read.
 */
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Web.Domain.Models.OrderShipmentPackages
{
    /// <summary>
    /// A package of an order shipment, with its addresses, label and charges.
    /// </summary>
    public class OrderShipmentPackageVM
    {
        public int OrderShipmentPackageId { get; set; }
        public int OrderShipmentId { get; set; }
        public string PackageIdCosmos { get; set; }
        public string ClientName { get; set; }
        public string SiteName { get; set; }
        public string SubClientName { get; set; }
        public string Carrier { get; set; }
        public string ServiceType { get; set; }
        public string PackageContainerType { get; set; }
        public int? ProcessingCategory { get; set; }
        public string OutputLabelType { get; set; }
        /// <summary>
        /// Weight and WeightInOunces are both nullable and set independently; nothing here converts
        /// one into the other.
        /// </summary>
        public decimal? Weight { get; set; }
        public decimal? WidthMeasurement { get; set; }
        public decimal? LengthMeasurement { get; set; }
        public decimal? HeightMeasurement { get; set; }
        /// <summary>
        /// Width, Length and Height are the measurements as text (null when not measured).
        /// </summary>
        public string Width => WidthMeasurement == null ? null : WidthMeasurement + "";
        /// <summary>
        /// Concatenating with an empty string uses the decimal's ToString under the current culture
        /// and keeps its scale, so 12.50m becomes "12.50", or "12,50" where the culture's decimal
        /// separator is a comma.
        /// </summary>
        public string Length => LengthMeasurement == null ? null : LengthMeasurement + "";
        public string Height => HeightMeasurement == null ? null : HeightMeasurement + "";
        public decimal? WeightInOunces { get; set; }
        public bool IsOrmd { get; set; }
        public bool SignatureRequired { get; set; }
        public string CustomerReferenceNumber { get; set; }
        public string CustomerReferenceNumber2 { get; set; }
        public string FromName { get; set; }
        public string FromFirm { get; set; }
        public string FromAddressLine1 { get; set; }
        public string FromAddressLine2 { get; set; }
        public string FromCity { get; set; }
        public string FromState { get; set; }
        public string FromZip5 { get; set; }
        public string FromZip4 { get; set; }
        public string FromPhone { get; set; }
        public string ToName { get; set; }
        public string ToFirm { get; set; }
        public string ToAddressLine1 { get; set; }
        public string ToAddressLine2 { get; set; }
        public string ToCity { get; set; }
        public string ToState { get; set; }
        public string ToZip5 { get; set; }
        public string ToZip4 { get; set; }
        public string ToPhone { get; set; }
        public bool ToIsResidential { get; set; }
        public string TrackingNumber { get; set; }
        public string TrackingUrl { get; set; }
        /// <summary>
        /// Cost and Charge are non-nullable decimals, so an unpriced package reads as 0 rather than
        /// null.
        /// </summary>
        public decimal Cost { get; set; }
        public decimal Charge { get; set; }
        /// <summary>
        /// Base64Label and Zpl are independent strings; nothing here ties them to OutputLabelType
        /// or to ErrorLabelMessage.
        /// </summary>
        public string Base64Label { get; set; }
        public string Zpl { get; set; }
        public string ErrorLabelMessage { get; set; }
        public bool Manifested { get; set; }
        public DateTime? ProcessedDate { get; set; }
        /// <summary>
        /// Nullable here, unlike the non-nullable IntegrationType on the order integration
        /// requests.
        /// </summary>
        public IntegrationType? IntegrationType { get; set; }
        public string AccountName { get; set; }
    }
}
