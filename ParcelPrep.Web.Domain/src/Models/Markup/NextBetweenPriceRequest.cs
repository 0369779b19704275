using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Web.Domain.Models.Markup
{
    /// <summary>
    /// Asks where the next price range of a markup should start.
    /// </summary>
    public class NextBetweenPriceRequest
    {
        public int ActiveGroupId { get; set; }
        public string Carrier { get; set; }
        public string ServiceType { get; set; }
        public string PackageContainerType { get; set; }
        public IntegrationType? IntegrationType { get; set; }
        public string AccountName { get; set; }
    }
}
