/*
 * Gathers the attributes of one package entered by a user: subclient, carrier, service, packaging,
 * processing category, ship date, weight, dimensions, references, flags and the chosen rate
 * estimate. Data annotation checks supply the user-facing error messages. The Length, Width and
 * Height properties expose the decimal measurements as text, or null when a measurement is unset.
 */
using System.ComponentModel.DataAnnotations;
using ParcelPrep.Web.Shared;
using ParcelPrep.Web.Shared.Models;
using System;

namespace ParcelPrep.Web.Domain.Models
{
    public class PackageAttributes
    {
        [Required(ErrorMessage = "Please select a valid subclient")]
        public string ClientConsolidationFacility { get; set; }
        public string SiteName { get; set; }

        [Required(ErrorMessage = "Please select a valid carrier")]
        public string Carrier { get; set; }

        [Required(ErrorMessage = "Please select a service type")]
        public string ServiceType { get; set; }
        public string ServiceTypeDisplay => DisplayModelUtility.GetServiceTypeDisplayValue(this.ServiceType);

        [Required(ErrorMessage = "Please select a valid type of packaging")]
        public string PackageContainerType { get; set; }

        [Required(ErrorMessage = "Please select a valid processing category")]
        public int? ProcessingCategory { get; set; }

        /// <summary>
        /// Defaults to the local date at midnight, read from the machine clock when the object is
        /// built.
        /// </summary>
        [Required(ErrorMessage = "Please select a valid ship date")]
        public DateTime? ShipDateSelection { get; set; } = DateTime.Today;

        [Required(ErrorMessage = "Please provide a valid weight")]
        [Range(0.01, 160000.0, ErrorMessage = "Please enter a weight between 0.01 and 160000 ounces")]
        public decimal? Weight { get; set; }

        [Required(ErrorMessage = "Please provide a valid length")]
        [Range(0.01, 999.0, ErrorMessage = "Please enter a length between 0.01 and 999 inches")]
        public decimal? LengthMeasurement { get; set; }

        /// <summary>
        /// Returns null when no length is set; otherwise it returns the decimal's ToString in the
        /// current culture, which keeps the scale, so 12.50m gives 12.50, or 12,50 under a culture
        /// that uses a decimal comma.
        /// </summary>
        public string Length
        {
            get
            {
                if(this.LengthMeasurement.HasValue)
                {
                    return LengthMeasurement.ToString();
                }

                return null;
            }

        }

        [Required(ErrorMessage = "Please provide a valid width")]
        [Range(0.01, 999.0, ErrorMessage = "Please enter a width between 0.01 and 999 inches")]
        public decimal? WidthMeasurement { get; set; }

        /// <summary>
        /// Follows the same pattern as Length, applied to WidthMeasurement.
        /// </summary>
        public string Width
        {
            get
            {
                if (this.WidthMeasurement.HasValue)
                {
                    return WidthMeasurement.ToString();
                }

                return null;
            }

        }

        /// <summary>
        /// Height has neither Required nor Range, so null and values of any size pass validation,
        /// and Height returns null when this is unset.
        /// </summary>
        public decimal? HeightMeasurement { get; set; }
        public string Height
        {
            get
            {
                if (this.HeightMeasurement.HasValue)
                {
                    return HeightMeasurement.ToString();
                }

                return null;
            }

        }

        public string CustomerReferenceNumber { get; set; }
        public string CustomerReferenceNumber2 { get; set; }
        public bool IsOrmd { get; set; }
        public bool SignatureRequired { get; set; }
        public string SubClientDescription { get; set; }
        public string SiteDescription { get; set; }

        /// <summary>
        /// Required fails while this is null, that is, while no rate estimate has been selected.
        /// </summary>
        [Required(ErrorMessage = "Please select a service")]
        public RateEstimateResponse SelectedRateEstimate { get; set; }

        /// <summary>
        /// Defaults to true, so a package counts as residential unless this is cleared.
        /// </summary>
        public bool ToIsResidential { get; set; } = true;
        public bool ToIsPoBox { get; set; }
    }
}
