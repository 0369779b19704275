/*
 * Holds one package's form input and validation rules for an order shipment. Weight and the
 * dimensions are stored as nullable decimals and checked with DataAnnotations. Each read-only
 * string property (WeightInOunces, Width, Length, Height, Girth) turns its decimal into text when
 * read, or gives null when the decimal is null. So the string and decimal forms can never
 * disagree. The selected rate estimate and the processing category are both required before the
 * package validates.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;
using ParcelPrep.Web.Domain.Attributes;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Models.OrderShipmentPackages;

public class OrderShipmentPackageAttributes
{
    public int ShipmentPackageId { get; set; }
    public int OrderShipmentId { get; set; }
    public string? ClientName { get; set; }
    public string? SiteName { get; set; }
    public string? SubClientName { get; set; }
    public bool IsOrmd { get; set; }
    public bool ToIsResidential { get; set; }
    public bool ToIsPoBox { get; set; }
    public string ClientConsolidationFacility { get; set; }

    [Required(ErrorMessage = "Please select a valid processing category")]
    public int? ProcessingCategory { get; set; }

    /// <summary>
    /// Decimal keeps the scale it was given, so a Weight of 12.50m reads back as "12.50", not
    /// "12.5". The text follows the current culture.
    /// </summary>
    public string? WeightInOunces
    {
        get
        {
            if (Weight == null)
                return null;
            else
                return Weight.ToString();
        }
    }

    /// <summary>
    /// RangeAttribute passes a null value, so a missing weight is caught only by Required. Removing
    /// Required would let null through.
    /// </summary>
    [Required(ErrorMessage = "Please provide a valid weight")]
    [Range(0.01, 160000, ErrorMessage = "Please enter a weight between 0.01 and 160000 ounces")]
    public decimal? Weight { get; set; }

    public string? Carrier { get; set; }
    public string? ServiceType { get; set; }

    [Required(ErrorMessage = "Please select a valid package container type")]
    public string? PackageContainerType { get; set; }

    /// <summary>
    /// Concatenating with "" gives the same text as ToString. For example, 8.0m gives "8.0", and
    /// null gives null.
    /// </summary>
    public string? Width
    {
        get
        {
            if (WidthMeasurement == null)
                return null;
            else
                return WidthMeasurement + "";
        }
    }

    [Required(ErrorMessage = "Please provide a valid width")]
    [Range(0.01, 999, ErrorMessage = "Please enter a width between 0.01 and 999 inches")]
    public decimal? WidthMeasurement { get; set; }

    public string? Length
    {
        get
        {
            if (LengthMeasurement == null)
                return null;
            else
                return LengthMeasurement + "";
        }
    }

    [Required(ErrorMessage = "Please provide a valid length")]
    [Range(0.01, 999, ErrorMessage = "Please enter a length between 0.01 and 999 inches")]
    public decimal? LengthMeasurement { get; set; }

    public string? Height
    {
        get
        {
            if (HeightMeasurement == null)
                return null;
            else
                return HeightMeasurement + "";
        }
    }

    /// <summary>
    /// Unlike width and length, height has no Range. Its only rule comes from this attribute, which
    /// is tied to PackageContainerType through nameof, so renaming that property keeps the link.
    /// </summary>
    [RequiredIfNotSoftOrFlat(nameof(PackageContainerType), "Please provide a valid height")]
    [DisplayName("Height")]
    public decimal? HeightMeasurement { get; set; }

    public string? Girth
    {
        get
        {
            if (GirthMeasurement == null)
                return null;
            else
                return GirthMeasurement + "";
        }
    }

    /// <summary>
    /// Girth has no validation attributes, so it may be null or any value.
    /// </summary>
    public decimal? GirthMeasurement { get; set; }

    public string? CustomerReferenceNumber { get; set; }
    public string? CustomerReferenceNumber2 { get; set; }
    public bool SignatureRequired { get; set; }

    /// <summary>
    /// Required fails when no rate estimate object has been set.
    /// </summary>
    [Required(ErrorMessage = "Please select a service")]
    public RateEstimateResponse SelectedRateEstimate { get; set; }

    public IntegrationType? IntegrationType { get; set; }
    public string? AccountName { get; set; }
}
