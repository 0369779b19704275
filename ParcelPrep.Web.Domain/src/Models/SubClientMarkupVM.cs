namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// The markup a sub client adds to one carrier's charges: a flat fee or a percentage.
    /// </summary>
    public class SubClientMarkupVM
    {
        public int? SubClientMarkupId { get; set; }
        public int SiteId { get; set; }
        public string SubClientName { get; set; }
        public string Carrier { get; set; }
        public decimal? MarkupFlatFee { get; set; }
        public decimal? MarkupPercentage { get; set; }
        public bool IsUsingPercentage { get; set; }
        /// <summary>
        /// Also rewrite the site's sub client file after saving.
        /// </summary>
        public bool DoUpdateCosmos { get; set; }
    }
}
