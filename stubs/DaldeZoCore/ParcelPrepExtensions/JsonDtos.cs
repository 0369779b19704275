// Stand-in for the maker's common library: the JSON files the web application leaves for the
// background jobs (client, site, sub client, account, integration, markup and rate estimate files).
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace DaldeZoCore.ParcelPrepExtensions.Models.JsonDtos
{
    public class ClientFileJson
    {
        public int IdSql { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public class SiteFileJson
    {
        public int IdSql { get; set; }
        public string Name { get; set; }
        public string ClientName { get; set; }
        public string TimeZone { get; set; }
    }

    public class SubClientFileJson
    {
        public int IdSql { get; set; }
        public string Name { get; set; }
        public string ClientName { get; set; }
        public string SiteName { get; set; }
        public List<SubClientMarkupInfo> SubClientMarkups { get; set; } = new List<SubClientMarkupInfo>();
    }

    /// <summary>
    /// The markup of one carrier in a sub client file.
    /// </summary>
    public class SubClientMarkupInfo
    {
        public string Carrier { get; set; }
        public decimal MarkupFlatFee { get; set; }
        public decimal MarkupPercentage { get; set; }
    }

    /// <summary>
    /// The billing account of a sub client; balances are in dollars.
    /// </summary>
    public class AccountFileJson
    {
        public string RecurlyAccountId { get; set; }
        public string ClientDescription { get; set; }
        public bool IsPrePaidAccount { get; set; }
        public decimal Balance { get; set; }
        public decimal CalculatedBalance { get; set; }
        public decimal MinimumBalance { get; set; }
    }

    /// <summary>
    /// A carrier connection of a sub client, with its OAuth client and tokens. Action tells the
    /// job what to do with it.
    /// </summary>
    public class SubClientIntegrationJson
    {
        public int IdSql { get; set; }
        public string SubClientName { get; set; }
        public string Type { get; set; }
        public string Action { get; set; }
        public string ClientId { get; set; }
        public string Secret { get; set; }
        public string TokenUri { get; set; }
        public string AccessToken { get; set; }
        public DateTime? AccessTokenExpiresAt { get; set; }
        public string RefreshToken { get; set; }
        public DateTime? RefreshTokenExpiresAt { get; set; }
    }

    public class ActiveGroupJson
    {
        public int IdSql { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string TimeZone { get; set; }
        public DateTime StartDateUtc { get; set; }
    }

    public class CarrierMarkupFileJson
    {
        public ActiveGroupJson ActiveGroupJson { get; set; }
        public List<CarrierMarkupJson> CarrierMarkupJson { get; set; } = new List<CarrierMarkupJson>();
    }

    /// <summary>
    /// Percentages added to cost and charge of a carrier service up to a weight in pounds.
    /// </summary>
    public class CarrierMarkupJson
    {
        public string Carrier { get; set; }
        public string ServiceType { get; set; }
        public decimal WeightNotOverLb { get; set; }
        public decimal MarkupCostPercentage { get; set; }
        public decimal MarkupChargePercentage { get; set; }
    }

    public class RateEstimateFileJson
    {
        public RateEstimateGroupJson RateEstimateGroupJson { get; set; }
        public List<RateEstimateJson> RateEstimateJson { get; set; } = new List<RateEstimateJson>();
    }

    public class RateEstimateGroupJson
    {
        public int IdSql { get; set; }
        public string ClientName { get; set; }
        public string SiteName { get; set; }
        public string SubClientName { get; set; }
        public string Carrier { get; set; }
        public string ServiceType { get; set; }
        public string ServiceLevel { get; set; }
        public string PackageContainerType { get; set; }
        public string FromState { get; set; }
        public string FromZip5 { get; set; }
    }

    /// <summary>
    /// One package to estimate; weight in ounces, measurements in inches.
    /// </summary>
    public class RateEstimateJson
    {
        public string RecipientName { get; set; }
        public string ToAddress { get; set; }
        public string ToAddress2 { get; set; }
        public string ToCity { get; set; }
        public string ToState { get; set; }
        public string ToZip5 { get; set; }
        public bool ToIsResidential { get; set; }
        public decimal WeightInOunces { get; set; }
        public decimal Length { get; set; }
        public decimal Width { get; set; }
        public decimal Height { get; set; }
        public string CustomerReferenceNumber1 { get; set; }
        public string CustomerReferenceNumber2 { get; set; }
        public int QuantityOfPackages { get; set; }
    }

    /// <summary>
    /// A package import: the package settings shared by the rows of the file.
    /// </summary>
    public class ImportPackageGroupJson
    {
        public int Id { get; set; }
        public string SubClientName { get; set; }
        public string Carrier { get; set; }
        public string ServiceType { get; set; }
        public string ServiceLevel { get; set; }
        public string PackageContainerType { get; set; }
        public string OutputLabelType { get; set; }
        public string OutputFileName { get; set; }
        public string Description { get; set; }
    }
}

namespace DaldeZoCore.ParcelPrepExtensions.Models.JsonDtos.OrderShipment
{
    /// <summary>
    /// An order shipment and its packages, for the label job.
    /// </summary>
    public class OrderShipmentFileRequestJson
    {
        public OrderShipmentJson OrderShipmentJson { get; set; }
        public List<OrderShipmentPackageJson> OrderShipmentPackagesJson { get; set; } = new List<OrderShipmentPackageJson>();
    }

    public class OrderShipmentJson
    {
        public int IdSql { get; set; }
        public string OrderShipmentNumber { get; set; }
        public string Carrier { get; set; }
        public string ServiceType { get; set; }
        public DateTime ShipDate { get; set; }
    }

    public class OrderShipmentPackageJson
    {
        public int IdSql { get; set; }
        public string PackageIdCosmos { get; set; }
        public string AccountName { get; set; }
        public IntegrationType? IntegrationType { get; set; }
    }
}
