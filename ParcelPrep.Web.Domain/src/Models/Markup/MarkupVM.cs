/*
 * Holds one markup of an active group as plain settable properties, pairing each coded value
 * (integration type, comparison, markup type) with a display string for views.
 */
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;
using DaldeZoCore.ParcelPrepExtensions.Models.Markup;

namespace ParcelPrep.Web.Domain.Models.Markup
{
    /// <summary>
    /// A markup of an active group: which packages it applies to, how it compares and how much it adds.
    /// </summary>
    public class MarkupVM
    {
        public int MarkupId { get; set; }
        public int ActiveGroupId { get; set; }
        public int? SubClientId { get; set; }
        public string SubClientName { get; set; }
        public string Carrier { get; set; }
        public string ServiceType { get; set; }
        public string PackageContainerType { get; set; }
        public IntegrationType? IntegrationType { get; set; }
        /// <summary>
        /// The Display strings are separate setters and are not derived from their enum values, so
        /// whoever fills the model must keep each pair in step.
        /// </summary>
        public string IntegrationTypeDisplay { get; set; }
        public string AccountName { get; set; }
        public MarkupComparison? MarkupComparison { get; set; }
        public string MarkupComparisonDisplay { get; set; }
        /// <summary>
        /// Price and EndPrice are both nullable, so either bound can be absent.
        /// </summary>
        public decimal? Price { get; set; }
        public decimal? EndPrice { get; set; }
        public MarkupType MarkupType { get; set; }
        public string MarkupTypeDisplay { get; set; }
        public decimal? MarkupAmount { get; set; }
        public int SortOrder { get; set; }
        public DateTime UserCreateDateUtc { get; set; }
    }
}
