/*
 * Defines the request a form fills in to create a package and the response that describes the
 * created package and its label. Validation attributes on the request enforce required fields and
 * numeric ranges. Read-only string properties expose the nullable decimal measurements as text, so
 * the form binds to the decimals and the string forms are read from the same object.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Web.Shared.Models
{
    public class CreatePackageRequest
    {
        [Required(ErrorMessage = "Please select a valid subclient")]
        public string ClientConsolidationFacility { get; set; }
        public string ApiRevision { get; set; }
        public string OutputLabelType { get; set; }
        [Required(ErrorMessage = "Please provide a valid name")]
        public string FromName { get; set; }
        public string FromFirm { get; set; }
        [Required(ErrorMessage = "Please provide a valid address")]
        public string FromAddressLine1 { get; set; }
        public string FromAddressLine2 { get; set; }
        [Required(ErrorMessage = "Please provide a valid city")]
        public string FromCity { get; set; }
        [Required(ErrorMessage = "Please provide a valid state")]
        public string FromState { get; set; }
        [Required(ErrorMessage = "Please provide a valid zip")]
        public string FromZip5 { get; set; }
        public string FromZip4 { get; set; }
        public string FromPhone { get; set; }
        /// <summary>
        /// Unlike FromName, ToName has no Required attribute, so a package may be submitted without
        /// a recipient name.
        /// </summary>
        public string ToName { get; set; }
        public string ToFirm { get; set; }
        [Required(ErrorMessage = "Please provide a valid address")]
        public string ToAddressLine1 { get; set; }
        public string ToAddressLine2 { get; set; }
        [Required(ErrorMessage = "Please provide a valid city")]
        public string ToCity { get; set; }
        [Required(ErrorMessage = "Please provide a valid state")]
        public string ToState { get; set; }
        [Required(ErrorMessage = "Please provide a valid zip")]
        public string ToZip5 { get; set; }
        public string ToZip4 { get; set; }
        public string ToPhone { get; set; }
        public string ToEmailAddress { get; set; }
        public bool IsPoBox { get; set; }
        public bool IsOrmd { get; set; }
        public bool Machinable { get; set; }
        public bool AddressServiceRequested { get; set; }
        public bool ToIsResidential { get; set; }
        public bool ToIsPoBox { get; set; }
        /// <summary>
        /// Required on a nullable int rejects only null; any integer, including -1, passes.
        /// </summary>
        [Required(ErrorMessage = "Please select a valid processing category")]
        public int? ProcessingCategory { get; set; }
        /// <summary>
        /// Derived from Weight with decimal.ToString, which uses the current culture, so 12.5 reads
        /// "12.5" or "12,5" depending on it. It is null when Weight is null.
        /// </summary>
        public string WeightInOunces { get { return Weight?.ToString(); } }
        /// <summary>
        /// Range bounds are inclusive ounces: 0.01 and 160000 pass, while 0 or 160000.01 fail.
        /// Range lets null through, and Required catches it.
        /// </summary>
        [Required(ErrorMessage = "Please provide a valid weight")]
        [Range(0.01, 160000, ErrorMessage = "Please enter a weight between 0.01 and 160000 ounces")]
        public decimal? Weight { get; set; }
        [Required(ErrorMessage = "Please select a valid rule type")]
        public string BusinessRuleType { get; set; }
        [Required(ErrorMessage = "Please select a valid carrier")]
        public string Carrier { get; set; }
        [Required(ErrorMessage = "Please select a service type")]
        public string ServiceType { get; set; }
        [Required(ErrorMessage = "Please select a valid package container type")]
        public string PackageContainerType { get; set; }
        /// <summary>
        /// Width and Length convert the same way as WeightInOunces. For example, WidthMeasurement
        /// 10 gives "10".
        /// </summary>
        public string Width { get { return WidthMeasurement?.ToString(); } }
        [Required(ErrorMessage = "Please provide a valid width")]
        [Range(0.01, 999, ErrorMessage = "Please enter a width between 0.01 and 999 inches")]
        public decimal? WidthMeasurement { get; set; }
        public string Length { get { return LengthMeasurement?.ToString(); } }
        [Required(ErrorMessage = "Please provide a valid length")]
        [Range(0.01, 999, ErrorMessage = "Please enter a length between 0.01 and 999 inches")]
        public decimal? LengthMeasurement { get; set; }
        /// <summary>
        /// Height and girth have no Required or Range attribute, so they may be null, and any
        /// value, including zero or a negative number, is accepted.
        /// </summary>
        public string Height { get { return HeightMeasurement?.ToString(); } }
        public decimal? HeightMeasurement { get; set; }
        public string Girth { get { return GirthMeasurement?.ToString(); } }
        public decimal? GirthMeasurement { get; set; }
        public string PriceOptions { get; set; }
        public string InsuredAmount { get; set; }
        /// <summary>
        /// Nothing here fills ShipDate from ShipDateSelection; only the DateTime is validated.
        /// </summary>
        public string ShipDate { get; set; }
        [Required(ErrorMessage = "Please select a valid ship date")]
        public System.DateTime? ShipDateSelection { get; set; }
        public string CustomerReferenceNumber { get; set; }
        public string CustomerReferenceNumber2 { get; set; }
        public List<string> CarrierExtraServices { get; set; }
        public string AddressHygieneType { get; set; }
        public bool SignatureRequired { get; set; }
    }

    public class CreatePackageResponse
    {
        public bool IsSuccessful { get; set; }
        public string Message { get; set; }
        public string PackageId { get; set; }
        public string TrackingNumber { get; set; }
        public string Carrier { get; set; }
        public string ServiceType { get; set; }
        public decimal Cost { get; set; }
        public decimal Postage { get; set; }
        public string CustomerReferenceNumber { get; set; }
        public string Base64 { get; set; }
        public string OutputLabelType { get; set; }
    }
}
